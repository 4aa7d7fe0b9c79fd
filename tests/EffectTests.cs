/*
 * Runs each hazard and effect through the game's own factories in a loaded scene, advancing the
 * engine in 1/60 s frames and then checking positions, active flags, health and recorded sounds.
 * Await polls a lookup once per frame until it yields an object or the time runs out. Stand
 * disables the GameController before moving the player, so a hazard row can be tested on its own.
 * Every test starts with Harness.Load and a fixed seed, so random layouts repeat from run to run.
 * Tests that change static GameData flags restore them in a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Hazards, effects and sound, each made by the game's own code in the loaded scene.</summary>
public class EffectTests
{
	/// <summary>
	/// One engine step at 60 frames per second; every wait below is counted in these steps.
	/// </summary>
	const float frame = 1f / 60f;
	
	/// <summary>
	/// Ten columns, all true, passed to the row factories as the row before, so every column of it
	/// counts as open.
	/// </summary>
	static bool[] Open() {
		return Enumerable.Repeat(true, 10).ToArray();
	}
	
	// Steps frames until find gives something, for at most seconds.
	static T Await<T>(System.Func<T> find, float seconds) where T : class {
		for (float t = 0f; t < seconds; t += frame) {
			T found = find();
			if (found != null) {
				return found;
			}
			Host.Step(frame);
		}
		return find();
	}
	
	// Puts the player on a hazard's row; the map is held where it is, so no rows (and no enemies)
	// are laid around it.
	static void Stand(Vector3 cell) {
		// One frame is run after the move so that contact with the cell's hazard is processed
		// before the caller checks health.
		Object.FindObjectOfType<GameController>().enabled = false;
		MainPlayer.Instance.transform.position = cell;
		Host.Step(frame);
	}
	
	[Fact]
	public void TeslaCoilArcsToATileWithALineAndAShortShock() {
		Harness.Load(3);
		// The factory returns the whole row, so the coil component is taken from its children.
		TeslaCoil coil = Tesla.CreateTeslaCoil(40, Open(), true).GetComponentInChildren<TeslaCoil>();
		
		LightningEffect arc = Await(() => Object.FindObjectOfType<LightningEffect>(), 8f);
		Assert.NotNull(arc);
		LineRenderer line = arc.GetComponent<LineRenderer>();
		// The line's last vertex is where the arc lands. The asserts below require whole-number x
		// and z and the coil's own height, which is a tile centre on the coil's row.
		Vector3 tile = line.GetPosition(line.vertexCount - 1);
		Assert.Equal(coil.emitter.position, line.GetPosition(0));
		Assert.Equal(Mathf.Round(tile.x), tile.x);
		Assert.Equal(Mathf.Round(tile.z), tile.z);
		Assert.Equal(coil.transform.position.y, tile.y);
		Assert.Equal(coil.startColor, line.startColor);
		Assert.Equal(coil.endColor, line.endColor);
		// Vector3 == is approximate (squared distance under 1e-10), so the shock is matched to the
		// arc's end in spite of float rounding; First throws if no shock sits there.
		GroundShockEffect shock = Object.FindObjectsOfType<GroundShockEffect>().First(s => s.transform.position == tile);
		Assert.True(shock.damage.activeSelf);
		
		// At 0.25 s the arc is gone but the shock's damage object is still on. By 0.45 s in total
		// it has switched off, so the shock outlasts the arc.
		Harness.Run(0.25f);
		// True(arc == null) rather than Null(arc): a destroyed Unity object compares equal to null
		// through the overloaded ==, while the C# reference itself stays non-null.
		Assert.True(arc == null);
		Assert.True(shock.damage.activeSelf);
		Harness.Run(0.2f);
		Assert.False(shock.damage.activeSelf);
	}
	
	[Fact]
	public void ATeslaCoilWhoseTargetsAllFallOnItselfWaitsAFrameATryAndNeverArcs() {
		Harness.Load(3);
		// Moved to column 4 of row 40. Within one second no glow and no lightning may appear.
		TeslaCoil.Create(0.25f, 0f, 0.1f, 3).transform.position += new Vector3(4f, 0f, 40f);
		Harness.Run(1f);
		Assert.Null(Object.FindObjectOfType<GlowEffect>());
		Assert.Null(Object.FindObjectOfType<LightningEffect>());
	}
	
	[Fact]
	public void GasStationValveBurstsFlameAlongTheRowAwayFromThePumps() {
		Harness.Load(5);
		Town station = Town.CreateGasStation(40, Open());
		FlameEmitter valve = station.GetComponentInChildren<FlameEmitter>();
		// side is +1 when the valve is in the left half of the ten columns (x below 5), so the
		// flame must extend toward larger x, and -1 otherwise.
		float side = valve.transform.position.x < 5f ? 1f : -1f;
		
		// Waits one full period plus 0.1 s, so at least one burst has started whatever the valve's
		// phase was at creation.
		PlayerDamagingCollider flame = Await(() => valve.GetComponentInChildren<PlayerDamagingCollider>(), valve.period + 0.1f);
		Assert.NotNull(flame);
		// The flame's centre must be two cells from the valve toward the open side, and the flame
		// 3 cells wide. For a valve at x = 1 that is x = 3, covering cells 2 to 4.
		Assert.Equal(valve.transform.position.x + side * 2f, flame.transform.position.x);
		Assert.Equal(3f, flame.transform.localScale.x);
		
		Stand(flame.transform.position);
		// Standing in the flame for one frame costs exactly its damage, starting from full health.
		Assert.Equal(MainPlayer.maxHealth - flame.damage, GameData.playerHealth);
		
		// Just past flameTime the burst's collider is destroyed, and a new one must appear within
		// one more period.
		Harness.Run(valve.flameTime + 0.05f);
		Assert.True(flame == null);
		Assert.NotNull(Await(() => valve.GetComponentInChildren<PlayerDamagingCollider>(), valve.period));
	}
	
	[Fact]
	public void BurningBarrelsRollAcrossTheRowAndLeavePastTheRoad() {
		Harness.Load(2);
		BarrelEmitter emitter = Town.CreateRollingBarrels(40, Open()).GetComponentInChildren<BarrelEmitter>();
		// way is +1 when the emitter sits left of x 0, so barrels must roll toward larger x, and
		// -1 otherwise.
		float way = emitter.transform.position.x < 0f ? 1f : -1f;
		
		// One frame lets the emitter release its first barrel.
		Host.Step(frame);
		RollingBarrel first = emitter.GetComponentInChildren<RollingBarrel>();
		Assert.True(first.GetComponent<Burner>().IsBurning());
		float x = first.transform.position.x;
		Harness.Run(1f);
		// Precision 1 means one decimal place: in one second the barrel must have moved 4 units in
		// its direction, for example from x = -2 to about x = 2.
		Assert.Equal(4f * way, first.transform.position.x - x, 1);
		
		// Four seconds later the first barrel has been removed, while at least one further barrel
		// is present.
		Harness.Run(3f);
		Assert.True(first == null);
		Assert.True(emitter.GetComponentsInChildren<RollingBarrel>().Length >= 1);
	}
	
	[Fact]
	public void CampLaserBeamSpansTheGapAndHarmsOnlyWhileOn() {
		Harness.Load(4);
		// Sorted by x, so the left end is taken as the master and the right end as its partner.
		CampWallLaser[] ends = Camp.CreateEntrance(40, Open()).GetComponentsInChildren<CampWallLaser>().OrderBy(l => l.transform.position.x).ToArray();
		CampWallLaser master = ends[0], slave = ends[1];
		// The number of cells between the two ends: ends at x 1 and 8 leave a gap of 6 (8 - 1 -
		// 1).
		float gap = slave.transform.position.x - master.transform.position.x - 1f;
		// The first cell inside the gap, at the master's height on row 40.
		Vector3 lane = new Vector3(master.transform.position.x + 1f, master.transform.position.y, 40f);
		
		Stand(lane);
		Assert.False(master.beam.activeSelf);
		Assert.Equal(MainPlayer.maxHealth, GameData.playerHealth);
		
		// One frame past offTime the beam is on. Its scale must equal the gap and its centre must
		// sit midway: with the master at 1 and a gap of 6, the centre is 1 + 7/2 = 4.5, the middle
		// of cells 2 to 7.
		Harness.Run(master.offTime + frame);
		Assert.True(master.beam.activeSelf);
		Assert.True(slave.glow.enabled);
		Assert.Equal(gap, master.beam.transform.localScale.x);
		Assert.Equal(master.transform.position.x + (gap + 1f) / 2f, master.beam.transform.position.x);
		// The player, still in the lane, loses exactly one point when the beam comes on.
		Assert.Equal(MainPlayer.maxHealth - 1, GameData.playerHealth);
		
		// After onTime more, the beam and the partner's glow are both off again.
		Harness.Run(master.onTime);
		Assert.False(master.beam.activeSelf);
		Assert.False(slave.glow.enabled);
	}
	
	[Fact]
	public void RoadCarsHonkCrossAndLeave() {
		Harness.Load(6);
		Road road = (Road)Road.CreateRegular(40, RoadDirection.Right);
		// The car with the largest x on a right-running road, taken before the wait. By the time
		// any car has honked, this car must have been destroyed.
		RegularCar car = road.GetComponentsInChildren<RegularCar>().OrderBy(c => c.transform.position.x).Last();
		
		// A car counts as having honked once its recorded audio list is non-empty; up to 20 s are
		// allowed.
		Car honked = Await(() => road.GetComponentsInChildren<Car>().FirstOrDefault(c => c.audio.played.Count > 0), 20f);
		Assert.Contains(honked.audio.played[0], honked.honkSounds);
		Assert.True(car == null);
	}
	
	[Fact]
	public void ExplosionBlowsACopCarIntoTireGibs() {
		Harness.Load(7);
		Road road = (Road)Road.CreateEmergency(40, RoadDirection.Left);
		// Waits up to 16 s for the emergency road to send a cop car.
		CopCar cop = Await(() => road.GetComponentInChildren<CopCar>(), 16f);
		Assert.NotNull(cop);
		Host.Step(frame);
		// The two light sets are out of phase: whatever set A shows, set B shows the opposite.
		// After lightsPeriod + 1 frames, set A must have flipped, so the test treats lightsPeriod
		// as a count of frames.
		bool a = cop.lightsA[0].enabled;
		Assert.NotEqual(a, cop.lightsB[0].enabled);
		Harness.Run((cop.lightsPeriod + 1f) * frame);
		Assert.NotEqual(a, cop.lightsA[0].enabled);
		// Before Burn the first fire effect is not playing; Burn must both mark the car as burning
		// and start that fire.
		Assert.False(cop.GetComponent<Burner>().fires[0].IsPlaying());
		cop.Burn();
		Assert.True(cop.IsBurning());
		Assert.True(cop.GetComponent<Burner>().fires[0].IsPlaying());
		
		// A blast built by hand: a unit box from Scene.Box at the car's position, carrying an
		// Explosion component.
		GameObject blast = new GameObject("Blast");
		blast.transform.position = cop.transform.position;
		Scene.Box(blast, Vector3.zero, Vector3.one, true);
		blast.AddComponent<Explosion>();
		Harness.Run(0.15f);
		Assert.True(cop == null);
		// The car must break into exactly four tire gibs, identified by names that begin with
		// TireGib.
		Gibs[] tires = Object.FindObjectsOfType<Gibs>().Where(g => g.name.StartsWith("TireGib")).ToArray();
		Assert.Equal(4, tires.Length);
		Assert.All(tires, t => Assert.True(t.IsGibbing()));
		// The four tires start on top of each other: three contacts each in one frame, one sound.
		Host.Step(frame);
		Assert.All(tires, t => Assert.Single(t.audio.played));
		// Three seconds later every tire gib has been removed.
		Harness.Run(3f);
		Assert.All(tires, t => Assert.True(t == null));
	}
	
	[Fact]
	public void PoleShocksOnItsCycleAndShakesWhatItTouches() {
		Harness.Load(8);
		// The pole goes in column 4 of row 40, with the wall one column to its right at x 5, where
		// the shock can reach it.
		GameObject go = PrefabFactory.Instance.CreatePole(0);
		go.transform.position = new Vector3(4f, 0f, 40f);
		Pole pole = go.GetComponent<Pole>();
		// a wall of the town's pole rows
		Object wall = ((GameObject)PrefabFactory.Instance.slicePrefabs[10]).GetComponent<Slice>().fencePrefabs[0];
		ObstacleShaker shaker = ((GameObject)Object.Instantiate(wall, new Vector3(5f, 0f, 40f), Quaternion.identity)).GetComponent<ObstacleShaker>();
		
		// On the first frame the pole is idle: no damage box and no shaking.
		Host.Step(frame);
		Assert.False(pole.damageBox.enabled);
		Assert.False(shaker.shakeAnimation.isPlaying);
		// The lookup returns the pole only while its damage box is on, so Await waits up to 5.1 s
		// for the shock to start.
		Assert.NotNull(Await(() => pole.damageBox.enabled ? pole : null, 5.1f));
		Assert.True(pole.shockLight.enabled);
		// One frame after the shock starts, the touching wall plays its shake animation.
		Host.Step(frame);
		Assert.True(shaker.shakeAnimation.isPlaying);
		// The inverted lookup waits up to 2.1 s for the shock to end, and the light goes off with
		// it.
		Assert.NotNull(Await(() => pole.damageBox.enabled ? null : pole, 2.1f));
		Assert.False(pole.shockLight.enabled);
	}
	
	[Fact]
	public void HazardsHoldStillWhilePaused() {
		// Barrels on row 40 and a gas station on row 41 share one scene, so a single pause covers
		// both.
		Harness.Load(2);
		Town.CreateRollingBarrels(40, Open());
		Town station = Town.CreateGasStation(41, Open());
		Host.Step(frame);
		RollingBarrel barrel = Object.FindObjectOfType<RollingBarrel>();
		Vector3 at = barrel.transform.position;
		
		// During four paused seconds the barrel stays exactly where it was, no second barrel is
		// emitted and the valve shows no flame.
		Object.FindObjectOfType<GameController>().Pause(true);
		Harness.Run(4f);
		Assert.Equal(at, barrel.transform.position);
		Assert.Single(Object.FindObjectsOfType<RollingBarrel>());
		Assert.Null(station.GetComponentInChildren<PlayerDamagingCollider>());
		
		// After resuming, 3.1 s are enough for the barrel to move, a second barrel to appear and a
		// flame burst to start.
		Object.FindObjectOfType<GameController>().Pause(false);
		Harness.Run(3.1f);
		Assert.NotEqual(at, barrel.transform.position);
		Assert.Equal(2, Object.FindObjectsOfType<RollingBarrel>().Length);
		Assert.NotNull(station.GetComponentInChildren<PlayerDamagingCollider>());
	}
	
	[Fact]
	public void LowQualityModeDropsHighQualityPartsAndSkipsMarkedParticles() {
		Harness.Load(1);
		// Set before anything is instantiated. The finally block resets it because GameData is
		// static and would otherwise carry into later tests.
		GameData.lowQualityMode = 1;
		try {
			Object bush = ((GameObject)PrefabFactory.Instance.slicePrefabs[(int)Slice.SliceType.Woods]).GetComponent<Slice>().exteriorPrefabs[2];
			GameObject model = (GameObject)Object.Instantiate(bush);
			ParticleFix fire = ((GameObject)Object.Instantiate(PrefabFactory.Instance.burningCarPrefabs[0])).GetComponentInChildren<ParticleFix>();
			// Under low quality the marked fire does not play, and the bush model is destroyed
			// within two frames.
			Assert.False(fire.IsPlaying());
			Harness.Run(2 * frame);
			Assert.True(model == null);
		} finally {
			GameData.lowQualityMode = 0;
		}
		// Back at normal quality, a fresh copy of the same prefab plays its fire, so the skip
		// follows the flag's value when the prefab is instantiated.
		Assert.True(((GameObject)Object.Instantiate(PrefabFactory.Instance.burningCarPrefabs[0])).GetComponentInChildren<ParticleFix>().IsPlaying());
	}
	
	[Fact]
	public void ShockedZombieFlickersThenBothPartsGo() {
		Harness.Load(9);
		GameObject spot = new GameObject("Spot");
		// body and skeleton are held in locals so they can still be checked after the effect
		// object itself is destroyed.
		ZombieShockEffect zse = ZombieShockEffect.Create(spot.transform);
		GameObject body = zse.body, skeleton = zse.skeleton;
		// Two frames past flickerTime the body is hidden and only the skeleton shows. After
		// effectTime more, both are hidden, and within two further seconds the effect object is
		// gone.
		Harness.Run(zse.flickerTime + 2 * frame);
		Assert.False(body.activeSelf);
		Assert.True(skeleton.activeSelf);
		
		Harness.Run(zse.effectTime);
		Assert.False(body.activeSelf);
		Assert.False(skeleton.activeSelf);
		Harness.Run(2f);
		Assert.True(zse == null);
	}
	
	[Fact]
	public void SoundsPlayTheirTypesClipAtTheVolumeUnlessSoundIsOff() {
		Harness.Load(1);
		SoundsManager sm = Object.FindObjectOfType<SoundsManager>();
		// The static call plays on the manager's own source, using the clip at the enum's integer
		// value as a one-shot at volume 0.25.
		SoundsManager.PlaySound(SoundType.COIN, 0.25f);
		Assert.Equal(sm.clips[(int)SoundType.COIN], sm.audio.played.Last());
		Assert.Equal(0.25f, sm.audio.oneShotVolumes.Last());
		
		GameObject go = new GameObject("Events");
		PlaySoundTypes pst = go.AddComponent<PlaySoundTypes>();
		pst.aud = go.AddComponent<AudioSource>();
		pst.sound2 = SoundType.GRENADE;
		pst.vol2 = 0.5f;
		pst.ignoreListenerVolume = true;
		// SendMessage reaches PlaySound2 by name. The sound goes through the manager at vol2, and
		// the flag is copied onto the component's own source.
		go.SendMessage("PlaySound2");
		Assert.Equal(sm.clips[(int)SoundType.GRENADE], sm.audio.played.Last());
		Assert.Equal(0.5f, sm.audio.oneShotVolumes.Last());
		Assert.True(pst.aud.ignoreListenerVolume);
		
		// With soundOff set, neither path adds a played clip, and the source's
		// ignoreListenerVolume reads false afterwards.
		GameData.soundOff = 1;
		try {
			int count = sm.audio.played.Count;
			pst.PlaySound2();
			SoundsManager.PlaySound(SoundType.BOOP, 0.4f);
			Assert.Equal(count, sm.audio.played.Count);
			Assert.False(pst.aud.ignoreListenerVolume);
		} finally {
			GameData.soundOff = 0;
		}
	}
}
