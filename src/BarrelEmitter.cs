using UnityEngine;

/// <summary>
/// Sends burning barrels across the row: once started, a barrel leaves the emitter every period
/// at the given speed (positive rolls toward +x). The barrels remove themselves past the road.
/// </summary>
public class BarrelEmitter : MonoBehaviour
{
	// Carries RollingBarrel and Burner.
	public Object barrelPrefab;
	
	public float period = 2.5f;
	
	private float speed;
	private bool emitting;
	private float timeUntilNextBarrel;
	
	public void StartEmitting(float speed)
	{
		this.speed = speed;
		emitting = true;
		timeUntilNextBarrel = 0f;
	}
	
	void Update()
	{
		if (!emitting || GameData.gameState == GameState.PAUSED)
		{
			return;
		}
		
		timeUntilNextBarrel -= Time.deltaTime;
		if (timeUntilNextBarrel <= 0f)
		{
			GameObject barrel = (GameObject)Instantiate(barrelPrefab, transform.position, Quaternion.identity);
			barrel.transform.parent = transform;
			barrel.GetComponent<RollingBarrel>().SetSpeed(speed);
			timeUntilNextBarrel = period;
		}
	}
}
