/*
 * Builds camp slices from the factory's slice prefab: blank rows, fenced entrance and exit rows
 * crossed by linked wall lasers, and interior rows that may hold a turret. Every factory moves the
 * slice forward by its index, colours it, adds its obstacles, runs makeExterior and Populate, and
 * ends with ComputeTraversability. The static spacesSinceTurret counter carries across calls:
 * CreateEntrance sets it to 1, CreateInteriorTurret sets it to 0, and CreateInterior raises it for
 * each plain row it builds, so turret spacing depends on the order in which these are called.
 */
using UnityEngine;

// Camp Slices appear at specials times on the board.

public class Camp : Slice
{
	private const int minSpacesSinceTurret = 1;
	private const int minObstacles = 0;
	private const int maxObstacles = 1;

	/// <summary>
	/// Plain interior rows built since the last turret; static so it carries from slice to slice.
	/// </summary>
	private static int spacesSinceTurret;

	public static Slice CreateBlank(int index, bool[] previousTraversability)
	{			
		GameObject sliceObject = PrefabFactory.Instance.CreateSlice(24);			
		Camp camp = sliceObject.GetComponent<Camp>();
		
		camp.index = index;		
		camp.transform.position += Vector3.forward * index;
		camp.Color();
		
		camp.SetTraversability(previousTraversability);
		camp.SetFullyTraversable();
		
		camp.makeExterior(false);
		
		camp.Populate(0, 1, false, -1);
		
		camp.ComputeTraversability();		
		
		return camp;
	}
	
	public static Slice CreateEntrance(int index, bool[] previousTraversability)
	{
		// Starting at 1 means that before index 50 two plain interior rows (1 to 2, then 2 to 3)
		// must come before CreateInterior can pick a turret.
		spacesSinceTurret = minSpacesSinceTurret;

		GameObject sliceObject = PrefabFactory.Instance.CreateSlice(24);			
		Camp camp = sliceObject.GetComponent<Camp>();

		camp.index = index;		
		camp.transform.position += Vector3.forward * index;
		camp.Color();

		// Cells 0 and Length-1 always get fences; the loop below only fills the cells between
		// them.
		camp.createFenceObstacle(0, 1);
		camp.createFenceObstacle(camp.walkability.Length - 1, 2);

		// Place a laser, leave a gap of open spaces, then link a second laser to it.
		
		int spacesOpen = -1;
		int cheapGuarantee = 0;
		
		CampWallLaser masterLaserObj = null;
		
		for(int i = 1; i < (camp.walkability.Length - 1); ++i)
		{		
			if(spacesOpen < 0)
			{
				// && binds tighter than ||, so a master laser goes in on a coin flip while i <
				// Length-5, and always at i == Length-5 if no gap is running, because
				// cheapGuarantee stays 0. A cell that gets no laser gets a fence.
				if(Random.Range(0,2) == 0 && i < camp.walkability.Length - 5 || cheapGuarantee == 0 && i == camp.walkability.Length - 5)
				{
					// Integer Random.Range excludes its maximum, so the gap is 1–2 cells at
					// Length-5 and 1–3 earlier, and the partner laser lands no later than
					// Length-2, the last cell before the edge fence. Example: a master at i=4 with
					// a gap of 2 leaves cells 5 and 6 open and puts the partner at 7.
					spacesOpen = Random.Range(1, i == camp.walkability.Length - 5 ? 3 : 4);
					GameObject laser = camp.createSpecialObstacle(i, 1, false, false);					
					masterLaserObj = laser.GetComponent<CampWallLaser>();
					// Skipping the decrement keeps the full gap count for the cells that follow.
					continue;
				}
				else
				{
					camp.createFenceObstacle(i);
				}
			}	
			else if(spacesOpen == 0)
			{				
				// The countdown reaches zero one cell past the open gap, so this cell gets the
				// partner laser, linked to the latest master.
				GameObject subLaser = camp.createSpecialObstacle(i, 0, false, false);
				CampWallLaser slave = subLaser.GetComponent<CampWallLaser>();
				
				masterLaserObj.SetSlave(slave);
			}
			
			// After the partner is placed the count drops to -1 and fencing resumes.
			spacesOpen--;				
		}
						
		camp.makeExterior(false);		
		
		camp.Populate(0, 1, false, -1);
		
		camp.ComputeTraversability();		
		
		return camp;
	}
	
