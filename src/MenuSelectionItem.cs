/*
 * Marks a UI element as a menu entry that hides itself on listed platforms. Highlight and
 * UnHighlight toggle a dedicated highlight object or, when none is set, tint the first child
 * Image, and they pause or resume any child ButtonFlash.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuSelectionItem : MonoBehaviour
{
	public GameObject highlightObject;
	
	public MenuSelectionItem counterpart;
	
	public List<Platform> unsupportedPlatforms;
	
	public List<MenuSelectionItem> leftHints;
	public List<MenuSelectionItem> rightHints;
	public List<MenuSelectionItem> topHints;
	public List<MenuSelectionItem> bottomHints;
	
	public bool highlightable = true;
	
	/// <summary>
	/// Runs on every enable, so the list must be assigned even when it is empty.
	/// </summary>
	void OnEnable() {
		if(unsupportedPlatforms.Contains(GameData.platform)){
			gameObject.SetActive(false);	
		}
	}
	
	public virtual void Highlight() {
		// When highlightable is false, both methods leave the colour and the flashing untouched.
		if(highlightable == false){
			return;	
		}
		
		if(highlightObject != null){
			highlightObject.SetActive(true);
		} else {			
			Image image = GetComponentInChildren<Image>();
			if(image != null){
				image.color = Color.yellow;	
			}
		}
		
		ButtonFlash flashButton = GetComponentInChildren<ButtonFlash>();
		if(flashButton != null){
			flashButton.StopFlashing();
		}
	}
	
	public virtual void UnHighlight() {
		if(highlightable == false){
			return;	
		}
		
		if(highlightObject != null){
			highlightObject.SetActive(false);
		} else {
			Image image = GetComponentInChildren<Image>();
			if(image != null){
				image.color = Color.white;	
			}
		}
		
		ButtonFlash flashButton = GetComponentInChildren<ButtonFlash>();
		if(flashButton != null){
			flashButton.StartFlashing();
		}
	}
	
	/// <summary>
	/// Returns false by default, so the item takes no directional input unless a subclass overrides
	/// this.
	/// </summary>
	public virtual bool ConsumeInput(Vector2 vec) {		
		return false;
	}
}
