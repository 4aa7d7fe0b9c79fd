// Stand-in for Unity's UnityEngine.Physics: moves rigidbodies, reports trigger and collision
// enters between collider world boxes each frame, and answers Linecast / SphereCastAll /
// OverlapSphere against those boxes. The only contact response is landing: a falling body that
// comes down from above onto the top of a static (Rigidbody-less) solid collider is set on that
// top and sleeps; otherwise bodies pass through each other.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int AllLayers = ~0;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static HashSet<(int, int)> contacts = new HashSet<(int, int)>();
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		struct Box
		{
			public Collider c;
			public Rigidbody rb;
			public Vector3 min, max;
		}

		/// <summary>Layers set to ignore each other get no trigger or collision messages (the
		/// project's layer collision matrix).</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}

		/// <summary>True if an enabled collider on a layer of the mask lies on the segment (triggers
		/// included; a box the segment starts inside is not hit); hitInfo is the nearest hit.</summary>
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = end - start;
			float length = d.magnitude;
			if (length == 0f)
				return false;
			Vector3 dir = d / length;
			bool any = false;
			foreach (Box b in Boxes(layerMask, false))
			{
				if (Inside(start, b.min, b.max))
					continue;
				if (RayBox(start, dir, length, b.min, b.max, out float t) && (!any || t < hitInfo.distance))
				{
					hitInfo = new RaycastHit { hitCollider = b.c, point = start + dir * t, distance = t };
					any = true;
				}
			}
			return any;
		}

		/// <summary>Every enabled collider on the mask's layers that a sphere moved from origin along
		/// direction for maxDistance touches, unordered. A box the sphere already touches at the start
		/// is hit at distance 0, at its point closest to origin.</summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			Vector3 r = new Vector3(radius, radius, radius);
			foreach (Box b in Boxes(layerMask, false))
			{
				Vector3 min = b.min - r, max = b.max + r;
				float t;
				if (Inside(origin, min, max))
					t = 0f;
				else if (dir == Vector3.zero || !RayBox(origin, dir, maxDistance, min, max, out t))
					continue;
				Vector3 p = Vector3.Max(b.min, Vector3.Min(b.max, origin + dir * t));
				hits.Add(new RaycastHit { hitCollider = b.c, point = p, distance = t });
			}
			return hits.ToArray();
		}

		/// <summary>Every enabled collider on the mask's layers whose box the sphere touches.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Box b in Boxes(layerMask, false))
				if ((Vector3.Max(b.min, Vector3.Min(b.max, position)) - position).sqrMagnitude < radius * radius)
					hits.Add(b.c);
			return hits.ToArray();
		}

		static bool Inside(Vector3 p, Vector3 min, Vector3 max)
		{
			return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
		}

		/// <summary>Slab test: first t in [0, maxT] where the ray enters the box.</summary>
		static bool RayBox(Vector3 o, Vector3 dir, float maxT, Vector3 min, Vector3 max, out float tHit)
		{
			float tMin = 0f, tMax = maxT;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i]) { tHit = 0f; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / dir[i], t2 = (max[i] - o[i]) / dir[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tMin)
					tMin = t1;
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) { tHit = 0f; return false; }
			}
			tHit = tMin;
			return true;
		}

		/// <summary>Enabled colliders of active objects on the mask's layers, with their world boxes.</summary>
		static List<Box> Boxes(int layerMask, bool forContacts)
		{
			List<Box> boxes = new List<Box>();
			foreach (GameObject go in Host.objects)
			{
				if (go.destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
					continue;
				foreach (Component comp in go.components)
				{
					if (!(comp is Collider c) || !c.enabled || c.destroyed)
						continue;
					Rigidbody rb = c.attachedRigidbody;
					if (forContacts && rb != null && !rb.detectCollisions)
						continue;
					c.WorldBox(out Vector3 min, out Vector3 max);
					boxes.Add(new Box { c = c, rb = rb, min = min, max = max });
				}
			}
			return boxes;
		}

		/// <summary>One physics step: rigidbodies move, then every pair of boxes that starts to
		/// overlap sends OnTriggerEnter (one is a trigger) or OnCollisionEnter (neither is, and one
		/// has a Rigidbody) to both objects.</summary>
		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Host.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Rigidbody rb && !rb.destroyed)
							rb.Integrate(dt);

			List<Box> boxes = Boxes(AllLayers, true);
			boxes.Sort((a, b) => a.min.z.CompareTo(b.min.z));
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<(Box, Box)> entering = new List<(Box, Box)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count && boxes[j].min.z < boxes[i].max.z; j++)
				{
					Box a = boxes[i], b = boxes[j];
					if (!Overlap(a, b) || !Interact(a, b))
						continue;
					var key = (Math.Min(a.c.id, b.c.id), Math.Max(a.c.id, b.c.id));
					now.Add(key);
					if (!contacts.Contains(key))
						entering.Add((a, b));
				}
			contacts = now;

			foreach ((Box a, Box b) in entering)
			{
				if (a.c.isTrigger || b.c.isTrigger)
				{
					Send(a, "OnTriggerEnter", b.c);
					Send(b, "OnTriggerEnter", a.c);
				}
				else
				{
					Send(a, "OnCollisionEnter", new Collision(b.c));
					Send(b, "OnCollisionEnter", new Collision(a.c));
				}
			}

			foreach (Box a in boxes)
				if (a.rb != null && !a.rb.destroyed && !a.rb.isKinematic && !a.c.isTrigger && a.rb.velocity.y < 0f)
					Land(a, boxes, dt);
		}

		/// <summary>Sets a body whose middle was above a static solid top it now overlaps on that top,
		/// asleep.</summary>
		static void Land(Box a, List<Box> boxes, float dt)
		{
			foreach (Box b in boxes)
			{
				if (b.rb == null && !b.c.isTrigger && Overlap(a, b) && !GetIgnoreLayerCollision(a.c.go.layer, b.c.go.layer)
					&& (a.min.y + a.max.y) * 0.5f - a.rb.velocity.y * dt >= b.max.y)
				{
					a.rb.transform.position += Vector3.up * (b.max.y - a.min.y);
					a.rb.Sleep();
					return;
				}
			}
		}

		static bool Overlap(Box a, Box b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y
				&& a.min.z < b.max.z && b.min.z < a.max.z;
		}

		/// <summary>Parts of one body (same object, same Rigidbody, or a static object and its own
		/// children) never touch each other; a collision needs a Rigidbody on one side.</summary>
		static bool Interact(Box a, Box b)
		{
			GameObject ga = a.c.go, gb = b.c.go;
			if (ga == gb || GetIgnoreLayerCollision(ga.layer, gb.layer))
				return false;
			if (a.rb != null || b.rb != null)
				return a.rb != b.rb;
			if (ga.tr.IsChildOf(gb.tr) || gb.tr.IsChildOf(ga.tr))
				return false;
			return a.c.isTrigger || b.c.isTrigger;
		}

		static void Send(Box box, string message, object arg)
		{
			if (box.c.destroyed)
				return;
			Host.SendToEnabled(box.c.go, message, arg);
			if (box.rb != null && box.rb.go != box.c.go && !box.rb.destroyed)
				Host.SendToEnabled(box.rb.go, message, arg);
		}

		internal static void Clear()
		{
			contacts.Clear();
			ignoredLayers.Clear();
		}
	}
}
