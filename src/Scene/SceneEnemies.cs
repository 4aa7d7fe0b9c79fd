using UnityEngine;

/// <summary>
/// The enemies' prefabs: zombies (plain and gunner) with arms, body and head as sleeping gibs,
/// the grenadier and its grenade and explosion, the power plant's nuclear monster and tadpole,
/// the camp turret, the enemy projectile, the score tag and the shock effect. Enemies stand on
/// layer 9, where the melee sweep looks for them.
/// </summary>
public static partial class Scene
{
	const int enemyLayer = 9;
	// Layer of everything that blocks a throw or a spit.
	const int obstructionLayer = 10;

	static partial void BuildEnemyPrefabs(PrefabFactory pf) {
		GameObject enemyProjectile = MakeEnemyProjectile();
		GameObject explosion = MakeGrenadeExplosion();
		
		pf.zombiePrefab = MakeZombie<Zombie>("Zombie").gameObject;
		pf.gunnerPrefab = MakeZombie<Gunner>("Gunner").gameObject;
		pf.grenadierPrefab = MakeGrenadier();
		pf.grenadePrefab = MakeGrenade(explosion);
		pf.zombieScoreTagPrefab = MakeZombieScoreTag();
		pf.zombieShockPrefab = MakeZombieShock();
		pf.nuclearMonsterPrefab = MakeNuclearMonster(enemyProjectile);
		pf.tadpoleMonsterPrefab = MakeTadpoleMonster(enemyProjectile);
		turretPrefab = MakeTurret(enemyProjectile);
	}
	
	/// <summary>The body every enemy shares: a trigger box on layer 9, moved by its script.</summary>
	static GameObject EnemyBody(string name, float height) {
		GameObject go = Prefab(name);
		go.layer = enemyLayer;
		Box(go, new Vector3(0f, height * 0.5f, 0f), new Vector3(0.8f, height, 0.8f), true);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		go.AddComponent<AudioSource>();
		return go;
	}
	
	/// <summary>Touching a zombie or grenadier costs the player a heart.</summary>
	static void HarmOnTouch(GameObject go) {
		PlayerHarmingVolume harm = go.AddComponent<PlayerHarmingVolume>();
		harm.damage = 1;
		harm.damageAudio = Clip("zombieBite");
	}
	
	static AnimationEvent AnimEvent(AnimationClip clip, float time, string function) {
		AnimationEvent e = new AnimationEvent();
		e.time = time;
		e.functionName = function;
		clip.AddEvent(e);
		return e;
	}
	
	static T MakeZombie<T>(string name) where T : Zombie {
		GameObject go = EnemyBody(name, 1.6f);
		HarmOnTouch(go);
		T zombie = go.AddComponent<T>();
		zombie.health = 3;
		zombie.minHopPeriod = 0.6f;
		zombie.maxHopPeriod = 1.2f;
		zombie.shockSound = Clip("zombieShock");
		
		zombie.leftArm = ZombieGib(go, "LeftArm", new Vector3(-0.4f, 1.0f, 0f));
		zombie.rightArm = ZombieGib(go, "RightArm", new Vector3(0.4f, 1.0f, 0f));
		ZombieGib(go, "Body", new Vector3(0f, 0.7f, 0f));
		zombie.headTransform = ZombieGib(go, "Head", new Vector3(0f, 1.4f, 0f)).transform;
		return zombie;
	}
	
