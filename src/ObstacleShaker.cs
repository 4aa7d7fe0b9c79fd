using UnityEngine;

public class ObstacleShaker : MonoBehaviour
{   
    public Animation shakeAnimation;
	
	/// <summary>
	/// Only colliders carrying a Shocker make the obstacle shake.
	/// </summary>
	void OnTriggerEnter(Collider other)
    {
		
        Shocker xDire = other.gameObject.GetComponent<Shocker>();
		
		if(xDire != null && shakeAnimation != null) {			
			shakeAnimation.Play();
		}
		
		return;
    }
}
