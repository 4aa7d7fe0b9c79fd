using UnityEngine;

/// <summary>
/// One end of a camp laser wall. A master laser joined to its slave by SetSlave stretches its beam
/// over the open lanes between them and switches it on and off on a cycle; while on, the beam (a
/// harming trigger volume) hurts what stands in it, and both ends glow. A slave only glows when its
/// master tells it to.
/// </summary>
public class CampWallLaser : MonoBehaviour
{
	// Harming volume one lane wide, off until a slave is set.
	public GameObject beam;
	public Light glow;
	
	public float onTime = 1f;
	public float offTime = 2f;
	
	private CampWallLaser slave;
	private bool on;
	private float remaining;
	
	public void SetSlave(CampWallLaser slave)
	{
		this.slave = slave;
		
		// The beam spans the lanes between the two ends: two lanes for lasers three apart.
		Vector3 a = transform.position;
		Vector3 b = slave.transform.position;
		beam.transform.position = new Vector3((a.x + b.x) * 0.5f, beam.transform.position.y, beam.transform.position.z);
		beam.transform.localScale = new Vector3(Mathf.Abs(b.x - a.x) - 1f, 1f, 1f);
		
		SetOn(false);
		remaining = offTime;
	}
	
	void Update()
	{
		if (slave == null || GameData.gameState == GameState.PAUSED)
		{
			return;
		}
		
		remaining -= Time.deltaTime;
		if (remaining <= 0f)
		{
			SetOn(!on);
			remaining = on ? onTime : offTime;
		}
	}
	
	private void SetOn(bool on)
	{
		this.on = on;
		beam.SetActive(on);
		glow.enabled = on;
		slave.glow.enabled = on;
	}
}
