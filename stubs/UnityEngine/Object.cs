// Stand-in for Unity's UnityEngine.Object: identity, destroyed-equals-null, and the static
// Instantiate / Destroy / FindObjectOfType family. The engine side lives in Host.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;

		internal bool destroyed;
		internal int id = NewId();
		string objectName = "";

		internal static int NewId() { return ++lastId; }

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Copies a GameObject (with its children and components), a component's GameObject
		/// (returning the copied component), or an asset. Awake and OnEnable run inside.</summary>
		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		/// <summary>Destroys at the end of the current frame (Host.Step).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		/// <summary>Destroys at the end of the frame in which t more seconds have passed.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (obj != null)
				Host.ScheduleDestroy(obj, t);
		}

		/// <summary>The game never loads another scene, so every object already survives; kept for the callers.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			if (target == null)
				throw new ArgumentNullException("target", "The Object you want to keep is null.");
		}

		/// <summary>First component (or GameObject) of the type on an active object, or null.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Host.FindAll(type))
				return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>Every component (or GameObject) of the type on active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in Host.FindAll(typeof(T)))
				found.Add((T)o);
			return found.ToArray();
		}
	}
}
