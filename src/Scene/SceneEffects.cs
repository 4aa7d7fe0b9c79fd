using UnityEngine;

/// <summary>
/// The scene's hazards, effects and sound: flame and barrel emitters, cars, poles, the tesla coil
/// and its arcs, glows and ground shocks, tire gibs, the camp laser ends and the sound manager.
/// </summary>
public static partial class Scene
{
	static partial void BuildEffectPrefabs(PrefabFactory pf) {
		// gas station flames
		GameObject flame = Prefab("Flame");
		Box(flame, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 0.8f), true);
		flame.AddComponent<PlayerDamagingCollider>().damage = 1;
		
		GameObject flameEmitter = Prefab("FlameEmitter");
		flameEmitter.AddComponent<FlameEmitter>().flamePrefab = flame;
		pf.flameEmitterPrefab = flameEmitter;
		
		// rolling barrels
		GameObject barrel = Prefab("Barrel");
		Box(barrel, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f), true);
		barrel.AddComponent<PlayerHarmingVolume>().damage = 1;
		barrel.AddComponent<RollingBarrel>().radius = 0.4f;
		barrel.AddComponent<Burner>().fires = new ParticleFix[] { EffectParticles(barrel, "Fire", false) };
		
		GameObject barrelEmitter = Prefab("BarrelEmitter");
		barrelEmitter.AddComponent<BarrelEmitter>().barrelPrefab = barrel;
		pf.barrelEmitterPrefab = barrelEmitter;
		
		// what a car leaves when it blows up
		GameObject tireGib = Prefab("TireGib");
		Box(tireGib, Vector3.zero, new Vector3(0.3f, 0.3f, 0.1f), false);
		tireGib.AddComponent<Rigidbody>();
		AudioSource bounce = tireGib.AddComponent<AudioSource>();
		bounce.clip = Clip("TireBounce");
		bounce.playOnAwake = false;
		tireGib.AddComponent<Gibs>();
		
		GameObject carExplosion = Prefab("CarExplosion");
		Box(carExplosion, Vector3.zero, new Vector3(3f, 2f, 1f), true);
		carExplosion.AddComponent<Light>();
		carExplosion.AddComponent<Explosion>();
		PlayerHarmingExplosion blast = carExplosion.AddComponent<PlayerHarmingExplosion>();
		blast.duration = 0.5f;
		blast.directDamage = 2;
		blast.splashDamage = 1;
		
		// traffic: regular cars honk, cop cars flash and may burn
		pf.regularVehiclePrefabs = new Object[2];
		for (int i = 0; i < pf.regularVehiclePrefabs.Length; i++) {
			GameObject car = Prefab("RegularCar" + i);
			RegularCar rc = car.AddComponent<RegularCar>();
			EffectCar(car, rc, tireGib, carExplosion);
			rc.honkSounds = new AudioClip[] { Clip("Honk" + i) };
			pf.regularVehiclePrefabs[i] = car;
		}
		
		GameObject copCar = Prefab("CopCar");
		CopCar cc = copCar.AddComponent<CopCar>();
		EffectCar(copCar, cc, tireGib, carExplosion);
		cc.honkSounds = new AudioClip[0];
		cc.lightsA = new Light[] { Child(copCar, "LightA").AddComponent<Light>() };
		cc.lightsB = new Light[] { Child(copCar, "LightB").AddComponent<Light>() };
		cc.lightsPeriod = 10f;
		copCar.AddComponent<Burner>().fires = new ParticleFix[] { EffectParticles(copCar, "Fire", false) };
		pf.emergencyVehiclePrefabs = new Object[] { copCar };
		
		// parked and wrecked cars, fixed obstacles
		GameObject burningCar = Prefab("BurningCar");
		Box(burningCar, new Vector3(0.5f, 0.5f, 0f), new Vector3(2f, 1f, 0.8f), false);
		burningCar.AddComponent<Obstacle>().piercing = Piercing.Metal;
		EffectParticles(burningCar, "Fire", true).disableOnLowQuality = true;
		pf.burningCarPrefabs = new Object[] { burningCar };
		
		GameObject flippedCar = Prefab("FlippedCar");
		Box(flippedCar, new Vector3(0.5f, 0.5f, 0f), new Vector3(2f, 1f, 0.8f), false);
		flippedCar.AddComponent<Obstacle>().piercing = Piercing.Metal;
		pf.flippedCarPrefabs = new Object[] { flippedCar };
		
		// poles: standing, fallen toward +x over two more lanes, fallen toward -x
		pf.polePrefabs = new Object[] {
			EffectPole("Pole", 0f, 3f),
			EffectPole("PoleFallenRight", 1f, 5f),
			EffectPole("PoleFallenLeft", -1f, 5f)
		};
		
		// the tesla coil and its arcs
		GameObject line = Prefab("LineFader");
		line.AddComponent<LineRenderer>();
		pf.lineFaderPrefab = line;
		
		GameObject lightning = Prefab("Lightning");
		lightning.AddComponent<LineRenderer>();
		lightning.AddComponent<LightningEffect>();
		pf.lightningEffectPrefab = lightning;
		
		GameObject coil = Prefab("TeslaCoil");
		TeslaCoil tc = coil.AddComponent<TeslaCoil>();
		tc.emitter = Child(coil, "Emitter").transform;
		tc.emitter.localPosition = new Vector3(0.5f, 2.5f, 0f);
		tc.startColor = Color.white;
		tc.endColor = Color.cyan;
		tc.sparks = new ParticleSystem[] {
			Child(tc.emitter.gameObject, "Sparks0").AddComponent<ParticleSystem>(),
			Child(tc.emitter.gameObject, "Sparks1").AddComponent<ParticleSystem>()
		};
		foreach (ParticleSystem ps in tc.sparks) {
			ps.playOnAwake = false;
			Spark(ps);
		}
		pf.teslaCoilPrefab = coil;
		
		GameObject glow = Prefab("Glow");
		glow.AddComponent<Light>();
		glow.AddComponent<GlowEffect>();
		pf.glowEffectPrefab = glow;
		
		GameObject shock = Prefab("GroundShock");
		shock.AddComponent<ParticleSystem>();
		GroundShockEffect gse = shock.AddComponent<GroundShockEffect>();
		gse.damage = Child(shock, "Damage");
		Box(gse.damage, new Vector3(0f, 0.5f, 0f), new Vector3(0.9f, 1f, 0.9f), true);
		gse.damage.AddComponent<PlayerHarmingVolume>().damage = 1;
		pf.groundShockEffectPrefab = shock;
		
		// camp laser end; Camp's slices hold it as special obstacles 0 (slave) and 1 (master)
		GameObject laser = Prefab("CampWallLaser");
		Box(laser, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 0.6f), false);
		laser.AddComponent<Obstacle>().piercing = Piercing.Metal;
		CampWallLaser cwl = laser.AddComponent<CampWallLaser>();
		cwl.glow = laser.AddComponent<Light>();
		cwl.glow.enabled = false;
		cwl.beam = Child(laser, "Beam");
		Box(cwl.beam, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 0.5f), true);
		cwl.beam.AddComponent<PlayerHarmingVolume>().damage = 1;
		cwl.beam.SetActive(false);
		campWallLaserPrefab = laser;
	}
	
	static partial void PlaceEffects() {
		GameObject sounds = new GameObject("SoundsManager");
		sounds.AddComponent<AudioSource>();
		SoundsManager sm = sounds.AddComponent<SoundsManager>();
		sm.clips = new AudioClip[System.Enum.GetValues(typeof(SoundType)).Length];
		for (int i = 0; i < sm.clips.Length; i++) {
			sm.clips[i] = Clip(((SoundType)i).ToString());
		}
	}
	
	static void EffectCar(GameObject car, Car c, GameObject tireGib, GameObject explosion) {
		// Cars are 1.5 units long.
		Box(car, new Vector3(0f, 0.5f, 0f), new Vector3(1.5f, 1f, 0.8f), true);
		car.AddComponent<AudioSource>();
		c.piercing = Piercing.Metal;
		c.tireGib = tireGib;
		c.explosionObject = explosion;
	}
	
	/// <summary>
	/// A pole whose damage box reaches one lane past the pole on each side, offset along x by
	/// shift; the Shocker tells what it touches that it is a shock.
	/// </summary>
	static GameObject EffectPole(string name, float shift, float width) {
		GameObject go = Prefab(name);
		Box(go, new Vector3(shift, 0.5f, 0f), new Vector3(width - 2f, 1f, 0.5f), false);
		Pole pole = go.AddComponent<Pole>();
		pole.sparkAudioSource = go.AddComponent<AudioSource>();
		pole.sparkAudioSource.clip = Clip("Spark");
		pole.sparkAudioSource.playOnAwake = false;
		pole.sparkParticles = EffectParticles(go, "Sparks", false);
		Spark(pole.sparkParticles.particleSystem);
		pole.shockParticles = EffectParticles(go, "Shock", false);
		pole.smokeParticles = EffectParticles(go, "Smoke", false);
		GameObject damage = Child(go, "Damage");
		pole.damageBox = Box(damage, new Vector3(shift, 0.5f, 0f), new Vector3(width, 1f, 0.8f), true);
		damage.AddComponent<Shocker>();
		pole.shockAudioSource = damage.AddComponent<AudioSource>();
		pole.shockAudioSource.clip = Clip("Shock");
		pole.shockAudioSource.playOnAwake = false;
		pole.shockLight = damage.AddComponent<Light>();
		return go;
	}
	
	/// <summary>A spark is one short burst per Play; the coil and the poles time the next.</summary>
	static void Spark(ParticleSystem ps) {
		ps.loop = false;
		ps.duration = 0.1f;
	}
	
	static ParticleFix EffectParticles(GameObject parent, string name, bool playOnAwake) {
		GameObject go = Child(parent, name);
		// ParticleFix starts it, when asked.
		go.AddComponent<ParticleSystem>().playOnAwake = false;
		ParticleFix fix = go.AddComponent<ParticleFix>();
		fix.playOnAwake = playOnAwake;
		return fix;
	}
}
