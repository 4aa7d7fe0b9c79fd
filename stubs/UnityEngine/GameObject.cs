// Stand-in for Unity's UnityEngine.GameObject: a named holder of components with a Transform,
// activity (activeSelf / activeInHierarchy), layer, tag and the component queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool active = true;

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject(string name) : this(name, typeof(Transform)) { }

		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			tr = (Transform)Activator.CreateInstance(transformType, true);
			tr.go = this;
			components.Add(tr);
			Host.objects.Add(this);
		}

		public Transform transform { get { return tr; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (tr.parentT == null || tr.parentT.go.activeInHierarchy); }
		}

		/// <summary>Activating runs Awake (first time) and OnEnable down the hierarchy; deactivating
		/// runs OnDisable and stops the coroutines of the objects that go inactive.</summary>
		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			bool was = activeInHierarchy;
			active = value;
			Host.ActivityChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds a fresh component; on an active object its Awake and OnEnable run at once.
		/// A Transform type (RectTransform) replaces the object's Transform.</summary>
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type != tr.GetType())
					tr.ReplaceWith((Transform)Activator.CreateInstance(type, true));
				return tr;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy)
				Host.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t)
					found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>This object and its descendants, depth first; inactive objects (and what is below
		/// them) are skipped unless includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!go.active && !includeInactive)
				return;
			foreach (Component c in go.components)
				if (c is T t)
					found.Add(t);
			foreach (Transform child in go.tr.children)
				Collect(child.go, includeInactive, found);
		}

		/// <summary>This object first, then its ancestors.</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parentT)
			{
				T c = t.go.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		// Unity 4 shortcut: the component of that type, or null.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>Calls the named method on every script of this (active) object, enabled or not,
		/// passing value when the method takes a parameter; logs an error if none has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed && Host.Call(c, methodName, value, value != null))
					received = true;
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
	}
}
