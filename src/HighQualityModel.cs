using UnityEngine;

public class HighQualityModel : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Checked once at Start; changing the mode later leaves existing models in place.
		if(GameData.lowQualityMode == 1){
			Destroy(gameObject);
		}
	}
	
}
