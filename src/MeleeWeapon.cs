/*
 * Implements a close-range weapon that sweeps a sphere along the aim direction and damages every
 * enemy it passes through. Ammo drains on each attack and also over time. Advance starts the two
 * looping audio sources on its first call, then each frame fades the attack loop's volume and
 * pitch toward their trigger-held or released targets. TriggerDown and TriggerUp add starting and
 * stopping the player model's effects, and TearDown stops and destroys both audio components
 * before the base teardown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MeleeWeapon : Weapon {
	private const float attackAudioSpeed = 2f;
	public UnityEngine.Object hitObject;
	public float radius;
	public float stoppingPower;
	public float idleBurnRate;
	public float attackBurnRate;
	public AudioSource idleAudioSource;
	public AudioSource attackingAudioSource;
	private float attackAudioIntensity;
	private float offAttackPitch;
	private float onAttackPitch;
	private bool isInitialized;
	
	public MeleeWeapon () {
	}

	public override void IncrementKills () {
        kills++;
	}

	protected override bool attack (Vector3 visualOrigin, Vector3 shotOrigin, Vector3 direction) {
		if (ammo > 0f) {
			List<Enemy> usedEnemies = new List<Enemy>();
			RaycastHit[] hits;
			List<RaycastHit> sphereHits = new List<RaycastHit>();
			int layerMask = 1 << 9;
			// Only bit 9 is set, so the sweep reports colliders on layer 9 alone.
			hits = Physics.SphereCastAll(shotOrigin, radius, direction, range, layerMask);
			foreach (RaycastHit hit in hits) {
				sphereHits.Add(hit);
			}
			
			// Hits are handled nearest first by scanning for the smallest distance on each pass.
			// An enemy with several hit colliders is damaged only once, at its closest point,
			// because usedEnemies is checked before damage.
			while (sphereHits.Count > 0) {
				RaycastHit closestHit = sphereHits[0];
				foreach (RaycastHit hit in sphereHits) {
					if (hit.distance < closestHit.distance) {
						closestHit = hit;
					}
				}
				Enemy e = closestHit.collider.gameObject.GetComponent<Enemy>();
				if (e != null && !usedEnemies.Contains(e)) {
					usedEnemies.Add(e);
					bool killed = e.Damage(damage, closestHit.point, direction*500f*stoppingPower, destructionEffect, true);
	                if(killed) {
	                    IncrementKills();
	                }
					PlayFleshImpactSound();
				}
				sphereHits.Remove(closestHit);
			}
		}
		
		// Ammo is burned on every attack, even when it was already zero and nothing was swept. A
		// true return means the ammo is used up.
		ammo -= attackBurnRate;
		
		if (ammo <= 0f) {
			if (audio != null) {
				audio.volume = 0f;
			}
			return true;
		}
		return false;
	}

	public override void TriggerDown () {
		base.TriggerDown();
		
		if (playerWeaponModel != null) {
			playerWeaponModel.PlayEffects();
		}
	}
	
	public override void TriggerUp () {
		base.TriggerUp();
		
		if (playerWeaponModel != null) {
			playerWeaponModel.StopEffects();
		}
	}
	
	public override bool Advance (float t) {
		if (!isInitialized) {
			Init();
		}
		
		if (attackingAudioSource != null) {
			// Volume and pitch both move at 2 units per second, so a full volume fade from 0 to 1
			// takes half a second.
			attackingAudioSource.volume = Mathf.MoveTowards(attackingAudioSource.volume, triggerDown ? 1f : 0f, Time.deltaTime*attackAudioSpeed);
			attackingAudioSource.pitch = Mathf.MoveTowards(attackingAudioSource.pitch, triggerDown ? onAttackPitch : offAttackPitch, Time.deltaTime*attackAudioSpeed);
		}
		
		ammo -= idleBurnRate*t;
		return(ammo <= 0f);
	}
	
	private void Init () {
		if (idleAudioSource != null) {
			idleAudioSource.Play();
		}
		
		if (attackingAudioSource != null) {
			onAttackPitch = attackingAudioSource.pitch;
			// The authored pitch becomes the attacking pitch and a quarter of it becomes the idle
			// one; for example, a pitch of 1 gives 0.25 off the trigger.
			offAttackPitch = attackingAudioSource.pitch/4f;
			attackingAudioSource.volume = 0f;
			attackingAudioSource.pitch = offAttackPitch;
			attackingAudioSource.Play();
		}
		
		isInitialized = true;
	}
	
	protected override void TearDown () {
		Debug.Log ("chainsaw teardown");
		if (idleAudioSource != null) {
			idleAudioSource.Stop();
			idleAudioSource.volume = 0f;
			GameObject.Destroy(idleAudioSource);
			
			Debug.Log ("stopped idle");
		}
		
		if (attackingAudioSource != null) {
			attackingAudioSource.Stop();
			attackingAudioSource.volume = 0f;
			GameObject.Destroy(attackingAudioSource);
			
			Debug.Log ("stopped attack");
		}
		base.TearDown();
	}
}
