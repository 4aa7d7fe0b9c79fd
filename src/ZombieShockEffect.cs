/*
 * Plays a one-shot shock effect at a transform. Create spawns it half a unit above the target,
 * starts the smoke, ash and shock particles, turns the body renderers black and schedules
 * destruction two seconds after effectTime. Until effectTime passes, Update toggles between body
 * and skeleton every flickerTime. After that it stops the particles, hides both objects and clears
 * their references, which ends the flickering.
 */
using UnityEngine;

public class ZombieShockEffect : MonoBehaviour 
{
	public ParticleFix         smokeParticles;
	public ParticleFix         ashParticles;
	public ParticleFix         shockParticles;
	public GameObject          body;
	public GameObject          skeleton;
	public float               effectTime;
	public float               flickerTime;
	
	private float              nextFlicker;
	private float              particleTime;

	static public ZombieShockEffect Create (Transform transform)
	{
		GameObject obj = PrefabFactory.Instance.CreateZombieShockEffect ();
		ZombieShockEffect zse = obj.GetComponent<ZombieShockEffect> ();
		zse.transform.position = transform.position + (Vector3.up * 0.5f);
		zse.transform.rotation = transform.rotation;
		// Marks when Update stops the particles and hides the body and skeleton.
		zse.particleTime = Time.time + zse.effectTime;
		zse.StartEffect ();

		Destroy (zse.gameObject, zse.effectTime + 2.0f);	// give the final shock some time to finish playing

		return zse;
	}

	private void StartEffect ()
	{
		if (smokeParticles != null) 
		{
			smokeParticles.Play(true);
		}

		if (ashParticles != null) 
		{
			ashParticles.Play(true);
		}

		if (shockParticles != null) 
		{
			shockParticles.Play (true);
		}

		if (body != null) 
		{
			Renderer[] bodyRenderers = body.GetComponentsInChildren<Renderer> ();
			foreach (Renderer rend in bodyRenderers) {
				// Reading material gives each renderer its own material copy, so the black tint
				// does not reach other objects that share it.
				rend.material.color = Color.black;
			}
		}

		nextFlicker = Time.time + flickerTime;
	}

	void Update ()
	{
		// stop emitting smoke after a while
		if (Time.time > particleTime)
		{
			if(smokeParticles != null) {
				smokeParticles.Stop(true);
			}

			if(ashParticles != null) {
				ashParticles.Stop(true);
			}

			if(shockParticles != null) {
				shockParticles.Stop(true);
			}

			if(body != null) {
				body.SetActive(false);
			}

			if(skeleton != null) {
				skeleton.SetActive(false);
			}

			// With these cleared, toggleSkeleton does nothing from here on.
			body = null;
			skeleton = null;
			
			// Pushes the next stop 60 s ahead so this block does not run every frame; the object
			// is destroyed 2 s after the first stop.
			particleTime = Time.time + 60.0f;
		}

		// flicker between the zombie body and see through zombie skeleton
		if (Time.time > nextFlicker) 
		{
			toggleSkeleton();
			nextFlicker = Time.time + flickerTime ;
		}
	}
	
	private void toggleSkeleton ()
	{
		if (body != null && skeleton != null) 
		{
			body.SetActive (!body.activeSelf);
			// Reads body's state after toggling it, so the skeleton always shows the opposite of
			// the body.
			skeleton.SetActive (!body.activeSelf);
		}
	}

}
