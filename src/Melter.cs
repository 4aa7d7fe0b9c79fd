/*
 * Starts every listed particle effect and switches on every listed light when Melt is called, and
 * records a flag that nothing here clears.
 */
using UnityEngine;

public class Melter : MonoBehaviour {
	public ParticleFix[] particles;
	public Light[] lights;
	private bool isMelting;
	
	public Melter () {
	}
	
	public void Melt () {
		foreach (ParticleFix p in particles) {
			p.Play();
		}
		
		foreach (Light l in lights) {
			l.enabled = true;
		}
		isMelting = true;
	}
	
	public bool IsMelting () {
		return isMelting;
	}
}
