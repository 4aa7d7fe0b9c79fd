/*
 * Drives enemies in a loaded scene and checks their movement, damage, gibs and the stored kill
 * count: hopping zombies, grenadiers, the two monsters, the camp turret, a score-tagged gunner and
 * tutorial zombies. Most tests call StartRun, which loads with a seed, marks the tutorial done,
 * runs the first frame so the map is laid, and kills every enemy the rows spawned. Each test then
 * places its own enemies with the game's Create methods. Time passes through Host.Step, Host.Run
 * or RunUntil, which stops at the first frame a condition holds. Kills saves GameData and reads
 * the stored preference, so counts are compared in their saved form.
 */
using InControl;
using UnityEngine;
using Xunit;

/// <summary>The enemies in the scene: hunting, hits, the monsters, the turret, score and tutorial zombies.</summary>
public class EnemyTests
{
	/// <summary>
	/// One step at 60 frames per second.
	/// </summary>
	const float frame = 1f / 60f;

	/// <summary>A later run (no tutorial) on its first frame, with the rows' own zombies cleared off; the player stands at (5, 0, 0).</summary>
	static void StartRun(int seed) {
		Harness.Load(seed);
		// Set before the first step, which is when the controller starts the map, so a later run's
		// rows are laid instead of the tutorial.
		GameData.hasDoneTutorial = 1;
		Host.Step(frame);
		ClearEnemies();
	}

	static void ClearEnemies() {
		foreach (Enemy e in Object.FindObjectsOfType<Enemy>()) {
			// Deals 99 points with no destruction effect, far above the 3 health a gunner is shown
			// to have below; the next frame lets the removals happen.
			e.Damage(99, e.transform.position, Vector3.zero, DestructionEffect.None);
		}
		Host.Step(frame);
	}

	static Slice Row(int z) {
		// The row with index z, or null where the map holds no such row.
		return MapGenerator.Instance.SliceAt(z);
	}

	/// <summary>
	/// Searches outward from x, trying x - d before x + d, so ties go left: with 5 taken and both 4
	/// and 6 free, it returns 4. If none of the columns from x - 9 to x + 9 is free, it gives -1.
	/// </summary>
	static int FreeNear(Slice s, int x) {
		for (int d = 0; d < 10; d++) {
			if (s.IsFree(x - d)) return x - d;
			if (s.IsFree(x + d)) return x + d;
		}
		return -1;
	}

	static int Kills() {
		// Saves first, so the stored hawkKills value is current when it is read.
		GameData.Save();
		return PlayerPrefs.GetInt("hawkKills");
	}

	static T Find<T>() where T : Object {
		return Object.FindObjectOfType<T>();
	}

	static float ToPlayer(Component c) {
		return Vector3.Distance(c.transform.position, MainPlayer.Instance.GroundTarget());
	}

	/// <summary>
	/// Steps before checking, so at least one frame always runs. Returns false if the condition
	/// never held within the time, which is checked about 60 times per second.
	/// </summary>
	static bool RunUntil(float seconds, System.Func<bool> done) {
		for (float t = 0f; t < seconds; t += frame) {
			Host.Step(frame);
			if (done()) return true;
		}
		return false;
	}

	static Projectile Shoot(Vector3 from, Vector3 direction, int damage) {
		// Takes the bullet of weapon pickup 1 and fires it directly, with no player or weapon
		// involved.
		Object bullet = ((GameObject)PrefabFactory.Instance.weaponPickupPrefabs[1]).GetComponent<ProjectileWeapon>().projectileObject;
		Projectile p = ((GameObject)Object.Instantiate(bullet)).GetComponent<Projectile>();
		p.Init(from, direction, damage, 0.2f);
		return p;
	}

	// The player takes the weapon pickup put on it and fires it with an attached pad's button.
	static GameObject HoldAndFire(int weapon) {
		// The pickup is dropped on the player's own spot to be taken. Button 0 of a newly attached
		// device is held at 1 from here on.
		GameObject pickup = PrefabFactory.Instance.CreateWeaponPickup(weapon);
		pickup.transform.position = MainPlayer.Instance.transform.position;
		InputDevice pad = new InputDevice();
		InputManager.Attach(pad);
		pad.Button(0).SetValue(1f);
		return pickup;
	}

