using UnityEngine;

// DestroyIn objects expire into the shadow realm in a given amount of time. 

public class DestroyIn : MonoBehaviour 
{
	public float time;
	
	// Use this for initialization
	void Start () 
	{
		// Same as DestroyAfter, but time defaults to zero, which destroys at the end of the frame
		// unless set.
		Destroy(gameObject, time);
	}
}
