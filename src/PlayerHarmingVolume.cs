/*
 * A trigger that damages a MainPlayer entering it by a fixed amount and plays an optional clip.
 */
using UnityEngine;

public class PlayerHarmingVolume : MonoBehaviour
{
	public int damage;
	
	public AudioClip damageAudio;
	
	void OnTriggerEnter (Collider other)
	{
		MainPlayer player = other.GetComponent<MainPlayer>();
		
		if(player != null){
			player.Damage (damage, false);
			
			if(damageAudio != null){
				audio.PlayOneShot(damageAudio);	
			}
		}

	}
}
