using UnityEngine;
using UnityEngine.UI;

public class UnlockedCharactersCounter : MonoBehaviour 
{
	private Text    text;

	// Use this for initialization
	void Start () 
	{
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Shows "unlocked/11", rebuilt every frame. The total of 11 is fixed here.
		text.text = string.Empty + GameData.GetNumCharactersUnlocked() + "/" + 11;
	}
}