	[Fact]
	public void ZombiesHopCellByCellToThePlayerAndHurtOnTouch() {
		StartRun(3);
		Slice row = Row(3);
		int x = FreeNear(row, 5);
		// Creating the zombie claims its column in the row; the column is freed once the zombie
		// hops away.
		Gunner zombie = Gunner.Create(row, x);
		Assert.False(row.IsFree(x));
		float start = ToPlayer(zombie);

		// After 1.5 s, waits up to one more second for the zombie to be back on the row's surface
		// between hops before positions are compared.
		Host.Run(1.5f);
		Assert.True(RunUntil(1f, () => zombie.transform.position.y == row.SurfaceHeight()));
		Assert.True(ToPlayer(zombie) < start);
		Assert.True(row.IsFree(x));
		Vector3 p = zombie.transform.position;
		// Where it lands, x must be a whole column.
		Assert.Equal(p.x, Mathf.Round(p.x));

		// Left alone, it must reach the player and hurt them within 6 s.
		Assert.True(RunUntil(6f, () => GameData.playerHealth < MainPlayer.maxHealth));
	}

	[Fact]
	public void AGrenadierInRangeThrowsOneGrenadeWhoseBlastHurtsThePlayerAndBlowsUpACar() {
		StartRun(3);
		// Row 3, three rows ahead of the player at z 0, counts as in range.
		Grenadier.Create(Row(3), FreeNear(Row(3), 5));
		Assert.True(RunUntil(3f, () => Find<Grenade>() != null));
		Assert.True(RunUntil(3f, () => Find<PlayerHarmingExplosion>() != null));
		PlayerHarmingExplosion blast = Find<PlayerHarmingExplosion>();
		// The blast lands close to the player, below z 2.
		Assert.True(blast.transform.position.z < 2f);

		// A regular car placed in the blast must be destroyed within 0.2 s.
		Car car = ((GameObject)Object.Instantiate(PrefabFactory.Instance.regularVehiclePrefabs[0])).GetComponent<Car>();
		car.transform.position = blast.transform.position;
		Host.Run(0.2f);
		Assert.True(car == null);
		Assert.True(GameData.playerHealth < MainPlayer.maxHealth);
		// The throw's cooldown holds the next throw back.
		Host.Run(0.4f);
		Assert.Null(Find<Grenade>());
	}

	[Fact]
	public void AGrenadeThrownFromFarLandsOnTheRowAndBlowsUpThere() {
		StartRun(1);
		// From row 5 the throw is longer. The blast must land no more than 0.2 above the surface
		// of whatever row lies under it.
		Grenadier.Create(Row(5), FreeNear(Row(5), 5));
		Assert.True(RunUntil(3f, () => Find<Grenade>() != null));
		Assert.True(RunUntil(3f, () => Find<PlayerHarmingExplosion>() != null));
		PlayerHarmingExplosion blast = Find<PlayerHarmingExplosion>();
		Assert.InRange(blast.transform.position.y - MapGenerator.Instance.SliceAt(blast.transform.position.z).SurfaceHeight(), 0f, 0.2f);
	}

	[Fact]
	public void ProjectilesAndMeleeTakeArmsOffThenKillAndTheKillIsRecorded() {
		StartRun(4);
		Slice row = Row(1);
		// Column 5, directly ahead of the player at (5, 0, 0). It is made a tutorial enemy so it
		// stays put while it is hit.
		Gunner zombie = Gunner.Create(row, 5);
		zombie.MakeTutorialEnemy();
		int kills = Kills();

		// A one-point shot from in front, at height 0.8, must take off the left arm only.
		Shoot(new Vector3(5f, 0.8f, 0.3f), Vector3.forward, 1);
		Host.Run(0.1f);
		Assert.True(zombie.leftArm.IsGibbing());
		Assert.False(zombie.rightArm.IsGibbing());

		// Weapon pickup 0 is used as a melee weapon and parked off the board at (-20, 0, -20). Its
		// trigger is held for 0.3 s before Attack is called toward the zombie's row.
		MeleeWeapon saw = ((GameObject)Object.Instantiate(PrefabFactory.Instance.weaponPickupPrefabs[0])).GetComponent<MeleeWeapon>();
		saw.transform.position = new Vector3(-20f, 0f, -20f);
		saw.TriggerDown();
		Host.Run(0.3f);
		saw.Attack(new Vector3(0f, 0.5f, 0f), Vector3.forward);
		Host.Step(frame);
		// The kill frees the column and raises the stored count by one.
		Assert.True(zombie == null);
		Assert.True(row.IsFree(5));
		Assert.Equal(kills + 1, Kills());
	}

