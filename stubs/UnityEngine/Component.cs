// Stand-in for Unity's UnityEngine.Component: a part of a GameObject, with the Unity 4 shortcut
// properties and the GetComponent family forwarded to its GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }

		internal override string GetName() { return go != null ? go.name : base.GetName(); }
		internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		// Unity 4 shortcuts: the component of that type on the same object, or null.
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return go.GetComponent<ParticleSystem>(); } }
		public Light light { get { return go.GetComponent<Light>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
	}
}
