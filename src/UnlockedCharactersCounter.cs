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
		// Shows "unlocked/11", rebuilt every frame. The total is the number of characters.
		text.text = string.Empty + GameData.GetNumCharactersUnlocked() + "/" + (int)CharacterType.COUNT;
	}
}
