using UnityEngine;
using UnityEngine.UI;

// CountDown objects invoke display for the pause counting down at the start of the game.

public class CountDown : MonoBehaviour 
{
	public GameController gc;

	public GameObject unPauseButton;
	public Text textObj;
	public float period = 1.0f;
	
	private int count;
	private float startTime = -1.0f;
	
	private void Start()
	{
		textObj.text = "3";
	}
	
	public void Go()
	{
		count = 3;
		textObj.text = "3";
		unPauseButton.SetActive(false);
		startTime = Time.time;
		SoundsManager.PlaySound(SoundType.BOOP, 0.4f);		
	}

	// Update is called once per frame
	void Update() 
	{
		// Negative startTime means the countdown is idle.
		if(startTime < 0.0f)
		{
			return;
		}

		if(Time.time - startTime >= period)
		{
			count--;
			
			if(count == 0)
			{
				// Reset the label for the next Go before the object hides itself.
				textObj.text = "3";				
				startTime = -1.0f;							
				// Unpause before deactivating; after SetActive(false) this Update stops running.
				gc.Pause(false);				
				
				// disable self
				gameObject.SetActive(false);				
			}	
			else
			{
				textObj.text = "" + count;
				startTime = Time.time;
				SoundsManager.PlaySound(SoundType.BOOP, 0.4f);
			}
		}	
	}
}
