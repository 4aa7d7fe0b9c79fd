// Stand-in for Unity's UnityEngine.Rigidbody: a body that Physics moves each frame by its
// velocity (and gravity); it does not bounce, and rests only where it lands on a static top.
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		[SerializeField] float bodyMass = 1f;
		[SerializeField] bool kinematic;
		[SerializeField] bool gravity = true;
		bool sleeping;
		Vector3 pendingForce, pendingTorque;

		public Vector3 velocity { get; set; }
		/// <summary>Radians per second about the axis.</summary>
		public Vector3 angularVelocity { get; set; }
		public float mass { get { return bodyMass; } set { bodyMass = value; } }
		public bool isKinematic { get { return kinematic; } set { kinematic = value; } }
		public bool useGravity { get { return gravity; } set { gravity = value; } }
		/// <summary>When false its colliders take no part in triggers and collisions.</summary>
		public bool detectCollisions { get; set; } = true;

		/// <summary>A force (mass times acceleration) applied over the next frame; wakes the body.</summary>
		public void AddForce(Vector3 force)
		{
			pendingForce += force;
			sleeping = false;
		}

		public void AddTorque(Vector3 torque)
		{
			pendingTorque += torque;
			sleeping = false;
		}

		/// <summary>Stops the body until WakeUp or a force; it keeps no velocity.</summary>
		public void Sleep()
		{
			sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp() { sleeping = false; }

		internal void Integrate(float dt)
		{
			if (isKinematic || sleeping)
			{
				pendingForce = pendingTorque = Vector3.zero;
				return;
			}
			Vector3 v = velocity + pendingForce * (dt / mass);
			if (useGravity)
				v += Physics.gravity * dt;
			velocity = v;
			angularVelocity += pendingTorque * (dt / mass);
			pendingForce = pendingTorque = Vector3.zero;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f)
				transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}
}