	[Fact]
	public void ArmsFallByHealthAndGibBurningMeltingOrShocked() {
		StartRun(5);
		Gunner zombie = Gunner.Create(Row(2), FreeNear(Row(2), 1));
		zombie.MakeTutorialEnemy();
		Gibs left = zombie.leftArm, right = zombie.rightArm;
		int kills = Kills();

		// From 3 a hit for 2 lands on 1: only the right arm falls, burning.
		Assert.False(zombie.Damage(2, Vector3.zero, Vector3.up, DestructionEffect.Fire));
		Assert.True(right.IsGibbing() && right.GetComponent<Burner>().IsBurning());
		Assert.False(left.IsGibbing());
		// The laser kill melts the rest and lifts it without gravity; not a weapon kill.
		Assert.True(zombie.Damage(1, Vector3.zero, Vector3.up, DestructionEffect.Laser));
		Assert.True(left.GetComponent<Melter>().IsMelting());
		Assert.False(left.GetComponent<Rigidbody>().useGravity);
		// A further no-effect call also returns true. One frame later the stored count is
		// unchanged from before the laser hit.
		Assert.True(zombie.Damage(1, Vector3.zero, Vector3.up, DestructionEffect.None));
		Host.Step(frame);
		Assert.Equal(kills, Kills());

		// Electricity skips the gibs and plays the shock effect and sound.
		Gunner shocked = Gunner.Create(Row(2), FreeNear(Row(2), 8));
		Gibs head = shocked.headTransform.GetComponent<Gibs>();
		AudioSource audio = shocked.GetComponent<AudioSource>();
		shocked.Damage(3, Vector3.zero, Vector3.zero, DestructionEffect.Electricity, true);
		Assert.NotNull(Find<ZombieShockEffect>());
		Assert.Contains(shocked.shockSound, audio.played);
		Assert.False(head.IsGibbing());
		// This electric kill, unlike the two above, raises the stored count by one.
		Assert.Equal(kills + 1, Kills());
	}

	[Fact]
	public void TheLaserMeltsWhatItKillsAndTheLightningGunShocksIt() {
		// Each weapon gets its own fresh run. Weapon 4 must melt what it kills and weapon 6 must
		// leave a shock effect.
		foreach (int weapon in new[] { 4, 6 }) {
			StartRun(8);
			Gunner zombie = Gunner.Create(Row(2), 5);
			zombie.MakeTutorialEnemy();
			Gibs head = zombie.headTransform.GetComponent<Gibs>();
			// The player fires from the first step, and the zombie at column 5 ahead must die
			// within 2 s.
			MeleeWeapon beam = HoldAndFire(weapon).GetComponent<MeleeWeapon>();
			Assert.True(RunUntil(2f, () => zombie == null));
			// the held beam shows and sounds while it fires
			Assert.True(Find<PlayerWeaponModel>().effectParticles[0].IsPlaying());
			// Checked right after the kill, while the button is still held.
			Assert.True(beam.attackingAudioSource.isPlaying && beam.attackingAudioSource.volume > 0f);
			Assert.Equal(weapon == 4, head.GetComponent<Melter>().IsMelting());
			Assert.Equal(weapon == 6, Find<ZombieShockEffect>() != null);
		}
	}

	[Fact]
	public void AnExplosionKillsAnEnemyButOnlyThePlayersBlastCountsAKill() {
		StartRun(13);
		// Two gunners at opposite ends of row 2, one for each blast.
		Gunner near = Gunner.Create(Row(2), FreeNear(Row(2), 1)), far = Gunner.Create(Row(2), FreeNear(Row(2), 8));
		Gibs arm = near.leftArm;
		int kills = Kills();

		// The grenade's own explosion effect is made at near's position with no grenade involved.
		// It kills near and sets its arm burning, but adds no kill.
		GameObject grenadeBlast = ((GameObject)PrefabFactory.Instance.grenadePrefab).GetComponent<Grenade>().explosionEffect;
		Object.Instantiate(grenadeBlast, near.transform.position, Quaternion.identity);
		Host.Run(0.05f);
		Assert.True(near == null);
		Assert.True(arm.GetComponent<Burner>().IsBurning());
		Assert.Equal(kills, Kills());

		// The rocket of weapon pickup 5. Its hit object, placed on far, kills it and does raise
		// the count by one.
		Object rocket = ((GameObject)PrefabFactory.Instance.weaponPickupPrefabs[5]).GetComponent<ProjectileWeapon>().projectileObject;
		Object.Instantiate(((GameObject)rocket).GetComponent<Projectile>().hitObject, far.transform.position, Quaternion.identity);
		Host.Run(0.05f);
		Assert.True(far == null);
		Assert.Equal(kills + 1, Kills());
	}

