/*
 * Builds blank, buffer and swing park slices. Each is spawned from a prefab, placed at its index
 * along the forward axis, fenced and given an exterior. It is then filled with score zombies if
 * that index has saved scores, or populated otherwise. SetObstacles picks two shared static flags,
 * the side for the swings and whether a fountain appears, so every park slice built afterwards
 * uses the same layout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Park : Slice {
	private static bool swingSide = false;
	private static bool hasFountain = false;
	
	
	public Park () {
		
	}
	
	public static Park CreateBlank(int index, bool[] previousTraversability) {
		GameObject o = PrefabFactory.Instance.CreateSlice(12);
		Park p = o.GetComponent<Park>();
		p.index = index;
		p.transform.position += Vector3.forward*index;
		p.Color ();

		// Blank slices block the same columns the swing slice's fountain covers, 6 to 8 or 1 to 3,
		// so those columns stay unwalkable on them too.
		if (swingSide) {
			if (hasFountain) {
				p.walkability[6] = false;
				p.walkability[7] = false;
				p.walkability[8] = false;
			}
		} else {
			if (hasFountain) {
				p.walkability[1] = false;
				p.walkability[2] = false;
				p.walkability[3] = false;
			}
		}

		p.makeFencing(FencingType.Interior, true);
		p.makeExterior(true, true, true);

		List<GameServiceManager.TopScore> scoresAtIndex = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scoresAtIndex.Count > 0) {
			p.AddScoreZombies(scoresAtIndex);
		} else {
			p.Populate(0, 1, false, -1);
		}

		p.SetFullyTraversable();
		return p;
	}

	public static Slice CreateBuffer (int index, bool[] previousTraversability) {
		GameObject o = PrefabFactory.Instance.CreateSlice(16);
		Park p = o.GetComponent<Park>();
		p.index = index;
		p.transform.position += Vector3.forward*index;
		p.Color();
	
		p.makeFencing(FencingType.Interior, true);
		p.makeExterior(true, true, true);

		List<GameServiceManager.TopScore> scoresAtIndex = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scoresAtIndex.Count > 0) {
			p.AddScoreZombies(scoresAtIndex);
		} else {
			p.Populate(0, 1, false, -1);
		}

		p.SetFullyTraversable ();

		return p;
	}
	
	public static Park CreateSwings(int index, bool[] previousTraversability) {
		GameObject o = PrefabFactory.Instance.CreateSlice(11);
		Park p = o.GetComponent<Park>();
		p.index = index;
		p.transform.position += Vector3.forward*index;
		p.Color ();

		p.makeSwingObstacles();

		p.makeFencing(FencingType.Interior, true);
		p.makeExterior(true, true, true);

		List<GameServiceManager.TopScore> scoresAtIndex = GameServiceManager.Instance.ScoresAtIndex(index);
		if (scoresAtIndex.Count > 0) {
			p.AddScoreZombies(scoresAtIndex);
		} else {
			p.Populate(0, 1, false, -1);
		}

		return p;
	}

	public static void SetObstacles () {
		swingSide = UnityEngine.Random.Range(0, 2) == 0;
		hasFountain = UnityEngine.Random.Range(0, 2) == 0;
	}
	
	private void createSwing(int ind) {
		// The upper bound keeps ind+3 inside the array; for example, with 10 columns ind may be at
		// most 5, and its second blocked column lands on 8.
		if (ind < 0 || ind >= walkability.Length-4) {
			return;
		}
		
		GameObject o = PrefabFactory.Instance.CreateSwing();
		o.transform.position += new Vector3(ind, SurfaceHeight(), index);
		o.transform.parent = transform;
		walkability[ind] = false;
		walkability[ind+3] = false;
	}

	private void makeSwingObstacles () {
		// With swingSide set, the swing at column 1 blocks columns 1 and 4, with the fountain or
		// obstacle at 7. Otherwise the swing at 5 blocks 5 and 8, with the fountain or obstacle at
		// 2.
		if (swingSide) {
			createSwing(1);

			if (hasFountain) {
				GameObject f = PrefabFactory.Instance.CreateFountain();
				f.transform.position += new Vector3(7, SurfaceHeight(), index);
				f.transform.parent = transform;
				walkability[6] = false;
				walkability[7] = false;
				walkability[8] = false;
			} else {
				createObstacle(7);
			}
		} else {
			createSwing(5);

			if (hasFountain) {
				GameObject f = PrefabFactory.Instance.CreateFountain();
				f.transform.position += new Vector3(2, SurfaceHeight(), index);
				f.transform.parent = transform;
				walkability[1] = false;
				walkability[2] = false;
				walkability[3] = false;
			} else {
				createObstacle(2);
			}
		}
	}
}
