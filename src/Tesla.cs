/*
 * Builds the slices of the Tesla section, one row of tiles per index. Each factory method takes a
 * prefab from PrefabFactory, sets its index and z position, colors it, sets walkability, and adds
 * fencing, props and a roof. It then places score zombies when GameServiceManager has scores at
 * that index, or populates the slice randomly. The entrance, exit, interior and coil slices share
 * the interior prefab, while the blank slice uses the plain Tesla prefab and is fully open. Two
 * static flags carry an edge obstacle from one interior slice into the next, and CreateEntrance
 * clears them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tesla : Slice
{
	/// <summary>
	/// Zombie count range handed to Populate when there are no top scores at the slice index; every
	/// factory method here uses it.
	/// </summary>
	private const int minZombies = 0;
	private const int maxZombies = 2;
	
	private const int minObstacles = 0;
	private const int maxObstacles = 2;
	
	public bool hasTiles;
	public Material tileMat;
		
	public GameObject[] doors;
	public GameObject[] roofPieces;
	
	/// <summary>
	/// Set when an interior slice puts a special obstacle on its left edge column. The next
	/// interior slice then leaves that edge blocked and empty, and clears the flag. It is static,
	/// so it is shared across all Tesla slices.
	/// </summary>
	private static bool hasLeftDouble = false;
	private static bool hasRightDouble = false;
	
	/// <summary>
	/// With tiles, each alternate part gets tileMat and an x texture scale of 5 on even indices and
	/// -5 on odd ones, so the tiling is mirrored on every other slice; index 7 gets -5. Without
	/// tiles, the base coloring runs instead.
	/// </summary>
	public override void Color()
	{
		if (hasTiles)
		{
			foreach (Transform tr in alternateMaterialParts)
			{
				tr.renderer.material = tileMat;
				tr.renderer.material.mainTextureScale = new Vector2((index % 2 == 0) ? 5 : -5, 1);
			}
		}
		else
		{
			base.Color();
		}
	}
	
	/// <summary>
	/// Open slice from the plain Tesla prefab. Every column is made traversable, and it places no
	/// fencing or obstacles of its own.
	/// </summary>
	public static Tesla CreateBlank(int index, bool[] previousTraversability)
	{
		// whole area open to the user
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TESLA);
		Tesla slice = sliceObj.GetComponent<Tesla>();
		slice.index = index;
        // Slices sit one unit apart along z, so index 12 is shifted 12 units forward from the
        // prefab's position.
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
        
		slice.SetFullyTraversable();

        // obstacles and zombies based on top scores
        List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
        // Either score zombies or random population, never both; an empty score list falls back to
        // between minZombies and maxZombies.
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
        else
        {
            slice.Populate(minZombies, maxZombies);
        }
		
		return slice;
	}
	
	/// <summary>
	/// Entrance slice. hasTiles is forced off before Color so the base coloring is used, and
	/// traversability is copied from the previous slice before the fencing is built.
	/// </summary>
	public static Tesla CreateEntrance(int index, bool[] previousTraversability)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TESLA_INTERIOR);
		Tesla slice = sliceObj.GetComponent<Tesla>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		slice.hasTiles = false;
		
		slice.Color();
		slice.SetTraversability(previousTraversability);
			
		slice.makeFencing(FencingType.DoubleEntrance, true, null, true, true);
		
		// door (on fencing)
		GameObject door = Object.Instantiate(slice.doors[0]) as GameObject;
		// Two door halves go on each side: doors[0] at columns 2 and Length-4, and doors[1] at
		// columns 3 and Length-3. With 10 columns that gives 2, 3, 6 and 7. Each door is lifted to
		// the surface height and parented to the slice, so it moves and is destroyed with it.
		door.transform.position += new Vector3(2, slice.SurfaceHeight(), index);
		door.transform.parent = slice.transform;
		
		GameObject door2 = Object.Instantiate(slice.doors[1]) as GameObject;
		door2.transform.position += new Vector3(3, slice.SurfaceHeight(), index);
		door2.transform.parent = slice.transform;
		
		GameObject door3 = Object.Instantiate(slice.doors[0]) as GameObject;
		door3.transform.position += new Vector3(slice.walkability.Length - 4, slice.SurfaceHeight(), index);
		door3.transform.parent = slice.transform;
		
		GameObject door4 = Object.Instantiate(slice.doors[1]) as GameObject;
		door4.transform.position += new Vector3(slice.walkability.Length - 3, slice.SurfaceHeight(), index);
		door4.transform.parent = slice.transform;
		
		// exterior (same as fencing actually)
		slice.makeExterior(true, true, true, false);
		
        // obstacles and zombies based on top scores
        List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
        if (topScores.Count > 0)
        {
            slice.AddScoreZombies(topScores);
        }
        else
        {
            slice.Populate(minZombies, maxZombies, true);
        }
		
		// Starting a section clears both edge flags, so a blocked edge from an earlier section
		// cannot carry into the first interior slice.
		hasLeftDouble = false;
		hasRightDouble = false;
		
		// add roof
		GameObject roof = Object.Instantiate(slice.roofPieces[0]) as GameObject;
		roof.transform.position += new Vector3(0, slice.SurfaceHeight(), index);
		roof.transform.parent = slice.transform;
		
		return slice;
	}
	
	/// <summary>
	/// Exit slice. It has the same layout as the entrance but uses doors[2] and doors[3],
	/// DoubleExit fencing and roofPieces[2], and it leaves the edge flags untouched.
	/// </summary>
	public static Tesla CreateExit(int index, bool[] previousTraversability)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TESLA_INTERIOR);
		Tesla slice = sliceObj.GetComponent<Tesla>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		slice.hasTiles = false;
		
		slice.Color();
		slice.SetTraversability(previousTraversability);
			
		slice.makeFencing(FencingType.DoubleExit, true, null, true, true);
		
		// door (on fencing)
		GameObject door = Object.Instantiate(slice.doors[2]) as GameObject;
		door.transform.position += new Vector3(2, slice.SurfaceHeight(), index);
		door.transform.parent = slice.transform;
		
		GameObject door2 = Object.Instantiate(slice.doors[3]) as GameObject;
		door2.transform.position += new Vector3(3, slice.SurfaceHeight(), index);
		door2.transform.parent = slice.transform;
		
		GameObject door3 = Object.Instantiate(slice.doors[2]) as GameObject;
		door3.transform.position += new Vector3(slice.walkability.Length - 4, slice.SurfaceHeight(), index);
		door3.transform.parent = slice.transform;
		
		GameObject door4 = Object.Instantiate(slice.doors[3]) as GameObject;
		door4.transform.position += new Vector3(slice.walkability.Length - 3, slice.SurfaceHeight(), index);
		door4.transform.parent = slice.transform;
		
		// exterior (same as fencing actually)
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
		
		// add roof
		GameObject roof = Object.Instantiate(slice.roofPieces[2]) as GameObject;
		roof.transform.position += new Vector3(0, slice.SurfaceHeight(), index);
		roof.transform.parent = slice.transform;
		
		return slice;
	}
	
	/// <summary>
	/// Interior slice. isBlank skips makeInterior and the random edge obstacles but keeps the
	/// fencing, roof and zombies. ComputeTraversability runs last so that it sees everything placed
	/// here.
	/// </summary>
	public static Tesla CreateInterior(int index, bool[] previousTraversability, bool isBlank)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TESLA_INTERIOR);
		Tesla slice = sliceObj.GetComponent<Tesla>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		slice.SetTraversability(previousTraversability);
		
		// fences and obstacles
		slice.walkability[0] = false;
		slice.traversability[0] = false;
		
		slice.walkability[slice.walkability.Length - 1] = false;
		slice.traversability[slice.traversability.Length - 1] = false;
		
		slice.makeFencing(FencingType.Interior, true, null, true, true);
		slice.makeExterior(true, true, true, false);
		if (!isBlank)
		{
			slice.makeInterior(Random.Range(0, 3), true, true);
		}
				
		// A flag left by the previous slice keeps this edge unwalkable with no obstacle. The flag
		// is then cleared, so only one following slice is affected.
		if (hasLeftDouble)
		{
			hasLeftDouble = false;
		}
		else
		{
			slice.walkability[0] = true;
			// Random.Range(0, 4) returns 0 to 3, so an obstacle appears with chance 3/4. A coin
			// flip then picks either a random special prefab, which sets the flag, or obstacle
			// type 0 to 3.
			if (Random.Range(0, 4) != 0 && !isBlank)
			{
				if (Random.Range(0, 2) == 0)
				{
					slice.createSpecialObstacle(0, Random.Range(0, slice.specialPrefabs.Length), (int)ZAxisRotation.Z0, false, false);
					hasLeftDouble = true;
				}
				else
				{
					slice.createObstacle(0, Random.Range(0, 4), 0, GoalType.NONE);
				}
			}
		}
		
		// The right edge follows the same rule; its special obstacle passes true as the fourth
		// argument where the left one passes false.
		if (hasRightDouble)
		{
			hasRightDouble = false;
		}
		else
		{
			slice.walkability[slice.walkability.Length - 1] = true;
			if (Random.Range(0, 4) != 0 && !isBlank)
			{
				if (Random.Range(0, 2) == 0)
				{
					slice.createSpecialObstacle(slice.walkability.Length - 1, Random.Range(0, slice.specialPrefabs.Length), (int)ZAxisRotation.Z0, true, false);
					hasRightDouble = true;
				}
				else
				{
					slice.createObstacle(slice.walkability.Length - 1, Random.Range(0, 4), 0, GoalType.NONE);
				}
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
		
		// add roof
		GameObject roof = Object.Instantiate(slice.roofPieces[1]) as GameObject;
		roof.transform.position += new Vector3(0, slice.SurfaceHeight(), index);
		roof.transform.parent = slice.transform;
		
		slice.ComputeTraversability();
		return slice;
	}
	
	// same tile as Interior with a coil in the middle
	public static Tesla CreateTeslaCoil(int index, bool[] previousTraversability, bool withModel)
	{
		GameObject sliceObj = PrefabFactory.Instance.CreateSlice((int)SliceType.TESLA_INTERIOR);
		Tesla slice = sliceObj.GetComponent<Tesla>();
		slice.index = index;
        slice.transform.position += Vector3.forward * index;
		
		slice.Color();
		slice.SetTraversability(previousTraversability);
		
		slice.makeFencing(FencingType.Interior, true, null, true, true);
		slice.makeExterior(true, true, true, false);
		
		// the coil blocks its tiles
		slice.walkability[slice.walkability.Length / 2 - 1] = false;
		slice.walkability[slice.walkability.Length / 2] = false;
		
		slice.makeInterior(Random.Range(0, 3), true, true);
		
		// model must be added in addition (it doesn't really fit in a prefab object)
		if (withModel)
		{
            int concurrentArcs;
            // More concurrent arc loops further along: index 30 gets 10, index 100 gets 20, and
            // index 150 and beyond get 50.
            if (index < 50)
            {
                concurrentArcs = 10;
            }
            else if (index < 150)
            {
                concurrentArcs = 20;
            }
            else
            {
                concurrentArcs = 50;
            }

			// Range of 4 units, with later arcs waiting 3 to 5 seconds. The coil is placed at the
			// left of the two blocked columns.
			TeslaCoil teslaCoil = TeslaCoil.Create(4f, 3f, 5f, concurrentArcs);
			teslaCoil.transform.position += new Vector3(slice.walkability.Length / 2 - 1, slice.SurfaceHeight(), slice.index);
			teslaCoil.transform.parent = slice.transform;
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
		
		// add roof
		GameObject roof = Object.Instantiate(slice.roofPieces[1]) as GameObject;
		roof.transform.position += new Vector3(0, slice.SurfaceHeight(), index);
		roof.transform.parent = slice.transform;
		
		slice.ComputeTraversability();
		return slice;
	}
}