	/// <summary>A piece that sleeps on the zombie until it is gibbed; it can burn or melt.</summary>
	static Gibs ZombieGib(GameObject zombie, string name, Vector3 position) {
		GameObject go = Child(zombie, name);
		go.transform.localPosition = position;
		go.AddComponent<Rigidbody>();
		Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), false);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Burner>().fires = new ParticleFix[] { EffectParticles(go, "Fire", false) };
		Melter melter = go.AddComponent<Melter>();
		melter.particles = new ParticleFix[] { EffectParticles(go, "Melt", false) };
		melter.lights = new Light[] { Child(go, "MeltGlow").AddComponent<Light>() };
		melter.lights[0].enabled = false;
		Gibs gibs = go.AddComponent<Gibs>();
		gibs.startAsleep = true;
		gibs.ttl = 3.0f;
		return gibs;
	}
	
	static GameObject MakeGrenadier() {
		GameObject go = EnemyBody("Grenadier", 1.6f);
		HarmOnTouch(go);
		Animation anim = go.AddComponent<Animation>();
		AnimClip(anim, "GrenadierPose", 0.3f);
		AnimClip(anim, "GrenadierThrow", 0.4f);
		
		Grenadier grenadier = go.AddComponent<Grenadier>();
		grenadier.health = 2;
		grenadier.minHopPeriod = 0.8f;
		grenadier.maxHopPeriod = 1.6f;
		grenadier.minPrimaryAttackRange = 2.0f;
		grenadier.maxPrimaryAttackRange = 6.0f;
		grenadier.primaryAttackWarningPeriod = 1.0f;
		grenadier.primaryAttackDuration = 0.5f;
		grenadier.minPrimaryAttackPeriod = 2.0f;
		grenadier.maxPrimaryAttackPeriod = 4.0f;
		grenadier.primaryAttackPose = "GrenadierPose";
		grenadier.primaryAttackAnimation = "GrenadierThrow";
		
		GameObject hand = Child(go, "Hand");
		hand.transform.localPosition = new Vector3(0.4f, 1.4f, 0.2f);
		grenadier.handTransform = hand.transform;
		return go;
	}
	
	/// <summary>A thrown grenade: a gib that flies at once and blows up at the end of its ttl.</summary>
	static GameObject MakeGrenade(GameObject explosion) {
		GameObject go = Prefab("Grenade");
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 6.0f;
		Box(go, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), false);
		Grenade grenade = go.AddComponent<Grenade>();
		grenade.explosionEffect = explosion;
		return go;
	}
	
	/// <summary>The grenade's blast: it hurts the player by distance, blows up cars and kills enemies.</summary>
	static GameObject MakeGrenadeExplosion() {
		GameObject go = Prefab("GrenadeExplosion");
		Box(go, Vector3.zero, new Vector3(3f, 3f, 3f), true);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		go.AddComponent<Light>();
		go.AddComponent<Explosion>();
		PlayerHarmingExplosion harm = go.AddComponent<PlayerHarmingExplosion>();
		harm.duration = 0.5f;
		harm.directDamage = 2;
		harm.splashDamage = 1;
		return go;
	}
	
	static GameObject MakeEnemyProjectile() {
		GameObject go = Prefab("EnemyProjectile");
		Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), true);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		EnemyProjectile projectile = go.AddComponent<EnemyProjectile>();
		projectile.speed = 6.0f;
		projectile.damage = 1;
		projectile.timeToLive = 3.0f;
		return go;
	}
	
	static GameObject MakeZombieScoreTag() {
		GameObject go = Prefab("ZombieScoreTag");
		go.AddComponent<LineRenderer>();
		ZombieScoreTag tag = go.AddComponent<ZombieScoreTag>();
		tag.scoreTextMesh = Child(go, "Score").AddComponent<TextMesh>();
		tag.nameTextMesh = Child(go, "Name").AddComponent<TextMesh>();
		tag.avatarQuad = Child(go, "Avatar");
		tag.avatarQuad.AddComponent<MeshRenderer>();
		GameObject end = Child(go, "TagEnd");
		end.transform.localPosition = new Vector3(0f, -0.3f, 0f);
		tag.tagEndTransform = end.transform;
		return go;
	}
	
	/// <summary>The electrocuted zombie: smoke, ash and sparks while body and skeleton flicker.</summary>
	static GameObject MakeZombieShock() {
		GameObject go = Prefab("ZombieShock");
		ZombieShockEffect shock = go.AddComponent<ZombieShockEffect>();
		shock.effectTime = 1.0f;
		shock.flickerTime = 0.1f;
		shock.smokeParticles = Particles(go, "Smoke");
		shock.ashParticles = Particles(go, "Ash");
		shock.shockParticles = Particles(go, "Shock");
		shock.body = Child(go, "Body");
		shock.body.AddComponent<MeshRenderer>();
		shock.skeleton = Child(go, "Skeleton");
		shock.skeleton.AddComponent<MeshRenderer>();
		shock.skeleton.SetActive(false);
		return go;
	}
	
	static ParticleFix Particles(GameObject parent, string name) {
		GameObject go = Child(parent, name);
		go.AddComponent<ParticleSystem>();
		return go.AddComponent<ParticleFix>();
	}
	
	/// <summary>
	/// The power plant's monster: spits at range (1 + 0.5 + 2..4 s between spits), grabs close by.
	/// </summary>
	static GameObject MakeNuclearMonster(GameObject enemyProjectile) {
		GameObject go = EnemyBody("NuclearMonster", 2.0f);
		Animation anim = go.AddComponent<Animation>();
		AnimClip(anim, "SpitPose", 0.3f);
		AnimClip(anim, "Spit", 0.5f);
		AnimClip(anim, "GrabPose", 0.3f);
		AnimClip(anim, "Grab", 0.5f);
		
		NuclearMonster monster = go.AddComponent<NuclearMonster>();
		monster.health = 8;
		monster.minHopPeriod = 0.8f;
		monster.maxHopPeriod = 1.6f;
		monster.minPrimaryAttackRange = 2.5f;
		monster.maxPrimaryAttackRange = 7.0f;
		monster.primaryAttackWarningPeriod = 1.0f;
		monster.primaryAttackDuration = 0.5f;
		monster.minPrimaryAttackPeriod = 2.0f;
		monster.maxPrimaryAttackPeriod = 4.0f;
		monster.primaryAttackPose = "SpitPose";
		monster.primaryAttackAnimation = "Spit";
		monster.minSecondaryAttackRange = 0.0f;
		monster.maxSecondaryAttackRange = 1.5f;
		monster.secondaryAttackWarningPeriod = 0.5f;
		monster.secondaryAttackDuration = 0.5f;
		monster.minSecondaryAttackPeriod = 1.0f;
		monster.maxSecondaryAttackPeriod = 2.0f;
		monster.secondaryAttackPose = "GrabPose";
		monster.secondaryAttackAnimation = "Grab";
		monster.secondaryAttackDamage = 1;
		monster.spitAudio = Clip("monsterSpit");
		monster.swipeHitAudio = Clip("monsterSwipeHit");
		monster.swipeMissAudio = Clip("monsterSwipeMiss");
		monster.spitProjectile = enemyProjectile;
		
		GameObject mouth = Child(go, "Mouth");
		mouth.transform.localPosition = new Vector3(0f, 0.5f, 0.5f);
		monster.mouthTransform = mouth.transform;
		return go;
	}
	
	/// <summary>
	/// The tadpole waits under the toxic surface; its attack clip surfaces, spits through the Spit
	/// event halfway, and dives.
	/// </summary>
	static GameObject MakeTadpoleMonster(GameObject enemyProjectile) {
		GameObject go = Prefab("TadpoleMonster");
		go.transform.position = new Vector3(0f, -0.5f, 0f);
		go.AddComponent<AudioSource>();
		Animation anim = go.AddComponent<Animation>();
		AnimClip(anim, "Hidden", 0.1f).wrapMode = WrapMode.ClampForever;
		AnimationClip attack = AnimClip(anim, "Attack", 2.0f);
		AnimEvent(attack, 0.0f, "PlaySurfaceAudio");
		AnimEvent(attack, 0.2f, "PlayParticles");
		AnimEvent(attack, 1.0f, "Spit");
		AnimEvent(attack, 1.8f, "PlayDiveAudio");
		
		TadpoleMonster tadpole = go.AddComponent<TadpoleMonster>();
		tadpole.hiddenPose = "Hidden";
		tadpole.attackAnimation = "Attack";
		tadpole.spitProjectile = enemyProjectile;
		tadpole.spitAudio = Clip("tadpoleSpit");
		tadpole.surfaceAudio = Clip("tadpoleSurface");
		tadpole.diveAudio = Clip("tadpoleDive");
		tadpole.minAttackCooldown = 3.0f;
		tadpole.maxAttackCooldown = 6.0f;
		
		GameObject mouth = Child(go, "Mouth");
		mouth.transform.localPosition = new Vector3(0f, 1.0f, -0.4f);
		tadpole.mouthTransform = mouth.transform;
		Particles(go, "Splash");
		return go;
	}
	
	/// <summary>
	/// The camp turret: its top rises, fires from four emitters and sinks, straight and diagonal in
	/// turn (the diagonal clip turns the top 45 degrees as it rises); the top takes the player's
	/// shots while it is up.
	/// </summary>
	static GameObject MakeTurret(GameObject enemyProjectile) {
		GameObject go = Prefab("Turret");
		go.layer = obstructionLayer;
		go.AddComponent<AudioSource>();
		Animation anim = go.AddComponent<Animation>();
		AnimClip(anim, "TurretStraight", 1.0f);
		AnimClip(anim, "TurretDiagonal", 1.0f).SetCurve("Top", typeof(Transform), "localEulerAngles.y",
			new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1.0f, 45f)));
		
		Turret turret = go.AddComponent<Turret>();
		turret.straightAnimation = "TurretStraight";
		turret.diagonalAnimation = "TurretDiagonal";
		turret.health = 4;
		turret.firePeriod = 4.0f;
		turret.waitBeforeFire = 0.5f;
		turret.waitAfterFire = 0.5f;
		turret.projectile = enemyProjectile;
		turret.upSound = Clip("turretUp");
		turret.downSound = Clip("turretDown");
		turret.fireSound = Clip("turretFire");
		turret.explosionEffect = MakeTurretExplosion();
		
		GameObject top = Child(go, "Top");
		top.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		Box(top, Vector3.zero, new Vector3(0.8f, 0.6f, 0.8f), true);
		top.AddComponent<TurretTop>();
		turret.turretTop = top;
		
		turret.emitters = new Transform[4];
		for (int i = 0; i < 4; ++i) {
			GameObject emitter = Child(top, "Emitter" + i);
			emitter.transform.localRotation = Quaternion.Euler(0f, 90f * i, 0f);
			emitter.transform.localPosition = emitter.transform.localRotation * new Vector3(0f, 0f, 0.6f);
			turret.emitters[i] = emitter.transform;
		}
		return go;
	}
	
	/// <summary>The dead turret's blast: only a flash that clears itself.</summary>
	static GameObject MakeTurretExplosion() {
		GameObject go = Prefab("TurretExplosion");
		go.AddComponent<Light>();
		go.AddComponent<DestroyIn>().time = 1.0f;
		return go;
	}
}
