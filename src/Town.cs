/*
 * Builds the town section's slices: car streets, hydrants, street lights, a door entrance, gas
 * station rows, rolling-barrel rows and rows flanked by buildings. Each factory takes a prefab,
 * offsets it along z by its index, colors it, places props and marks walkability. It then adds
 * score zombies from GameServiceManager or, in most street slices, random zombies. Static fields
 * link consecutive slices: spacing markers for cars and hydrants, building countdowns set by
 * SetBuildings and consumed one slice at a time by makeBuildings, and a station side that
 * CreateBlank and CreateGasStation both read.
 */
using UnityEngine;
using System.Collections.Generic;

public class Town : Slice
{
	/// <summary>
	/// Zombie range for Populate when there are no scores; every populated town slice gets at least
	/// one zombie.
	/// </summary>
	private const int minZombies = 1;
	private const int maxZombies = 2;
	
	/// <summary>
	/// Minimum distance in slices between car slices, compared with Mathf.Abs of the index
	/// difference so that either direction counts.
	/// </summary>
	private static int minCarSpacing = 4;
	
	private static int minHydrantSpacing = 4;
	
	/// <summary>
	/// Index of the last slice that got hotdogs and the lighter interior; it starts at 0.
	/// </summary>
	private static int lastCarIndex = 0;
	
	/// <summary>
	/// Slices still covered by the current left building; makeBuildings counts it down once per
	/// slice.
	/// </summary>
	private static int leftBuildingRemains = 0;
	/// <summary>
	/// Stays false until the current left building's model is spawned, so the model appears only on
	/// that building's first slice.
	/// </summary>
	private static bool leftBuildingExists = false;
	private static int rightBuildingRemains = 0;
	private static bool rightBuildingExists = false;
	
	private static int lastHydrantIndex = 0;
	
	/// <summary>
	/// Set by PickGasStationSide: false puts the pumps left and the building right, and true does
	/// the reverse.
	/// </summary>
	private static bool stationSide = false;
	
	/// <summary>
	/// A request is accepted only when that side has no building in progress and the size is
	/// positive. While the countdown is above 0 a new value is ignored, so a running building is
	/// never cut short or extended.
	/// </summary>
	public static void SetBuildings(int left, int right)
	{
		if (leftBuildingRemains == 0 && left > 0)
		{
			leftBuildingRemains = left;
			leftBuildingExists = false; // means create new building
		}
		
		if (rightBuildingRemains == 0 && right > 0)
		{
			rightBuildingRemains = right;
			rightBuildingExists = false; // means create new building
		}
	}
	
	/// <summary>
	/// Slices left for the current left building; 0 means that side is free.
	/// </summary>
	public static int LeftBuilding()
	{
		return leftBuildingRemains;
	}
	
	public static int RightBuilding()
	{
		return rightBuildingRemains;
	}
	
	/// <summary>
	/// A side with slices left spawns its model on the first slice, sized by the full remaining
	/// count, and then counts down. A size-4 building spawns on its first slice and leaves 3, 2, 1
	/// and 0 on the following slices.
	/// </summary>
	private void makeBuildings()
	{
		// left
		if (leftBuildingRemains > 0)
		{
			if (!leftBuildingExists) // true for new construction -> first spawn
			{
				createBuilding(false, leftBuildingRemains);
				leftBuildingExists = true;
			}
			
			leftBuildingRemains--;
		}
		
		// right
		if (rightBuildingRemains > 0)
		{
			if (!rightBuildingExists) // true for new construction -> first spawn
			{
				createBuilding(true, rightBuildingRemains);
				rightBuildingExists = true;
			}
			
			rightBuildingRemains--;
		}
	}
	
