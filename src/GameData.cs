/*
 * Holds the player's progress and settings in static fields on one object that lives across scene
 * loads: coins, scores, weapon trophy counts, character ownership, per-character kills, total XP
 * and various flags. Awake builds the level-up table and the character unlock levels. The first
 * Start marks HAWK as owned, restores every saved value from PlayerPrefs and counts the session.
 * Other code reads and changes the state through the static methods. Save writes all fields and
 * flushes them, and it runs on quit, on pause, on a new top score and on a character unlock. The
 * XP and unlock queries read arrays that Awake creates, so they fail if called before any GameData
 * has woken.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameData : MonoBehaviour {
	
	/// <summary>
	/// Each weapon threshold is used three ways: GetPickupLevel tests for an exact match,
	/// IsDoneCollectingWeaponTrophy tests for at least that many, and GetWeaponTrophiesNeeded
	/// returns it.
	/// </summary>
	private const int pistolTrophiesNeeded = 5;
	private const int m16TrophiesNeeded = 8;
	private const int shotgunTrophiesNeeded = 10;
	private const int laserTrophiesNeeded = 14;
	private const int rocketTrophiesNeeded = 20;
	private const int lightningTrophiesNeeded = 16;
	
	private const int grannyTrophiesNeeded = 4;
	private const int hazmatTrophiesNeeded = 6;
	private const int firemanTrophiesNeeded = 6;
	private const int indyTrophiesNeeded = 8;
	private const int mountieTrophiesNeeded = 8;
	private const int wizTrophiesNeeded = 10;
	private const int pizzaTrophiesNeeded = 10;
	
	/// <summary>
	/// IncrementKills checks these goals with equality, so each achievement unlock is requested
	/// once, on the kill that brings the count to exactly 100.
	/// </summary>
	private const int badgerKillsAchievementGoal = 100;
	private const int hulkKillsAchievementGoal = 100;
	private const int patriotKillsAchievementGoal = 100;
	
	/// <summary>
	/// These are in megabytes, the unit of SystemInfo's memory sizes, and SetDefaultQualityMode
	/// chooses low quality if either reading falls below its threshold.
	/// </summary>
	private const int minimumGraphicsMemory = 213;
	private const int minimumSystemMemory = 2048;


	/// <summary>
	/// A new GUID string is created on the first load that finds no stored value, and it is kept
	/// from the next Save on.
	/// </summary>
	public static string userID;

	public static GameState gameState;
	
	public static string promoLink;


	/// <summary>
	/// Each entry is the XP that one level costs. The running sums mark the level boundaries, for
	/// example 100 XP to reach level 1 and 300 XP to reach level 2.
	/// </summary>
	private static int[] levelUpValues;
	/// <summary>
	/// Indexed by CharacterType, this holds the XP level at which each character counts as unlocked
	/// without being owned.
	/// </summary>
	private static int[] characterUnlockLevels;

	private static int numCoins = 0;
	/// <summary>
	/// Pickup counts indexed by UpgradeItemType, saved under keys built from "pu", the enum
	/// member's name and "Level".
	/// </summary>
	private static int[] itemLevel = new int[(int)UpgradeItemType.COUNT];
	/// <summary>
	/// Per-character counts indexed by CharacterType. Any value above zero makes that character
	/// unlocked whatever the XP level.
	/// </summary>
	private static int[] characters = new int[(int)CharacterType.COUNT];
	/// <summary>
	/// The selected character is stored as an int, and IncrementKills casts it back to
	/// CharacterType.
	/// </summary>
	public static int curCharacter = (int)CharacterType.HAWK;
	public static int firstCrateDone = 0;
	private static int tutorialDone = 0;
	private static int topScore = 0;
	private static int currentScore = 0;
	public static int hasDoneTutorial = 0;
	public static int numSessions = 0;

	public static int tappedRateUs = 0;
	public static int tappedLikeUs = 0;
	public static int tappedTweetUs = 0;

	public static int numLootBoxesOpened = 0;
	
	public static int soundOff = 0;
	
	public static int lowQualityMode = 0;

	public static int playerHealth;
	
	private static int hawkKills = 0;
	private static int badgerKills = 0;
	private static int metalManKills = 0;
	private static int patriotKills = 0;
	private static int cycloneKills = 0;
	private static int blurKills = 0;
	private static int shadowKills = 0;
	private static int thorKills = 0;
	private static int hulkKills = 0;
	private static int starkKills = 0;
	private static int superKills = 0;
	
	/// <summary>
	/// Holds the total XP added through AddXP, not a level number. GetPlayerXPLevel derives the
	/// level from this total.
	/// </summary>
	private static int xpLevel = 0;
	
	/// <summary>
	/// Being static, this flag lets only the first Start load data and count a session. It also
	/// stops OnApplicationPause from saving the default values over stored data before they have
	/// been loaded.
	/// </summary>
	private static bool beenStarted = false;
	
	public static Platform platform;
	
	public static int newCharacterAvailable = 0;

	public static int promoPressed = 0;


	void Awake(){
		
		// Asks Unity to aim for 60 frames per second.
		Application.targetFrameRate = 60;
		
		// Keeps this object, and its Save on quit and pause, alive when scenes change.
		DontDestroyOnLoad(gameObject);
		
		platform = Platform.GOOGLE;
		
		// The table has 38 entries, so GetPlayerXPLevel returns values from 0 to 38, and 38 means
		// every entry's cost has been paid.
		levelUpValues = new int[]{100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 
			1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000,
			2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000, 3100, 
			3200, 3300, 3400, 3500, 3600, 3700};
		
		characterUnlockLevels = new int[(int)CharacterType.COUNT];
		characterUnlockLevels[(int)CharacterType.HAWK] = 0;
		characterUnlockLevels[(int)CharacterType.BADGER] = 1;
		characterUnlockLevels[(int)CharacterType.PATRIOT] = 4;
		characterUnlockLevels[(int)CharacterType.METALMAN] = 8;
		characterUnlockLevels[(int)CharacterType.SHADOW] = 13;
		characterUnlockLevels[(int)CharacterType.CYCLONE] = 18;
		characterUnlockLevels[(int)CharacterType.BLUR] = 23;
		characterUnlockLevels[(int)CharacterType.STARK] = 28;
		characterUnlockLevels[(int)CharacterType.THOR] = 33;
		characterUnlockLevels[(int)CharacterType.HULK] = 38;
		// The highest level GetPlayerXPLevel can return is 38, so SUPER never unlocks through XP
		// and only becomes available through UnlockCharacter.
		characterUnlockLevels[(int)CharacterType.SUPER] = 999999999;
		
	}
	
	void Start(){
		
		if(!beenStarted){
			beenStarted = true;
			// HAWK is marked owned before loading, so it stays owned on a first run, and a stored
			// "character" value for it replaces this 1 if one exists.
			characters[(int)CharacterType.HAWK] = 1;
			LoadGameData();
			// This runs after the load, so the stored session count grows by one each launch. It
			// is written to storage on the next Save.
			numSessions++;
			
		}
		
	}
	
	


	public static int GetScore(){
		return currentScore;
	}

	public static void SetScore(int score){
		currentScore = score;
	}

	public static int GetTopScore(){
		return topScore;
	}
	
	/**Returns true if the score submitted is a new high score*/
	public static bool SubmitScore(int score){
		
		
		
		// The test is strictly greater, so matching the top score is not a new high. A new high is
		// saved at once and posted to GameServiceManager.
		if(score > topScore){
			
			topScore = score;
			Save();
			
			GameServiceManager.Instance.PostTopScore(topScore, false);
			
			return true;
			
		}
		return false;
	}
	
	public static bool IsTutorialDone(){
		return (tutorialDone == 1);
	}
	
	public static void SetTutorialDone(){
		tutorialDone = 1;
	}
	
	/// <summary>
	/// A character is unlocked if it has an owned count, or if the XP level has reached its unlock
	/// level. For example, BADGER (level 1) unlocks at 100 total XP.
	/// </summary>
	public static bool IsCharacterUnlocked(CharacterType type){
		
		if(characters[(int)type] > 0){
			return true;
		}else{
			return (GetPlayerXPLevel() >= characterUnlockLevels[(int)type]);
		}
		
	}
	
	/// <summary>
	/// This only sets the flag when the current XP level equals a character's unlock level exactly
	/// and that character has a count of zero. For example, at level 4 with PATRIOT unowned, the
	/// flag becomes 1. Nothing here clears it.
	/// </summary>
	public static void CheckIfNewCharacterUnlocked(){

		for(int i=0; i<characterUnlockLevels.Length; i++){
			if(GetPlayerXPLevel() == characterUnlockLevels[i] && characters[i] == 0){
				newCharacterAvailable = 1;
				break;
			}
		}

	}
	
	public static int GetCharacterUnlockLevel(CharacterType type){
		return characterUnlockLevels[(int)type];
	}
	
	/// <summary>
	/// Counts through IsCharacterUnlocked, so characters reached by XP are included as well as
	/// owned ones.
	/// </summary>
	public static int GetNumCharactersUnlocked(){
		
		int numUnlocked = 0;
		for(CharacterType i=0; i<CharacterType.COUNT; ++i){
			if(IsCharacterUnlocked(i)){
				numUnlocked++;
			}
		}
		return numUnlocked;
		
	}
	
	/// <summary>
	/// The count is raised rather than set to 1, and the change is saved at once.
	/// </summary>
	public static void UnlockCharacter(CharacterType type){
		characters[(int)type]++;
		Save();
	}
	
	public static int GetCharacterTrophiesCollected(CharacterType type){
		return characters[(int)type];
	}
	
	public static int GetCharacterTrophiesNeeded(CharacterType type){
		return -1;
	}
	
	/**Returns 1 if a new trophy is done (just unlocked)*/
	public static int GetPickupLevel(UpgradeItemType type){
		
		// For the six weapons this returns 1 only when the count exactly equals the threshold. For
		// example, a pistol count of 5 gives 1 and a count of 6 gives 0. Other types return their
		// raw count.
		switch(type){
			
			case UpgradeItemType.PISTOL:	
				if(itemLevel[(int)type] == pistolTrophiesNeeded){ return 1; }
				return 0;
				
			case UpgradeItemType.M16:
				if(itemLevel[(int)type] == m16TrophiesNeeded){ return 1; }
				return 0;
				
			case UpgradeItemType.SHOTGUN:
				if(itemLevel[(int)type] == shotgunTrophiesNeeded){ return 1; }
				return 0;
				
			case UpgradeItemType.LASER:
				if(itemLevel[(int)type] == laserTrophiesNeeded){ return 1; }
				return 0;
				
			case UpgradeItemType.ROCKET:
				if(itemLevel[(int)type] == rocketTrophiesNeeded){ return 1; }
				return 0;
				
			case UpgradeItemType.LIGHTNING:
				if(itemLevel[(int)type] == lightningTrophiesNeeded){ return 1; }
				return 0;
				
			default:
				return itemLevel[(int)type];
			
		}
		
	}
	
	public static int GetWeaponTrophiesCollected(UpgradeItemType type){
		return itemLevel[(int)type];
	}
	
	/// <summary>
	/// A type that is not one of the six weapons is logged and gets -1.
	/// </summary>
	public static int GetWeaponTrophiesNeeded(UpgradeItemType type){
		if(type == UpgradeItemType.PISTOL){
			return pistolTrophiesNeeded;
		}
		if(type == UpgradeItemType.M16){
			return m16TrophiesNeeded;
		}
		if(type == UpgradeItemType.SHOTGUN){
			return shotgunTrophiesNeeded;
		}
		if(type == UpgradeItemType.LASER){
			return laserTrophiesNeeded;
		}
		if(type == UpgradeItemType.ROCKET){
			return rocketTrophiesNeeded;
		}
		if(type == UpgradeItemType.LIGHTNING){
			return lightningTrophiesNeeded;
		}
		Debug.Log("WIZZZZ: Wrong type for this funciton");
		return -1;
	}
	
	/// <summary>
	/// Unlike GetPickupLevel, this uses at least, so it stays true once the threshold is passed.
	/// </summary>
	public static bool IsDoneCollectingWeaponTrophy(UpgradeItemType type){
		switch(type){
			
			case UpgradeItemType.PISTOL:	
				return (itemLevel[(int)type] >= pistolTrophiesNeeded);	
				
			case UpgradeItemType.M16:
				return (itemLevel[(int)type] >= m16TrophiesNeeded);
				
			case UpgradeItemType.SHOTGUN:
				return (itemLevel[(int)type] >= shotgunTrophiesNeeded);
				
			case UpgradeItemType.LASER:
				return (itemLevel[(int)type] >= laserTrophiesNeeded);
				
			case UpgradeItemType.ROCKET:
				return (itemLevel[(int)type] >= rocketTrophiesNeeded);
				
			case UpgradeItemType.LIGHTNING:
				return (itemLevel[(int)type] >= lightningTrophiesNeeded);
				
			default:
				Debug.Log("WIZZZZ: Wrong type for this funciton");
				return false;
			
		}
	}
	
	/// <summary>
	/// There is no cap and no save here, so the new count is only stored on the next Save.
	/// </summary>
	public static void IncreasePickupLevel(UpgradeItemType type){
		itemLevel[(int)type] += 1;
	}

	public static int GetNumCoins(){
		return numCoins;
	}

	/// <summary>
	/// This is not saved here, and a negative num takes coins away.
	/// </summary>
	public static void AddCoins(int num){
		numCoins += num;
	}
	
	public static void AddXP(int num){
		xpLevel += num;
	}
	
	/// <summary>
	/// Walks the running sums and returns the first index whose sum exceeds the total XP. For
	/// example, at 250 XP: index 0 gives 100, which is not above 250, and index 1 gives 300, so the
	/// level is 1. Beyond the last sum it returns 38.
	/// </summary>
	public static int GetPlayerXPLevel(){

		int totalNeeded = 0;
		
		for(int i=0; i<levelUpValues.Length; i++){
			totalNeeded += levelUpValues[i];
			
			if(totalNeeded > xpLevel){
				return i;
			}
			
		}

		return levelUpValues.Length;

	}
	
	/// <summary>
	/// Returns the cost of the level currently being worked on. For example, 250 XP gives 200, the
	/// step from 100 to 300. Past the final level it logs and returns 0.
	/// </summary>
	public static int GetXPNeeded(){

		int totalNeeded = 0;
		
		for(int i=0; i<levelUpValues.Length; i++){
			totalNeeded += levelUpValues[i];
			
			if(totalNeeded > xpLevel){
				return levelUpValues[i];
			}
			
		}
		
		Debug.Log ("WIZARD: GetXPNeeded Error");

		return 0;
		
	}
	
	/// <summary>
	/// Returns how far the total XP is from the next boundary. For example, 250 XP gives 300 minus
	/// 250, which is 50, and exactly 300 XP moves to the next sum, 600, giving 300.
	/// </summary>
	public static int GetXPRemaining(){

		int totalNeeded = 0;
		
		for(int i=0; i<levelUpValues.Length; i++){
			totalNeeded += levelUpValues[i];
			
			if(totalNeeded > xpLevel){
				return (totalNeeded - xpLevel);
			}
			
		}
		
		Debug.Log ("WIZARD: GetXPRemaining Error");
		
		return 0;

	}

	/// <summary>
	/// Each value is read only if its key exists, so a missing key leaves the field at its initial
	/// value. The keys come from enum member names, so renaming a CharacterType or UpgradeItemType
	/// member leaves its stored value unread.
	/// </summary>
	private static void LoadGameData(){

		// Covers the upgrade types from MAGNET up to COUNT, the same range that SaveGameData
		// writes.
		for(UpgradeItemType type = UpgradeItemType.MAGNET; type != UpgradeItemType.COUNT; ++type){
			if(PlayerPrefs.HasKey("pu" + type + "Level")){
				itemLevel[(int)type] = PlayerPrefs.GetInt("pu" + type + "Level");
			}
		}

		for(CharacterType type = CharacterType.HAWK; type != CharacterType.COUNT; ++type){
			if(PlayerPrefs.HasKey("character" + type)){
				characters[(int)type] = PlayerPrefs.GetInt("character" + type);
			}
		}

		if(PlayerPrefs.HasKey("curCharacter")){
			curCharacter = PlayerPrefs.GetInt("curCharacter");
		}

		if(PlayerPrefs.HasKey("numCoins")){
			numCoins = PlayerPrefs.GetInt("numCoins");
		}
		
		if(PlayerPrefs.HasKey("firstCrateDone")){
			firstCrateDone = PlayerPrefs.GetInt("firstCrateDone");
		}

		if(PlayerPrefs.HasKey("tutorialDone")){
			tutorialDone = PlayerPrefs.GetInt("tutorialDone");
		}
		
		if(PlayerPrefs.HasKey("topScore")){
			topScore = PlayerPrefs.GetInt("topScore");
		}
		
		if(PlayerPrefs.HasKey("hasDoneTutorial")){
			hasDoneTutorial = PlayerPrefs.GetInt("hasDoneTutorial");
		}
		
		if(PlayerPrefs.HasKey("numSessions")){
			numSessions = PlayerPrefs.GetInt("numSessions");
		}
		
		if(PlayerPrefs.HasKey("tappedRateUs")){
			tappedRateUs = PlayerPrefs.GetInt("tappedRateUs");
		}
		
		if(PlayerPrefs.HasKey("tappedLikeUs")){
			tappedLikeUs = PlayerPrefs.GetInt("tappedLikeUs");
		}
		
		if(PlayerPrefs.HasKey("tappedTweetUs")){
			tappedTweetUs = PlayerPrefs.GetInt("tappedTweetUs");
		}
		
		if(PlayerPrefs.HasKey("numLootBoxesOpened")){
			numLootBoxesOpened = PlayerPrefs.GetInt("numLootBoxesOpened");
		}

		if(PlayerPrefs.HasKey("soundOff")){
			soundOff = PlayerPrefs.GetInt("soundOff");
		}
		
		// This is the one setting that gets a computed default when no value is stored, chosen
		// from the device's memory.
		if(PlayerPrefs.HasKey("lowQualityMode")){

			lowQualityMode = PlayerPrefs.GetInt("lowQualityMode");

		} else {
			
			SetDefaultQualityMode();
			
		}
		
		
		if(PlayerPrefs.HasKey("hawkKills")){
			hawkKills = PlayerPrefs.GetInt("hawkKills");
		}

		if(PlayerPrefs.HasKey("badgerKills")){
			badgerKills = PlayerPrefs.GetInt("badgerKills");
		}
		
		if(PlayerPrefs.HasKey("metalManKills")){
			metalManKills = PlayerPrefs.GetInt("metalManKills");
		}

		if(PlayerPrefs.HasKey("cycloneKills")){
			cycloneKills = PlayerPrefs.GetInt("cycloneKills");
		}
		
		if(PlayerPrefs.HasKey("blurKills")){
			blurKills = PlayerPrefs.GetInt("blurKills");
		}
		
		if(PlayerPrefs.HasKey("shadowKills")){
			shadowKills = PlayerPrefs.GetInt("shadowKills");
		}
		
		if(PlayerPrefs.HasKey("thorKills")){
			thorKills = PlayerPrefs.GetInt("thorKills");
		}
		
		if(PlayerPrefs.HasKey("hulkKills")){
			hulkKills = PlayerPrefs.GetInt("hulkKills");
		}
		
		if(PlayerPrefs.HasKey("patriotKills")){
			patriotKills = PlayerPrefs.GetInt("patriotKills");
		}
		
		if(PlayerPrefs.HasKey("starkKills")){
			starkKills = PlayerPrefs.GetInt("starkKills");
		}
		
		if(PlayerPrefs.HasKey("superKills")){
			superKills = PlayerPrefs.GetInt("superKills");
		}
		
		// A newly made ID is only stored when Save runs later.
		if(!PlayerPrefs.HasKey("userID")){
			
			userID = System.Guid.NewGuid().ToString();
			
		} else {
			
			userID = PlayerPrefs.GetString("userID");
			
		}
		
		if(PlayerPrefs.HasKey("xpLevel")){
			xpLevel = PlayerPrefs.GetInt("xpLevel");
		}
		
		if(PlayerPrefs.HasKey("newCharacterAvailable")){
			newCharacterAvailable = PlayerPrefs.GetInt("newCharacterAvailable");
		}
		
		if(PlayerPrefs.HasKey("promoPressed")){
			promoPressed = PlayerPrefs.GetInt("promoPressed");
		}
		
		if(PlayerPrefs.HasKey("promoLink")){
			promoLink = PlayerPrefs.GetString("promoLink");
		}

	}
	
	/// <summary>
	/// Writes every field unconditionally under the same key names that LoadGameData reads, so the
	/// two methods must change together. Flushing to disk happens in Save, not here.
	/// </summary>
	private static void SaveGameData(){
		
		for(UpgradeItemType type = UpgradeItemType.MAGNET; type != UpgradeItemType.COUNT; ++type){
			PlayerPrefs.SetInt("pu" + type + "Level", itemLevel[(int)type]);
		}
		
		for(CharacterType type = CharacterType.HAWK; type != CharacterType.COUNT; ++type){
			PlayerPrefs.SetInt("character" + type, characters[(int)type]);
		}

		PlayerPrefs.SetInt("curCharacter", curCharacter);		
		PlayerPrefs.SetInt("numCoins", numCoins);
		PlayerPrefs.SetInt("firstCrateDone", firstCrateDone);
		PlayerPrefs.SetInt("tutorialDone", tutorialDone);
		PlayerPrefs.SetInt("topScore", topScore);
		PlayerPrefs.SetInt("hasDoneTutorial", hasDoneTutorial);
		PlayerPrefs.SetInt("numSessions", numSessions);
		PlayerPrefs.SetInt("tappedRateUs", tappedRateUs);
		PlayerPrefs.SetInt("tappedLikeUs", tappedLikeUs);
		PlayerPrefs.SetInt("tappedTweetUs", tappedTweetUs);
		PlayerPrefs.SetInt("numLootBoxesOpened", numLootBoxesOpened);
		PlayerPrefs.SetInt("soundOff", soundOff);
		PlayerPrefs.SetInt("lowQualityMode", lowQualityMode);
		PlayerPrefs.SetInt("hawkKills", hawkKills);
		PlayerPrefs.SetInt("badgerKills", badgerKills);
		PlayerPrefs.SetInt("metalManKills", metalManKills);
		PlayerPrefs.SetInt("patriotKills", patriotKills);
		PlayerPrefs.SetInt("blurKills", blurKills);
		PlayerPrefs.SetInt("cycloneKills", cycloneKills);
		PlayerPrefs.SetInt("shadowKills", shadowKills);
		PlayerPrefs.SetInt("thorKills", thorKills);
		PlayerPrefs.SetInt("hulkKills", hulkKills);
		PlayerPrefs.SetInt("starkKills", starkKills);
		PlayerPrefs.SetInt("superKills", superKills);
		PlayerPrefs.SetString("userID", userID);
		PlayerPrefs.SetInt("xpLevel", xpLevel);
		PlayerPrefs.SetInt("newCharacterAvailable", newCharacterAvailable);
		PlayerPrefs.SetInt("promoPressed", promoPressed);
		PlayerPrefs.SetString("promoLink", promoLink);

	}

	/**This can only increment one character at once*/
	public static void IncrementKills(){

		// The kill is credited to the selected character. Only BADGER, HULK and PATRIOT have
		// achievement checks, and none of the counts are saved here.
		switch((CharacterType)curCharacter){
		
			case CharacterType.BADGER: badgerKills++; if(badgerKills == badgerKillsAchievementGoal){ GameServiceManager.Instance.UnlockAchievement(AchievementType.BERSERKER); }
			break;
			case CharacterType.BLUR: blurKills++; 
			break;
			case CharacterType.CYCLONE: cycloneKills++; 
			break;
			case CharacterType.HAWK: hawkKills++; 
			break;
			case CharacterType.HULK: hulkKills++; { if(hulkKills == hulkKillsAchievementGoal){ GameServiceManager.Instance.UnlockAchievement(AchievementType.SMASH); }}
			break;
			case CharacterType.SUPER: superKills++; 
			break;
			case CharacterType.METALMAN: metalManKills++; 
			break;
			case CharacterType.PATRIOT: patriotKills++; {if(patriotKills == patriotKillsAchievementGoal){ GameServiceManager.Instance.UnlockAchievement(AchievementType.SHIELD); }}
			break;
			case CharacterType.SHADOW: shadowKills++; 
			break;
			case CharacterType.THOR: thorKills++; 
			break;
			case CharacterType.STARK: starkKills++; 
			break;

		}

	}
	
	/// <summary>
	/// Saves the game when the application quits.
	/// </summary>
	void OnApplicationQuit(){
		Save();
	}
	
	/// <summary>
	/// Pausing, for example when a mobile app goes to the background, saves the data, but only once
	/// Start has loaded it.
	/// </summary>
	void OnApplicationPause(bool isPaused){
		if(isPaused){
			if(beenStarted){ Save (); }
			
		}
	}
	
	/// <summary>
	/// For example, 3000 MB of system memory and 128 MB of graphics memory give low quality,
	/// because the graphics reading is below 213.
	/// </summary>
	private static void SetDefaultQualityMode(){
		
		int graphicsMemory = SystemInfo.graphicsMemorySize;
		int systemMemory = SystemInfo.systemMemorySize;
		
		if(graphicsMemory < minimumGraphicsMemory || systemMemory < minimumSystemMemory){
			lowQualityMode = 1;
			
		} else {
			
			lowQualityMode = 0;
			
		}
		
		Debug.Log("Default graphics quality set to " + (lowQualityMode == 0 ? "high" : "low") + " for Android device");
		
	}
	
	/// <summary>
	/// SaveGameData puts the values into PlayerPrefs, and PlayerPrefs.Save then writes them to
	/// disk.
	/// </summary>
	public static void Save(){
		SaveGameData();
		PlayerPrefs.Save();
	}

}
