/*
 * Creates a ground shock through the prefab factory. After ttl seconds it turns off its damage
 * object and stops its child particle systems.
 */
using UnityEngine;
using System.Collections;

public class GroundShockEffect : MonoBehaviour {

	public GameObject damage;	
	private float ttl;

	// Use this for initialization
	void Start () {
		StartCoroutine(WaitAndStop(ttl));		
	}

	IEnumerator WaitAndStop(float waitTime){
		yield return new WaitForSeconds(waitTime);
		damage.SetActive(false);
		foreach(ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()){
			ps.Stop();
		}
	
	}
	
	public static GroundShockEffect Create(Vector3 position, float time){

		GameObject ob = PrefabFactory.Instance.CreateGroundShockEffect();
		GroundShockEffect gse = ob.GetComponent<GroundShockEffect>();
		gse.transform.position = position;	
		// Create sets this just after the object is made, so the value is in place before Start
		// reads it.
		gse.ttl = time;
		
		// The object lasts four times ttl. For example, a time of 0.5 turns the damage off at 0.5
		// seconds and destroys the object at 2 seconds.
		Destroy (ob, time * 4);
		
		return gse;
		
	}
	
}
