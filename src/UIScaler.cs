/*
 * At start, multiplies the RectTransform's width and height by largeScreenScaleFactor when the
 * screen is wider than largeScreenWidthInInches.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour 
{
	public float largeScreenWidthInInches = 7.0f;
	public float largeScreenScaleFactor = 1.0f;

	// Use this for initialization
	void Start () 
	{
		// Screen width in inches: for example, 1536 px at 200 dpi is 7.68 in, which is above the 7
		// in default.
		float inchWidth = (float)Screen.width / Screen.dpi;

		RectTransform t = GetComponent<RectTransform> ();
		if (inchWidth > largeScreenWidthInInches && t != null)
		{
			t.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, t.rect.width * largeScreenScaleFactor );
			t.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, t.rect.height * largeScreenScaleFactor );
		}
	}
}
