/*
 * Builds power-plant slices over deadly ground. CreateWalkways usually lays raised walkway columns
 * that continue from slice to slice through the shared PowerPlant.walkways list. Now and then it
 * returns a CreatePlatform slice holding one floating platform instead. The static spacing counter
 * and the walkway list carry state between calls, so slices must be built in order. Empty
 * overrides switch off Liquid's per-frame floating and start-up simulation.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerPlantPlatforms : Liquid
{		
	const int minPlatformSpacing = 1;
	
	/// <summary>
	/// Shared by all slices; counts the walkway slices made since the last platform.
	/// </summary>
	static int spacesSincePlatform = 0;
	
	public static Slice CreatePlatform (int index, bool[] previousTraversability)
	{
		GameObject go = PrefabFactory.Instance.CreateSlice(26);
		PowerPlantPlatforms powerPlantPlatforms = go.GetComponent <PowerPlantPlatforms>();
		
		powerPlantPlatforms.index = index;
		powerPlantPlatforms.transform.position += Vector3.forward * index;
		
		// Set walkability
		for(int i = 0; i < powerPlantPlatforms.walkability.Length; i++){
			powerPlantPlatforms.walkability[i] = true;
			powerPlantPlatforms.death[i] = true;
		}
		
		powerPlantPlatforms.makeFencing (FencingType.Interior, true, null, true, true);
		powerPlantPlatforms.Color();
		
		powerPlantPlatforms.makeExterior (true, false, true, false);
		powerPlantPlatforms.ComputeTraversability ();
		
		GameObject platformGO = powerPlantPlatforms.createSpecialObstacle (0, 1, 0, false, true);
		ToxicPlatform platform = platformGO.GetComponent <ToxicPlatform>();
		
		Floater f = platform.GetFloater ();
		
		powerPlantPlatforms.floaters = new List<Floater>();
		if(f != null){
			powerPlantPlatforms.floaters.Add (f);
		}
		
		return powerPlantPlatforms;
	}
	
	public static Slice CreateWalkways (int index, bool[] previousTraversability, bool noPlatform = false)
	{
		// A platform needs more than one walkway slice since the last platform, then has a 1 in 3
		// chance. The counter grows on every other call, including when noPlatform is set.
		if( !noPlatform && Random.Range(0, 3) == 0 && spacesSincePlatform > minPlatformSpacing){
			spacesSincePlatform = 0;
			
			return CreatePlatform(index, previousTraversability);	
		} else {
			spacesSincePlatform++;
		}
		
		if(PowerPlant.walkways == null){
			PowerPlant.walkways = new List<Walkway>();	
		}
		
		GameObject go = PrefabFactory.Instance.CreateSlice(26);
		PowerPlantPlatforms powerPlantPlatforms = go.GetComponent <PowerPlantPlatforms>();
		
		// Reseeds an empty list with columns from 1 to length minus 2 and lengths from 3 to 5,
		// since the integer Random.Range excludes its upper bound.
		if(PowerPlant.walkways.Count == 0){
			int numWalkways = Random.Range(2, 3);
			for(int i = 0; i < numWalkways; i++){
				int xForWalkway = Random.Range(1, powerPlantPlatforms.walkability.Length - 1);
				
				PowerPlant.walkways.Add (new Walkway(xForWalkway, Random.Range (3, 6)));
			}
		}
		
		powerPlantPlatforms.index = index;
		powerPlantPlatforms.transform.position += Vector3.forward * index;
		
		bool[] traversabilitiesToAdd = new bool[powerPlantPlatforms.walkability.Length];
		for(int i = 0; i < traversabilitiesToAdd.Length; i++){
			traversabilitiesToAdd[i] = false;	
		}
		
		List<Walkway> walkwaysToRemove = new List<Walkway>();
		List<Walkway> walkwaysToAdd = new List<Walkway>();
		
		foreach(Walkway walkway in PowerPlant.walkways){
			traversabilitiesToAdd[walkway.index] = true;
			bool shouldBranch = walkway.Progress();
			
			// A branching walkway is replaced by one at a column from 2 to length minus 3. Every
			// column between the old and new columns becomes traversable on this slice; for
			// example, 3 and 6 give columns 3 through 6.
			if(shouldBranch){
				walkwaysToRemove.Add (walkway);
				
				
				int xForWalkway = Random.Range(2, powerPlantPlatforms.walkability.Length - 2);
				walkwaysToAdd.Add (new Walkway(xForWalkway, Random.Range(3, 6)));
				
				int startingX = walkway.index <= xForWalkway ? walkway.index : xForWalkway;
				int endingX = walkway.index >= xForWalkway ? walkway.index : xForWalkway;
				
				for(int i = startingX; i <= endingX; i++){
					traversabilitiesToAdd[i] = true;	
				}
			}
		}
		
		// Removal and addition wait until the loop ends because changing a List during foreach
		// throws.
		foreach(Walkway walkwayToRemove in walkwaysToRemove){
			PowerPlant.walkways.Remove (walkwayToRemove);	
		}
		
		foreach(Walkway walkwayToAdd in walkwaysToAdd){
			PowerPlant.walkways.Add (walkwayToAdd);	
		}
		
		// Set walkability to true before we make platforms, or if we're a walkway, also add a platform
		for (int i = 0; i < powerPlantPlatforms.walkability.Length; i++) {
			if(traversabilitiesToAdd[i] == true){
				powerPlantPlatforms.createSpecialObstacle (i, 0, 0, false, true);
				powerPlantPlatforms.SetWalkability (i, true);
				powerPlantPlatforms.traversability[i] = true;
			} else {
				powerPlantPlatforms.SetWalkability (i, true);
				powerPlantPlatforms.traversability[i] = false;
				
				powerPlantPlatforms.death[i] = true;
			}
		}
		
		powerPlantPlatforms.makeFencing (FencingType.Interior, true, null, true, true);
		powerPlantPlatforms.Color();
		
		powerPlantPlatforms.makeExterior (true, true, true, false);
		powerPlantPlatforms.ComputeTraversability ();

		// About one walkway slice in five gets a tadpole monster.
		if(Random.Range (0, 5) == 0){
			TadpoleMonster.Create (powerPlantPlatforms);
		}
		
		powerPlantPlatforms.floaters = new List<Floater>();
		
		return powerPlantPlatforms;
	}
	
	protected override void Update()
	{
		// no floating please
	}
	
	protected override void preSimulate (int numFloaters)
	{
	}
	
	protected override void Start ()
	{
	}
}
