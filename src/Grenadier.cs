/*
 * An enemy that throws grenades at the player when in range with a clear line. Create places it on
 * a slice column and claims that column. Attack checks distance and a line cast, then sets attack
 * and movement cooldowns and turns toward the player. It starts a coroutine that strikes a pose
 * after a quarter of the warning period and throws after the rest. The grenade launches at once,
 * or after the throw animation's length when an animation is set.
 */
using UnityEngine;
using System.Collections;

public class Grenadier : Enemy {
	public Transform handTransform;
	
	/// <summary>
	/// The line-of-sight cast tests layer 10 only.
	/// </summary>
	private int checkLayerMask = 1 << 10;
	
	public static Grenadier Create(Slice slice, int x) {
		GameObject prefab = PrefabFactory.Instance.CreateGrenadier();
		
		Grenadier grenadier = prefab.GetComponent<Grenadier>();
		
		grenadier.transform.position = new Vector3(x, slice.SurfaceHeight(), slice.Index());
		grenadier.groundPosition = grenadier.transform.position;
		grenadier.groundTarget = grenadier.groundPosition;
		
		grenadier.slice = slice;
		grenadier.targetSlice = slice;
		slice.AddEnemy(grenadier);
		slice.Claim(x);
		grenadier.curClaim = x;
		
		return grenadier;
	}
	
	protected override void Start() {
		base.Start();
	}
	
	protected override bool Attack() {
		if (player == null) {
			TurnToGrid();
			return false;
		}
		
		Vector3 delta = player.GroundTarget()-groundPosition;
		delta.y = 0.0f;
		float distance = delta.magnitude;
		if (distance < minPrimaryAttackRange || distance > maxPrimaryAttackRange) {
			TurnToGrid();
			return false;
		}
		
		RaycastHit hit;
		// Cast half a unit above both ground points; any layer-10 hit in between cancels the
		// attack and squares up the facing.
		if (Physics.Linecast(groundPosition+Vector3.up*0.5f, player.GroundTarget()+Vector3.up*0.5f, out hit, checkLayerMask)) {
			TurnToGrid();
			return false;
		}
		
		// Both cooldowns cover the warning and the attack plus a random gap, so the grenadier
		// neither moves nor attacks again mid-throw.
		primaryAttackCoolDownRemaining = primaryAttackWarningPeriod +
										 primaryAttackDuration +
										 Random.Range(minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
		primaryAttackCoolingDown = true;
		
		movementCoolDownRemaining = primaryAttackWarningPeriod +
									primaryAttackDuration +
									Random.Range(minHopPeriod, maxHopPeriod);
		movementCoolingDown = true;
		
		turnDirection = delta.normalized;
		isTurning = true;
		isAttacking = true;
		
		StartCoroutine(WarnAndThrow(distance));

		return true;
	}
	
	private void TurnToGrid() {
		// Snaps the facing to the dominant horizontal axis; for example, (0.6, 0, -0.8) becomes
		// back, and ties go to the z axis.
		if (Mathf.Abs(turnDirection.x) > Mathf.Abs(turnDirection.z)) {
			if (turnDirection.x < 0.0f) {
				turnDirection = Vector3.left;
			} else {
				turnDirection = Vector3.right;
			}
		} else if (turnDirection.z < 0.0f) {
			turnDirection = Vector3.back;
		} else {
			turnDirection = Vector3.forward;
		}
		isTurning = true;
	}
	
	private IEnumerator WarnAndThrow(float distance) {
		yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.25f);
		
		Warn();
		
		yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.75f);
		
		Throw(distance);
	}
	
	private void Warn() {
		if (primaryAttackPose != string.Empty) {
			animation.Play(primaryAttackPose);
		}
	}
	
	private void Throw(float distance) {
		if (primaryAttackAnimation != string.Empty) {
			animation.Play(primaryAttackAnimation);
			StartCoroutine(WaitThenLaunchGrenade(animation.GetClip(primaryAttackAnimation).length, distance));
		} else {
			LaunchGrenade(distance);
		}
	}

	private IEnumerator WaitThenLaunchGrenade(float waitTime, float distance) {
		yield return new WaitForSeconds(waitTime);
		LaunchGrenade(distance);
	}
		
	private void LaunchGrenade(float distance) {
		Grenade grenade = Grenade.Create(handTransform.position, handTransform.rotation);
		// The throw rises at about 27 degrees (1 up for 2 forward), and its force scales with
		// distance; for example, 3 units gives a force of 1650.
		grenade.AddForce((transform.forward*2.0f + transform.up).normalized * 550.0f * distance);
		grenade.AddTorque(grenade.transform.right * -2000.0f);
		
		isAttacking = false;
	}
}
