/*
 * Builds graveyard level slices, each placed at z = index and filled through Slice helpers. Each
 * factory colours the tile and lays out the exterior. It then asks GameServiceManager for
 * leaderboard entries whose score equals the index; if any exist they become score zombies in
 * place of the random population of 0 to 2 zombies. The two mausoleum factories read a shared
 * static column chosen by PickMausoleumPosition, so the border and mausoleum slices line up.
 */
using UnityEngine;

public class Graveyard : Slice {
	private const int minZombies = 0;
	private const int maxZombies = 2;

	/// <summary>
	/// Set to column 1 or 6; as a static int it is 0 until PickMausoleumPosition runs.
	/// </summary>
	private static int mausoleumPosition;

	public static Slice CreateGraves(int index, bool[] previousTraversability) {
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice((int) PrefabFactory.SliceType.GRAVEYARD);
		
		Graveyard graveyardTile = graveyardGO.GetComponent<Graveyard>();
		
		graveyardTile.index = index;
		graveyardTile.transform.position += Vector3.forward * index;
		
		graveyardTile.Color();
		
		graveyardTile.SetTraversability(previousTraversability);
		
		// Integer Random.Range excludes its upper bound, so the first argument is 2, 3 or 4.
		graveyardTile.makeInterior(Random.Range(2, 5), false, false);
		
		graveyardTile.makeExterior(false, true, true, false);
		
		var scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0) {
			graveyardTile.AddScoreZombies(scores);
		} else {
			graveyardTile.Populate(minZombies, maxZombies, false);
		}

		graveyardTile.ComputeTraversability();

		return graveyardTile;
	}
	
	public static Slice CreateGraveFencing(int index, bool[] previousTraversability) {
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice((int) PrefabFactory.SliceType.GRAVEYARD_FENCING);
		
		Graveyard graveyardTile = graveyardGO.GetComponent<Graveyard>();
		
		graveyardTile.index = index;
		graveyardTile.transform.position += Vector3.forward * index;
		
		graveyardTile.Color();
		
		graveyardTile.SetTraversability(previousTraversability);
		
		graveyardTile.makeFencing(FencingType.Entrance, false, null, true, true);
		
		graveyardTile.makeExterior(false, true, true, false);
		
		var scores = GameServiceManager.Instance.ScoresAtIndex(index);
		// The fencing slice gets no random population; only score zombies can appear here.
		if (scores.Count > 0) {
			graveyardTile.AddScoreZombies(scores);
		}
		
		graveyardTile.ComputeTraversability();

		return graveyardTile;
	}
	
	public static Slice CreateBlank(int index, bool[] previousTraversability, bool withGun=false) {
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice((int) PrefabFactory.SliceType.GRAVEYARD);
		
		Graveyard graveyardTile = graveyardGO.GetComponent<Graveyard>();

		graveyardTile.index = index;
		graveyardTile.transform.position += Vector3.forward * index;
		
		graveyardTile.Color();
		
		graveyardTile.makeExterior(false, true, true, false);
		
		if (withGun) {
			Pickup gun = Pickup.CreatePistolOrShotgun();
			// Places the gun just left or right of centre at the slice's z; for a walkability
			// length of 10 that is column 3 or 6.
			gun.transform.position += (Random.Range(0, 2) == 0 ? 
										graveyardTile.walkability.Length/2-2 : 
										graveyardTile.walkability.Length/2+1)*Vector3.right+index*Vector3.forward;
		}
		
		var scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0) {
			graveyardTile.AddScoreZombies(scores);
		} else if (!withGun) {
			graveyardTile.Populate(minZombies, maxZombies, false);
		}
		
		// Unlike the other factories, this one neither copies the previous traversability nor
		// recomputes it; the whole slice is marked traversable.
		graveyardTile.SetFullyTraversable();
		
		return graveyardTile;
	}
	
	public static void PickMausoleumPosition() {
		mausoleumPosition = Random.Range(0, 2) == 0 ? 
			1 : 
			6;
	}
	
	public static Slice CreateMausBorder(int index, bool[] previousTraversability) {
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice((int) PrefabFactory.SliceType.GRAVEYARD);
		
		Graveyard graveyardTile = graveyardGO.GetComponent<Graveyard>();
		
		graveyardTile.index = index;
		graveyardTile.transform.position += Vector3.forward * index;
		
		graveyardTile.Color();
		
		graveyardTile.SetTraversability(previousTraversability);
	
		// Blocks the mausoleum column and the one two to its right, such as 1 and 3, or 6 and 8.
		graveyardTile.walkability[mausoleumPosition] = false;
		graveyardTile.walkability[mausoleumPosition + 2] = false;
		
		// The obstacle goes on the other half: columns 5 to 9 when the mausoleum is at 1, and 0 to
		// 4 when it is at 6.
		if (mausoleumPosition < 5) {
			graveyardTile.createObstacle(Random.Range(5, 10), 0, 0, GoalType.NONE);
		} else {
			graveyardTile.createObstacle(Random.Range(0, 5), 0, 0, GoalType.NONE);
		}
		
		graveyardTile.makeExterior(false, true, true, false);
		
		var scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0) {
			graveyardTile.AddScoreZombies(scores);
		} else {
			graveyardTile.Populate(minZombies, maxZombies, false);
		}
		
		graveyardTile.ComputeTraversability();
		
		return graveyardTile;
	}
	
	
	public static Slice CreateMausoleum(int index, bool[] previousTraversability) {
		GameObject graveyardGO = PrefabFactory.Instance.CreateSlice((int) PrefabFactory.SliceType.GRAVEYARD);
		
		Graveyard graveyardTile = graveyardGO.GetComponent<Graveyard>();
		
		graveyardTile.index = index;
		graveyardTile.transform.position += Vector3.forward * index;
		
		graveyardTile.Color();
		
		graveyardTile.SetTraversability(previousTraversability);
		
		GameObject mausoleumGO = PrefabFactory.Instance.CreateMausoleum();
		mausoleumGO.transform.position += new Vector3(mausoleumPosition, graveyardTile.SurfaceHeight(), index);
		// Parenting ties the mausoleum to the slice, so destroying the slice removes it too.
		mausoleumGO.transform.parent = graveyardTile.transform;
		
		graveyardTile.walkability[mausoleumPosition] = false;
		graveyardTile.walkability[mausoleumPosition + 2] = false;
		
		if (mausoleumPosition < 5) {
			graveyardTile.createObstacle(Random.Range(5, 10), 0, 0, GoalType.NONE);
		} else {
			graveyardTile.createObstacle(Random.Range(0, 5), 0, 0, GoalType.NONE);
		}
		
		graveyardTile.makeExterior(false, true, true, false);
		
		var scores = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scores.Count > 0) {
			graveyardTile.AddScoreZombies(scores);
		} else {
			graveyardTile.Populate(minZombies, maxZombies, false);
		}

		// The coin sits in the column between the two blocked ones, 2 or 7.
		graveyardTile.AddCoin(mausoleumPosition + 1);

		graveyardTile.ComputeTraversability();
		
		return graveyardTile;
	}
}
