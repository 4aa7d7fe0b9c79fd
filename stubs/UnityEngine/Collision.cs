// Stand-in for Unity's UnityEngine.Collision and RaycastHit: what OnCollisionEnter and the casts report.
namespace UnityEngine
{
	/// <summary>Given to OnCollisionEnter: the other object's collider and body.</summary>
	public class Collision
	{
		internal Collision(Collider other, Vector3 relativeVelocity)
		{
			collider = other;
			this.relativeVelocity = relativeVelocity;
		}

		public Collider collider { get; }
		public Vector3 relativeVelocity { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
		public Rigidbody rigidbody { get { return hitCollider == null ? null : hitCollider.attachedRigidbody; } }
	}
}
