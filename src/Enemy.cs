using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the hopping enemies. Each frame it counts its cooldowns down, turns toward
/// turnDirection, tries an attack when the primary attack is ready, and otherwise hops one cell
/// toward the player over free cells of the live slices, resting between hops. Hits come from
/// the player's projectiles, explosions and melee sweeps through Damage.
/// </summary>
public class Enemy : MonoBehaviour
{
	// A hop lasts a quarter second and arcs half a unit high; turning runs at two turns a second.
	const float hopTime = 0.25f;
	const float hopHeight = 0.5f;
	const float turnSpeed = 720.0f;
	// Scales a projectile's force multiplier and an explosion's push, as MeleeWeapon scales its
	// stopping power.
	const float hitForce = 500.0f;

	public int health = 1;

	public float minHopPeriod;
	public float maxHopPeriod;

	public float minPrimaryAttackRange;
	public float maxPrimaryAttackRange;
	public float primaryAttackWarningPeriod;
	public float primaryAttackDuration;
	public float minPrimaryAttackPeriod;
	public float maxPrimaryAttackPeriod;
	public string primaryAttackPose = string.Empty;
	public string primaryAttackAnimation = string.Empty;

	public float minSecondaryAttackRange;
	public float maxSecondaryAttackRange;
	public float secondaryAttackWarningPeriod;
	public float secondaryAttackDuration;
	public float minSecondaryAttackPeriod;
	public float maxSecondaryAttackPeriod;
	public string secondaryAttackPose = string.Empty;
	public string secondaryAttackAnimation = string.Empty;
	public int secondaryAttackDamage;

	public AudioClip shockSound;

	protected MainPlayer player;

	// groundPosition and slice are where the enemy stands; groundTarget and targetSlice where it
	// is hopping to. The claim, and the place in a slice's enemy list, belong to the target.
	protected Vector3 groundPosition;
	protected Vector3 groundTarget;
	protected Slice slice;
	protected Slice targetSlice;
	protected int curClaim;
	protected Floater curFloater;

	protected float primaryAttackCoolDownRemaining;
	protected bool primaryAttackCoolingDown;
	protected float secondaryAttackCoolDownRemaining;
	protected bool secondaryAttackCoolingDown;
	protected float movementCoolDownRemaining;
	protected bool movementCoolingDown;

	protected Vector3 turnDirection = Vector3.forward;
	protected bool isTurning;
	protected bool isAttacking;

	// Directions ChooseDirection has given during the current hop decision.
	protected List<Direction> failedDirections = new List<Direction>();

	private bool isHopping;
	private float hopElapsed;
	private bool isTutorialEnemy;

	protected virtual void Start()
	{
		player = MainPlayer.Instance;
	}

	void Update()
	{
		if (GameData.gameState == GameState.PAUSED)
			return;

		// The row under the enemy was dropped behind the player, so the enemy goes with it, freeing
		// the cell it was hopping to.
		if (slice == null || targetSlice == null) {
			if (targetSlice != null) {
				targetSlice.Unclaim(curClaim);
				targetSlice.RemoveEnemy(this);
			}
			Destroy(gameObject);
			return;
		}

		// Tutorial enemies stand still and wait to be shot.
		if (isTutorialEnemy)
			return;

		float dt = Time.deltaTime;

		if (primaryAttackCoolingDown) {
			primaryAttackCoolDownRemaining -= dt;
			if (primaryAttackCoolDownRemaining <= 0.0f)
				primaryAttackCoolingDown = false;
		}
		if (secondaryAttackCoolingDown) {
			secondaryAttackCoolDownRemaining -= dt;
			if (secondaryAttackCoolDownRemaining <= 0.0f)
				secondaryAttackCoolingDown = false;
		}
		if (movementCoolingDown) {
			movementCoolDownRemaining -= dt;
			if (movementCoolDownRemaining <= 0.0f)
				movementCoolingDown = false;
		}

		if (isTurning)
			turn(dt);

		if (isHopping) {
			advanceHop(dt);
			return;
		}

		if (isAttacking)
			return;

		// Attack is asked only when no attack runs and the primary cooldown is over, so an
		// attack that starts is never started again mid-way.
		if (!primaryAttackCoolingDown && Attack())
			return;

		if (!movementCoolingDown && player != null)
			chooseAndHop();
	}

	/// <summary>
	/// Starts an attack when one is possible; returns true only when an attack starts. A plain
	/// zombie has no attack of its own (it hurts by touch), so the base starts nothing.
	/// </summary>
	protected virtual bool Attack()
	{
		return false;
	}

	/// <summary>
	/// One axis step toward the player, the larger axis first, then the other one, skipping
	/// directions already in failedDirections. Each choice is recorded there; zero (recorded as
	/// Direction.None) once no step toward the player is left.
	/// </summary>
	protected virtual Vector3 ChooseDirection()
	{
		Vector3 delta = player.GroundTarget() - groundPosition;
		int dx = Mathf.RoundToInt(delta.x);
		int dz = Mathf.RoundToInt(delta.z);

		Direction alongX = dx < 0 ? Direction.Left : (dx > 0 ? Direction.Right : Direction.None);
		Direction alongZ = dz < 0 ? Direction.Back : (dz > 0 ? Direction.Forward : Direction.None);

		Direction first = alongZ;
		Direction second = alongX;
		if (Mathf.Abs(dx) > Mathf.Abs(dz)) {
			first = alongX;
			second = alongZ;
		}

		Direction choice = Direction.None;
		if (first != Direction.None && !failedDirections.Contains(first)) {
			choice = first;
		} else if (second != Direction.None && !failedDirections.Contains(second)) {
			choice = second;
		}

		failedDirections.Add(choice);
		return directionVector(choice);
	}

