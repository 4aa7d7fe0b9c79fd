using UnityEngine;

// DestroyAfter objects age themselves after they are created. This timed autodestruct can be handy
// for those annoying "ghost" explosions.

public class DestroyAfter : MonoBehaviour 
{	
	public float time = 5.0f;
	// Use this for initialization
	void Start () 
	{
		// Time is in seconds from when Start runs, not from instantiation.
		Destroy(gameObject, time);
	}

}
