/*
 * Rolls a barrel along the x axis at the speed given to SetSpeed, spinning it to match the
 * distance covered, and destroys it once it leaves x -3 to 12. SetSpeed also lifts it by its
 * radius and ignites its Burner.
 */
using UnityEngine;

public class RollingBarrel : MonoBehaviour {

	public float radius;
	
	private float circumference;
	private float speed;
	// Use this for initialization
	void Awake () {
		circumference = 2 * Mathf.PI * radius;
	}
	
	public void SetSpeed(float speed) {
		this.speed = speed;
		transform.position += Vector3.up * radius;
		
		Burner burner = gameObject.GetComponent<Burner>();
		burner.Ignite();
	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.gameState == GameState.PAUSED) return;
		
		float dist = speed * Time.deltaTime;
		transform.position += Vector3.right * dist;
		transform.Rotate(0, 0, RollDistToAngle(dist));
		
		if(transform.position.x < -3 ||transform.position.x > 12) {
			Destroy(gameObject);
		}
	}
	
	float RollDistToAngle(float rollDist) {
		// A barrel of radius 0.5 that rolls 0.1 units turns about 11.5 degrees, since 0.1 / 3.1416
		// * 360 is about 11.46.
		return rollDist / circumference * 360f;
	}
}
