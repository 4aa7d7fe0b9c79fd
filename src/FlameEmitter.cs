using UnityEngine;

/// <summary>
/// The gas station's main valve. Once started it sends a burst of flame along the row every
/// period: one flame reaching from the tile next to the valve over the given number of tiles, on
/// the side the sign of the value points to, and burning for flameTime. The time between bursts
/// leaves a gap to pass through.
/// </summary>
public class FlameEmitter : MonoBehaviour
{
	// A one-tile flame carrying a PlayerDamagingCollider.
	public Object flamePrefab;
	
	public float period = 3f;
	public float flameTime = 1f;
	
	private float reach;
	private bool emitting;
	private float timeUntilNextBurst;
	
	public void StartEmitting(float reach)
	{
		this.reach = reach;
		emitting = true;
		// Stations do not burst in step.
		timeUntilNextBurst = Random.Range(0f, period);
	}
	
	void Update()
	{
		if (!emitting || GameData.gameState == GameState.PAUSED)
		{
			return;
		}
		
		timeUntilNextBurst -= Time.deltaTime;
		if (timeUntilNextBurst <= 0f)
		{
			Burst();
			timeUntilNextBurst = period;
		}
	}
	
	private void Burst()
	{
		GameObject flame = (GameObject)Instantiate(flamePrefab);
		flame.transform.parent = transform;
		
		// With a reach of 3 the flame covers the three tiles after the valve, centred on the second.
		float tiles = Mathf.Abs(reach);
		Vector3 centre = transform.position + Vector3.right * Mathf.Sign(reach) * (tiles + 1f) * 0.5f;
		flame.GetComponent<PlayerDamagingCollider>().Init(centre, new Vector3(tiles, 1f, 1f), flameTime);
	}
}
