using UnityEngine;
using System.Collections;

public class Grenade : Gibs {

	public GameObject explosionEffect;

	// The countdown starts with the ttl destroy that Gibs.Awake sets, so the blast comes first.
	protected override void Awake () {
		base.Awake();
		StartCoroutine(WaitThenExplode(ttl));

	}

	IEnumerator WaitThenExplode(float waitTime){
		// Fires 0.01 seconds before ttl runs out.
		yield return new WaitForSeconds(waitTime - 0.01f);

		if(explosionEffect != null){
			// Spawned with a random rotation so repeated explosions vary.
			Instantiate(explosionEffect, transform.position, Random.rotation);		
		}
	}

	public static Grenade Create(Vector3 position, Quaternion rotation){

		GameObject grenade = PrefabFactory.Instance.CreateGrenade();
		Grenade newGrenade = grenade.GetComponent<Grenade>();
		newGrenade.transform.position = position;	
		newGrenade.transform.rotation = rotation;	
		
		return newGrenade;
		
	}
}
