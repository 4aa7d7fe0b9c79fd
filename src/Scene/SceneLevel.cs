using UnityEngine;

/// <summary>
/// The level's prefabs: one slice prefab per slot of PrefabFactory.slicePrefabs, numbered as the
/// factories, Slice.SliceType and PrefabFactory.SliceType ask, each with its obstacle, fence,
/// special and exterior lists and the ground part that alternates its look and floors the row; and
/// the props the factories place: logs, buildings, gas station pieces, the mausoleum, swing and
/// fountain, the coil building's doors and roof pieces, and the tutorial's prompt triggers.
/// </summary>
public static partial class Scene
{
	// Layer of the rows' floors, which the player's projectiles pass and no cast looks for.
	const int groundLayer = 12;
	
	static partial void BuildLevelPrefabs(PrefabFactory pf) {
		Physics.IgnoreLayerCollision(groundLayer, playerProjectileLayer);
		
		// even rows and odd rows
		Material[] grass = { LevelMaterial(new Color(0.45f, 0.7f, 0.3f)), LevelMaterial(new Color(0.4f, 0.62f, 0.27f)) };
		Material[] paved = { LevelMaterial(new Color(0.6f, 0.6f, 0.6f)), LevelMaterial(new Color(0.55f, 0.55f, 0.55f)) };
		
		ProbabilisticPrefab[] woodsObstacles = {
			Weighted(LevelObstacle("Tree", Piercing.Wood), 6, false),
			Weighted(LevelObstacle("Rock", Piercing.Metal), 3, false),
			Weighted(LevelObstacle("Bush", Piercing.None), 2, false),
			Weighted(LevelObstacle("Tent", Piercing.Flesh), 1, true)
		};
		// the bushes are left out in low quality mode
		GameObject bush = Prefab("ForestBush");
		bush.AddComponent<HighQualityModel>();
		Object[] woodsExterior = { Prefab("ForestTree"), Prefab("ForestRock"), bush };
		Object[] grassFence = { LevelObstacle("WoodFence", Piercing.Wood) };
		// the town's pole rows are walled in by these, beside the poles on the end lanes
		Object[] townFence = { Shaking(LevelObstacle("TownWall", Piercing.Metal)) };
		Object[] sidewalk = { Prefab("Sidewalk") };
		
		pf.slicePrefabs = new Object[28];
		
		// graveyard (PrefabFactory.SliceType)
		Object[] graveyardExterior = { Prefab("GraveyardTree"), Prefab("GraveyardWall") };
		ProbabilisticPrefab[] graves = {
			Weighted(LevelObstacle("Gravestone", Piercing.Metal), 4, false),
			Weighted(LevelObstacle("DeadTree", Piercing.Wood), 2, false),
			Weighted(LevelObstacle("Coffin", Piercing.Wood), 1, true)
		};
		Object[] graveFence = { LevelObstacle("IronFence", Piercing.Metal) };
		pf.slicePrefabs[(int)PrefabFactory.SliceType.GRAVEYARD] = SlicePrefab<Graveyard>("Graveyard", grass, graves, graveFence, new Object[0], graveyardExterior).gameObject;
		pf.slicePrefabs[(int)PrefabFactory.SliceType.GRAVEYARD_FENCING] = SlicePrefab<Graveyard>("Graveyard_Fencing", grass, graves, graveFence, new Object[0], graveyardExterior).gameObject;
		
		// woods, stream and clearing
		pf.slicePrefabs[2] = SlicePrefab<Poles>("Woods_Poles", grass, new ProbabilisticPrefab[0], grassFence, new Object[0], woodsExterior).gameObject;
		pf.slicePrefabs[(int)Slice.SliceType.Woods] = SlicePrefab<Woods>("Woods", grass, woodsObstacles, grassFence, new Object[0], woodsExterior).gameObject;
		pf.slicePrefabs[(int)Slice.SliceType.WoodsCamp] = SlicePrefab<Woods>("Woods_Camp", grass, new ProbabilisticPrefab[] {
			Weighted(LevelObstacle("Campfire", Piercing.None), 1, true),
			Weighted(LevelObstacle("Tent", Piercing.Flesh), 2, false),
			Weighted(LevelObstacle("Tree", Piercing.Wood), 4, false)
		}, grassFence, new Object[0], woodsExterior).gameObject;
		pf.slicePrefabs[(int)Slice.SliceType.Water] = SlicePrefab<Water>("Water", grass, new ProbabilisticPrefab[0], new Object[0], new Object[0], new Object[0]).gameObject;
		pf.slicePrefabs[19] = SlicePrefab<Clearing>("Clearing", grass, woodsObstacles, grassFence, new Object[0], woodsExterior).gameObject;
		
		// prison: fence types 0 wall, 1-4 room corners SW SE NW NE, 5 and 7 the corners closing a
		// bridge or the row's ends, 6 the entrance's landscaping, 8 the exit's pillars
		Object[] prisonFences = new Object[9];
		string[] prisonPieces = { "Wall", "CornerSW", "CornerSE", "CornerNW", "CornerNE", "LeftCorner", "Landscaping", "RightCorner", "Pillar" };
		for (int i = 0; i < prisonFences.Length; i++) {
			prisonFences[i] = LevelObstacle("Prison" + prisonPieces[i], Piercing.Metal);
		}
		pf.slicePrefabs[5] = SlicePrefab<Prison>("Prison", paved, new ProbabilisticPrefab[] {
			Weighted(LevelObstacle("PrisonBench", Piercing.Wood), 2, false),
			Weighted(LevelObstacle("PrisonGate", Piercing.Metal), 1, false)
		}, prisonFences, new Object[0], new Object[] { Prefab("Watchtower"), Prefab("Floodlight") }).gameObject;
		
		// town
		ProbabilisticPrefab[] street = {
			Weighted(LevelObstacle("TrashCan", Piercing.Flesh), 3, false),
			Weighted(LevelObstacle("Mailbox", Piercing.Wood), 2, false),
			Weighted(LevelObstacle("Bench", Piercing.Wood), 2, false),
			Weighted(LevelObstacle("Newsstand", Piercing.Metal), 1, true)
		};
		Object[] hotdogs = { LevelObstacle("HotdogStand", Piercing.Metal) };
		pf.slicePrefabs[(int)Slice.SliceType.TOWN] = SlicePrefab<Town>("Town", paved, street, townFence, hotdogs, sidewalk).gameObject;
		pf.slicePrefabs[(int)Slice.SliceType.TOWN_HYDRANT] = SlicePrefab<Town>("Town_Hydrant", paved, new ProbabilisticPrefab[] {
			Weighted(LevelObstacle("Hydrant", Piercing.Metal), 2, true),
			Weighted(LevelObstacle("TrashCan", Piercing.Flesh), 1, false)
		}, townFence, hotdogs, sidewalk).gameObject;
		pf.slicePrefabs[(int)Slice.SliceType.TOWN_LIGHTPOST] = SlicePrefab<Town>("Town_Lightpost", paved, new ProbabilisticPrefab[] {
			Weighted(LevelObstacle("StreetLight", Piercing.Metal), 1, false)
		}, townFence, hotdogs, sidewalk).gameObject;
		pf.slicePrefabs[10] = SlicePrefab<Poles>("Town_Poles", paved, new ProbabilisticPrefab[0], townFence, new Object[0], sidewalk).gameObject;
		pf.slicePrefabs[(int)Slice.SliceType.TOWN_DOOR] = SlicePrefab<Town>("Town_Door", paved, street, townFence, hotdogs, new Object[] { Prefab("TownGate") }).gameObject;
		pf.slicePrefabs[(int)Slice.SliceType.TOWN_STATION_BLANK] = SlicePrefab<Town>("Town_Station_Blank", paved, street, townFence, hotdogs, sidewalk).gameObject;
		pf.slicePrefabs[(int)Slice.SliceType.TOWN_BLANK] = SlicePrefab<Town>("Town_Blank", paved, street, townFence, hotdogs, sidewalk).gameObject;
		
		// park
		ProbabilisticPrefab[] park = {
			Weighted(LevelObstacle("ParkBush", Piercing.None), 2, false),
			Weighted(LevelObstacle("FlowerBed", Piercing.None), 1, false)
		};
		Object[] parkFence = { LevelObstacle("ParkFence", Piercing.Wood) };
		pf.slicePrefabs[11] = SlicePrefab<Park>("Park_Swings", grass, park, parkFence, new Object[0], sidewalk).gameObject;
		pf.slicePrefabs[12] = SlicePrefab<Park>("Park_Blank", grass, park, parkFence, new Object[0], sidewalk).gameObject;
		pf.slicePrefabs[16] = SlicePrefab<Park>("Park_Buffer", grass, park, parkFence, new Object[0], sidewalk).gameObject;
		
		// roads: 17 parked and blank roads, without traffic; 20 roads with traffic
		Material[] lines = { LevelMaterial(new Color(0.2f, 0.2f, 0.2f)), LevelMaterial(Color.white), LevelMaterial(Color.yellow) };
		pf.slicePrefabs[17] = RoadPrefab("Road_Parked", lines, false).gameObject;
		pf.slicePrefabs[20] = RoadPrefab("Road", lines, true).gameObject;
		
		// tutorial: every list is indexed by ObstacleOrientation (BACK, FRONT, LEFT, RIGHT)
		string[] facings = { "Back", "Front", "Left", "Right" };
		ProbabilisticPrefab[] tutorialObstacles = new ProbabilisticPrefab[facings.Length];
		Object[] tutorialFences = new Object[facings.Length];
		Object[] tutorialSpecials = new Object[facings.Length];
		for (int i = 0; i < facings.Length; i++) {
			tutorialObstacles[i] = Weighted(LevelObstacle("TutorialTree" + facings[i], Piercing.Wood), 1, false);
			tutorialFences[i] = LevelObstacle("TutorialFence" + facings[i], Piercing.Wood);
			tutorialSpecials[i] = LevelObstacle("TutorialCrate" + facings[i], Piercing.Wood);
		}
		Tutorial tutorial = SlicePrefab<Tutorial>("Tutorial", grass, tutorialObstacles, tutorialFences, tutorialSpecials, woodsExterior);
		tutorial.triggers = new Object[(int)TutorialTriggerType.Count];
		for (TutorialTriggerType tt = TutorialTriggerType.Hop; tt < TutorialTriggerType.Count; tt++) {
			GameObject trigger = Prefab("TutorialTrigger" + tt);
			// On the player's layer, so the player's shots pass through the prompts.
			trigger.layer = playerLayer;
			Box(trigger, new Vector3(0f, 0.5f, 0f), new Vector3(0.8f, 1f, 0.8f), true);
			trigger.AddComponent<TutorialTrigger>().triggerType = tt;
			tutorial.triggers[(int)tt] = trigger;
		}
		pf.slicePrefabs[(int)Slice.SliceType.Tutorial] = tutorial.gameObject;
		
		// coil building: 21 the open floor with tiles, 22 the inside (entrance and exit turn the
		// tiles off); doors 0-1 entrance pair, 2-3 exit pair; roof 0 entrance, 1 inside, 2 exit
		ProbabilisticPrefab[] lab = {
			Weighted(LevelObstacle("LabDesk", Piercing.Wood), 3, false),
			Weighted(LevelObstacle("LabCabinet", Piercing.Metal), 2, false),
			Weighted(LevelObstacle("LabCrate", Piercing.Wood), 2, false),
			Weighted(LevelObstacle("LabGenerator", Piercing.Metal), 1, true)
		};
		Object[] labSpecials = { LevelObstacle("LabMachine", Piercing.Metal), LevelObstacle("LabConsole", Piercing.Metal) };
		Object[] labFence = { LevelObstacle("LabWall", Piercing.Metal) };
		Material tiles = LevelMaterial(new Color(0.8f, 0.8f, 0.85f));
		GameObject[] doors = { Prefab("DoorEntranceLeft"), Prefab("DoorEntranceRight"), Prefab("DoorExitLeft"), Prefab("DoorExitRight") };
		GameObject[] roof = { Prefab("RoofEntrance"), Prefab("RoofInterior"), Prefab("RoofExit") };
		for (int ind = (int)Slice.SliceType.TESLA; ind <= (int)Slice.SliceType.TESLA_INTERIOR; ind++) {
			Tesla tesla = SlicePrefab<Tesla>(ind == (int)Slice.SliceType.TESLA ? "Tesla" : "Tesla_Interior", paved, lab, labFence, labSpecials, new Object[] { Prefab("LabExterior") });
			tesla.hasTiles = true;
			tesla.tileMat = tiles;
			tesla.doors = doors;
			tesla.roofPieces = roof;
			pf.slicePrefabs[ind] = tesla.gameObject;
		}
		
		// camp: fences 0 plain, 1-2 the entrance's outer lanes, 3-4 the exit's; specials 0 the
		// slave laser, 1 the master laser, 2 the turret
		Object[] campFences = new Object[5];
		for (int i = 0; i < campFences.Length; i++) {
			campFences[i] = LevelObstacle("CampFence" + i, Piercing.Wood);
		}
		pf.slicePrefabs[24] = SlicePrefab<Camp>("Camp", grass, new ProbabilisticPrefab[] {
			Weighted(LevelObstacle("Sandbags", Piercing.Metal), 2, false),
			Weighted(LevelObstacle("AmmoCrate", Piercing.Wood), 1, false)
		}, campFences, new Object[] { campWallLaserPrefab, campWallLaserPrefab, turretPrefab }, new Object[] { Prefab("CampTent"), Prefab("Watchtower") }).gameObject;
		
		// power plant: 25 the yard (specials 0 RC, 1 block 2x1, 2 block 3x1, 3 tower), 26 the
		// toxic pool (specials 0 walkway platform, 1 toxic platform), 27 the walkway ends
		// (specials 0 lost ground, 2 lost ground closing, 4 its edge piece; 1 and 3 unused)
		Object[] plantFence = { LevelObstacle("PlantFence", Piercing.Metal) };
		Object[] plantExterior = { Prefab("Cooling"), Prefab("Pipes"), Prefab("Transformer") };
		pf.slicePrefabs[25] = SlicePrefab<PowerPlant>("PowerPlant", paved, new ProbabilisticPrefab[] {
			Weighted(LevelObstacle("Barrel", Piercing.Metal), 3, false),
			Weighted(LevelObstacle("PlantCrate", Piercing.Wood), 2, false),
			Weighted(LevelObstacle("Valve", Piercing.Metal), 1, false)
		}, plantFence, new Object[] {
			LevelObstacle("RC", Piercing.Metal), LevelObstacle("Block2x1", Piercing.Metal),
			LevelObstacle("Block3x1", Piercing.Metal), LevelObstacle("Tower", Piercing.Metal)
		}, plantExterior).gameObject;
		pf.slicePrefabs[26] = SlicePrefab<PowerPlantPlatforms>("PowerPlant_Platforms", paved, new ProbabilisticPrefab[0], plantFence,
			new Object[] { Prefab("WalkwayPlatform"), ToxicPlatformPrefab() }, plantExterior).gameObject;
		pf.slicePrefabs[27] = SlicePrefab<PowerPlant>("PowerPlant_Walkways", paved, new ProbabilisticPrefab[0], plantFence, new Object[] {
			Prefab("LostGround"), null, Prefab("LostGroundEnd"), null, Prefab("LostGroundEdge")
		}, plantExterior).gameObject;
		
		// logs 1 to 4 columns long
		pf.logPrefabs = new Object[4];
		for (int i = 0; i < pf.logPrefabs.Length; i++) {
			GameObject log = Prefab("Log" + (i + 1));
			log.AddComponent<Log>().length = i + 1;
			pf.logPrefabs[i] = log;
		}
		
		// buildings in BuildingType order, outside the row
		pf.buildingPrefabs = new Object[] {
			Prefab("Town2BackParkingLeft"), Prefab("Town2BackLeft"), Prefab("Town2BackParkingRight"),
			Prefab("Town2BackRight"), Prefab("Town4BackLeft"), Prefab("Town4BackRight")
		};
		// gas station pieces in GasStationTile order, standing on the row
		pf.gasStationPrefabs = new Object[] {
			LevelObstacle("PumpsLeft", Piercing.Metal), LevelObstacle("PumpsRight", Piercing.Metal),
			LevelObstacle("StationLeft", Piercing.Metal), LevelObstacle("StationRight", Piercing.Metal), LevelObstacle("StationSign", Piercing.Metal)
		};
		pf.mausoleumPrefab = LevelObstacle("Mausoleum", Piercing.Metal);
		pf.swingPrefab = LevelObstacle("Swing", Piercing.Metal);
		pf.fountainPrefab = LevelObstacle("Fountain", Piercing.Metal);
	}
	
