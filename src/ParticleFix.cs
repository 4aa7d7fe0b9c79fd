/*
 * Wraps the object's particle system with null-guarded play, stop, emit and rate calls, can start
 * it on Awake, and skips playback entirely in low-quality mode when configured to.
 */
using UnityEngine;

public class ParticleFix : MonoBehaviour {
	//must be > 0 for things to work
	private const float smallInterval = 0.005f;
	public bool playOnAwake;
	public bool clearOnEveryPlay;
	public bool disableOnLowQuality;
	private bool firstPlay = true;

	void Awake () {
		if (particleSystem != null && playOnAwake) {
			Play (true);
		}
	}

	public void Play (bool withChildren = true) {
		if (disableOnLowQuality && GameData.lowQualityMode == 1) {
			return;
		}

		if (particleSystem != null) {
			// Simulate with restart set resets the system and advances it slightly. This clears
			// old particles before the first play, or before every play if clearOnEveryPlay is
			// set.
			if (firstPlay || clearOnEveryPlay) {
				particleSystem.Simulate(smallInterval, true, true);
			}
			particleSystem.Play(withChildren);

			firstPlay = false;
		}
	}
	
	public void Stop (bool withChildren = true) {
		if (particleSystem != null) {
			particleSystem.Stop();
		}
	}

	public void Emit (int n) {
		if (particleSystem != null) {
			particleSystem.Emit(n);
		}
	}
	
	public void SetEmission (int emission) {
		if (particleSystem != null) {
			particleSystem.emissionRate = emission;
		}
	}
	
	public bool IsPlaying () {
		if (particleSystem != null) {
			return particleSystem.isPlaying;
		}
		return false;
	}
}
