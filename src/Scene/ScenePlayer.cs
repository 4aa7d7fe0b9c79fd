using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's part of the scene: the pickups (coin first, then speed, shield and magnet), the
/// weapon pickups in the order Pickup asks for them (1 pistol, 3 shotgun, 5 rocket launcher) with
/// their held models and projectiles (the laser and the lightning gun sweep), the player on the
/// pickup layer, and the HUD's hearts and timer bars. The player's projectiles fly on their own
/// layer, which never meets the player's.
/// </summary>
public static partial class Scene
{
	const int playerLayer = 8;
	const int playerProjectileLayer = 11;
	
	static partial void BuildPlayerPrefabs(PrefabFactory pf) {
		pf.pickupPrefabs = new Object[] {
			PickupPrefab("Coin", PickupType.Coin, 0f, 1f, 0f),
			PickupPrefab("SpeedPickup", PickupType.Speed, 6f, 2f, 0f),
			PickupPrefab("ShieldPickup", PickupType.Shield, 6f, 1f, 0f),
			PickupPrefab("MagnetPickup", PickupType.Magnet, 8f, 1f, 2f)
		};
		
		GameObject bullet = PlayerProjectile("Bullet", 20f, false, null);
		GameObject rocket = RocketTrail(PlayerProjectile("Rocket", 12f, true, RocketBlast()));
		
		pf.weaponPickupPrefabs = new Object[] {
			Chainsaw(),
			Gun("Pistol", WeaponType.Pistol, bullet, 1, 0.3f, 12f, 1, 0f, SoundType.BOOP),
			Gun("M16", WeaponType.M16, bullet, 1, 0.1f, 30f, 1, 0f, SoundType.BOOP),
			Gun("Shotgun", WeaponType.Shotgun, bullet, 1, 0.6f, 8f, 3, 30f, SoundType.BOOP),
			Beam("Laser", WeaponType.Laser, DestructionEffect.Laser, 2, 0.25f, 15f),
			Gun("RPG", WeaponType.RPG, rocket, 5, 1f, 3f, 1, 0f, SoundType.GRENADE),
			Beam("Lightning", WeaponType.Lightning, DestructionEffect.Electricity, 2, 0.4f, 10f)
		};
	}
	