	static T SlicePrefab<T>(string name, Material[] looks, ProbabilisticPrefab[] obstacles, Object[] fences, Object[] specials, Object[] exteriors) where T : Slice {
		GameObject go = Prefab("Slice_" + name);
		GameObject ground = Child(go, "Ground");
		ground.AddComponent<MeshRenderer>();
		// the floor of the row's ten columns, its top at the surface: what falls on the row lands there
		ground.layer = groundLayer;
		Box(ground, new Vector3(4.5f, -0.5f, 0f), new Vector3(10f, 1f, 1f), false);
		T slice = go.AddComponent<T>();
		slice.obstaclePrefabs = obstacles;
		slice.fencePrefabs = fences;
		slice.specialPrefabs = specials;
		slice.exteriorPrefabs = exteriors;
		slice.alternateMaterialParts = new Transform[] { ground.transform };
		slice.alternateMaterials = looks;
		return slice;
	}
	
	static Road RoadPrefab(string name, Material[] lines, bool hasTraffic) {
		Road road = SlicePrefab<Road>(name, new Material[0], new ProbabilisticPrefab[0], new Object[0], new Object[0], new Object[0]);
		GameObject main = Child(road.gameObject, "MainRoad");
		main.AddComponent<MeshRenderer>();
		road.mainRoad = main.transform;
		road.oobRoads = new Transform[2];
		for (int i = 0; i < road.oobRoads.Length; i++) {
			GameObject side = Child(road.gameObject, "OutOfBoundsRoad" + i);
			side.AddComponent<MeshRenderer>();
			road.oobRoads[i] = side.transform;
		}
		road.blankMat = lines[0];
		road.whiteMat = lines[1];
		road.yellowMat = lines[2];
		road.hasTraffic = hasTraffic;
		return road;
	}
	
