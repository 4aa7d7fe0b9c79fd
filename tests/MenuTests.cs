/*
 * Drives the loaded scene through Host to check menus, gamepad hints, tutorial prompts, the
 * character model and a few scene helpers. Each test starts with Load, which loads the scene
 * through Harness and steps one frame so start-up code has run before anything is inspected.
 * Timing checks use Host.Run for spans of seconds and Host.Step for single frames, and each
 * expected text, colour or count is read after those steps, so moving a step changes what a check
 * sees. Item builds throwaway menu items from a prefab, and Boops counts played sounds through the
 * scene's SoundsManager.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.UI;
using Xunit;

/// <summary>Menus, input, tutorial prompts and characters, in the scene.</summary>
public class MenuTests
{
	/// <summary>
	/// One step at 60 frames per second; two steps are used where a change, such as a Destroy, only
	/// shows up a frame later.
	/// </summary>
	const float frame = 1f / 60f;
	
	static void Load() {
		Harness.Load();
		Host.Step(frame);
	}
	
	/// <summary>
	/// Counts the played clips that are the BOOP clip, so a test compares the count before and
	/// after an action rather than an absolute number.
	/// </summary>
	static int Boops() {
		SoundsManager sm = Object.FindObjectOfType<SoundsManager>();
		return sm.audio.played.FindAll(c => c == sm.clips[(int)SoundType.BOOP]).Count;
	}
	
	/// <summary>
	/// The countdown shows 3 at once and moves on each second, with 1.05 s leaving a margin past
	/// the first tick. It plays one boop per number and keeps the game paused until the last
	/// second. It then sets RUN, hides itself and resets its text to 3 for the next use.
	/// </summary>
	[Fact]
	public void CountDownCountsThreeBoopsAndUnpauses() {
		Load();
		CountDown cd = Scene.countDown;
		Assert.Same(Object.FindObjectOfType<GameController>(), cd.gc);
		// Pausing and activating the object first gives Go the state it counts from; Go hides the
		// unpause button while counting.
		cd.gc.Pause(true);
		cd.gameObject.SetActive(true);
		int boops = Boops();
		cd.Go();
		Assert.False(Scene.unPauseButton.activeSelf);
		Assert.Equal("3", cd.textObj.text);
		Host.Run(1.05f);
		Assert.Equal("2", cd.textObj.text);
		Assert.Equal(GameState.PAUSED, GameData.gameState);
		Host.Run(1f);
		Assert.Equal("1", cd.textObj.text);
		Assert.Equal(boops + 3, Boops());
		Host.Run(1f);
		Assert.Equal(GameState.RUN, GameData.gameState);
		Assert.False(cd.gameObject.activeSelf);
		Assert.Equal("3", cd.textObj.text);
	}
	
	/// <summary>
	/// Builds a menu item of type T on the Item prefab with a flashing child, then returns the
	/// component on a new instance, so the copy starts with these fields already set. The flash
	/// swaps white and red with a 0.5 s period, which the timing checks below rely on.
	/// </summary>
	static MenuSelectionItem Item<T>(bool withHighlight, params Platform[] unsupported) where T : MenuSelectionItem {
		GameObject prefab = Scene.Prefab("Item");
		T item = prefab.AddComponent<T>();
		item.unsupportedPlatforms = new List<Platform>(unsupported);
		if (withHighlight) {
			item.highlightObject = Scene.Child(prefab, "Highlight");
		}
		GameObject flash = Scene.Child(prefab, "Flash");
		ButtonFlash bf = flash.AddComponent<ButtonFlash>();
		bf.img = flash.AddComponent<Image>();
		bf.normalColor = Color.white;
		bf.flashingColor = Color.red;
		bf.period = 0.5f;
		return Object.Instantiate(prefab).GetComponent<T>();
	}
	
	[Fact]
	public void MenuItemsHighlightFlashAndScroll() {
		Load();
		// An item that lists GOOGLE as unsupported is expected to deactivate itself in this host.
		Assert.False(Item<MenuSelectionItem>(true, Platform.GOOGLE).gameObject.activeSelf);
		
		MenuSelectionItem item = Item<MenuSelectionItem>(true);
		ButtonFlash flash = item.GetComponentInChildren<ButtonFlash>();
		// Un-highlighted, the highlight object is hidden and the flash runs: 0.55 s is just past
		// one 0.5 s period, where it reads red. Highlighting shows the highlight object and holds
		// the flash at white, even a second later.
		item.UnHighlight();
		Assert.False(item.highlightObject.activeSelf);
		Host.Run(0.55f);
		Assert.Equal(Color.red, flash.img.color);
		item.Highlight();
		Assert.True(item.highlightObject.activeSelf);
		Assert.Equal(Color.white, flash.img.color);
		Host.Run(1f);
		Assert.Equal(Color.white, flash.img.color);
		
		// Without a highlight object the item tints its own Image instead, yellow when highlighted
		// and white when not. A plain item consumes no directional input.
		MenuSelectionItem plain = Item<MenuSelectionItem>(false);
		Image image = plain.gameObject.AddComponent<Image>();
		plain.Highlight();
		Assert.Equal(Color.yellow, image.color);
		plain.UnHighlight();
		Assert.Equal(Color.white, image.color);
		Assert.False(plain.ConsumeInput(new Vector2(1f, 0f)));
		
		// The scroll item needs a ScrollRect with content before its first frame. Input (1, 0.6)
		// is declined and (1, 0.4) consumed, and the consumed one moves the content x by the
		// input's x times scrollScale, negated: 1 × 10 gives -10.
		ScrollableMenuSelectionItem scroll = (ScrollableMenuSelectionItem)Item<ScrollableMenuSelectionItem>(true);
		scroll.gameObject.AddComponent<RectTransform>();
		ScrollRect rect = scroll.gameObject.AddComponent<ScrollRect>();
		rect.content = Scene.Child(scroll.gameObject, "Content").AddComponent<RectTransform>();
		rect.content.sizeDelta = new Vector2(300f, 100f);
		scroll.scrollScale = 10f;
		Host.Step(frame);
		Assert.False(scroll.ConsumeInput(new Vector2(1f, 0.6f)));
		Assert.True(scroll.ConsumeInput(new Vector2(1f, 0.4f)));
		Assert.Equal(-10f, rect.content.anchoredPosition.x, 3);
	}
	
	[Fact]
	public void ScrollableItemWithoutScrollRectRemovesItself() {
		Load();
		MenuSelectionItem scroll = Item<ScrollableMenuSelectionItem>(true);
		Host.Step(frame);
		Host.Step(frame);
		Assert.True(scroll == null);
	}
	
	[Fact]
	public void GamePadHintsShowOnFirstInputAndCloseAfterGrace() {
		// Attaching a pad alone shows no hints. The first button press shows the panel, and the
		// screen component removes itself while leaving the panel up. Stick input in the first
		// half second keeps the panel open. After two more seconds a d-pad press closes it and
		// records seenButtonControls in PlayerPrefs.
		Load();
		InputDevice pad = new InputDevice();
		InputManager.Attach(pad);
		GamePadButtonsScreen screen = Object.FindObjectOfType<GamePadButtonsScreen>();
		GameObject panel = screen.gamePadButtonsObj;
		Host.Run(0.5f);
		Assert.False(panel.activeSelf);
		
		pad.Button(0).SetValue(1f);
		Host.Step(frame);
		Host.Step(frame);
		Assert.True(panel.activeSelf);
		Assert.True(screen == null);
		
		pad.Button(0).SetValue(0f);
		pad.LeftStick.SetValue(0f, 1f);
		Host.Run(0.5f);
		Assert.True(panel.activeSelf);
		pad.LeftStick.SetValue(0f, 0f);
		Host.Run(2f);
		pad.DPad.SetValue(1f, 0f);
		Host.Step(frame);
		Host.Step(frame);
		Assert.False(panel.activeSelf);
		Assert.True(PlayerPrefs.HasKey("seenButtonControls"));
	}
	
	[Fact]
	public void GamePadScreenRemovesItselfOnceHintsWereSeen() {
		Load();
		// Setting the key before the screen's first frame makes it remove itself without ever
		// showing the panel.
		PlayerPrefs.SetInt("seenButtonControls", 1);
		GamePadButtonsScreen screen = Object.FindObjectOfType<GamePadButtonsScreen>();
		GameObject panel = screen.gamePadButtonsObj;
		// even a button held from the first frame shows no hints
		InputDevice pad = new InputDevice();
		InputManager.Attach(pad);
		pad.Button(0).SetValue(1f);
		Host.Step(frame);
		Host.Step(frame);
		Assert.True(screen == null);
		Assert.False(panel.activeSelf);
	}
	
	[Fact]
	public void TutorialTriggerShowsItsPromptAndHidesTheOthers() {
		// ShowGUI is called for two prompts before the TurnLeft trigger is placed at the player.
		// The trigger shows its own prompt and hides the hop one. The ShootUp flasher reads white
		// at 0.6 s, and the TurnLeft prompt moves while shown and is gone about four seconds
		// later.
		Load();
		TutorialController tc = Scene.tutorialController;
		Assert.False(tc.hopGUI.gameObject.activeSelf);
		TutorialController.ShowGUI(TutorialTriggerType.Hop);
		TutorialController.ShowGUI(TutorialTriggerType.ShootUp);
		// Triggers come from the Tutorial slice prefab's triggers array, indexed by trigger type.
		Tutorial tutorial = ((GameObject)PrefabFactory.Instance.slicePrefabs[(int)Slice.SliceType.Tutorial]).GetComponent<Tutorial>();
		Vector3 at = MainPlayer.Instance.transform.position;
		Object.Instantiate(tutorial.triggers[(int)TutorialTriggerType.TurnLeft], at, Quaternion.identity);
		Host.Step(frame);
		Assert.True(tc.turnLeftGUI.gameObject.activeSelf);
		Assert.False(tc.hopGUI.gameObject.activeSelf);
		Host.Run(0.6f);
		Assert.Equal(Color.white, tc.shootUpFlasher.img.color);
		float x = tc.turnLeftGUI.transform.position.x;
		Host.Run(0.5f);
		Assert.NotEqual(x, tc.turnLeftGUI.transform.position.x);
		Host.Run(3f);
		Assert.False(tc.turnLeftGUI.gameObject.activeSelf);
		
		// The ShootLeft trigger starts its flasher, red at 0.55 s. The Clear trigger hides the
		// TurnRight prompt and leaves the flasher white, where it still is a second later.
		Object.Instantiate(tutorial.triggers[(int)TutorialTriggerType.ShootLeft], at, Quaternion.identity);
		Host.Run(0.55f);
		Assert.Equal(Color.red, tc.shootLeftFlasher.img.color);
		TutorialController.ShowGUI(TutorialTriggerType.TurnRight);
		Object.Instantiate(tutorial.triggers[(int)TutorialTriggerType.Clear], at, Quaternion.identity);
		Host.Step(frame);
		Assert.False(tc.turnRightGUI.gameObject.activeSelf);
		Assert.Equal(Color.white, tc.shootLeftFlasher.img.color);
		Host.Run(1f);
		Assert.Equal(Color.white, tc.shootLeftFlasher.img.color);
	}
	
	[Fact]
	public void NoTutorialPromptWhileAPadIsAttached() {
		// With a pad attached, ShowGUI shows no prompt and starts no flash.
		Load();
		InputManager.Attach(new InputDevice());
		TutorialController.ShowGUI(TutorialTriggerType.TurnRight);
		TutorialController.ShowGUI(TutorialTriggerType.ShootUp);
		Host.Run(1f);
		Assert.False(Scene.tutorialController.turnRightGUI.gameObject.activeSelf);
		Assert.Equal(Color.white, Scene.tutorialController.shootUpFlasher.img.color);
	}
	
	[Fact]
	public void CharacterHopsSoundsShowsAndDies() {
		// PlayHopAnimation alternates direction: the first call plays backwards from the clip's
		// end at speed -1, the next forwards from 0. HopAudio keeps separate turns for normal and
		// fast hops, here giving index 1 then 0 for normal and 1 for fast. With cycleHopAudio off
		// it may pick any fast clip. The extra movement sound follows its probability: none at 0
		// and the first sound at 1.
		Load();
		Character c = Character.LoadCharacter(3, new Vector3(1f, 0f, 2f), Quaternion.identity);
		Assert.Equal(new Vector3(1f, 0f, 2f), c.transform.position);
		AnimationState st = c.hopAnimation[c.hopAnimationName];
		c.PlayHopAnimation();
		Assert.Equal(-1f, st.speed);
		Assert.Equal(st.length, st.time);
		c.PlayHopAnimation();
		Assert.Equal(1f, st.speed);
		Assert.Equal(0f, st.time);
		
		Assert.Same(c.hopAudios[1], c.HopAudio(false));
		Assert.Same(c.hopAudios[0], c.HopAudio(false));
		Assert.Same(c.fastHopAudios[1], c.HopAudio(true));
		c.cycleHopAudio = false;
		Assert.Contains(c.HopAudio(true), c.fastHopAudios);
		c.additionalMovementSoundProbability = 0f;
		Assert.Null(c.AdditionalMovementSound());
		c.additionalMovementSoundProbability = 1f;
		Assert.Same(c.additionalMovementSounds[0], c.AdditionalMovementSound());
		
		// Trails start disabled; SpeedEffect and ShieldEffect switch their trail sets on. Hide
		// turns off the body and extra-part renderers, Toggle brings the body back, and Char
		// blackens the extra parts.
		Host.Step(frame);
		Assert.False(c.speedTrails[0].enabled);
		c.SpeedEffect(true);
		c.ShieldEffect(true);
		Assert.True(c.speedTrails[0].enabled && c.shieldTrails[0].enabled);
		c.Hide();
		Assert.False(c.body.renderer.enabled || c.extraBodyParts[0].renderer.enabled);
		c.Toggle();
		Assert.True(c.body.renderer.enabled);
		c.Char();
		Assert.Equal(Color.black, c.extraBodyParts[0].renderer.material.color);
		
		// Dying from damage adds numEachGib Gibs within one frame. The last one found is expected
		// to move upwards faster than 1, and the character's audio is switched off.
		int gibs = Object.FindObjectsOfType<Gibs>().Length;
		c.Die(DeathState.Damage);
		Host.Step(frame);
		Gibs[] all = Object.FindObjectsOfType<Gibs>();
		Assert.Equal(gibs + c.numEachGib, all.Length);
		Assert.True(all[all.Length - 1].rigidbody.velocity.y > 1f);
		Assert.False(c.audio.enabled);
	}
	
	[Fact]
	public void LoadCharacterPastTheListFallsBackToTheFirst() {
		Load();
		// A Character prefab with no hop animation is placed at the Joe resource path. Index 44 is
		// expected to load that prefab, while 43 loads a character with a hop animation.
		GameObject first = Scene.Prefab("First");
		first.AddComponent<Character>();
		Resources.Place("Prefabs/Characters/Joe", first);
		Assert.Null(Character.LoadCharacter(44, Vector3.zero, Quaternion.identity).hopAnimation);
		Assert.NotNull(Character.LoadCharacter(43, Vector3.zero, Quaternion.identity).hopAnimation);
	}
	
	[Fact]
	public void ScalerSoundEventsCubeAndAnalytics() {
		Load();
		// A screen 2000 wide at 100 dpi with a large-screen factor of 2 leaves the panel 200 wide
		// after one frame. The screen values are put back straight after that frame so later
		// checks see the host's own.
		int width = Screen.width;
		float dpi = Screen.dpi;
		Screen.width = 2000;
		Screen.dpi = 100f;
		GameObject panel = new GameObject("Panel");
		panel.AddComponent<RectTransform>();
		panel.AddComponent<UIScaler>().largeScreenScaleFactor = 2f;
		Host.Step(frame);
		Screen.width = width;
		Screen.dpi = dpi;
		Assert.Equal(200f, panel.GetComponent<RectTransform>().rect.width, 3);
		
		// An animation event at 0.2 s calls PlaySound1, which plays the COIN clip through
		// SoundsManager as a one-shot at vol1 and sets ignoreListenerVolume on the source. Running
		// 0.3 s passes the event once, and the new clip is read at the count taken before.
		GameObject model = new GameObject("Model");
		PlaySoundTypes pst = model.AddComponent<PlaySoundTypes>();
		pst.aud = model.AddComponent<AudioSource>();
		pst.sound1 = SoundType.COIN;
		pst.vol1 = 0.5f;
		pst.ignoreListenerVolume = true;
		AnimationClip clip = new AnimationClip();
		clip.length = 1f;
		AnimationEvent evt = new AnimationEvent();
		evt.functionName = "PlaySound1";
		evt.time = 0.2f;
		clip.AddEvent(evt);
		Animation anim = model.AddComponent<Animation>();
		anim.AddClip(clip, "Wave");
		anim.Play("Wave");
		SoundsManager sm = Object.FindObjectOfType<SoundsManager>();
		int played = sm.audio.played.Count;
		Host.Run(0.3f);
		Assert.Same(sm.clips[(int)SoundType.COIN], sm.audio.played[played]);
		Assert.Equal(0.5f, sm.audio.oneShotVolumes[sm.audio.oneShotVolumes.Count - 1]);
		Assert.True(pst.aud.ignoreListenerVolume);
		
		// The example cube turns with the left stick; six frames with the stick full right leave
		// its yaw at 310 degrees.
		InputDevice pad = new InputDevice();
		InputManager.Attach(pad);
		pad.LeftStick.SetValue(1f, 0f);
		GameObject cube = new GameObject("Cube");
		cube.AddComponent<BasicExample.CubeController>();
		for (int i = 0; i < 6; i++) {
			Host.Step(frame);
		}
		Assert.Equal(310f, cube.transform.eulerAngles.y, 1);
		
		// The scene's analytics started at launch with its project id.
		Assert.Equal(Object.FindObjectOfType<UnityAnalyticsWiz>().projID, UnityAnalytics.StartedAppId);
	}
}
