using UnityEngine;
using System.Collections;

// Car objects move back and forth along the x-axis.

// Cars feature a customizable honking cycle, explode when they collide with an explosion, 
// and can be set on fire.

public class Car : Obstacle
{
	private const float minHonkPeriod = 5.0f;
	private const float maxHonkPeriod = 20.0f;

	public AudioClip[] honkSounds;
	private float nextHonkTime;

	public Object explosionObject;
	public Object tireGib;

	// Positive speeds face right, negative speeds face left.
	protected float speed;

	private void OnTriggerEnter(Collider other)
	{		
		Explosion e = other.gameObject.GetComponent<Explosion>();
		if(e != null)
		{
			Explode();
		}
	}
	
	public float Speed()
	{
		return speed;
	}
	
	public void Explode()
	{		
		// The short delay lets several cars caught by one explosion each trigger before this one
		// is destroyed.
		StartCoroutine("DelayAndExplode", 0.1f);
	}		
	
	private IEnumerator DelayAndExplode(float time)
	{
		yield return new WaitForSeconds(time);				
		explode();
	}
	
	private void explode()
	{	
		if(explosionObject != null)
		{
			GameObject.Instantiate(explosionObject, transform.position, transform.rotation);			
		}
		
		if(tireGib != null)
		{
			// Four tire gibs, each pushed in the car's travel direction.
			for(int i = 0; i < 4; ++i)
			{			
				GameObject gib = GameObject.Instantiate(tireGib, transform.position, transform.rotation) as GameObject;
				Gibs g = gib.GetComponent<Gibs>();
				g.AddForce(Vector3.right * speed * 50.0f);														
			}
		}
		
		Destroy(gameObject);				
	}
	
	public void Burn()
	{
		// Ignite yourself!
		Burner b = gameObject.GetComponent<Burner>();
		if(b != null)
		{
			b.Ignite();
		}
	}
	
	public bool IsBurning()
	{
		Burner b = gameObject.GetComponent<Burner>();
		if(b != null)
		{
			return b.IsBurning();
		}
		return false;
	}	
	
	public Vector3 Force()
	{
		return Vector3.right * speed * 50.0f;
	}
	
	// Use this for initialization
	protected virtual void Start() 
	{
		nextHonkTime = Time.time + Random.Range(minHonkPeriod, maxHonkPeriod);
	}
	
	// Update is called once per frame
	protected virtual void Update() 
	{		       	       	        	
		if(GameData.gameState == GameState.PAUSED)
		{
			return;
		}		
		
		// honkSounds must not be null; an empty array just disables honking.
		if(this.audio != null && honkSounds.Length > 0 && Time.time > nextHonkTime)
		{
			this.audio.PlayOneShot(honkSounds[Random.Range(0, honkSounds.Length)]);
			nextHonkTime = Time.time + Random.Range(minHonkPeriod, maxHonkPeriod);
		}				
		
		transform.position += Vector3.right * speed * Time.deltaTime;
		
		// Cars outside x in [-5, 15] have left the board and are removed.
		if(transform.position.x > 15 || transform.position.x < -5)
		{
			Destroy(gameObject);
		}			
	}
}
