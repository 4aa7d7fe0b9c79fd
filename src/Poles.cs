/*
 * Builds grass and town slices holding two poles, but only when the slice is far enough from the
 * last pole slice of the same kind. Otherwise a woods or cars-and-barrels slice is returned.
 * Spacing is tracked in static fields shared by all Poles slices. Each slice copies the previous
 * traversability before placing poles, so placement can avoid those columns, and recomputes
 * traversability afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Poles : Slice {
	private static int lastPoleIndex_grass = 0;
	private static int lastPoleIndex_paved = 0;
	
	// min number of spots between each pole
	private static int minPoleSpacing_grass = 6;
	private static int minPoleSpacing_paved = 5;
	
	public Poles() {
		
	}
	
	public static Slice CreateGrass(int index, bool[] previousTraversability) {
		// For example, with the last grass pole at 10, index 14 falls back to woods and index 16
		// builds poles; index 0 always falls back.
		if (Mathf.Abs(index-lastPoleIndex_grass) < minPoleSpacing_grass || index == 0) {
			return Woods.CreateWoods(index, previousTraversability);
		}
		
		GameObject o = PrefabFactory.Instance.CreateSlice(2);
		Poles p = o.GetComponent<Poles>();
		p.index = index;
		p.transform.position += Vector3.forward*index;
		p.SetTraversability(previousTraversability);
		
		List<GameServiceManager.TopScore> scoresAtIndex = GameServiceManager.Instance.ScoresAtIndex(index);

		p.makePoles(scoresAtIndex.Count > 0);
		
		p.makeExterior(false);
		p.Color ();
		
		lastPoleIndex_grass = index;
		
		if (scoresAtIndex.Count > 0) {
			p.AddScoreZombies(scoresAtIndex);
		}
		
		
		p.ComputeTraversability();

		return p;
	}

	public static Slice CreateTown (int index, bool[] previousTraversability) {
		// The last index starts at 0, so town indices 0 to 4 also fall back.
		if (Mathf.Abs(index-lastPoleIndex_paved) < minPoleSpacing_paved) {
			return Town.CreateCarsAndBarrels(index, previousTraversability);
		}
		
		GameObject o = PrefabFactory.Instance.CreateSlice(10);
		Poles p = o.GetComponent<Poles>();
		p.index = index;
		p.transform.position += Vector3.forward*index;
		p.SetTraversability(previousTraversability);
		
		List<GameServiceManager.TopScore> scoresAtIndex = GameServiceManager.Instance.ScoresAtIndex(index);

		// Town poles are always standing, while grass poles stand only where scores exist.
		p.makePoles(true);
		
		p.makeFencing(FencingType.Interior, true);
		p.makeExterior(true);
		p.Color ();
		
		lastPoleIndex_paved = index;
		
		
		if (scoresAtIndex.Count > 0) {
			p.AddScoreZombies(scoresAtIndex);
		}

		p.ComputeTraversability();

		return p;
	}
	
	private void createPole(int ind, bool standing) {
		if (ind < 0 || ind >= walkability.Length) {
			return;
		}
		
		// Columns that are already blocked or flagged in traversability are skipped, so the
		// carried-over traversable columns stay clear.
		if (!walkability[ind] || traversability[ind]) {
			return;
		}
		
		GameObject o;
		
		// A standing pole uses prefab 0 on one column. Otherwise prefab 1 also blocks the two
		// columns above ind and prefab 2 the two below; each is tried only when both columns are
		// walkable and not traversable, and prefab 0 is the fallback. Near the edges only the side
		// that fits is tried, and in the middle a coin flip picks which side is tried first.
		if (standing) {
			o = PrefabFactory.Instance.CreatePole(0);
		} else if (ind < 2) {
			if (walkability[ind+1] && walkability[ind+2] && !traversability[ind+1] && !traversability[ind+2]) {
				o = PrefabFactory.Instance.CreatePole(1);
				walkability[ind+1] = false;
				walkability[ind+2] = false;
			} else {
				o = PrefabFactory.Instance.CreatePole(0);
			}
		} else if (ind > walkability.Length-3) {
			if (walkability[ind-1] && walkability[ind-2] && !traversability[ind-1] && !traversability[ind-2]) {
				o = PrefabFactory.Instance.CreatePole(2);
				walkability[ind-1] = false;
				walkability[ind-2] = false;
			} else {
				o = PrefabFactory.Instance.CreatePole(0);
			}
		} else {
			if (UnityEngine.Random.Range(0, 2) == 0) {
				if (walkability[ind-1] && walkability[ind-2] && !traversability[ind-1] && !traversability[ind-2]) {
					o = PrefabFactory.Instance.CreatePole(2);
					walkability[ind-1] = false;
					walkability[ind-2] = false;
				} else if (walkability[ind+1] && walkability[ind+2] && !traversability[ind+1] && !traversability[ind+2]) {
					o = PrefabFactory.Instance.CreatePole(1);
					walkability[ind+1] = false;
					walkability[ind+2] = false;
				} else {
					o = PrefabFactory.Instance.CreatePole(0);
				}
			} else {
				if (walkability[ind+1] && walkability[ind+2] && !traversability[ind+1] && !traversability[ind+2]) {
					o = PrefabFactory.Instance.CreatePole(1);
					walkability[ind+1] = false;
					walkability[ind+2] = false;
				} else if (walkability[ind-1] && walkability[ind-2] && !traversability[ind-1] && !traversability[ind-2]) {
					o = PrefabFactory.Instance.CreatePole(2);
					walkability[ind-1] = false;
					walkability[ind-2] = false;
				} else {
					o = PrefabFactory.Instance.CreatePole(0);
				}
			}
		}
		
		o.transform.position += new Vector3(ind, SurfaceHeight(), index);
		o.transform.parent = transform;
		walkability[ind] = false;
	}
	
	private void makePoles (bool standing = false) {
		// Range(-1, 2) gives -1, 0 or 1, so the first pole lands on column 0, 1 or 2 and the
		// second six columns further, on 6, 7 or 8.
		int ind = 1+UnityEngine.Random.Range(-1, 2);
		createPole(ind, standing);
		createPole(ind+6, standing);
	}
}