	[Fact]
	public void TheNuclearMonsterSpitsAtRangeWalksUpAndGrabs() {
		StartRun(6);
		Slice row = Row(3);
		NuclearMonster monster = NuclearMonster.Create(row, FreeNear(row, 5));
		float start = ToPlayer(monster);
		// The first spit must appear within 3 s. Within one more second it must take exactly one
		// point and be gone.
		Assert.True(RunUntil(3f, () => Find<EnemyProjectile>() != null));
		Assert.True(RunUntil(1f, () => GameData.playerHealth == MainPlayer.maxHealth - 1));
		Assert.Null(Find<EnemyProjectile>());

		// It must then do at least a second point of harm within 8 s, from closer than where it
		// started.
		Assert.True(RunUntil(8f, () => GameData.playerHealth <= MainPlayer.maxHealth - 2));
		Assert.True(ToPlayer(monster) < start);
	}

	[Fact]
	public void TheTadpoleRisesAtADeadlyColumnFacingAwayAndSpitsBackAtThePlayer() {
		StartRun(7);
		// An all-false row before; the tadpole is created in this row.
		Slice platforms = PowerPlantPlatforms.CreatePlatform(5, new bool[10]);
		TadpoleMonster tadpole = TadpoleMonster.Create(platforms);
		// the spit, not a bolt of a turret further up the map
		System.Func<EnemyProjectile> spitOut = () => System.Array.Find(Object.FindObjectsOfType<EnemyProjectile>(),
			e => Vector3.Distance(e.transform.position, tadpole.transform.position) < 2f);
		Assert.True(RunUntil(8f, () => spitOut() != null));
		// It surfaces on a whole column, and that column is taken.
		int x = Mathf.RoundToInt(tadpole.transform.position.x);
		Assert.Equal(x, tadpole.transform.position.x);
		Assert.False(platforms.IsFree(x));
		Vector3 toPlayer = MainPlayer.Instance.transform.position - tadpole.transform.position;
		// Its body faces away from the player (negative dot product), while its spit flies toward
		// them (positive).
		Assert.True(Vector3.Dot(tadpole.transform.forward, toPlayer) < 0f);
		Assert.True(Vector3.Dot(spitOut().transform.forward, toPlayer) > 0f);
	}

	// A camp turret on a later run, with the zombies of the rows about cleared off.
	static Turret PlaceTurret() {
		StartRun(8);
		// Turret row 20, then a second clear, because building that row may add zombies.
		Camp.CreateInteriorTurret(20, new bool[10]);
		ClearEnemies();
		return Find<Turret>();
	}

	[Fact]
	public void TheTurretRisesFiresFromEachEmitterAndDiesToHitsOnlyWhileUp() {
		Turret turret = PlaceTurret();
		GameObject top = turret.turretTop;
		int kills = Kills();

		// Lowered, the top shrugs off even a killing hit.
		Shoot(top.transform.position - Vector3.forward * 0.5f, Vector3.forward, 10);
		Host.Run(0.2f);
		Assert.True(top != null);

		// Up to 6 s for the first volley, which must hold exactly one bolt per emitter.
		Assert.True(RunUntil(6f, () => Find<EnemyProjectile>() != null));
		Assert.Equal(turret.emitters.Length, Object.FindObjectsOfType<EnemyProjectile>().Length);
		// Once its bolts are clear of the top, still up.
		Host.Run(0.3f);
		// The same ten-point shot now destroys the raised top and counts a kill.
		Shoot(top.transform.position - Vector3.forward * 0.5f, Vector3.forward, 10);
		Host.Run(0.2f);
		Assert.True(top == null);
		Assert.Equal(kills + 1, Kills());
	}

	[Fact]
	public void TheTurretsDiagonalVolleyFliesDiagonally() {
		PlaceTurret();
		// A bolt counts as diagonal when both |forward.x| and |forward.z| are within 0.01 of
		// 0.7071, the sine of 45 degrees.
		System.Func<EnemyProjectile[]> diagonal = () => System.Array.FindAll(Object.FindObjectsOfType<EnemyProjectile>(),
			b => Mathf.Abs(Mathf.Abs(b.transform.forward.x) - 0.7071f) < 0.01f && Mathf.Abs(Mathf.Abs(b.transform.forward.z) - 0.7071f) < 0.01f);
		Assert.True(RunUntil(12f, () => diagonal().Length > 0));
		EnemyProjectile[] volley = diagonal();
		Assert.Equal(4, volley.Length);
		// A HashSet built with exact Equals holds four directions, so the four bolts all fly
		// different ways.
		Assert.Equal(4, new System.Collections.Generic.HashSet<Vector3>(System.Array.ConvertAll(volley, b => b.transform.forward)).Count);
	}