	/// <summary>
	/// Returns true once dead. Health at 0 or below explodes the enemy; an enemy already dead
	/// takes no more damage.
	/// </summary>
	public virtual bool Damage(int damage, Vector3 position, Vector3 force, DestructionEffect effect, bool isWeapon = false)
	{
		if (health <= 0)
			return true;

		health -= damage;
		if (health <= 0) {
			explode(force, effect, isWeapon);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Frees the claimed cell, leaves the slice, records a kill made by the player's weapon and
	/// removes the enemy.
	/// </summary>
	protected virtual void explode(Vector3 force, DestructionEffect effect, bool isWeapon = false)
	{
		if (targetSlice != null) {
			targetSlice.Unclaim(curClaim);
			targetSlice.RemoveEnemy(this);
		}

		if (isWeapon)
			GameServiceManager.Instance.RecordKill();

		Destroy(gameObject);
	}

	protected void PlayShockSound()
	{
		if (shockSound != null && audio != null)
			audio.PlayOneShot(shockSound);
	}

	/// <summary>
	/// The enemy stays where it stands and never attacks; it only waits to be shot.
	/// </summary>
	public void MakeTutorialEnemy()
	{
		isTutorialEnemy = true;
	}

	/// <summary>
	/// The player's projectiles hurt by their damage and push by their force multiplier; an
	/// explosive one sets the pieces on fire. An explosion kills outright and throws the pieces
	/// away from it, burning; it counts as the player's kill unless it is an enemy's grenade.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		Projectile projectile = other.gameObject.GetComponent<Projectile>();
		if (projectile != null) {
			DestructionEffect effect = projectile.IsExplosive() ? DestructionEffect.Fire : DestructionEffect.None;
			Damage(projectile.Damage(), projectile.transform.position,
				   projectile.transform.forward * hitForce * projectile.ForceMultiplier(), effect, true);
			return;
		}

		if (other.gameObject.GetComponent<Explosion>() != null) {
			Vector3 away = transform.position - other.transform.position;
			away.y = 0.0f;
			bool byPlayer = other.gameObject.GetComponent<PlayerHarmingExplosion>() == null;
			Damage(health, other.transform.position, (away.normalized + Vector3.up) * hitForce, DestructionEffect.Fire, byPlayer);
		}
	}

	/// <summary>
	/// Clears failedDirections, then asks ChooseDirection until a hop is taken or it returns
	/// zero, and rests before the next decision either way.
	/// </summary>
	private void chooseAndHop()
	{
		failedDirections.Clear();

		// Four directions and None: no decision needs more tries than that.
		for (int tries = 0; tries < 5; ++tries) {
			Vector3 direction = ChooseDirection();
			if (direction == Vector3.zero || hop(direction))
				break;
		}

		movementCoolDownRemaining = hopTime + Random.Range(minHopPeriod, maxHopPeriod);
		movementCoolingDown = true;
	}

	/// <summary>
	/// Starts a hop onto the neighbouring cell when it lies on a live slice and is free (walkable,
	/// unclaimed, not deadly): claims it, frees the old one and moves to the new slice's list.
	/// </summary>
	private bool hop(Vector3 direction)
	{
		int x = Mathf.RoundToInt(groundPosition.x + direction.x);
		Slice next = slice;
		if (direction.z != 0.0f)
			next = MapGenerator.Instance.SliceAt(groundPosition.z + direction.z);

		if (next == null || !next.IsFree(x))
			return false;

		next.Claim(x);
		slice.Unclaim(curClaim);
		if (next != slice) {
			slice.RemoveEnemy(this);
			next.AddEnemy(this);
		}
		curClaim = x;
		targetSlice = next;
		groundTarget = new Vector3(x, next.SurfaceHeight(), next.Index());

		turnDirection = direction;
		isTurning = true;
		isHopping = true;
		hopElapsed = 0.0f;
		return true;
	}

	private void advanceHop(float dt)
	{
		hopElapsed += dt;
		float t = Mathf.Clamp01(hopElapsed / hopTime);
		transform.position = Vector3.Lerp(groundPosition, groundTarget, t) + Vector3.up * (hopHeight * 4.0f * t * (1.0f - t));

		if (t >= 1.0f) {
			isHopping = false;
			groundPosition = groundTarget;
			slice = targetSlice;
		}
	}

	private void turn(float dt)
	{
		Vector3 flat = new Vector3(turnDirection.x, 0.0f, turnDirection.z);
		if (flat == Vector3.zero) {
			isTurning = false;
			return;
		}

		Quaternion target = Quaternion.LookRotation(flat);
		transform.rotation = Quaternion.RotateTowards(transform.rotation, target, turnSpeed * dt);
		if (Quaternion.Angle(transform.rotation, target) < 0.5f) {
			transform.rotation = target;
			isTurning = false;
		}
	}

	private static Vector3 directionVector(Direction direction)
	{
		switch (direction) {
		case Direction.Left:
			return Vector3.left;
		case Direction.Right:
			return Vector3.right;
		case Direction.Back:
			return Vector3.back;
		case Direction.Forward:
			return Vector3.forward;
		default:
			return Vector3.zero;
		}
	}
}
