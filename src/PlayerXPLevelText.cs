/*
 * Rebuilds the Text every frame as "LEVEL", a space or newline, and the current XP level.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerXPLevelText : MonoBehaviour
{
	public bool doNewLine;
	
	private Text text;
	
	void Start ()
	{
		text = GetComponent <Text>();
	}
	
	void Update ()
	{
		text.text = "LEVEL";
		if(doNewLine)
			text.text += System.Environment.NewLine;
		else
			text.text += " ";
		
		text.text += GameData.GetPlayerXPLevel();
	}
}
