/*
 * Plays or stops all of the model's effect particles on request, and stops them in Awake so they
 * stay off until first played.
 */
using UnityEngine;

public class PlayerWeaponModel : Gibs {
	public Transform muzzleTransform;
	public ParticleFix[] effectParticles;
	private bool firstPlay = true;
	
	protected override void Awake () {
		base.Awake();
		StopEffects();
	}
	
	public void PlayEffects () {
		foreach (ParticleFix p in effectParticles) {
			p.Play(true);
		}
		
		firstPlay = false;
	}
	
	public void StopEffects () {
		foreach (ParticleFix p in effectParticles) {
			p.Stop(true);
		}
	}
}
