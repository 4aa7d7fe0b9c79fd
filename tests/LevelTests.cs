/*
 * Checks the level layer: how the map starts, how it advances, what each row factory builds, and
 * the walkable and traversable columns rows carry. walkability marks the columns a player can
 * stand on. Traversability marks those reached from an open column of the previous row through
 * walkable neighbours, and the bool[] each factory takes is that previous row's traversability.
 * Each test seeds the engine through Harness.Load so layouts repeat. The platform, pickup and
 * water tests run the frames that move floaters and the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The level in the scene: starting a run, keeping the board ahead, every row factory, and the rules they rest on.</summary>
public class LevelTests
{
	/// <summary>
	/// One step at 60 frames per second.
	/// </summary>
	const float frame = 1f / 60f;
	
	/// <summary>
	/// Builds a ten-column previous row open only at the given columns: Open() is all closed,
	/// Open(5) opens only column 5.
	/// </summary>
	static bool[] Open(params int[] columns) {
		bool[] t = new bool[10];
		foreach (int x in columns) {
			t[x] = true;
		}
		return t;
	}
	
	static bool[] All() {
		return Open(0, 1, 2, 3, 4, 5, 6, 7, 8, 9);
	}
	
	[Fact]
	public void StartMapLaysTheTutorialOnAFirstRunAndClearingsThenAZoneLater() {
		Harness.Load(1);
		GameData.hasDoneTutorial = 0;
		MapGenerator map = MapGenerator.Instance;
		// On a first run StartMap returns 8 and lays twenty tutorial rows, with slot i holding row
		// i - 8, so rows -8 to 11. It also marks the tutorial as done.
		Assert.Equal(8, map.StartMap());
		for (int i = 0; i < 20; i++) {
			Assert.Equal(i - 8, map.SliceAtIndex(i).Index());
			Assert.IsType<Tutorial>(map.SliceAtIndex(i));
		}
		Assert.Equal(1, GameData.hasDoneTutorial);
		
		// a later run: the controller starts the map on the first frame
		Harness.Load(2);
		Host.Step(frame);
		map = MapGenerator.Instance;
		// Slots 0 to 11 are clearings for rows -8 to 3, and slot 12 (row 4) must begin one of the
		// four zones.
		for (int i = 0; i < 12; i++) {
			Assert.Equal(i - 8, map.SliceAtIndex(i).Index());
			Assert.IsType<Clearing>(map.SliceAtIndex(i));
		}
		Type next = map.SliceAtIndex(12).GetType();
		Assert.Contains(next, new[] { typeof(Woods), typeof(Camp), typeof(PowerPlant), typeof(Tesla) });
		Assert.Equal(11, map.SliceAtIndex(19).Index());
	}
	
	[Fact]
	public void UpdateProgressKeepsTenRowsAheadAndRaisesTheCameraFloor() {
		Harness.Load(3);
		GameData.hasDoneTutorial = 1;
		Host.Step(frame);
		MapGenerator map = MapGenerator.Instance;
		Slice oldest = map.SliceAtIndex(0);
		
		// After progress 1 (which returns 0) and progress 2 (which returns -1), the window has
		// moved one row: slot 0 holds row -7 and slot 19 holds row 12.
		Assert.Equal(0, map.UpdateProgress(1));
		Assert.Equal(-1, map.UpdateProgress(2));
		Assert.Equal(-7, map.SliceAtIndex(0).Index());
		Assert.Equal(12, map.SliceAtIndex(19).Index());
		// Looping until the call stops returning -1 leaves rows 11 to 30 for progress 20: ten rows
		// ahead of row 20 and nine behind it.
		while (map.UpdateProgress(20) == -1) {
		}
		Assert.Equal(11, map.SliceAtIndex(0).Index());
		Assert.Equal(30, map.SliceAtIndex(19).Index());
		// 16.4 falls in row 16, which is slot 5 (16 - 11). z 10 lies before the window and slot 20
		// past its end, so both give null.
		Assert.Same(map.SliceAtIndex(5), map.SliceAt(16.4f));
		Assert.Null(map.SliceAt(10f));
		Assert.Null(map.SliceAtIndex(20));
		
		// Three seconds later, the first row of the start has been destroyed and the camera is
		// within 0.05 of z 11 plus its offset.
		Host.Run(3f);
		Assert.True(oldest == null);
		CameraFollow cam = UnityEngine.Object.FindObjectOfType<CameraFollow>();
		Assert.InRange(cam.transform.position.z, 11 + cam.offset.z - 0.05f, 11 + cam.offset.z + 0.05f);
	}
	
	[Fact]
	public void EveryFactoryBuildsItsRowAndAPathWhereItComputesOne() {
		Harness.Load(4);
		bool[] p = All();
		// These set-up calls run once, before any Park, Town, Graveyard or Prison row in the list
		// is built.
		Park.SetObstacles();
		Town.PickGasStationSide();
		Graveyard.PickMausoleumPosition();
		Prison.SetLength(6);
		// (factory, whether the row ends with a path)
		var rows = new List<(Func<int, Slice>, bool)> {
			(i => Woods.CreateWoods(i, p), true), (i => Woods.CreateCamp(i, p), true), (i => Water.Create(i, true, p), true),
			(i => Clearing.CreateClearing(i, p), true),
			(i => Town.CreateEntrance(i, p), true), (i => Town.CreateCarsAndBarrels(i, p), true), (i => Town.CreateHydrant(i, p), true),
			(i => Town.CreateStreetLights(i, p), true), (i => Town.CreateBlank(i, true, p), true), (i => Town.CreateBlank(i, false, p), true),
			(i => Town.CreateGasStation(i, p), false), (i => Town.CreateRollingBarrels(i, p), true), (i => Town.CreateBarrelBuildings(i, p), true),
			(i => Park.CreateBuffer(i, p), true), (i => Park.CreateBlank(i, p), true), (i => Park.CreateSwings(i, p), false),
			(i => Poles.CreateGrass(i, p), true), (i => Poles.CreateTown(i, p), true),
			(i => Road.CreateRegular(i, RoadDirection.Left), true), (i => Road.CreateEmergency(i, RoadDirection.Right), true),
			(i => Road.CreateParked(i, RoadDirection.Left, p), true),
			(i => Graveyard.CreateGraves(i, p), true), (i => Graveyard.CreateGraveFencing(i, p), true), (i => Graveyard.CreateBlank(i, p, true), true),
			(i => Graveyard.CreateMausBorder(i, p), true), (i => Graveyard.CreateMausoleum(i, p), true),
			(i => Prison.CreateFirst(i), false), (i => Prison.CreateInterior(i), false), (i => Prison.CreateBlank(i), true), (i => Prison.CreateLast(i), false),
			(i => Camp.CreateBlank(i, p), true), (i => Camp.CreateEntrance(i, p), false), (i => Camp.CreateInterior(i, p), true),
			(i => Camp.CreateInteriorTurret(i, p), true), (i => Camp.CreateInteriorBlank(i, p), true), (i => Camp.CreateExit(i, p), false),
			(i => PowerPlant.CreateBlank(i, p), true), (i => PowerPlant.CreateEntrance(i, p), true), (i => PowerPlant.CreateInterior(i, p, true, false), true),
			(i => PowerPlant.CreateInterior(i, p, false, true), true), (i => PowerPlant.CreateInteriorBlank(i, p), true), (i => PowerPlant.StartWalkways(i, p), true),
			(i => PowerPlantPlatforms.CreateWalkways(i, p, true), true), (i => PowerPlantPlatforms.CreatePlatform(i, p), false),
			(i => PowerPlant.EndWalkways(i, p), true), (i => PowerPlant.CreateExit(i, p), true),
			(i => Tesla.CreateBlank(i, p), true), (i => Tesla.CreateEntrance(i, p), true), (i => Tesla.CreateInterior(i, p, false), true),
			(i => Tesla.CreateTeslaCoil(i, p, true), true), (i => Tesla.CreateInterior(i, p, true), true), (i => Tesla.CreateExit(i, p), true),
			(i => Tutorial.CreateCenterPath(i), true), (i => Tutorial.CreateFirstKinkPre(i), true), (i => Tutorial.CreateFirstKink(i), true),
			(i => Tutorial.CreateFirstKinkPost(i), true), (i => Tutorial.CreateFirstPath(i), true), (i => Tutorial.CreateFirstPathPistol(i), true),
			(i => Tutorial.CreateSecondKinkPre(i), true), (i => Tutorial.CreateSecondKink(i), true), (i => Tutorial.CreateSecondKinkPost(i), true),
			(i => Tutorial.CreateSecondPath(i), true), (i => Tutorial.CreateSecondPathBlockage(i), true), (i => Tutorial.CreateSecondPathZombie(i), true),
			(i => Tutorial.CreateSecondPathExit(i), true), (i => Tutorial.CreateBlank(i, p), true), (i => Tutorial.CreateSparse(i, p), true),
			(i => Tutorial.CreateSparseZombies(i, p), true)
		};
		// Rows start at 100, clear of the map's own rows, and each factory gets the next index.
		int index = 100;
		foreach (var (create, path) in rows) {
			Slice s = create(index);
			Assert.Equal(index, s.Index());
			Assert.Equal(index, s.transform.position.z);
			// a path: a column the player can cross onto and stand on
			bool crossable = false;
			for (int x = 0; x < 10; x++) {
				// A path column must be traversable, walkable and not deadly. Rows marked false
				// may lack one; rows marked true must have one.
				crossable |= s.Traversability()[x] && s.walkability[x] && !s.death[x];
			}
			// On failure, the message names the row's type and index.
			Assert.True(crossable || !path, s.GetType().Name + " row " + index);
			index++;
		}
		// After all the rows, the scene must hold at least four laser ends and at least one
		// turret, one car and one tutorial trigger.
		Assert.True(UnityEngine.Object.FindObjectsOfType<CampWallLaser>().Length >= 4);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Turret>());
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<Car>());
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<TutorialTrigger>());
	}
	
	[Fact]
	public void ASwingsRowsFountainGoesWithTheRow() {
		Harness.Load(4);
		int fountains = 0;
		// each park tosses for its fountain
		for (int i = 0; i < 8; i++) {
			Park.SetObstacles();
			Park swings = Park.CreateSwings(100 + i, All());
			// Counts the fountains among the row's obstacles, then destroys the whole row.
			fountains += Array.FindAll(swings.GetComponentsInChildren<Obstacle>(), o => o.name.StartsWith("Fountain")).Length;
			UnityEngine.Object.Destroy(swings.gameObject);
		}
		// Destroy takes effect at the end of a frame, so one step runs first. Finding no fountain
		// afterwards shows that each fountain went with its row.
		Host.Step(frame);
		Assert.True(fountains > 0);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Obstacle>(), o => o.name.StartsWith("Fountain"));
	}
	
	[Fact]
	public void ARowsPathStartsFromOneColumnOfTheLastAndSpreadsOnlyThroughWalkableColumns() {
		Harness.Load(5);
		for (int i = 0; i < 5; i++) {
			// With only column 5 open before, column 5 must be traversable. Any other column x is
			// traversable only if every column from x up to, but not including, 5 is walkable; x =
			// 2 needs 2, 3 and 4 walkable.
			Slice woods = Woods.CreateWoods(50 + i, Open(5));
			bool[] t = woods.Traversability();
			Assert.True(t[5]);
			for (int x = 0; x < 10; x++) {
				int step = x < 5 ? 1 : -1;
				bool joined = true;
				for (int c = x; c != 5; c += step) {
					joined &= woods.walkability[c];
				}
				Assert.Equal(joined, t[x]);
			}
		}
		// after an open row, the rest of the row is room for 2 to 7 obstacles, and the path leads on
		for (int i = 0; i < 5; i++) {
			Slice woods = Woods.CreateWoods(55 + i, All());
			// Blocked columns are counted as unwalkable ones: between 2 and 7 of the ten.
			Assert.InRange(Array.FindAll(woods.walkability, w => !w).Length, 2, 7);
			Assert.Contains(true, woods.Traversability());
		}
		// The row must be of type Poles and have at least one blocked column.
		Slice poles = Poles.CreateTown(1000, All());
		Assert.IsType<Poles>(poles);
		Assert.Contains(false, poles.walkability);
		// the first row of a run has no row before it
		Assert.DoesNotContain(true, Woods.CreateWoods(60, new bool[0]).Traversability());
		// a parked road's path starts on one of its own walkable columns, in an array of its own
		Slice road = Road.CreateParked(61, RoadDirection.Right, All());
		// Exactly one column is traversable, since its first and last true entries coincide, and
		// that column is walkable.
		int open = Array.IndexOf(road.Traversability(), true);
		Assert.True(road.walkability[open]);
		Assert.Equal(open, Array.LastIndexOf(road.Traversability(), true));
		Assert.NotSame(road.walkability, road.Traversability());
	}
	
	[Fact]
	public void GatesStayOpenFencesCloseAndObstaclesStopWhenNoColumnIsLeft() {
		Harness.Load(6);
		Slice entrance = Tesla.CreateEntrance(20, Open(0));
		for (int x = 0; x < 10; x++) {
			// Only the gate columns 2, 3, 6 and 7 are walkable, and from column 0 of the row
			// before they are all traversable.
			bool gate = x == 2 || x == 3 || x == 6 || x == 7;
			Assert.Equal(gate, entrance.walkability[x]);
			Assert.Equal(gate, entrance.Traversability()[x]);
		}
		// ten obstacles asked on a row with one open column: every other column gets blocked
		Slice center = Tutorial.CreateCenterPath(21);
		for (int x = 0; x < 10; x++) {
			Assert.Equal(x == 5, center.walkability[x]);
		}
		Slice platform = PowerPlantPlatforms.CreatePlatform(22, All());
		// A platform row has no traversable column but has a deadly one, so GetRandomDeathIndex
		// gives a column from 0 to 9. On the entrance row it gives -1.
		Assert.DoesNotContain(true, platform.Traversability());
		Assert.InRange(platform.GetRandomDeathIndex(), 0, 9);
		Assert.Equal(-1, entrance.GetRandomDeathIndex());
	}
	
	/// <summary>A later run on its first frame with the rows' zombies gone, so nothing but the test harms the player.</summary>
	static MainPlayer StartRun(int seed) {
		Harness.Load(seed);
		GameData.hasDoneTutorial = 1;
		Host.Step(frame);
		// Destroyed outright rather than damaged; the next frame lets the removals happen.
		foreach (Enemy e in UnityEngine.Object.FindObjectsOfType<Enemy>()) {
			UnityEngine.Object.Destroy(e.gameObject);
		}
		Host.Step(frame);
		return MainPlayer.Instance;
	}
	
	[Fact]
	public void TheToxicPlatformCarriesThePlayerAcrossThePoolAndBack() {
		MainPlayer player = StartRun(8);
		// Row 2 is built as a Liquid, with an all-false row before it.
		Liquid pool = (Liquid)PowerPlantPlatforms.CreatePlatform(2, new bool[10]);
		Floater platform = pool.floaters[0];
		// its first frames take it to a random point of its clip
		Host.Step(frame);
		Host.Step(frame);
		// After those two frames the player is put on the platform and followed for 10.5 s. On
		// every frame the platform must still cover the player's x, and the x values seen must
		// span from about 0 to about 8.
		player.transform.position = platform.transform.position;
		float min = 10f, max = -1f;
		for (float t = 0f; t < 10.5f; t += frame) {
			Host.Step(frame);
			Assert.True(platform.Covers(player.transform.position.x));
			min = Mathf.Min(min, player.transform.position.x);
			max = Mathf.Max(max, player.transform.position.x);
		}
		Assert.InRange(min, -0.5f, 0.5f);
		Assert.InRange(max, 7.5f, 8.5f);
		Assert.False(player.IsDead());
	}
	
	[Fact]
	public void APausedPlatformHoldsStillAndThePlayerOnItStaysOnAfterResume() {
		MainPlayer player = StartRun(8);
		Floater platform = ((Liquid)PowerPlantPlatforms.CreatePlatform(2, new bool[10])).floaters[0];
		Host.Step(frame);
		Host.Step(frame);
		player.transform.position = platform.transform.position;
		GameController game = UnityEngine.Object.FindObjectOfType<GameController>();
		// Paused for 2 s, the platform's x must not change at all.
		game.Pause(true);
		float x = platform.transform.position.x;
		Host.Run(2f);
		Assert.Equal(x, platform.transform.position.x);
		game.Pause(false);
		// For one second after resuming, checked on every frame, the player stays on the platform
		// and alive.
		for (float t = 0f; t < 1f; t += frame) {
			Host.Step(frame);
			Assert.True(platform.Covers(player.transform.position.x));
		}
		Assert.False(player.IsDead());
	}
	
	[Fact]
	public void APickupsColumnIsFreedWhenItIsTakenOrGone() {
		MainPlayer player = StartRun(1);
		Graveyard.PickMausoleumPosition();
		// Two mausoleum rows built after one PickMausoleumPosition call. The test uses the first
		// row's pickup column x for both rows.
		Slice row = Graveyard.CreateMausoleum(2, All());
		Slice other = Graveyard.CreateMausoleum(3, All());
		Pickup coin = row.GetComponentInChildren<Pickup>();
		int x = Mathf.RoundToInt(coin.transform.position.x);
		// While a pickup stands there, its column is taken in both rows.
		Assert.False(row.IsFree(x) || other.IsFree(x));
		// Two frames after moving onto the coin, it has been destroyed and its column freed.
		// Destroying the other row's pickup frees that column one frame later.
		player.transform.position = coin.transform.position;
		Host.Step(frame);
		Host.Step(frame);
		Assert.True(coin == null);
		Assert.True(row.IsFree(x));
		UnityEngine.Object.Destroy(other.GetComponentInChildren<Pickup>().gameObject);
		Host.Step(frame);
		Assert.True(other.IsFree(x));
	}
	
	[Fact]
	public void WaterDrownsAndDriftsLogsThatLeaveTheBoardAndStopWhenPaused() {
		Harness.Load(7);
		// Row 30, with only column 9 open before it.
		Water water = (Water)Water.Create(30, false, Open(9));
		Host.Step(frame);
		// Every column of the water row is deadly.
		Assert.DoesNotContain(false, water.death);
		Assert.NotEmpty(water.floaters);
		// flowing towards x 0, every log laid ahead of time is on the board or entering it
		Assert.DoesNotContain(water.floaters, f => f == null || f.transform.position.x + f.length - 1 < 0f);
		Floater log = water.floaters[water.floaters.Count - 1];
		float x = log.transform.position.x;
		GameController gc = UnityEngine.Object.FindObjectOfType<GameController>();
		try {
			gc.Pause(true);
			Host.Run(1f);
			Assert.Equal(x, log.transform.position.x);
			// Resumed for one second, the log moves speed units toward smaller x (to one decimal
			// place), so speed is in units per second.
			gc.Pause(false);
			Host.Run(1f);
			Assert.Equal(x - water.speed, log.transform.position.x, 1);
			// Twenty more seconds carry it off the board and destroy it, while the list still
			// holds logs.
			Host.Run(20f);
			Assert.True(log == null);
			Assert.NotEmpty(water.floaters);
		}
		finally {
			gc.Pause(false);
		}
	}
}
