using UnityEngine;
using System.Collections.Generic;
using InControl;

/// <summary>
/// The player. It hops cell by cell over the live slices (Hop, or an attached pad's d-pad or
/// left stick), holds one weapon at a time, runs the timed pickups and takes harm. Health is
/// mirrored into GameData.playerHealth for the hearts; the score is the farthest row reached and
/// is submitted at death.
/// </summary>
public class MainPlayer : MonoBehaviour {
	public const int maxHealth = 4;
	
	public static MainPlayer Instance;
	
	public float hopTime = 0.15f;
	public float hopHeight = 0.5f;
	// An upward force of this size throws the player one unit high.
	public float pushHeightForce = 250f;
	// After a hit the player is safe for this long and blinks.
	public float hurtTime = 1.5f;
	public float blinkPeriod = 0.1f;
	public int carDamage = 2;
	public int burningCarDamage = 3;
	public int shockDamage = 1;
	public Vector3 weaponOffset = new Vector3(0f, 0.5f, 0f);
	
	private int health;
	private bool dead;
	private int farthestRow;
	
	private Vector3 groundTarget;
	private Vector3 hopStart;
	private float hopArc;
	private float hopDuration;
	private float hopTimer;
	private bool hopping;
	
	private float hurtRemaining;
	private float blinkTimer;
	private bool blinkHidden;
	
	private Weapon weapon;
	private bool triggerHeld;
	private List<Pickup> activePickups = new List<Pickup>();
	private Character character;
	private Magnet magnet;
	
	public Vector3 GroundTarget() {
		return groundTarget;
	}
	
	public int SliceIndex() {
		return Mathf.RoundToInt(groundTarget.z);
	}
	
	public bool IsDead() {
		return dead;
	}
	
	public Transform HandTransform() {
		return character != null ? character.HandTransform() : transform;
	}
	
	/// <summary>
	/// Turns to face direction and hops one cell that way when that cell lies on a live slice and
	/// is walkable; a blocked cell only turns the player. Ignored mid-hop, while paused and once
	/// dead. Returns true when a hop starts.
	/// </summary>
	public bool Hop(Vector3 direction) {
		if (dead || hopping || GameData.gameState == GameState.PAUSED) {
			return false;
		}
		
		transform.forward = direction;
		return hopTo(groundTarget + direction, hopHeight);
	}
	
	public void TriggerDown() {
		triggerHeld = true;
		if (weapon != null) {
			weapon.TriggerDown();
		}
	}
	
	public void TriggerUp() {
		triggerHeld = false;
		if (weapon != null) {
			weapon.TriggerUp();
		}
	}
	
	/// <summary>
	/// Takes damage hearts. A running shield or the safe time after a hit keeps it off unless
	/// unblockable is set (deadly ground). At no hearts left the player dies, once.
	/// </summary>
	public void Damage(int damage, bool unblockable) {
		if (dead || damage <= 0) {
			return;
		}
		if (!unblockable && (hurtRemaining > 0f || runningPickup(PickupType.Shield) != null)) {
			return;
		}
		
		health = Mathf.Max(0, health - damage);
		GameData.playerHealth = health;
		if (health == 0) {
			die();
			return;
		}
		
		GameCamera.DoDamageEffect();
		hurtRemaining = hurtTime;
		blinkTimer = 0f;
	}
	
	/// <summary>
	/// A pickup of a type already running replaces the old one, which is emptied and ends on the
	/// next frame.
	/// </summary>
	public void AddActivePickup(Pickup p) {
		foreach (Pickup old in activePickups) {
			if (old.pickupType == p.pickupType) {
				old.Empty();
			}
		}
		activePickups.Add(p);
		setEffect(p.pickupType, true);
	}
	
	void Awake() {
		Instance = this;
		magnet = GetComponent<Magnet>();
		health = maxHealth;
		GameData.playerHealth = health;
		groundTarget = transform.position;
	}
	
	void Start() {
		GameData.SetScore(0);
		character = Character.LoadCharacter(GameData.curCharacter, transform.position, transform.rotation);
		if (character != null) {
			character.transform.parent = transform;
			// Some characters start with pickups of their own.
			foreach (Object o in character.startPickups) {
				take(((GameObject)Instantiate(o)).GetComponent<Pickup>());
			}
		}
	}
	
