/*
 * Drives a hazard that alternates between a quiet cooldown of 3 to 5 seconds and a shock of 1 to 2
 * seconds. The damage box, light, particles and shock audio are enabled only while shocking.
 * Sparks fire on a separate timer every 0.25 to 2 seconds, and the paused game state freezes both
 * timers.
 */
using UnityEngine;

public class Pole : MonoBehaviour {
	public AudioSource sparkAudioSource;
	public AudioSource shockAudioSource;
	public ParticleFix sparkParticles;
	public ParticleFix shockParticles;
	public ParticleFix smokeParticles;
	public BoxCollider damageBox;
	public Light shockLight;
	
	private bool shocking;
	private float remainingCooldown;
	private float remainingShock;
	private float remainingSparkCooldown;
	
	private float minCooldown = 3f;
	private float maxCooldown = 5f;
	private float minShock = 1f;
	private float maxShock = 2f;
	private float minSparkCooldown = 0.25f;
	private float maxSparkCooldown = 2f;
	
	void Start () {
		damageBox.enabled = false;
		shockLight.enabled = false;
		shocking = false;
		// A random first cooldown per pole staggers nearby poles so they do not shock together.
		remainingCooldown = UnityEngine.Random.Range(minCooldown, maxCooldown);
		remainingSparkCooldown = UnityEngine.Random.Range(minSparkCooldown, maxSparkCooldown);
	}
	
	void Update () {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		
		// Only the timer for the current phase counts down, and each phase change draws a new
		// random length for the next one.
		if (shocking) {
			remainingShock -= Time.deltaTime;
			
			if (remainingShock <= 0f) {
				shocking = false;
				damageBox.enabled = false;
				shockLight.enabled = false;
				shockParticles.Stop();
				smokeParticles.Stop();
				remainingCooldown = UnityEngine.Random.Range(minCooldown, maxCooldown);
				
				if (shockAudioSource != null) {
					shockAudioSource.Pause();
				}
			}
		} else {
			remainingCooldown -= Time.deltaTime;
			
			if (remainingCooldown <= 0f) {
				shocking = true;
				damageBox.enabled = true;
				shockLight.enabled = true;
				shockParticles.Play();
				smokeParticles.Play();
				remainingShock = UnityEngine.Random.Range(minShock, maxShock);
				
				if (shockAudioSource != null) {
					shockAudioSource.Play();
				}
			}
		}
		
		//spark cooldown
		remainingSparkCooldown -= Time.deltaTime;
		if (remainingSparkCooldown <= 0f) {
			sparkParticles.Play();
			remainingSparkCooldown = UnityEngine.Random.Range(minSparkCooldown, maxSparkCooldown);
			
			if (sparkAudioSource != null) {
				sparkAudioSource.Play();
			}
		}
	}
}
