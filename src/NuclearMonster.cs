/*
 * Drives an enemy with two timed attacks. Attack tries a ranged spit first, needing the primary
 * range window and a clear line, then a melee grab in the secondary window. Either attack sets its
 * cooldown and turning, then starts a coroutine that plays a warning pose before the strike. Spit
 * and Grab clear isAttacking and set a movement cooldown whose length depends on the outcome.
 * ChooseDirection picks one grid step toward the player, skipping steps already in
 * failedDirections and adding each pick to that list.
 */
using UnityEngine;
using System.Collections;

public class NuclearMonster : Enemy
{
	const int grabLayerMask = 1 << 8; // Pickup
	const int spitLayerMask = 1 << 10; // Obstructions;
	
	public Transform mouthTransform;
	
	public AudioClip spitAudio;
	public AudioClip swipeHitAudio;
	public AudioClip swipeMissAudio;
	
	public GameObject spitProjectile;
	
	/// <summary>
	/// Places the monster at column x on the slice's surface, with z equal to the slice index, then
	/// registers it with the slice and claims that column in curClaim.
	/// </summary>
	public static NuclearMonster Create(Slice slice, int x)
	{
		GameObject go = PrefabFactory.Instance.CreateNuclearMonster();
		NuclearMonster monster = go.GetComponent<NuclearMonster> ();
		monster.transform.position = new Vector3 (x, slice.SurfaceHeight (), slice.Index ());
		monster.groundPosition = monster.transform.position;
		monster.groundTarget = monster.groundPosition;
		monster.slice = slice;
		monster.targetSlice = slice;
		slice.AddEnemy (monster);
		slice.Claim (x);
		monster.curClaim = x;
		return monster;
	}
	
	protected override void Start()
	{
		base.Start ();
	}
	
	protected override bool Attack ()
	{
		// if we don't have a player, snap our facing to the grid and return false
		if (player == null) {
			TurnToGrid();
			return false;
		}
		
		// find a direction toward them
		Vector3 direction = player.GroundTarget () - groundPosition;
		direction.y = 0f;
		
		float mag = direction.magnitude;
		
		// check for spit attack, set cooldowns true, turn toward, set attacking, and begin coroutine, return true
		RaycastHit hit;
		// The linecast runs half a unit above the ground and only against the obstructions mask,
		// so spitting needs an unblocked line. Because spit is tested first, it wins wherever the
		// two range windows overlap.
		if(!primaryAttackCoolingDown && mag > minPrimaryAttackRange && mag < maxPrimaryAttackRange && !Physics.Linecast(groundPosition + Vector3.up * 0.5f, player.GroundTarget() + Vector3.up * 0.5f, out hit, spitLayerMask)){
			// The cooldown covers warning plus attack time plus a random gap; with warning 1,
			// duration 0.5 and a gap of 2 to 4, it lands between 3.5 and 5.5 seconds.
			primaryAttackCoolDownRemaining = primaryAttackWarningPeriod + primaryAttackDuration + Random.Range (minPrimaryAttackPeriod, maxPrimaryAttackPeriod);
			primaryAttackCoolingDown = true;
			movementCoolDownRemaining = 0.5f;
			movementCoolingDown = false;
			turnDirection = direction.normalized;
			isTurning = true;
			isAttacking = true;
			StartCoroutine(WarnAndSpit());	
			
			return true;
		} else if(!secondaryAttackCoolingDown && mag > minSecondaryAttackRange && mag < maxSecondaryAttackRange){
			secondaryAttackCoolDownRemaining = secondaryAttackWarningPeriod + secondaryAttackDuration + Random.Range (minSecondaryAttackPeriod, maxSecondaryAttackPeriod);
			secondaryAttackCoolingDown = true;
			movementCoolDownRemaining = 0f;
			movementCoolingDown = false;
			turnDirection = direction.normalized;
			isTurning = true;
			isAttacking = true;
			StartCoroutine(WarnAndGrab());
			
			return true;
		} else {
			TurnToGrid ();
			return false;
		}
	}
	
