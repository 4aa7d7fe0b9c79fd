/*
 * Supplies an explosion's knockback and damage, plays the grenade sound on Start, and removes the
 * light at half of duration and the object at duration.
 */
using UnityEngine;

public class PlayerHarmingExplosion : MonoBehaviour
{
	public float duration;
	
	public int directDamage;
	public int splashDamage;
	
	public Vector3 Force(Vector3 pos)
	{
		Vector3 force = pos - transform.position;
		force.y = 0f;
		
		// A horizontal push of 200 away from the centre plus 250 upward; straight above the
		// centre, only the upward part remains.
		return force.normalized * Mathf.Min (200f) + Vector3.up * 250f;
	}
	
	public int Damage (Vector3 position)
	{
		// A point within 1 unit takes direct damage: at distance 0.8 the squared distance is 0.64.
		if((transform.position - position).sqrMagnitude <= 1){
			return directDamage;
		} else {
			return splashDamage;
		}
	}
	
	void Start()
	{
		SoundsManager.PlaySound (SoundType.GRENADE, 1.0f);
		
		Destroy (gameObject, duration);
		
		Destroy (light, duration / 2.0f);
	}
}
