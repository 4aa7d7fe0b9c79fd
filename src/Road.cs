/*
 * Builds road slices of several kinds and runs their traffic. Emergency roads spawn cop cars,
 * regular roads spawn ordinary cars, and parked roads hold one burning car plus zombies. Any index
 * with top scores becomes a blank road with score zombies instead. Init colours the lane markings
 * by comparing the road with the previously initialised one through static fields, so roads must
 * be initialised in increasing index order. Update spawns a car each time a random interval runs
 * out, and preSimulate seeds a new regular road with cars already spaced along it.
 */
using System.Collections.Generic;
using UnityEngine;

public enum RoadDirection {Left, Right};

[System.Serializable]
public class ProbabilisticPrefab {
	
	public Object prefab;
	public int weight;
	public bool unique;
	
}

public class Road : Slice {
	
	public Transform mainRoad;
	public Transform[] oobRoads;
	
	private bool emergency;
	
	public Material blankMat;
	public Material whiteMat;
	public Material yellowMat;
	
	public bool hasTraffic;
	private float speed;
	private RoadDirection direction;
	private float minPeriod;
	private float maxPeriod;
	private float timeSinceLastCar;
	private float timeUntilNextCar;
	
	/// <summary>
	/// Static fields shared by every Road. The starting index of -100 keeps the first road from
	/// counting as a neighbour.
	/// </summary>
	private static RoadDirection lastRoadDirection;
	
	public static int lastRoadIndex = -100;
	
	/// <summary>
	/// Cars spawn every 5 to 15 seconds at a random speed of 10 to 15. The emergency flag makes
	/// createCar produce cop cars.
	/// </summary>
	public static Slice CreateEmergency(int index, RoadDirection direction) {
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(topScores.Count > 0) return CreateBlank(index, direction);
		
		GameObject emergencySlice = PrefabFactory.Instance.CreateSlice(20);
		Road empRoad = emergencySlice.GetComponent<Road>();
		empRoad.minPeriod = 5f;
		empRoad.maxPeriod = 15f;
		empRoad.index = index;
		empRoad.speed = Random.Range(10f,15f);
		empRoad.direction = direction;
		empRoad.transform.position += Vector3.forward * index;
		empRoad.SetFullyTraversable();
		empRoad.emergency = true;
		empRoad.Init();
		return empRoad;
	}
	
	public static Slice CreateRegular(int index, RoadDirection direction) {
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(topScores.Count > 0) return CreateBlank(index, direction);
		
		GameObject regularSlice = PrefabFactory.Instance.CreateSlice(20);
		Road regRoad = regularSlice.GetComponent<Road>();
		
		float minSpeed, maxSpeed, minPeriod, maxPeriod;
		float carWidth = 1.5f;
		minSpeed = 2f;
		maxSpeed = minSpeed * 1.5f;
		// Gaps grow and narrow with the index: index 0 gives 2 to 10, index 150 gives 3 to 7, and
		// from index 300 the range collapses to a single value.
		minPeriod = 2f + index / 150f;
		maxPeriod = minPeriod + Mathf.Max(0f, 8f * (1f - index / 300f));
		
		float speed = Random.Range(minSpeed, maxSpeed);
		
		// The gap plus the car width is divided by speed to give seconds, so a gap of 2 at speed
		// 2.5 becomes (2 + 1.5) / 2.5 = 1.4 seconds.
		regRoad.minPeriod = ( minPeriod + carWidth ) / speed;
		regRoad.maxPeriod = ( maxPeriod + carWidth ) / speed;
		regRoad.index = index;
		regRoad.speed = speed;
		regRoad.direction = direction;
		regRoad.transform.position += Vector3.forward * index;
		regRoad.SetFullyTraversable();
		regRoad.Init();
		// Places four cars on the road at creation so it does not start empty.
		regRoad.preSimulate(4);
		return regRoad;
	}
	
	// create a road that has a parked car on it.
	public static Slice CreateParked(int index, RoadDirection direction, bool[] previousTraversability) {
		GameObject parkedSlice = PrefabFactory.Instance.CreateSlice(17);
		Road parRoad = parkedSlice.GetComponent<Road>();
		
		// construct and position back of parked slice based on direction
		parRoad.index = index;
		parRoad.direction = direction;
		parRoad.transform.position += Vector3.forward * index;
		
		// The car must be placed before SetTraversability, because createParkedCar marks the two
		// cells it covers as not walkable.
		parRoad.createParkedCar();
		
		parRoad.SetTraversability(parRoad.walkability);
		
		// if top scores exists for this index, create zombies standing there.
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(topScores.Count > 0) {
			parRoad.AddScoreZombies(topScores);
		}
		else {
			parRoad.Populate(0, 1, false, -1);
		}
		
		parRoad.Init();
		return parRoad;
		
	}
	