	/// <summary>
	/// Snaps the facing to whichever horizontal axis dominates, and ties go to z: (0.6, 0, -0.8)
	/// becomes back and (0.7, 0, 0.7) becomes forward.
	/// </summary>
	void TurnToGrid()
	{
		if(Mathf.Abs(turnDirection.x) > Mathf.Abs(turnDirection.z)){
			if(turnDirection.x < 0){
				turnDirection = Vector3.left;	
			} else {
				turnDirection = Vector3.right;	
			}
		} else {
			if(turnDirection.z < 0){
				turnDirection = Vector3.back;	
			} else {
				turnDirection = Vector3.forward;	
			}
		}
		
		isTurning = true;
	}
	
	/// <summary>
	/// Splits the warning period 25/75 around the warning pose, so the grab lands about one warning
	/// period after Attack started it.
	/// </summary>
	IEnumerator WarnAndGrab()
	{
		yield return new WaitForSeconds(secondaryAttackWarningPeriod * 0.25f);
		
		WarnGrab();
		
		yield return new WaitForSeconds(secondaryAttackWarningPeriod * 0.75f);
		
		Grab();
	}
	
	IEnumerator WarnAndSpit()
	{
		yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.25f);
		
		WarnSpit();
		
		yield return new WaitForSeconds(primaryAttackWarningPeriod * 0.75f);
		
