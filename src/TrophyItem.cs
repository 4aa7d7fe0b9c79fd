using UnityEngine;

/// <summary>
/// Holds trophy data only; Start and Update do nothing.
/// </summary>
public class TrophyItem : MonoBehaviour 
{
	public bool isCharacter;
	public CharacterType characterType;
	public UpgradeItemType itemType;
	
	public string trophyName;
	public string thingName;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
