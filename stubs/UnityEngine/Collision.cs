// Stand-in for Unity's UnityEngine.Collision and RaycastHit: what OnCollisionEnter and the casts report.
namespace UnityEngine
{
	/// <summary>Given to OnCollisionEnter: the other object's collider.</summary>
	public class Collision
	{
		internal Collision(Collider other)
		{
			collider = other;
		}

		public Collider collider { get; }
	}

	public struct RaycastHit
	{
		internal Collider hitCollider;

		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return hitCollider; } }
	}
}
