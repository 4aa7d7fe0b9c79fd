// Stand-in for Unity's UnityEngine.Collider and BoxCollider: an axis-aligned world box (the
// rotated local box's bounds) that Physics tests for overlaps, linecasts and sphere casts.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool on = true;
		[SerializeField] bool trigger;

		/// <summary>A disabled collider takes no part in triggers, collisions or casts.</summary>
		public bool enabled { get { return on; } set { on = value; } }

		public bool isTrigger { get { return trigger; } set { trigger = value; } }

		/// <summary>The Rigidbody on this object or the nearest parent that has one, or null.</summary>
		public Rigidbody attachedRigidbody { get { return go.GetComponentInParent<Rigidbody>(); } }

		/// <summary>World-space box, min and max corners.</summary>
		internal virtual void WorldBox(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 boxCenter;
		[SerializeField] Vector3 boxSize = Vector3.one;

		public Vector3 center { get { return boxCenter; } set { boxCenter = value; } }
		public Vector3 size { get { return boxSize; } set { boxSize = value; } }

		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 h = size * 0.5f;
			min = max = t.TransformPoint(center - h);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = t.TransformPoint(center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z));
				min = Vector3.Min(min, corner);
				max = Vector3.Max(max, corner);
			}
		}
	}
}