	private static Slice CreateBlank(int index, RoadDirection direction) {
		
		GameObject parkedSlice = PrefabFactory.Instance.CreateSlice(17);
		Road parRoad = parkedSlice.GetComponent<Road>();
		
		parRoad.index = index;
		parRoad.direction = direction;
		parRoad.transform.position += Vector3.forward * index;
		
		List<GameServiceManager.TopScore> topScores = GameServiceManager.Instance.ScoresAtIndex(index);
		if(topScores.Count > 0) {
			parRoad.AddScoreZombies(topScores);
		}
		else {
			parRoad.Populate(0, 1, false, -1);
		}
		
		parRoad.Init();
		// Unlike the other factories, this one marks traversability after Init.
		parRoad.SetFullyTraversable();
		
		return parRoad;
	}
	
	private void createParkedCar() {
		// The integer Random.Range excludes its maximum, so the index runs from 0 to Length - 2
		// and index + 1 stays in bounds for the two cells the car covers.
		int randomWalkabilityIndex = Random.Range(0, walkability.Length - 1);
		GameObject car = PrefabFactory.Instance.CreateBurningCar_Random();
		car.transform.position += new Vector3(
			randomWalkabilityIndex + ((direction == RoadDirection.Right)?0:1),
			SurfaceHeight(),
			index);
		car.transform.Rotate(0, direction == RoadDirection.Left ? 180 : 0, 0);
		car.transform.parent = this.transform;
		
		walkability[randomWalkabilityIndex] = false;
		walkability[randomWalkabilityIndex+1] = false;
	}
	
	private void Init() {
		timeSinceLastCar = 0f;
		timeUntilNextCar = Random.Range (minPeriod, maxPeriod);
		
		
		// A road with no road directly behind it gets blank markings. A neighbour with the same
		// direction gets white markings, and one with the opposite direction gets yellow.
		if( lastRoadIndex != index - 1) {
			
			mainRoad.renderer.material = blankMat;
			for(int i = 0; i < oobRoads.Length; i++) {
				oobRoads[i].renderer.material = blankMat;
			}
			
		}
		else if( lastRoadDirection == direction) {
			
			mainRoad.renderer.material = whiteMat;
			for(int i = 0; i < oobRoads.Length; i++) {
				oobRoads[i].renderer.material = whiteMat;
			}
		}
		else {
			
			mainRoad.renderer.material = yellowMat;
			for(int i = 0; i < oobRoads.Length; i++) {
				oobRoads[i].renderer.material = yellowMat;
			}
		}
		
		lastRoadDirection = direction;
		lastRoadIndex = index;
		
		mainRoad.renderer.material.mainTextureScale = new Vector2(8f, -1.0f);
		for(int i = 0; i < oobRoads.Length; i++) {
			oobRoads[i].renderer.material.mainTextureScale = new Vector2(8f,-1.0f);
		}
	}
	
	private Car createCar(float speed) {
		if(emergency) {
			CopCar cop = CopCar.Create(this, speed);
			// Random.Range(0, 5) returns 0 to 4, so one cop car in five is set burning.
			if(Random.Range (0,5) == 0) cop.Burn();
			return cop;
		}
		return RegularCar.Create(this, speed);
	}
	
	private void Update() {
		if(GameData.gameState == GameState.PAUSED) return;
		
		if(!hasTraffic) return;
		
		timeSinceLastCar += Time.deltaTime;
		if( timeSinceLastCar > timeUntilNextCar) {
			// time to create a new car.
			if(direction == RoadDirection.Right) {
				
				Car c = createCar ( speed );
				// Right-bound cars start at x -5, or -20 on emergency roads. Left-bound cars are
				// turned around, get a negative speed, and start at x 15 or 30.
				c.transform.position -= Vector3.right * (emergency ? 20 : 5);
				c.transform.parent = transform;
			}
			else {
				
				Car c = createCar ( -speed );
				c.transform.Rotate(0, 180f, 0f);
				c.transform.position += Vector3.right * (10 + (emergency ? 20 : 5));
				c.transform.parent = transform;
				
			}
			timeSinceLastCar = 0f;
			timeUntilNextCar = Random.Range (minPeriod, maxPeriod);
			
		}
	}
	
	private void preSimulate (int cars) {
		
		float partialTime = 0f;
		
		for(int i = 0; i < cars; i++) {
			
			// time to create a new car.
			if(direction == RoadDirection.Right) {
				Car c = createCar ( speed );
				c.transform.position -= Vector3.right * (emergency ? 20 : 5);
				// Each car is pushed forward by speed times the sum of the intervals sampled so
				// far, as if it had spawned that long ago. This gives the cars the same spacing
				// that live spawning would produce.
				c.transform.position += Vector3.right * (speed * partialTime);
				c.transform.parent = transform;
			}
			else {
				Car c = createCar ( - speed );
				c.transform.Rotate(0, 180f, 0f);
				c.transform.position += Vector3.right * (10 + (emergency ? 20 : 5));
				c.transform.position -= Vector3.right * (speed * partialTime);
				c.transform.parent = transform;
			}
			
			// The last sampled interval stays as the wait before the next live spawn, so the
			// spacing carries on seamlessly once Update takes over.
			timeUntilNextCar = Random.Range (minPeriod, maxPeriod);
			partialTime += timeUntilNextCar;
		}
		timeSinceLastCar = 0f;
		
	}
	
}