	void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		
		if (!dead) {
			readPad();
			advanceHop();
			advanceHurt();
		}
		advanceWeapon();
		advancePickups();
	}
	
	/// <summary>
	/// Weapon pickups are taken here (Pickup.GiveToPlayer leaves them alone); the rest is harm:
	/// an explosion by distance, a flame, a car and a shock, each pushing by its force.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (dead) {
			return;
		}
		
		Pickup pickup = other.GetComponent<Pickup>();
		if (pickup != null && pickup.pickupType == PickupType.Weapon) {
			take(pickup);
			return;
		}
		
		PlayerHarmingExplosion explosion = other.GetComponent<PlayerHarmingExplosion>();
		if (explosion != null) {
			harm(explosion.Damage(transform.position), explosion.Force(transform.position));
			return;
		}
		
		PlayerDamagingCollider flame = other.GetComponent<PlayerDamagingCollider>();
		if (flame != null) {
			harm(flame.damage, Vector3.zero);
			return;
		}
		
		Car car = other.GetComponent<Car>();
		if (car != null) {
			harm(car.IsBurning() ? burningCarDamage : carDamage, car.Force());
			return;
		}
		
		Shocker shocker = other.GetComponent<Shocker>();
		if (shocker != null) {
			harm(shockDamage, shocker.Force());
		}
	}
	
	private bool hopTo(Vector3 cell, float arc) {
		int x = Mathf.RoundToInt(cell.x);
		int z = Mathf.RoundToInt(cell.z);
		Slice slice = MapGenerator.Instance.SliceAt(z);
		if (slice == null || x < 0 || x >= slice.walkability.Length || !slice.walkability[x]) {
			return false;
		}
		
		hopStart = transform.position;
		groundTarget = new Vector3(x, slice.SurfaceHeight(), z);
		hopArc = arc;
		hopTimer = 0f;
		hopping = true;
		
		Pickup speed = runningPickup(PickupType.Speed);
		float multiplier = speed != null ? speed.multiplier : 1f;
		if (character != null) {
			multiplier *= character.HopMultiplier();
			character.PlayHopAnimation();
			playClip(character.HopAudio(speed != null));
			playClip(character.AdditionalMovementSound());
		}
		hopDuration = hopTime/multiplier;
		return true;
	}
	
	private void advanceHop() {
		if (!hopping) {
			// Standing still, the ground is wherever the player is: a floater may carry it, even
			// off the board.
			groundTarget = transform.position;
			if (groundTarget.x < -0.5f || groundTarget.x > 9.5f) {
				Damage(health, true);
			}
			return;
		}
		
		hopTimer += Time.deltaTime;
		float t = Mathf.Clamp01(hopTimer/hopDuration);
		transform.position = Vector3.Lerp(hopStart, groundTarget, t) + Vector3.up*hopArc*4f*t*(1f - t);
		if (t >= 1f) {
			land();
		}
	}
	
	private void land() {
		hopping = false;
		int row = SliceIndex();
		if (row > farthestRow) {
			farthestRow = row;
			GameData.SetScore(farthestRow);
		}
		
		Slice slice = MapGenerator.Instance.SliceAt(row);
		if (slice != null && slice.death[Mathf.RoundToInt(groundTarget.x)] && !onFloater(slice)) {
			Damage(health, true);
		}
	}
	
	private bool onFloater(Slice slice) {
		Liquid liquid = slice as Liquid;
		if (liquid == null) {
			return false;
		}
		foreach (Floater f in liquid.floaters) {
			if (f != null && f.Covers(transform.position.x)) {
				return true;
			}
		}
		return false;
	}
	
	private void harm(int damage, Vector3 force) {
		int before = health;
		Damage(damage, false);
		if (dead || health == before || force == Vector3.zero) {
			return;
		}
		
		// Knocked one cell along the force's main sideways axis, thrown as high as its upward
		// part; a blocked cell leaves only the bounce in place.
		Vector3 step = Vector3.zero;
		if (force.x != 0f || force.z != 0f) {
			step = Mathf.Abs(force.x) >= Mathf.Abs(force.z) ? Vector3.right*Mathf.Sign(force.x) : Vector3.forward*Mathf.Sign(force.z);
		}
		float arc = force.y/pushHeightForce;
		hopping = false;
		if (!hopTo(groundTarget + step, arc)) {
			hopTo(groundTarget, arc);
		}
	}
	
	private void die() {
		dead = true;
		hopping = false;
		
		foreach (Pickup p in activePickups) {
			p.Empty();
		}
		if (weapon != null) {
			dropWeapon();
		}
		
		if (character != null) {
			// a death by fire or electricity leaves the charred body in view
			bool charred = burnt();
			if (charred) {
				character.Char();
			}
			character.Die(DeathState.Damage);
			if (!charred) {
				character.Hide();
			}
			playClip(character.DeathAudio());
		}
		
		GameCamera.DoDeathEffect();
		GameData.SubmitScore(farthestRow);
	}
	
	/// <summary>
	/// Whether the player touches fire or electricity: a flame, a burning car, a barrel (always
	/// lit), a tesla ground shock or a pole's shock. The volumes that harm on their own call
	/// Damage, so the death looks at what touches the player rather than at who called.
	/// </summary>
	private bool burnt() {
		foreach (Collider c in Physics.OverlapSphere(transform.position + Vector3.up*0.5f, 0.5f)) {
			Car car = c.GetComponent<Car>();
			if (c.GetComponent<PlayerDamagingCollider>() != null || (car != null && car.IsBurning()) || c.GetComponent<RollingBarrel>() != null
				|| c.GetComponentInParent<GroundShockEffect>() != null || c.GetComponent<Shocker>() != null) {
				return true;
			}
		}
		return false;
	}
	
	private void advanceHurt() {
		if (hurtRemaining <= 0f) {
			return;
		}
		
		hurtRemaining -= Time.deltaTime;
		blinkTimer -= Time.deltaTime;
		// The body blinks while safe and is always shown again at the end.
		if (character != null && (hurtRemaining <= 0f ? blinkHidden : blinkTimer <= 0f)) {
			character.Toggle();
			blinkHidden = !blinkHidden;
			blinkTimer = blinkPeriod;
		}
	}
	
	private void take(Pickup pickup) {
		if (pickup.pickupType != PickupType.Weapon) {
			pickup.GiveToPlayer(this);
			return;
		}
		if (weapon != null) {
			dropWeapon();
		}
		
		// Like a timed pickup, the weapon's pickup stays alive, hidden and riding on the player.
		foreach (Renderer r in pickup.GetComponentsInChildren<Renderer>()) {
			r.enabled = false;
		}
		pickup.collider.enabled = false;
		pickup.transform.parent = transform;
		
		weapon = pickup.GetComponent<Weapon>();
		weapon.StartHolding(this);
		if (triggerHeld) {
			weapon.TriggerDown();
		}
		PowerupsGUI.UpdateGUI(weapon.weaponType, weapon.ammo);
	}
	
	/// <summary>
	/// Advance burns idle fuel; Attack fires while the trigger is down. Either reports the weapon
	/// spent, and then it is dropped.
	/// </summary>
	private void advanceWeapon() {
		if (weapon == null) {
			return;
		}
		
		bool spent = weapon.Advance(Time.deltaTime);
		if (weapon.Attack(weaponOffset, transform.forward)) {
			spent = true;
		}
		PowerupsGUI.UpdateGUI(weapon.weaponType, weapon.ammo);
		if (spent) {
			dropWeapon();
		}
	}
	
	private void dropWeapon() {
		PowerupsGUI.UpdateGUI(weapon.weaponType, 0f);
		weapon.Discard();
		Destroy(weapon.gameObject);
		weapon = null;
	}
	
	private void advancePickups() {
		int i = 0;
		while (i < activePickups.Count) {
			Pickup p = activePickups[i];
			bool done = p.Advance(Time.deltaTime);
			// A timer at zero or below empties the bar, which then slides out.
			PowerupsGUI.UpdateGUI(p.pickupType, p.timer);
			if (done) {
				activePickups.RemoveAt(i);
				Destroy(p.gameObject);
				setEffect(p.pickupType, runningPickup(p.pickupType) != null);
			} else {
				i++;
			}
		}
	}
	
	private Pickup runningPickup(PickupType type) {
		foreach (Pickup p in activePickups) {
			if (p.pickupType == type && p.timer > 0f) {
				return p;
			}
		}
		return null;
	}
	
	private void setEffect(PickupType type, bool on) {
		switch (type) {
		case PickupType.Speed:
			if (character != null) {
				character.SpeedEffect(on);
			}
			break;
		case PickupType.Shield:
			if (character != null) {
				character.ShieldEffect(on);
			}
			break;
		case PickupType.Magnet:
			magnet.SetOn(on);
			break;
		}
	}
	
	private void readPad() {
		InputDevice device = InputManager.ActiveDevice;
		if (!device.IsAttached) {
			return;
		}
		
		TwoAxisInputControl stick = device.DPad.WasPressed ? device.DPad : device.LeftStick;
		if (stick.WasPressed) {
			float x = stick.X;
			float y = stick.Y;
			Hop(Mathf.Abs(x) > Mathf.Abs(y) ? Vector3.right*Mathf.Sign(x) : Vector3.forward*Mathf.Sign(y));
		}
		
		// Any button held fires.
		bool held = (float)device.AnyButton != 0f;
		if (held != triggerHeld) {
			if (held) {
				TriggerDown();
			} else {
				TriggerUp();
			}
		}
	}
	
	private void playClip(AudioClip clip) {
		if (clip != null) {
			audio.PlayOneShot(clip);
		}
	}
}