	/// <summary>
	/// Only sizes 2 and 4 have models; any other size spawns nothing while its countdown still
	/// runs. Left models sit at x -1 and right ones at x Length, just outside the walkable columns.
	/// Size 2 picks randomly between the parking and plain variants.
	/// </summary>
	private void createBuilding(bool side, int size)
	{
		switch (size)
		{
		case 2:
			if (!side)
			{
				GameObject building = PrefabFactory.Instance.CreateBuilding(Random.Range(0, 2) == 0 ? (int)BuildingType.Town2BackParkingLeft : (int)BuildingType.Town2BackLeft);
				building.transform.position += new Vector3(-1, SurfaceHeight(), index);
				building.transform.parent = transform;
			}
			else
			{
				GameObject building = PrefabFactory.Instance.CreateBuilding(Random.Range(0, 2) == 0 ? (int)BuildingType.Town2BackParkingRight : (int)BuildingType.Town2BackRight);
				building.transform.position += new Vector3(walkability.Length, SurfaceHeight(), index);
				building.transform.parent = transform;
			}
			break;
		case 4:
			if (!side)
			{
				GameObject building = PrefabFactory.Instance.CreateBuilding((int)BuildingType.Town4BackLeft);
				building.transform.position += new Vector3(-1, SurfaceHeight(), index);
				building.transform.parent = transform;
			}
			else
			{
				GameObject building = PrefabFactory.Instance.CreateBuilding((int)BuildingType.Town4BackRight);
				building.transform.position += new Vector3(walkability.Length, SurfaceHeight(), index);
				building.transform.parent = transform;
			}
			break;
		default:
			break;
		}
	}
	
