// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem (EventSystem.current is the
// one most recently enabled, null once it is gone), BaseEventData and PointerEventData.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public bool IsActive() { return enabled && gameObject.activeInHierarchy; }
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem currentSystem;

		public static EventSystem current
		{
			get { return currentSystem != null ? currentSystem : null; }
			set { currentSystem = value; }
		}

		void OnEnable()
		{
			currentSystem = this;
		}

		void OnDisable()
		{
			if (currentSystem == this) currentSystem = null;
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 scrollDelta { get; set; }
	}
}
