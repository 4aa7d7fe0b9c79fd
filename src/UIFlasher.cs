/*
 * Swaps an Image between two colours once per flashPeriod while flashing; StopFlashing restores
 * the normal colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFlasher : MonoBehaviour 
{
	public Image     img;
	public Color     normalColor;
	public Color     flashingColor;

	private float    flashParam;
	private bool     isFlashing;
	private float    flashPeriod = 1.0f;

	public void StartFlashing(float period)
	{
		flashPeriod = period;
		flashParam = 0.0f;
		isFlashing = true;
	}

    public void StopFlashing()
    {
        flashPeriod = 0.0f;
		isFlashing = false;
        img.color = normalColor;
    }

	void Update () 
	{
		if (!isFlashing)
			return;

		flashParam += Time.deltaTime;

		// Each full period swaps the colour once, so one on-off cycle takes two periods; for
		// example, period 0.5 gives a 1 s cycle.
		if (flashParam > flashPeriod)
		{
			// Any colour other than normalColor switches back to normalColor.
			if (img.color == normalColor)
				img.color = flashingColor;
			else
				img.color = normalColor;

			flashParam = 0.0f;
		}
	}
}
