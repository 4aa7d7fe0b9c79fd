// Stand-in for Unity's UnityEngine.MonoBehaviour: the base of scripts. It declares no messages
// (Awake, Start, Update, ...): Host finds those by name on the script's own class and bases.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public MonoBehaviour() { }

		/// <summary>Runs the routine at once up to its first yield; it then resumes after Update
		/// (next frame for null, once the time has passed for WaitForSeconds, when another
		/// Coroutine it yielded has ended). It ends with its object or when the object goes inactive.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new System.ArgumentNullException("routine");
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Host.StartCoroutine(this, routine);
		}

		/// <summary>Starts the named IEnumerator method of this script (private ones of base classes
		/// included), passing value when it takes a parameter.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null));
		}
	}
}