	static partial void PlacePlayer() {
		Physics.IgnoreLayerCollision(playerLayer, playerProjectileLayer);
		
		// The first row's middle lane is where a run starts.
		GameObject go = new GameObject("Player");
		go.layer = playerLayer;
		go.transform.position = new Vector3(5f, 0f, 0f);
		Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 0.6f), false);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		go.AddComponent<AudioSource>().playOnAwake = false;
		go.AddComponent<Magnet>();
		go.AddComponent<MainPlayer>();
		
		GameObject hud = new GameObject("PlayerHUD");
		GameObject hearts = Child(hud, "Hearts");
		GameObject blood = Child(hearts, "Blood");
		Animation bleed = blood.AddComponent<Animation>();
		bleed.clip = AnimClip(bleed, "Bleed", 0.5f);
		bleed.playAutomatically = false;
		HeartScript heartScript = hearts.AddComponent<HeartScript>();
		heartScript.heart1 = Child(hearts, "Heart1");
		heartScript.heart2 = Child(hearts, "Heart2");
		heartScript.heart3 = Child(hearts, "Heart3");
		heartScript.heart4 = Child(hearts, "Heart4");
		heartScript.bloodAnim = bleed;
		
		GameObject bars = Child(hud, "Powerups");
		AudioSource show = bars.AddComponent<AudioSource>();
		show.playOnAwake = false;
		show.clip = Clip("PowerupShow");
		PowerupsGUI gui = bars.AddComponent<PowerupsGUI>();
		gui.pistolItem = Bar(bars, "Pistol");
		gui.m16Item = Bar(bars, "M16");
		gui.shotgunItem = Bar(bars, "Shotgun");
		gui.laserItem = Bar(bars, "Laser");
		gui.rpgItem = Bar(bars, "RPG");
		gui.chainsawItem = Bar(bars, "Chainsaw");
		gui.lightningItem = Bar(bars, "Lightning");
		gui.speedupItem = Bar(bars, "Speed");
		gui.shieldItem = Bar(bars, "Shield");
		gui.magnetItem = Bar(bars, "Magnet");
	}
	
	/// <summary>Every bar sits at the same place; its rank moves it down the stack.</summary>
	static PowerupGUIItem Bar(GameObject parent, string name) {
		GameObject go = Child(parent, name + "Bar");
		go.transform.localPosition = new Vector3(-300f, 200f, 0f);
		Image fill = Child(go, "Fill").AddComponent<Image>();
		PowerupGUIItem item = go.AddComponent<PowerupGUIItem>();
		item.meterFill = fill;
		return item;
	}
	
	static GameObject PickupPrefab(string name, PickupType type, float timer, float multiplier, float increasePerUpgrade) {
		GameObject go = Prefab(name);
		go.layer = playerLayer;
		Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 0.6f), true);
		AudioSource source = go.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = Clip(name);
		Child(go, "Model").AddComponent<MeshRenderer>();
		Pickup p = go.AddComponent<Pickup>();
		p.pickupType = type;
		p.timer = timer;
		p.multiplier = multiplier;
		p.upgradeItemType = UpgradeItemType.MAGNET;
		p.increasePerUpgrade = increasePerUpgrade;
		return go;
	}
	
	static T WeaponPickup<T>(string name, WeaponType type, int damage, float period, float ammo, float range) where T : Weapon {
		T w = PickupPrefab(name + "Pickup", PickupType.Weapon, 0f, 1f, 0f).AddComponent<T>();
		w.weaponType = type;
		w.damage = damage;
		w.period = period;
		w.ammo = ammo;
		w.range = range;
		w.playerWeaponObject = WeaponModel(name + "Model");
		w.fleshImpactSound = Clip(name + "Flesh");
		return w;
	}
	
	static GameObject Gun(string name, WeaponType type, GameObject projectile, int damage, float period, float ammo, int shots, float spread, SoundType sound) {
		ProjectileWeapon gun = WeaponPickup<ProjectileWeapon>(name, type, damage, period, ammo, 10f);
		gun.projectileObject = projectile;
		gun.concurrentShots = shots;
		gun.spreadAngle = spread;
		gun.shootSoundType = sound;
		return gun.gameObject;
	}
	
	/// <summary>The laser and the lightning gun sweep their reach as the chainsaw does, so their kills
	/// melt or shock; each attack burns a round. The held model's beam runs at its muzzle while the
	/// trigger is held, with an attacking sound as the chainsaw's.</summary>
	static GameObject Beam(string name, WeaponType type, DestructionEffect effect, int damage, float period, float ammo) {
		MeleeWeapon beam = WeaponPickup<MeleeWeapon>(name, type, damage, period, ammo, 10f);
		beam.destructionEffect = effect;
		beam.radius = 0.1f;
		beam.stoppingPower = 1f;
		beam.attackBurnRate = 1f;
		PlayerWeaponModel model = ((GameObject)beam.playerWeaponObject).GetComponent<PlayerWeaponModel>();
		model.effectParticles = new ParticleFix[] { EffectParticles(model.muzzleTransform.gameObject, "Beam", false) };
		beam.attackingAudioSource = LoopAudio(beam.gameObject, name + "Attack");
		return beam.gameObject;
	}
	
	static GameObject Chainsaw() {
		MeleeWeapon saw = WeaponPickup<MeleeWeapon>("Chainsaw", WeaponType.Chainsaw, 3, 0.2f, 10f, 1.2f);
		saw.radius = 0.4f;
		saw.stoppingPower = 0.2f;
		saw.idleBurnRate = 0.5f;
		saw.attackBurnRate = 0.25f;
		saw.idleAudioSource = LoopAudio(saw.gameObject, "ChainsawIdle");
		saw.attackingAudioSource = LoopAudio(saw.gameObject, "ChainsawAttack");
		saw.attackingAudioSource.pitch = 1.5f;
		return saw.gameObject;
	}
	
	static AudioSource LoopAudio(GameObject weapon, string clip) {
		AudioSource source = Child(weapon, clip + "Audio").AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.loop = true;
		source.clip = Clip(clip);
		return source;
	}
	
	/// <summary>The model held in the hand, on the player's layer: asleep until Discard throws it.</summary>
	static GameObject WeaponModel(string name) {
		GameObject go = Prefab(name);
		go.layer = playerLayer;
		Box(go, Vector3.zero, new Vector3(0.2f, 0.2f, 0.6f), false);
		go.AddComponent<Rigidbody>();
		GameObject muzzle = Child(go, "Muzzle");
		muzzle.transform.localPosition = new Vector3(0f, 0f, 0.4f);
		PlayerWeaponModel model = go.AddComponent<PlayerWeaponModel>();
		model.startAsleep = true;
		model.muzzleTransform = muzzle.transform;
		model.effectParticles = new ParticleFix[0];
		return go;
	}
	
	static GameObject PlayerProjectile(string name, float speed, bool explosive, Object hitObject) {
		GameObject go = Prefab(name);
		go.layer = playerProjectileLayer;
		Box(go, Vector3.zero, new Vector3(0.2f, 0.2f, 0.4f), true);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		Projectile p = go.AddComponent<Projectile>();
		p.speed = speed;
		p.timeToLive = 1.5f;
		p.explosive = explosive;
		p.hitObject = hitObject;
		p.projectileComponents = new ProjectileComponent[0];
		return go;
	}
	
	/// <summary>
	/// The rocket's trail spins behind it; it is kept at level 0, the level ProjectileWeapon fires at.
	/// </summary>
	static GameObject RocketTrail(GameObject rocket) {
		ProjectileComponent trail = EffectParticles(rocket, "Trail", true).gameObject.AddComponent<ProjectileComponent>();
		trail.rotationRate = new Vector3(0f, 0f, 360f);
		rocket.GetComponent<Projectile>().projectileComponents = new ProjectileComponent[] { trail };
		return rocket;
	}
	
	/// <summary>The rocket's blast blows up cars and kills enemies it touches, but spares the player.</summary>
	static GameObject RocketBlast() {
		GameObject go = Prefab("RocketBlast");
		go.layer = playerProjectileLayer;
		Box(go, Vector3.zero, new Vector3(2.5f, 2f, 2.5f), true);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		go.AddComponent<Explosion>();
		go.AddComponent<DestroyAfter>().time = 0.3f;
		return go;
	}
}