		Spit();
	}
	
	void WarnGrab()
	{
		if(secondaryAttackPose != string.Empty){
			animation.Play(secondaryAttackPose);	
		}
	}
	
	void WarnSpit()
	{
		if(primaryAttackPose != string.Empty){
			animation.Play(primaryAttackPose);	
		}
	}
	
	void Grab()
	{
		isAttacking = false;
		
		// Cast the line in a suitable direction, filtered only against pickups
		RaycastHit hit;
		// Casts forward as far as the maximum grab range against the grab mask alone; any hit
		// there damages the main player.
		if(Physics.Linecast(groundPosition + Vector3.up * 0.5f, groundPosition + Vector3.up * 0.5f + transform.forward.normalized * maxSecondaryAttackRange, out hit, grabLayerMask)){
			// Then if we hit the mainplayer, do the thing, else whiff						
			MainPlayer.Instance.Damage(secondaryAttackDamage, false);
			// A hit locks movement for 2 seconds, a miss for only 0.5.
			movementCoolDownRemaining = 2.0f;
			movementCoolingDown = true;
			if(swipeHitAudio != null){
				audio.PlayOneShot(swipeHitAudio);	
			}
		} else {
			movementCoolDownRemaining = 0.5f;
			movementCoolingDown = true;
			if(swipeMissAudio != null){
				audio.PlayOneShot(swipeMissAudio);	
			}
		}
		
		if(secondaryAttackAnimation != string.Empty){
			animation.Play(secondaryAttackAnimation);	
		}
	}
	
	void Spit()
	{
		// Uses the facing at release time, after the turn begun in Attack has had the warning
		// period to proceed.
		Vector3 direction = transform.forward;
		
		// Without a mouth transform or projectile prefab nothing is fired, but the cooldown and
		// animation below still apply.
		if(mouthTransform != null && spitProjectile != null){
			GameObject go = (GameObject)Instantiate(spitProjectile);
			EnemyProjectile ep = go.GetComponent <EnemyProjectile>();
			ep.Init (mouthTransform.position, direction);
			
			if(spitAudio != null){
				audio.PlayOneShot(spitAudio);	
			}
		}
		
		movementCoolDownRemaining = 0.5f;
		movementCoolingDown = true;
		isAttacking = false;
		
		if(primaryAttackAnimation != string.Empty){
			animation.Play(primaryAttackAnimation);	
		}
	}
	
	/// <summary>
	/// Each call records its pick in failedDirections, so repeated calls after failed moves try the
	/// next option. Once all four are recorded, it returns zero and records None.
	/// </summary>
	protected override Vector3 ChooseDirection()
	{
		Vector3 localDirection = Vector3.zero;
		Direction toAdd = Direction.None;
		
		Vector3 delta = player.transform.position - groundPosition;
		// Order of cases: a floater forces back. On the player's slice it steps toward them on x.
		// On a lower slice index it tries forward first. In the player's column it tries back
		// first. Otherwise the larger of the x and z gaps decides.
		if(curFloater != null){
			
			localDirection = Vector3.back;
			toAdd = Direction.Back;
			
		} else if(slice.Index () == player.SliceIndex () && !player.IsDead()){ 
				
			// A player at delta x -3 on this slice gives Left; if Left has failed, the search
			// falls to Right, Back, then Forward.
			if(delta.x < 0 && !failedDirections.Contains (Direction.Left)){
				localDirection = Vector3.left;
				toAdd = Direction.Left;
			} else if(!failedDirections.Contains (Direction.Right)){
				localDirection = Vector3.right;
				toAdd = Direction.Right;
			} else if(!failedDirections.Contains (Direction.Back)){
				localDirection = Vector3.back;
				toAdd = Direction.Back;
			} else if(!failedDirections.Contains (Direction.Forward)){
				localDirection = Vector3.forward;
				toAdd = Direction.Forward;
			} 			
			
		} else if(slice.Index () < player.SliceIndex () && !player.IsDead()){
			
			if(!failedDirections.Contains (Direction.Forward)){
				localDirection = Vector3.forward;
				toAdd = Direction.Forward;
			} else if(delta.x < 0 && !failedDirections.Contains (Direction.Left)){
				localDirection = Vector3.left;
				toAdd = Direction.Left;
			} else if(!failedDirections.Contains (Direction.Right)){
				localDirection = Vector3.right;
				toAdd = Direction.Right;
			} else if(!failedDirections.Contains (Direction.Back)){
				localDirection = Vector3.back;
				toAdd = Direction.Back;
			} 
			
		} else if (Mathf.Round(groundPosition.x) == Mathf.Round (player.transform.position.x) && !player.IsDead()) {
			
			if(!failedDirections.Contains (Direction.Back)){
				localDirection = Vector3.back;
				toAdd = Direction.Back;
			} else if(delta.x < 0 && !failedDirections.Contains (Direction.Left)){
				localDirection = Vector3.left;
				toAdd = Direction.Left;
			} else if(!failedDirections.Contains (Direction.Right)){
				localDirection = Vector3.right;
				toAdd = Direction.Right;
			} else if(!failedDirections.Contains (Direction.Forward)){
				localDirection = Vector3.forward;
				toAdd = Direction.Forward;
			} 
			
		} else if (Mathf.Abs (delta.x) > Mathf.Abs (delta.z)) {
			
			if(delta.x < 0 && !failedDirections.Contains (Direction.Left)){
				localDirection = Vector3.left;
				toAdd = Direction.Left;
			} else if(delta.x > 0 && !failedDirections.Contains (Direction.Right)){
				localDirection = Vector3.right;
				toAdd = Direction.Right;
			} else if(delta.z < 0 && !failedDirections.Contains (Direction.Back)){
				localDirection = Vector3.back;
				toAdd = Direction.Back;
			} else if(!failedDirections.Contains (Direction.Forward)){
				localDirection = Vector3.forward;
				toAdd = Direction.Forward;
			}
			
		} else {

			if(delta.z < 0 && !failedDirections.Contains (Direction.Back)){
				localDirection = Vector3.back;
				toAdd = Direction.Back;
			} else if(delta.z > 0 && !failedDirections.Contains (Direction.Forward)){
				localDirection = Vector3.forward;
				toAdd = Direction.Forward;
			} else if(delta.x < 0 && !failedDirections.Contains (Direction.Left)){
				localDirection = Vector3.left;
				toAdd = Direction.Left;
			} else if(!failedDirections.Contains (Direction.Right)){
				localDirection = Vector3.right;
				toAdd = Direction.Right;
			}
			
		}
		
		failedDirections.Add (toAdd);
		return localDirection;
	}
}
