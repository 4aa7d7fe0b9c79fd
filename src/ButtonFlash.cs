using UnityEngine;

/// <summary>
/// The flash of a menu button: a UIFlasher that keeps its own period, so MenuSelectionItem can
/// restart it with no argument when the item loses the highlight and stop it when it gains it.
/// </summary>
public class ButtonFlash : UIFlasher
{
	public float period = 1.0f;
	
	public void StartFlashing()
	{
		StartFlashing(period);
	}
}
