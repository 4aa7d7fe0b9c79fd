/*
 * Represents a collectible that spins in place and, for coins, drifts toward an enabled magnet.
 * Static factories spawn weapon, coin or random pickups from prefabs. Touching the player hands
 * the pickup over: coins are counted and destroyed, while timed pickups are hidden, parented to
 * the player and counted down through Advance. A pickup can hold one claimed column on a slice
 * row, which is released when it is given away or destroyed.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
	public float multiplier = 1f;
	public PickupType pickupType;
	public float timer;
	private float rotateSpeed = 160f;
    public UpgradeItemType upgradeItemType;
	public float increasePerUpgrade;
	public CharacterType premiumBonusCharacter;
	public float premiumBonusAmount;
	private Magnet magnet;
	// The row and column it holds, claimed from placing until it is taken or gone.
	private Slice claimedRow;
	private int claimedColumn;
	
	public void ClaimColumn (Slice row, int x) {
		claimedRow = row;
		claimedColumn = x;
		row.Claim(x);
	}
	
	private void FreeClaim () {
		// Clearing claimedRow means the column is released only once, even though this runs from
		// both GiveToPlayer and OnDestroy.
		if (claimedRow != null) {
			claimedRow.Unclaim(claimedColumn);
			claimedRow = null;
		}
	}
	
	public void AddMagnet (Magnet m) {
		if (pickupType != PickupType.Coin) {
			return;
		}
		
		magnet = m;
	}
	
	public void RemoveMagnet (Magnet m) {
		if (pickupType != PickupType.Coin) {
			return;
		}
		
		// Only the magnet it was given is detached, so removing an older magnet leaves a newer one
		// in place.
		if (magnet == m) {
			magnet = null;
		}
	}
	
	public bool Advance(float t) {
		timer -= t;
		if (timer <= 0f) {
			return true;
		}
		return false;
	}
	
	public void Empty() {
		timer = 0f;
	}
	
	public static Pickup CreatePistol () {
		GameObject o = PrefabFactory.Instance.CreateWeaponPickup (1);
		return o.GetComponent<Pickup>();
	}
	
	public static Pickup CreatePistolOrShotgun () {
		GameObject o = PrefabFactory.Instance.CreateWeaponPickup (Random.Range(0, 2)  == 0 ? 1 : 3);
		return o.GetComponent<Pickup>();
	}
	
	public static Pickup CreateRPG () {
        GameObject o = PrefabFactory.Instance.CreateWeaponPickup (5);
		Pickup p = o.GetComponent<Pickup>();
		Weapon w = p.GetComponent<Weapon>();
		w.ammo = 1f;
		return p;
	}
	
	public static Pickup CreateWeapon () {
		GameObject o = PrefabFactory.Instance.CreateWeaponPickup_Random ();
		return o.GetComponent<Pickup>();
	}
	
	public static Pickup CreateCoin () {
		GameObject o = PrefabFactory.Instance.CreatePickup (0);
		return o.GetComponent<Pickup>();
	}

	public static Pickup CreateRandom () {
		// Range yields 0 to 4: one in five gives a weapon, one in five a non-coin pickup, and
		// three in five a coin.
		switch (Random.Range(0, 5)) {
		case 0:
			return CreateWeapon();
		case 1:
			GameObject o = PrefabFactory.Instance.CreatePickup_Random_NoCoin ();
			return o.GetComponent<Pickup>();
		default:
			return CreateCoin();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		MainPlayer player = other.gameObject.GetComponent<MainPlayer>();
		if (player == null) {
			return;
		}
		
		if (audio != null) {
			audio.Play();
		}
		
		GiveToPlayer(player);
	}
	
	public void GiveToPlayer (MainPlayer player) {
		FreeClaim();
		if (pickupType == PickupType.Weapon) {

		} else if (pickupType == PickupType.Coin) {
			SoundsManager.PlaySound(SoundType.COIN, 0.25f);
			GameData.AddCoins(1);
			Destroy(gameObject);
		} else {
			// The duration grows by upgrade level times increasePerUpgrade; for example, level 2
			// with 1.5 adds 3 seconds. The pickup is then hidden and parented so it travels with
			// the player.
			timer += GameData.GetPickupLevel(upgradeItemType)*increasePerUpgrade;
			player.AddActivePickup(this);
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers) {
				r.enabled = false;
			}
			
			collider.enabled = false;
			
			transform.parent = player.transform;
		}
		
		if (audio) {
			audio.Play();
		}
	}
	
	void OnDestroy () {
		FreeClaim();
	}
	
	void Start () {
		// A random starting angle keeps neighbouring pickups from spinning in step.
		transform.Rotate (0f, Random.Range(0, 360), 0f);
	}
	
	void Update () {
		
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		
		transform.Rotate (0f, Time.deltaTime*rotateSpeed, 0f);
		
		if (pickupType == PickupType.Coin && magnet != null && magnet.IsEnabled()) {
			transform.position = Vector3.MoveTowards (transform.position, magnet.transform.position, magnet.AttractSpeed(transform.position)*Time.deltaTime);
		}
	}
}
