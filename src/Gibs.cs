/*
 * Controls a detachable set of debris pieces. Awake either freezes every child rigidbody and
 * collider or starts the effect at once. StartGibbing runs only once: it unparents the object,
 * re-enables physics and schedules destruction after ttl seconds. The force, torque and gravity
 * helpers act only after that. Collisions play the attached sound at most once every 0.5 seconds.
 */
using UnityEngine;

public class Gibs : MonoBehaviour {
	private const float minTimeBetweenSounds = 0.5f;
	
	public float ttl = 3.0f;
	public bool startAsleep = false;

	private bool gibbing = false;
	private float timeOfLastSound = 0.0f;

	protected virtual void Awake() {
		if (startAsleep) {
			Sleep();
		} else {
			StartGibbing();
		}
	}	

	public bool IsGibbing() {
		return gibbing;
	}

	public void StartGibbing() {
		if (gibbing) {
			return;
		}
		
		// Unparenting lets the pieces stay put when the former parent moves or is destroyed.
		transform.parent = null;
		
		WakeUp();
		
		gibbing = true;
		
		// A ttl of zero or less keeps the object until something else destroys it.
		if (ttl > 0.0f) {
			Destroy(gameObject, ttl);
		}
	}

	public void Sleep() {
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rigidbody in rigidbodies) {
			rigidbody.isKinematic = true;
			rigidbody.detectCollisions = false;
			rigidbody.Sleep();
		}
		
		Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider collider in colliders) {
			collider.enabled = false;
		}
	}

	public void WakeUp() {
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rigidbody in rigidbodies) {
			rigidbody.WakeUp();
			rigidbody.detectCollisions = true;
			rigidbody.isKinematic = false;
		}
		
		Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider collider in colliders) {
			collider.enabled = true;
		}
	}

	public void AddForce(Vector3 force) {
		if (!gibbing) {
			return;
		}
		
		float forceMagnitude = force.magnitude;
		
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rigidbody in rigidbodies) {
			// Each body gets the force plus a random upward part between 0 and the force's length;
			// for example, a 10-unit force adds 0 to 10 units upward.
			rigidbody.AddForce(force + Vector3.up * Random.Range(0.0f, forceMagnitude));
		}
	}
	
	public void AddTorque(Vector3 torque) {
		if (!gibbing) {
			return;
		}
		
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rigidbody in rigidbodies) {
			rigidbody.AddTorque(torque);
		}
	}
	
	public void ZeroGravity() {
		if (!gibbing) {
			return;
		}
		
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rigidbody in rigidbodies) {
			rigidbody.useGravity = false;
		}
	}
	
	void OnCollisionEnter(Collision c) {
		if (audio != null) {
			// Collisions within 0.5 seconds of the last sound stay silent.
			if ((Time.time - timeOfLastSound) < minTimeBetweenSounds) {
				return;
			}
			
			audio.Play();
			timeOfLastSound=Time.time;
		}
	}
}
