using UnityEngine;

// CopCar objects move at a stated speed and come in several varieties.
// Cop Car objects are very similar to Car objects, but have flashing lights and do not honk.

public class CopCar : Car
{
	public Light[] lightsA;
	public Light[] lightsB;

	public float lightsPeriod;

	private float lightsParam;

	public static CopCar Create(Slice slice, float speed)
	{
		GameObject asset = PrefabFactory.Instance.CreateEmergencyVehicle_Random();
		CopCar cc = asset.GetComponent<CopCar>();
				
		cc.speed = speed;		
		// The prefab's own position is offset by slice surface height and index, so its x position
		// comes from the prefab.
		cc.transform.position += Vector3.up * slice.SurfaceHeight();				
		cc.transform.position += Vector3.forward * slice.Index();		
		
		return cc;
	}
	
	// Use this for initialization
	protected override void Start() 
	{		
		// Initialize light settings!

		lightsParam = 0.0f;

		// Turn all of lights a off
		for(int i = 0; i < lightsA.Length; ++i)
		{
			lightsA[i].enabled = false;
		}
						
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update() 
	{		
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}				
							
		// Counts frames, not seconds, so the flash rate depends on frame rate.
		lightsParam++;

		if(lightsParam > lightsPeriod)
		{
			for(int i = 0; i < lightsA.Length; ++i)
			{				
				lightsA[i].enabled = !lightsA[i].enabled;
			}

			for(int i = 0; i < lightsB.Length; ++i)
			{
				lightsB[i].enabled = !lightsB[i].enabled;
			}


			lightsParam = 0.0f;
		}
		
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}		
		
		// Overrides Car.Update entirely, so cop cars never honk and use a wider despawn range of x
		// in [-20, 30].
		transform.position += Vector3.right * speed * Time.deltaTime;
		
		if(transform.position.x > 30 || transform.position.x < -20)
		{
			Destroy(gameObject);
		}			
	}
}
