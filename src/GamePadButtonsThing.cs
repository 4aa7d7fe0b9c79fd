using UnityEngine;

public class GamePadButtonsThing : MonoBehaviour {
	
	private float dismissTime;
	
	/// <summary>
	/// First viewing ignores input for 2 seconds so the hints cannot be dismissed at once.
	/// </summary>
	void OnEnable () {
		if(PlayerPrefs.HasKey("seenButtonControls")){
			dismissTime = Time.time;
			
		} else {
			
			dismissTime = Time.time + 2.0f;
			
		}
	}
	
	void Update () {
		if(InControl.InputManager.ActiveDevice.AnyButton.WasPressed 
			|| InControl.InputManager.ActiveDevice.LeftStick.WasPressed 
			|| InControl.InputManager.ActiveDevice.RightStick.WasPressed 
			|| InControl.InputManager.ActiveDevice.DPad.WasPressed){
			
			// Input closes the panel only after the grace time; the hints count as seen from then.
			if(Time.time > dismissTime){
				PlayerPrefs.SetInt("seenButtonControls", 1);
				gameObject.SetActive(false);
			}
			
		}
	}
}
