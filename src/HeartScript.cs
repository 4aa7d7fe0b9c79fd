/*
 * Shows GameData.playerHealth as four heart icons every frame, with heart N visible while health
 * is at least N. It plays a blood animation when health changes.
 */
using UnityEngine;

public class HeartScript : MonoBehaviour {
	
	public GameObject heart1;
	public GameObject heart2;
	public GameObject heart3;
	public GameObject heart4;
	
	private int lastHealth = MainPlayer.maxHealth;
	
	public Animation bloodAnim;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		int health = GameData.playerHealth;
		
		
		if(health >= 1){
			heart1.SetActive(true);
		} else {
			heart1.SetActive(false);
		}
		
		if(health >= 2){
			heart2.SetActive(true);
		} else {
			heart2.SetActive(false);
		}
		
		if(health >= 3){
			heart3.SetActive(true);
		} else {
			heart3.SetActive(false);
		}
		
		if(health >= 4){
			heart4.SetActive(true);
		} else {
			heart4.SetActive(false);
		}
		
		// Comparing with the last frame plays the animation once per change. It does not play when
		// health drops to 0 or is at or above MainPlayer.maxHealth.
		if (lastHealth != health && health > 0 && health < MainPlayer.maxHealth) {
			bloodAnim.Play ();
		}
		
		lastHealth = health;
		
	}
	
	void OnEnable(){
		
		// Syncing again on enable stops a change made while the object was disabled from playing
		// the animation on its first frame back.
		lastHealth = GameData.playerHealth;
		
	}
}
