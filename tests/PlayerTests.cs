/*
 * Loads a running game, clears its enemies and checks the player's health, harm, pickups and
 * weapons through the scene's singletons. Load hands back MainPlayer.Instance. AtPlayer moves a
 * spawned object onto the player so it collides on the next frames, and WalkForward hops the
 * player along the map's slices. Time passes through Harness.Run, and the two-second runs between
 * hits let the window after a hit, in which damage is not taken, lapse. Health starts at four
 * here, as the first hit leaving three shows.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The player in the scene: health and death, harm, pickups and weapons.</summary>
public class PlayerTests
{
	// A running game with no enemies about, so only what a test brings hurts the player.
	static MainPlayer Load() {
		Harness.Load(3);
		GameData.gameState = GameState.RUN;
		Harness.Run(0.2f);
		// Enemies spawned in the first 0.2 s are destroyed, and the short run after lets those
		// destroys take effect before the test begins.
		foreach (Enemy e in Object.FindObjectsOfType<Enemy>()) {
			Object.Destroy(e.gameObject);
		}
		Harness.Run(0.05f);
		return MainPlayer.Instance;
	}
	
	/// <summary>
	/// Places go at the player plus offset and returns its T component, which is null if go has
	/// none.
	/// </summary>
	static T AtPlayer<T>(GameObject go, Vector3 offset) where T : Component {
		go.transform.position = MainPlayer.Instance.transform.position + offset;
		return go.GetComponent<T>();
	}
	
	// Hops along a free path (walkable, not deadly) to a cell rows ahead, found breadth first.
	static void WalkForward(int rows) {
		MainPlayer p = MainPlayer.Instance;
		// Cells are (column, slice index): the column comes from the rounded ground target and is
		// kept within 0 to 9. A negative rows walks backwards.
		var start = (Mathf.RoundToInt(p.GroundTarget().x), p.SliceIndex());
		var prev = new Dictionary<(int, int), (int, int)> { { start, start } };
		var queue = new Queue<(int, int)>();
		queue.Enqueue(start);
		var goal = start;
		// The search stops as soon as goal is set, which happens when a cell in the target row is
		// first enqueued. prev both marks visited cells and records the way back.
		while (queue.Count > 0 && goal == start) {
			var (cx, cz) = queue.Dequeue();
			foreach (var (dx, dz) in new[] { (0, 1), (1, 0), (-1, 0), (0, -1) }) {
				var n = (cx + dx, cz + dz);
				Slice s = MapGenerator.Instance.SliceAt(n.Item2);
				if (prev.ContainsKey(n) || s == null || n.Item1 < 0 || n.Item1 > 9 || !s.walkability[n.Item1] || s.death[n.Item1]) {
					continue;
				}
				prev[n] = (cx, cz);
				queue.Enqueue(n);
				if (n.Item2 == start.Item2 + rows) {
					goal = n;
				}
			}
		}
		// Failing here means no free path to the target row was found.
		Assert.NotEqual(start, goal);
		var path = new List<(int, int)>();
		// Walks prev back from goal and inserts at the front, so path runs from the first hop to
		// goal and leaves start out.
		for (var c = goal; c != start; c = prev[c]) {
			path.Insert(0, c);
		}
		var at = start;
		foreach (var c in path) {
			// Each hop is the one-cell difference from the previous cell; for example (5, 2) to
			// (5, 3) gives (0, 0, 1). The 0.25 s run lets the hop land before the next one.
			Assert.True(p.Hop(new Vector3(c.Item1 - at.Item1, 0f, c.Item2 - at.Item2)));
			Harness.Run(0.25f);
			at = c;
		}
	}
	
	[Fact]
	public void DamageTakesHeartsAndTheLastEndsTheRunWithItsScore() {
		MainPlayer p = Load();
		HeartScript hearts = Object.FindObjectOfType<HeartScript>();
		Camera cam = Object.FindObjectOfType<GameCamera>().camera;
		float size = cam.orthographicSize;
		Assert.False(hearts.bloodAnim.isPlaying);
		WalkForward(3);
		WalkForward(-1);
		Assert.Equal(3, GameData.GetScore());
		
		p.Damage(1, false);
		Harness.Run(0.05f);
		Assert.Equal(3, GameData.playerHealth);
		Assert.False(hearts.heart4.activeSelf);
		Assert.True(hearts.heart3.activeSelf);
		Assert.True(hearts.bloodAnim.isPlaying);
		
		Harness.Run(2f);
		int top = GameData.GetTopScore();
		p.Damage(5, false);
		Assert.True(p.IsDead());
		Assert.NotEqual(Color.black, p.GetComponentInChildren<Character>().body.renderer.material.color);
		Assert.Equal(0, GameData.playerHealth);
		Assert.Equal(Mathf.Max(top, 3), GameData.GetTopScore());
		Harness.Run(1f);
		Assert.True(cam.orthographicSize < size);
		Assert.False(p.Hop(Vector3.forward));
	}
	
	[Fact]
	public void HarmHurtsAsItsPartSaysAndAShieldKeepsItOff() {
		MainPlayer p = Load();
		GameObject flame = new GameObject("Flame");
		Scene.Box(flame, Vector3.zero, Vector3.one, true);
		flame.AddComponent<PlayerDamagingCollider>().damage = 1;
		flame.GetComponent<PlayerDamagingCollider>().Init(p.transform.position, Vector3.one, 1f);
		Harness.Run(2f);
		Assert.Equal(3, GameData.playerHealth);
		
		GameObject blast = ((GameObject)PrefabFactory.Instance.grenadePrefab).GetComponent<Grenade>().explosionEffect;
		int direct = blast.GetComponent<PlayerHarmingExplosion>().directDamage;
		AtPlayer<Transform>(Object.Instantiate(blast), Vector3.up * 0.5f);
		Harness.Run(0.1f);
		Assert.Equal(3 - direct, GameData.playerHealth);
		Assert.True(p.transform.position.y > 0.2f, "thrown up by the blast's force");
		Harness.Run(2f);
		
		AtPlayer<Pickup>(PrefabFactory.Instance.CreatePickup(2), Vector3.zero);
		Harness.Run(0.1f);
		Car car = RegularCar.Create(MapGenerator.Instance.SliceAt(p.SliceIndex()), 0.5f);
		AtPlayer<Car>(car.gameObject, Vector3.zero);
		Harness.Run(0.1f);
		Assert.Equal(3 - direct, GameData.playerHealth);
	}
	
	[Fact]
	public void APlayerKilledByATeslaShockIsCharred() {
		MainPlayer p = Load();
		p.Damage(3, true);
		Harness.Run(2f);
		GroundShockEffect.Create(p.transform.position, 0.4f);
		Harness.Run(0.1f);
		Assert.True(p.IsDead());
		Renderer body = p.GetComponentInChildren<Character>().body.renderer;
		Assert.Equal(Color.black, body.material.color);
		Assert.True(body.enabled);
	}
	
	[Fact]
	public void CoinsCountAndTimedPickupsRunTheirBarsOut() {
		MainPlayer p = Load();
		int coins = GameData.GetNumCoins();
		Pickup coin = AtPlayer<Pickup>(Pickup.CreateCoin().gameObject, Vector3.zero);
		Harness.Run(0.1f);
		Assert.Equal(coins + 1, GameData.GetNumCoins());
		Assert.True(coin == null);
		
		PowerupGUIItem bar = Object.FindObjectOfType<PowerupsGUI>().speedupItem;
		Character character = p.GetComponentInChildren<Character>();
		Pickup speed = AtPlayer<Pickup>(PrefabFactory.Instance.CreatePickup(1), Vector3.zero);
		float timer = speed.timer;
		Harness.Run(0.1f);
		Assert.True(bar.gameObject.activeSelf);
		Assert.True(character.speedTrails[0].enabled);
		Harness.Run(timer * 0.5f);
		Assert.InRange(bar.meterFill.fillAmount, 0.3f, 0.7f);
		Harness.Run(timer * 0.5f + 1f);
		Assert.False(bar.gameObject.activeSelf);
		Assert.False(character.speedTrails[0].enabled);
		Assert.True(speed == null);
	}
	
	[Fact]
	public void AMagnetPullsCoinsInReachUntilItRunsOut() {
		MainPlayer p = Load();
		int coins = GameData.GetNumCoins();
		Magnet magnet = p.GetComponent<Magnet>();
		AtPlayer<Pickup>(PrefabFactory.Instance.CreatePickup(3), Vector3.zero);
		Harness.Run(0.1f);
		Assert.True(magnet.IsEnabled());
		Pickup near = AtPlayer<Pickup>(Pickup.CreateCoin().gameObject, new Vector3(0f, 0f, magnet.range - 0.5f));
		Pickup far = AtPlayer<Pickup>(Pickup.CreateCoin().gameObject, new Vector3(0f, 0f, magnet.range + 2f));
		Harness.Run(1f);
		Assert.True(near == null);
		Assert.False(far == null);
		Assert.Equal(coins + 1, GameData.GetNumCoins());
		Harness.Run(20f);
		Assert.False(magnet.IsEnabled());
	}
	
	[Fact]
	public void AGunFiresOncePerPeriodWithItsDamageUntilEmptyAndIsThrown() {
		MainPlayer p = Load();
		ProjectileWeapon gun = AtPlayer<ProjectileWeapon>(PrefabFactory.Instance.CreateWeaponPickup(3), Vector3.zero);
		PowerupGUIItem bar = Object.FindObjectOfType<PowerupsGUI>().shotgunItem;
		Harness.Run(0.1f);
		PlayerWeaponModel model = p.GetComponentInChildren<PlayerWeaponModel>();
		Assert.NotNull(model);
		Assert.True(bar.gameObject.activeSelf);
		
		float ammo = gun.ammo;
		p.TriggerDown();
		while (gun.ammo == ammo) {
			Host.Step(1f / 60f);
		}
		Projectile[] shots = Object.FindObjectsOfType<Projectile>();
		Assert.Equal(gun.concurrentShots, shots.Length);
		Assert.All(shots, s => Assert.Equal(gun.damage, s.Damage()));
		Assert.NotEqual(shots[0].transform.forward, shots[1].transform.forward);
		Harness.Run(gun.period * 0.9f);
		Assert.Equal(ammo - 1f, gun.ammo);
		
		Harness.Run(gun.period * ammo + 1f);
		Assert.True(gun == null);
		Assert.True(model.IsGibbing());
		Assert.False(bar.gameObject.activeSelf);
	}
	
	[Fact]
	public void AHitLeavesTheDamageWindowAndDeadlyGroundKillsThroughAShield() {
		MainPlayer p = Load();
		p.Damage(1, false);
		p.Damage(1, false);
		Assert.Equal(3, GameData.playerHealth);
		AtPlayer<Pickup>(PrefabFactory.Instance.CreatePickup(2), Vector3.zero);
		Harness.Run(2f);
		p.Damage(1, false);
		Assert.Equal(3, GameData.playerHealth);
		p.Damage(3, true);
		Assert.True(p.IsDead());
	}
	
	[Fact]
	public void ABlockedCellOnlyTurnsThePlayer() {
		MainPlayer p = Load();
		Slice row = MapGenerator.Instance.SliceAt(p.SliceIndex());
		int x = Mathf.RoundToInt(p.GroundTarget().x);
		row.walkability[x + 1] = false;
		Assert.False(p.Hop(Vector3.right));
		Assert.True(Vector3.Distance(Vector3.right, p.transform.forward) < 0.01f);
		Harness.Run(0.5f);
		Assert.Equal(x, Mathf.RoundToInt(p.transform.position.x));
	}
	
	[Fact]
	public void BarsCloseRanksWhenOneLeaves() {
		Load();
		PowerupsGUI gui = Object.FindObjectOfType<PowerupsGUI>();
		AtPlayer<Pickup>(PrefabFactory.Instance.CreatePickup(1), Vector3.zero);
		Harness.Run(0.5f);
		AtPlayer<Pickup>(PrefabFactory.Instance.CreatePickup(3), Vector3.zero);
		Harness.Run(0.5f);
		Vector3 first = gui.speedupItem.transform.localPosition;
		Assert.True(gui.magnetItem.transform.localPosition.y < first.y);
		Harness.Run(7f);
		Assert.False(gui.speedupItem.gameObject.activeSelf);
		Assert.Equal(first, gui.magnetItem.transform.localPosition);
	}
	
	[Fact]
	public void TheChainsawHurtsEachEnemyInReachOnceAndBurnsFuel() {
		MainPlayer p = Load();
		MeleeWeapon saw = AtPlayer<MeleeWeapon>(PrefabFactory.Instance.CreateWeaponPickup(0), Vector3.zero);
		Harness.Run(0.1f);
		float fuel = saw.ammo;
		Harness.Run(1f);
		Assert.InRange(saw.ammo, fuel - saw.idleBurnRate * 1.05f, fuel - saw.idleBurnRate * 0.95f);
		
		Enemy enemy = Zombie.Create(MapGenerator.Instance.SliceAt(p.SliceIndex() + 1), Mathf.RoundToInt(p.GroundTarget().x));
		int health = enemy.health;
		fuel = saw.ammo;
		p.TriggerDown();
		Harness.Run(saw.period + 0.05f);
		p.TriggerUp();
		Assert.True(enemy == null || enemy.health == health - saw.damage);
		Assert.True(saw.ammo < fuel - saw.attackBurnRate);
	}
}