	/// <summary>
	/// The platform drifting on the toxic pool: its looping clip takes it from column 0 until its
	/// two columns reach column 9, and back, and its floater rides that motion.
	/// </summary>
	static GameObject ToxicPlatformPrefab() {
		GameObject go = Prefab("ToxicPlatform");
		Animation anim = go.AddComponent<Animation>();
		anim.clip = AnimClip(anim, "ToxicPlatformDrift", 8f);
		anim.clip.wrapMode = WrapMode.Loop;
		anim.clip.SetCurve("", typeof(Transform), "localPosition.x",
			new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(4f, 8f), new Keyframe(8f, 0f)));
		go.AddComponent<AudioSource>();
		GameObject floater = Child(go, "Floater");
		AnimatedFloater animated = floater.AddComponent<AnimatedFloater>();
		animated.length = 2;
		ToxicPlatform platform = go.AddComponent<ToxicPlatform>();
		platform.animatedFloater = animated;
		platform.sounds = new AudioClip[0];
		return go;
	}
	
	/// <summary>
	/// Something standing on a column: it stops projectiles and blocks line of sight.
	/// </summary>
	static GameObject LevelObstacle(string name, Piercing piercing) {
		GameObject go = Prefab(name);
		go.layer = obstructionLayer;
		Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(0.9f, 1f, 0.9f), false);
		go.AddComponent<Obstacle>().piercing = piercing;
		return go;
	}
	
	/// <summary>The obstacle shakes when a pole's shock reaches it.</summary>
	static GameObject Shaking(GameObject obstacle) {
		ObstacleShaker shaker = obstacle.AddComponent<ObstacleShaker>();
		shaker.shakeAnimation = obstacle.AddComponent<Animation>();
		shaker.shakeAnimation.playAutomatically = false;
		shaker.shakeAnimation.clip = AnimClip(shaker.shakeAnimation, "Shake", 0.5f);
		return obstacle;
	}
	
	static ProbabilisticPrefab Weighted(Object prefab, int weight, bool unique) {
		ProbabilisticPrefab p = new ProbabilisticPrefab();
		p.prefab = prefab;
		p.weight = weight;
		p.unique = unique;
		return p;
	}
	
	static Material LevelMaterial(Color color) {
		Material mat = new Material();
		mat.color = color;
		return mat;
	}
}