	public static Slice CreateExit(int index, bool[] previousTraversability)
	{
		GameObject sliceObject = PrefabFactory.Instance.CreateSlice(24);
		Camp camp = sliceObject.GetComponent<Camp>();
		
		camp.index = index;
		camp.transform.position += Vector3.forward * index;
		camp.Color();
		
		// Same layout as the entrance, with different fence arguments on the edges; unlike the
		// entrance it leaves spacesSinceTurret unchanged.
		camp.createFenceObstacle(0, 3);
		camp.createFenceObstacle(camp.walkability.Length - 1, 4);

		int spacesOpen = -1;
		int cheapGuarantee = 0;
		
		CampWallLaser masterLaserObj = null;
		
		for(int i = 1; i < (camp.walkability.Length - 1); ++i)
		{		
			if(spacesOpen < 0)
			{
				if(Random.Range(0,2) == 0 && i < camp.walkability.Length - 5 || cheapGuarantee == 0 && i == camp.walkability.Length - 5)
				{
					spacesOpen = Random.Range(1, i == camp.walkability.Length - 5 ? 3 : 4);
					GameObject laser = camp.createSpecialObstacle(i, 1, false, false);					
					masterLaserObj = laser.GetComponent<CampWallLaser>();
					continue;
				}
				else
				{
					camp.createFenceObstacle(i);
				}
			}	
			else if(spacesOpen == 0)
			{				
				GameObject subLaser = camp.createSpecialObstacle(i, 0, false, false);
				CampWallLaser slave = subLaser.GetComponent<CampWallLaser>();
				
				masterLaserObj.SetSlave(slave);
			}
			
			spacesOpen--;				
		}

		camp.makeExterior(false);		

		camp.Populate(0, 1, false, -1);
		
		camp.ComputeTraversability();		
		
		return camp;
	}

	public static Slice CreateInterior(int index, bool[] previousTraversability)
	{
		// Before index 50 at least three plain rows must follow a turret, and from index 50 on
		// only one; even then a turret comes only on a coin flip. Example: a turret at index 20
		// sets the counter to 0, rows 21–23 are plain, and row 24 has a 1 in 2 chance.
		if(spacesSinceTurret >= (index < 50 ? 3 : minSpacesSinceTurret) && Random.Range(0,2) == 0)
		{
			return CreateInteriorTurret(index, previousTraversability);
		}
		spacesSinceTurret++;
		
		GameObject sliceObject = PrefabFactory.Instance.CreateSlice(24);
		Camp camp = sliceObject.GetComponent<Camp>();
		
		camp.index = index;
		camp.transform.position += Vector3.forward * index;
		camp.Color();
		camp.SetTraversability(previousTraversability);

		camp.makeFencing(FencingType.Interior, false);
		
		// The integer range gives 0 or 1 interior obstacles.
		camp.makeInterior(Random.Range(minObstacles, maxObstacles + 1));
		camp.makeExterior(false);
		
		camp.Populate(0, 1, false, -1);
		
		camp.ComputeTraversability();		
		
		return camp;
	}
	
	public static Slice CreateInteriorTurret(int index, bool[] previousTraversability)
	{
		spacesSinceTurret = 0;

		GameObject sliceObject = PrefabFactory.Instance.CreateSlice(24);
		Camp camp = sliceObject.GetComponent<Camp>();
		
		camp.index = index;
		camp.transform.position += Vector3.forward * index;
		camp.Color();
		camp.SetTraversability(previousTraversability);

		camp.makeFencing(FencingType.Interior, false);

		camp.createSpecialObstacleAnywhere(2);

		camp.makeExterior(false);
		
		camp.Populate(0, 1, false, -1);
		
		camp.ComputeTraversability();		
		
		return camp;
	}

	/// <summary>
	/// Fenced like an interior row but with no obstacles, and it leaves spacesSinceTurret
	/// untouched.
	/// </summary>
	public static Slice CreateInteriorBlank(int index, bool[] previousTraversability)
	{
		GameObject sliceObject = PrefabFactory.Instance.CreateSlice(24);
		Camp camp = sliceObject.GetComponent<Camp>();
		
		camp.index = index;
		camp.transform.position += Vector3.forward * index;
		camp.Color();
		camp.SetTraversability(previousTraversability);

		camp.makeFencing(FencingType.Interior, false);

		camp.makeExterior(false);
		
		camp.Populate(0, 1, false, -1);
		
		camp.ComputeTraversability();		
		
		return camp;
	}	
}
