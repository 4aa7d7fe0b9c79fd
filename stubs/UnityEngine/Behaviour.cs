// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled and disabled.
// Only enabled behaviours of active objects get Start, Update and the other messages.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool en = true;

		/// <summary>Switching on an awake behaviour of an active object sends OnEnable, switching off OnDisable.</summary>
		public bool enabled
		{
			get { return en; }
			set
			{
				if (en == value)
					return;
				en = value;
				if (awoken && !destroyed && go.activeInHierarchy)
					Host.Call(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}
}
