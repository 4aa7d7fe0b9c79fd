/*
 * On the first gamepad input of any kind, shows the button-hints object and removes itself. If the
 * hints are already marked as seen, it removes itself without showing them.
 */
using UnityEngine;

public class GamePadButtonsScreen : MonoBehaviour {
	
	public GameObject gamePadButtonsObj;
	
	void Update(){
		
		if(PlayerPrefs.HasKey("seenButtonControls")){
			Destroy(gameObject);
			return;
		}
		
		
		if(InControl.InputManager.ActiveDevice.AnyButton.WasPressed 
			|| InControl.InputManager.ActiveDevice.LeftStick.WasPressed 
			|| InControl.InputManager.ActiveDevice.RightStick.WasPressed 
		   	|| InControl.InputManager.ActiveDevice.DPad.WasPressed){
			
			gamePadButtonsObj.SetActive(true);
			
			Destroy(gameObject);
			
		}
		
	}
	
}
