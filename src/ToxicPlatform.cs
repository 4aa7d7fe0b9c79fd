/*
 * Animates a floating platform with randomized animation timing, plays sounds by index, exposes
 * its floater and sets the emission of all child particle components.
 */
using UnityEngine;

public class ToxicPlatform : MonoBehaviour
{
		public AnimatedFloater animatedFloater;
		public AudioClip[] sounds;

		// Use this for initialization
		void Start ()
		{
				// randomize start point and speed
				foreach (AnimationState state in animation) {
						// A random start time and a speed cut of up to 20% keep identical
						// platforms out of sync.
						state.time = UnityEngine.Random.Range (0.0f, state.length);
						state.speed *= UnityEngine.Random.Range (0.8f, 1.0f);
				}
		}
	
		public void PlaySound (int ind)
		{
		// Indices at or past the end of the array are ignored.
		if (ind < sounds.Length) {
			audio.PlayOneShot (sounds [ind]);
		}
		}

	public void PlayFloaterSound (int ind)
		{

		}

		public Floater GetFloater ()
		{
				return animatedFloater;
		}

		public void SetWasteEmission (int emission)
		{
				ParticleFix[] particles = GetComponentsInChildren<ParticleFix> ();
				foreach (ParticleFix part in particles) {
						part.SetEmission (emission);
				}
		}
}