	public static Town CreateCarsAndBarrels(int index, bool[] previousTraversability)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TOWN);
		Town slice = sliceObj.GetComponent<Town>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		slice.SetTraversability(previousTraversability);
		
		// obstacles and pickups
		if (Mathf.Abs(index - lastCarIndex) >= minCarSpacing)
		{
			slice.makeHotdogs();
			slice.makeInterior(Random.Range(0, 2), false, false);
			lastCarIndex = index;
		}
		else
		{
			slice.makeInterior(Random.Range(1, 3), false, false);
		}
		
		// A side is fenced only when its building countdown is 0. This must run before
		// makeBuildings decrements: on a building's last slice the count is still 1, so the fence
		// stays off there.
		slice.makeFencing(FencingType.Interior, true, null, leftBuildingRemains <= 0, rightBuildingRemains <= 0);
		slice.makeExterior(true, leftBuildingRemains <= 0, rightBuildingRemains <= 0, false);
		slice.makeBuildings();
		
        // obstacles and zombies based on top scores
        List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
        // Score zombies replace the random 1 to 2 zombies; the other street factories make the
        // same choice.
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
        else
        {
            slice.Populate(minZombies, maxZombies);
        }
		
		// Runs last so that traversability reflects everything placed above.
		slice.ComputeTraversability();
		return slice;
	}
	
	/// <summary>
	/// Picks a random adjacent column pair starting in 0..Length-2 and gives up if either column is
	/// traversable, which keeps paths carried over from the previous slice open. Otherwise a
	/// special obstacle goes at low or low+1, depending on side, with a matching rotation, and both
	/// columns become unwalkable.
	/// </summary>
	private void makeHotdogs()
	{
		bool side = Random.Range(0, 2) == 0;
		int low = Random.Range(0, walkability.Length - 1);
		if (traversability[low] || traversability[low + 1])
		{
			return;
		}
		
		createSpecialObstacle(low + (side ? 1 : 0), 0, side ? 2 : 0, false, false);
		walkability[low] = false;
		walkability[low + 1] = false;
	}
	
	public static Slice CreateHydrant(int index, bool[] previousTraversability)
	{
		// A slice too close to the last hydrant falls back to a car slice and leaves
		// lastHydrantIndex unchanged. While lastHydrantIndex is 0, indices 0 to 3 always fall
		// back.
		if (Mathf.Abs(index - lastHydrantIndex) < minHydrantSpacing)
		{
			return CreateCarsAndBarrels(index, previousTraversability);
		}
		
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TOWN_HYDRANT);
		Town slice = sliceObj.GetComponent<Town>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		slice.SetTraversability(previousTraversability);
		
		// obstacles and pickups
		if (index != 0)
		{
			slice.makeInterior(Random.Range(1, 3), false, false);
		}
		
		slice.makeFencing(FencingType.Interior, true, null, leftBuildingRemains <= 0, rightBuildingRemains <= 0);
		slice.makeExterior(true, leftBuildingRemains <= 0, rightBuildingRemains <= 0, false);
		slice.makeBuildings();
		
        // obstacles and zombies based on top scores
        List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
        else
        {
            slice.Populate(minZombies, maxZombies);
        }
		
		// Recorded only when a hydrant slice is actually built.
		lastHydrantIndex = index;
		
		slice.ComputeTraversability();
		return slice;
	}
	
	public static Slice CreateStreetLights(int index, bool[] previousTraversability)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TOWN_LIGHTPOST);
		Town slice = sliceObj.GetComponent<Town>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		slice.SetTraversability(previousTraversability);
		
		// obstacles under each light
		int off = Random.Range(1, 3);
		if (!slice.traversability[off])
		{
			slice.createObstacle(off, 0, 0, GoalType.NONE);
		}
		if (!slice.traversability[off + 3])
		{
			slice.createObstacle(off + 3, 0, 0, GoalType.NONE);
		}
		if (!slice.traversability[off + 6])
		{
			slice.createObstacle(off + 6, 0, 0, GoalType.NONE);
		}
		
		slice.makeFencing(FencingType.Interior, true, null, leftBuildingRemains <= 0, rightBuildingRemains <= 0);
		slice.makeExterior(true, leftBuildingRemains <= 0, rightBuildingRemains <= 0, false);
		slice.makeBuildings();
		
        // obstacles and zombies based on top scores
        List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
        else
        {
            slice.Populate(minZombies, maxZombies);
        }
		
		slice.ComputeTraversability();
		return slice;
	}
	
	public static Town CreateEntrance(int index, bool[] previousTraversability)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TOWN_DOOR);
		Town slice = sliceObj.GetComponent<Town>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		slice.SetTraversability(previousTraversability);
		
		// obstacles and pickups
		if (index != 0)
		{
			slice.makeInterior(1, false, false);
		}
		
		// The door slice is fenced on both sides regardless of any building countdown.
		slice.makeFencing(FencingType.Interior, true, null, true, true);
		slice.makeExterior(true, true, true, false);
		
        // obstacles and zombies based on top scores
        List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
        else
        {
            slice.Populate(minZombies, maxZombies);
        }
		
		slice.ComputeTraversability();
		
		// Any building still counting down is dropped, and the next SetBuildings request on either
		// side starts a fresh model.
		leftBuildingRemains = 0;
		rightBuildingRemains = 0;
		
		leftBuildingExists = false;
		rightBuildingExists = false;
		
		return slice;
	}
	
	/// <summary>
	/// Open station row. When station is set, it blocks the same column as the station building:
	/// GasStationRight when stationSide is false, GasStationLeft otherwise. SetFullyTraversable
	/// runs after Populate.
	/// </summary>
	public static Town CreateBlank(int index, bool station, bool[] previousTraversability)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TOWN_STATION_BLANK);
		Town slice = sliceObj.GetComponent<Town>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		
		// room to walk through included
		if (station)
		{
			if (!stationSide)
			{
				slice.walkability[(int)TownTile.GasStationRight] = false;
			}
			else
			{
				slice.walkability[(int)TownTile.GasStationLeft] = false;
			}
		}
		
        // obstacles and zombies based on top scores
        List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
        else
        {
            slice.Populate(minZombies, maxZombies);
        }
		
		slice.SetFullyTraversable();
		return slice;
	}
	
	/// <summary>
	/// CreateBlank and CreateGasStation both read this result, so the building stays on one side
	/// only while it is not re-picked between them.
	/// </summary>
	public static void PickGasStationSide()
	{
		stationSide = Random.Range(0, 2) == 0;
	}
	
	public static Town CreateGasStation(int index, bool[] previousTraversability)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TOWN_BLANK);
		Town slice = sliceObj.GetComponent<Town>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		
		// pumps on either side
		// room wide enough for player
		bool side = stationSide;
		// off is 1 or 2 and sets how far the pumps or the building reach in from the edge; the
		// column loops assume columns 0 to 9.
		int off = Random.Range(1, 3);
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (!side)
		{
			GameObject pumps = PrefabFactory.Instance.CreateGasStation((int)GasStationTile.Left);
			pumps.transform.position += new Vector3(off, slice.SurfaceHeight(), index);
			pumps.transform.parent = slice.transform;
			
			// Pumps go at x off with columns 0 to off-1 blocked, so off 2 blocks 0 and 1.
			for (int i = 0; i < off; i++)
			{
				slice.walkability[i] = false;
			}
			
			GameObject building = PrefabFactory.Instance.CreateGasStation((int)GasStationTile.RightBuilding);
			building.transform.position += new Vector3(9, slice.SurfaceHeight(), index);
			building.transform.parent = slice.transform;
			
			slice.walkability[(int)TownTile.GasStationRight] = false;
			
            // The flame emitter, at x off-1 with argument 3, appears only when there are no
            // scores; score zombies take its place otherwise.
            if (topScores.Count == 0)
            {
    			// fire effects from the main valve (with a gap if walkable)
    			GameObject emitterObj = PrefabFactory.Instance.CreateFlameEmitter();
    			emitterObj.transform.position += new Vector3(-1 + off, slice.SurfaceHeight(), index);
    			emitterObj.transform.parent = slice.transform;
    			
    			FlameEmitter emitter = emitterObj.GetComponent<FlameEmitter>();
    			emitter.StartEmitting(3f);
		    }
		}
		else
		{
			GameObject building = PrefabFactory.Instance.CreateGasStation((int)GasStationTile.LeftBuilding);
			building.transform.position += new Vector3(10 - off, slice.SurfaceHeight(), index);
			building.transform.parent = slice.transform;
			
			// The building goes at 10-off and blocks columns up to 9, so off 2 places it at 8 and
			// blocks 8 and 9. The emitter below uses -3, the mirror of 3.
			for (int i = 10 - off; i < 10; i++)
			{
				slice.walkability[i] = false;
			}
			
			GameObject pumps = PrefabFactory.Instance.CreateGasStation((int)GasStationTile.Right);
			pumps.transform.position += new Vector3(0, slice.SurfaceHeight(), index);
			pumps.transform.parent = slice.transform;
			
			slice.walkability[(int)TownTile.GasStationLeft] = false;
			
            if (topScores.Count == 0)
            {
    			// fire effects from the main valve (with a gap if walkable)
    			GameObject emitterObj = PrefabFactory.Instance.CreateFlameEmitter();
    			emitterObj.transform.position += new Vector3(10 - off, slice.SurfaceHeight(), index);
    			emitterObj.transform.parent = slice.transform;
    			
    			FlameEmitter emitter = emitterObj.GetComponent<FlameEmitter>();
    			emitter.StartEmitting(-3f);
		    }
		}
		
		// sign post
		int start = 4;
		GameObject post = PrefabFactory.Instance.CreateGasStation((int)GasStationTile.Sign);
		post.transform.position += new Vector3(start, slice.SurfaceHeight(), index);
		post.transform.parent = slice.transform;
		slice.walkability[start] = false;
		slice.walkability[start + 1] = false;
		
        // obstacles and zombies based on top scores
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
		
		return slice;
	}
	
	/// <summary>
	/// No traversability is copied; the row is made fully traversable at the end, whether it gets
	/// barrels or score zombies.
	/// </summary>
	public static Town CreateRollingBarrels(int index, bool[] previousTraversability)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TOWN_BLANK);
		Town slice = sliceObj.GetComponent<Town>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		
		// rolling barrels only no obstacles, no zombies
		
        // obstacles and zombies based on top scores
        List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
        else
        {
    		// The barrel emitter sits outside the row, at x -3 with 4 or at x 12 with -4; the
    		// argument's sign flips with the side.
    		bool side = Random.Range(0, 2) == 0;
    		if (!side)
    		{
    			GameObject emitterObj = PrefabFactory.Instance.CreateBarrelEmitter();
    			emitterObj.transform.position += new Vector3(-3, slice.SurfaceHeight(), index);
    			emitterObj.transform.parent = slice.transform;
    			
    			BarrelEmitter emitter = emitterObj.GetComponent<BarrelEmitter>();
    			emitter.StartEmitting(4f);
    		}
    		else
    		{
    			GameObject emitterObj = PrefabFactory.Instance.CreateBarrelEmitter();
    			emitterObj.transform.position += new Vector3(12, slice.SurfaceHeight(), index);
    			emitterObj.transform.parent = slice.transform;
    			
    			BarrelEmitter emitter = emitterObj.GetComponent<BarrelEmitter>();
    			emitter.StartEmitting(-4f);
    		}
}
		
		slice.SetFullyTraversable();
		return slice;
	}
	
	/// <summary>
	/// Size-2 buildings on both sides are spawned directly, bypassing the static countdown, and no
	/// fencing is added. Without scores, no zombies are placed.
	/// </summary>
	public static Town CreateBarrelBuildings(int index, bool[] previousTraversability)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TOWN_BLANK);
		Town slice = sliceObj.GetComponent<Town>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		slice.SetTraversability(previousTraversability);
		
		// obstacles and pickups
		slice.makeInterior(Random.Range(0, 2), false, false);
		
		slice.createBuilding(false, 2);
		slice.createBuilding(true, 2);
		
        // obstacles and zombies based on top scores
        List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
		
		slice.ComputeTraversability();
		return slice;
	}
}
