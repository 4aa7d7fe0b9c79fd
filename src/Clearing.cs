/*
 * Builds clearing slices from a factory prefab and fills them with score zombies or with
 * spaced-out zombies and pickups. Index 0 opens only the middle cell, negative indexes open cells
 * 3 to Length-4, and positive ones copy the previous row. Past index 10 a slice gets score zombies
 * when any exist at that index, otherwise Populate, whose static counters carry across all
 * clearings.
 */
using UnityEngine;
using System.Collections.Generic;

// Clearing objects appear frequently, but belong to special mode slice types.

public class Clearing : Slice
{
	private const int minZombieSpacing = 6;
	private const int minPickupSpacing = 0;

	private static int spacesSinceZombie = 0;
	private static int spacesSincePickup;

	public static Slice CreateClearing(int index, bool[] previousTraversability)
	{		
		GameObject sliceObject = PrefabFactory.Instance.CreateSlice(19);
		Clearing clearing = sliceObject.GetComponent<Clearing>();

		clearing.index = index;		
		clearing.transform.position += Vector3.forward * index;
		clearing.Color();
		
		if(index == 0)
		{
			// Make sure you can move into this slice!	
			clearing.traversability[clearing.traversability.Length / 2] = true;
		}
		else
		{			
			if(index < 0)
			{
				for(int i = 3; i < clearing.walkability.Length - 3; ++i)
				{
					clearing.traversability[i] = true;
				}
			}
			else
			{
				clearing.SetTraversability(previousTraversability);
			}
			
			clearing.makeInterior(Random.Range(1, 3), false);
		}				
			
		clearing.makeExterior(false);
		
		if(index > 10)
		{
			List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
			if(topScores.Count > 0)
			{
				clearing.AddScoreZombies(topScores);
			}
			else
			{
				clearing.Populate(0, 1, false, -1);
			}
		}
				
		if(index > 0)
		{		
			clearing.ComputeTraversability();
		}
		
		return clearing;
	}
	
	protected override void Populate(int minZombies = 0, int maxZombies = 1, bool forceWeapon = false, int pickupPos = -1)	
	{				
		// With a spacing of 6 the counter climbs from 0 to 5 over six calls, so the seventh spawns
		// one zombie and resets it.
		if(spacesSinceZombie >= minZombieSpacing)
		{
			makeZombies(1);
			spacesSinceZombie = 0;
		}
		else
		{
			spacesSinceZombie++;
		}
		
		// minPickupSpacing is 0, so the spacing check always passes and each pickup is a plain
		// coin flip.
		if(Random.Range(0,2) == 0 && spacesSincePickup >=  minPickupSpacing)
		{
			addPickup(false);
			spacesSincePickup = 0;
		}	
		else
		{
			spacesSincePickup++;
		}
	}
}