	[Fact]
	public void AHeldGunsShotKillsARaisedTurretTop() {
		Turret turret = PlaceTurret();
		GameObject top = turret.turretTop;
		// Two rows straight ahead of the player, who fires a pistol at it.
		turret.transform.position = new Vector3(5f, 0f, 2f);
		HoldAndFire(1);
		// Up to 8 s, since the top must first rise before a hit can kill it.
		Assert.True(RunUntil(8f, () => top == null));
	}

	[Fact]
	public void AScoreRowGetsAGunnerTaggedWithTheScoreWhosePiecesLastTwiceAsLong() {
		StartRun(9);
		// The score is posted before row 13 is built, so that woods row carries the tag with "13".
		GameServiceManager.Instance.PostTopScore(13);
		Woods.CreateWoods(13, new bool[10]);
		ZombieScoreTag tag = Find<ZombieScoreTag>();
		Assert.Equal("13", tag.scoreTextMesh.text);
		Assert.Equal("Me", tag.nameTextMesh.text);
		Gunner zombie = Find<Gunner>();
		Assert.Equal(13f, zombie.transform.position.z);

		// Lifted 3 units away, the tag must be back within 1 unit of the head 0.5 s later, with
		// its line ending at the head.
		tag.transform.position += Vector3.up * 3f;
		Host.Run(0.5f);
		Assert.True(Vector3.Distance(tag.transform.position, zombie.headTransform.position) < 1f);
		Assert.Equal(zombie.headTransform.position, tag.GetComponent<LineRenderer>().GetPosition(1));

		Gibs head = zombie.headTransform.GetComponent<Gibs>();
		// A killing hit of 3; the head's ttl must be 2 × 3 = 6 s.
		zombie.Damage(3, Vector3.zero, Vector3.up, DestructionEffect.None);
		Assert.Equal(2f * 3f, head.ttl);
		// 6.2 s lets the 6 s ttl run out, and the tag must be gone with it.
		Host.Run(6.2f);
		Assert.True(tag == null);
	}

	[Fact]
	public void TutorialEnemiesStandStillAndWaitToBeShot() {
		StartRun(12);
		// The rows' own zombies were cleared, so Find<Enemy> picks this row's zombie.
		Tutorial.CreateSecondPathZombie(1);
		Enemy enemy = Find<Enemy>();
		Vector3 at = enemy.transform.position;
		// The player is in reach and the cell behind it is open: a zombie would hop, a grenadier throw.
		Assert.True(Row(0).IsFree(Mathf.RoundToInt(at.x)));
		// Four seconds pass with no move and no grenade.
		Host.Run(4f);
		Assert.Equal(at, enemy.transform.position);
		Assert.Null(Find<Grenade>());

		// A five-point shot from half a unit in front, at height 0.8, must kill it.
		Shoot(at + new Vector3(0f, 0.8f, -0.5f), Vector3.forward, 5);
		Host.Run(0.1f);
		Assert.True(enemy == null);
	}

	[Fact]
	public void AnEnemyBlockedOnItsWayStaysPutAndOneWhoseRowIsDroppedIsGone() {
		StartRun(11);
		Slice row1 = Row(1), row2 = Row(2);
		// For this seed, column 5 is open in both rows at the start.
		Assert.True(row1.IsFree(5) && row2.IsFree(5));
		Gunner blocker = Gunner.Create(row1, 5);
		blocker.MakeTutorialEnemy();
		// Straight behind the player, the one step toward it is claimed: no sidestep, no hop.
		Gunner blocked = Gunner.Create(row2, 5);
		Host.Run(2f);
		// After 2 s it must still sit exactly on its cell at (5, surface, 2).
		Assert.Equal(new Vector3(5f, row2.SurfaceHeight(), 2f), blocked.transform.position);

		// Repeats progress 20 while the map answers -1, moving the board past rows 1 and 2; two
		// frames then let the removals finish.
		while (MapGenerator.Instance.UpdateProgress(20) == -1) {
		}
		Host.Step(frame);
		Host.Step(frame);
		Assert.True(blocked == null && blocker == null);
	}
}
