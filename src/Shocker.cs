using UnityEngine;

public class Shocker : MonoBehaviour {

	public Vector3 Force() {
		// A fixed upward push of 250, the same on every call.
		return Vector3.up * 250;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.gameState == GameState.PAUSED) return;
		
		
	}
}
