using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menus part of the scene: the character prefabs under their Resources paths, the tutorial
/// prompts, the pause countdown, the gamepad hints, analytics and the HUD texts of the player's
/// progress.
/// </summary>
public static partial class Scene
{
	public static TutorialController tutorialController;
	public static CountDown countDown;
	public static GameObject unPauseButton;
	public static UnlockedCharactersCounter unlockedCharactersCounter;
	public static PlayerXPLevelText playerXPLevelText;
	
	static partial void BuildMenuPrefabs(PrefabFactory pf) {
		GameObject gib = Prefab("CharacterGib");
		gib.AddComponent<Rigidbody>();
		Box(gib, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), false);
		gib.AddComponent<Gibs>();
		
		GameObject go = Prefab("Character");
		Character c = go.AddComponent<Character>();
		go.AddComponent<AudioSource>();
		
		GameObject model = Child(go, "Model");
		c.hopAnimation = model.AddComponent<Animation>();
		c.hopAnimation.clip = AnimClip(c.hopAnimation, "Hop", 0.25f);
		c.hopAnimationName = "Hop";
		
		c.body = Child(model, "Body");
		c.body.AddComponent<MeshRenderer>();
		GameObject hat = Child(model, "Hat");
		hat.AddComponent<MeshRenderer>();
		c.extraBodyParts = new GameObject[] { hat };
		
		c.hopAudios = new AudioClip[] { Clip("Hop1"), Clip("Hop2") };
		c.fastHopAudios = new AudioClip[] { Clip("FastHop1"), Clip("FastHop2") };
		c.deathSound = Clip("Death");
		c.additionalMovementSounds = new AudioClip[] { Clip("Grunt") };
		c.additionalMovementSoundProbability = 0.25f;
		c.cycleHopAudio = true;
		
		c.handPosition = Child(model, "Hand").transform;
		c.speedTrails = new TrailRenderer[] { Child(go, "SpeedTrail").AddComponent<TrailRenderer>() };
		c.shieldTrails = new TrailRenderer[] { Child(go, "ShieldTrail").AddComponent<TrailRenderer>() };
		c.startPickups = new Object[0];
		
		c.gibs = new GameObject[] { gib };
		c.numEachGib = 3;
		c.gibOrigin = Child(go, "GibOrigin").transform;
		c.gibOrigin.localPosition = new Vector3(0.0f, 0.5f, 0.0f);
		
		// Character keeps its list of paths to itself; the one placeholder serves every path.
		string[] paths = (string[])typeof(Character).GetField("characterPaths", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		foreach (string path in paths) {
			Resources.Place(path, go);
		}
	}
	
	static partial void PlaceMenus() {
		GameObject tutorial = new GameObject("TutorialController");
		tutorialController = tutorial.AddComponent<TutorialController>();
		tutorialController.hopGUI = TutorialPrompt(tutorial, "HopGUI");
		tutorialController.turnLeftGUI = TutorialPrompt(tutorial, "TurnLeftGUI");
		tutorialController.turnRightGUI = TutorialPrompt(tutorial, "TurnRightGUI");
		tutorialController.shootLeftFlasher = Flasher(tutorial, "ShootLeftFlasher");
		tutorialController.shootUpFlasher = Flasher(tutorial, "ShootUpFlasher");
		
		unPauseButton = new GameObject("UnpauseButton");
		
		GameObject count = new GameObject("CountDown");
		countDown = count.AddComponent<CountDown>();
		countDown.gc = Object.FindObjectOfType<GameController>();
		countDown.unPauseButton = unPauseButton;
		countDown.textObj = Child(count, "Text").AddComponent<Text>();
		// Hidden until a resume shows it and calls Go.
		count.SetActive(false);
		
		// The gamepad hints: the first pad press shows the panel, a later one closes it.
		GameObject hints = new GameObject("GamePadButtons");
		hints.AddComponent<GamePadButtonsThing>();
		hints.SetActive(false);
		new GameObject("GamePadButtonsScreen").AddComponent<GamePadButtonsScreen>().gamePadButtonsObj = hints;
		
		// The real project id is not in the files; analytics starts at launch with this one.
		new GameObject("UnityAnalytics").AddComponent<UnityAnalyticsWiz>().projID = "hopper-local";
		
		GameObject counter = new GameObject("UnlockedCharactersCounter");
		counter.AddComponent<Text>();
		unlockedCharactersCounter = counter.AddComponent<UnlockedCharactersCounter>();
		
		GameObject level = new GameObject("PlayerXPLevelText");
		level.AddComponent<Text>();
		playerXPLevelText = level.AddComponent<PlayerXPLevelText>();
	}
	
	static TutorialGUI TutorialPrompt(GameObject parent, string name) {
		TutorialGUI gui = Child(parent, name).AddComponent<TutorialGUI>();
		gui.sideToSide = true;
		return gui;
	}
	
	static UIFlasher Flasher(GameObject parent, string name) {
		GameObject go = Child(parent, name);
		UIFlasher flasher = go.AddComponent<UIFlasher>();
		flasher.img = go.AddComponent<Image>();
		flasher.normalColor = Color.white;
		flasher.flashingColor = Color.red;
		return flasher;
	}
}
