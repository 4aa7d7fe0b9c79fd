/*
 * Checks how GameData, PlayerPrefs and GameServiceManager keep progress, scores and achievements,
 * against a save file and GameServicesHost. Read parses a save file into a key-value map so that
 * whole saves can be compared. Sign-in tests connect and then step two frames before checking,
 * since connecting and posting complete on later frames. A relaunch is imitated by resetting Host,
 * the services, PlayerPrefs and two GameData statics, then loading the scene again. ZeroXP brings
 * XP to level 0 at both ends of the XP tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Saves, progress and online scores. GameData keeps its progress in statics loaded
/// once per process, so these tests work from the values they find, and the save is read back
/// by running the start as a second process.
/// </summary>
public class SaveTests
{
	const float frame = 1f / 60f;
	
	static void Load() {
		Harness.Load();
		Host.Step(frame);
	}
	
	static void Steps(int n) {
		for (int i = 0; i < n; i++) {
			Host.Step(frame);
		}
	}
	
	/// <summary>
	/// Each line is split on tabs: the second field is the key and the third the value, and a
	/// repeated key keeps its last value. A line with fewer than three fields throws.
	/// </summary>
	static Dictionary<string, string> Read(string file) {
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(file)) {
			string[] parts = line.Split('\t');
			values[parts[1]] = parts[2];
		}
		return values;
	}
	
	[Fact]
	public void ProgressSavedByOneProcessIsReadBackByTheNext() {
		string file = Path.Combine(Path.GetTempPath(), "hopper-save-test-" + Guid.NewGuid() + ".txt");
		Assert.Equal(0, Harness.RunStart(file, out _, "0.1"));
		Dictionary<string, string> fresh = Read(file);
		Assert.Equal("1", fresh["characterHAWK"]);
		Assert.Equal("1", fresh["numSessions"]);
		Assert.Equal("1", fresh["lowQualityMode"]);
		Assert.True(Guid.TryParse(fresh["userID"], out _));
		
		Load();
		// Pointing PlayerPrefs at the same file makes this process's save land there. soundOff is
		// 1 only for the pause, which saves, and is set back afterwards, so the file shows the
		// value held at pause time.
		PlayerPrefs.FilePath = file;
		GameData.AddCoins(25);
		GameData.SubmitScore(GameData.GetTopScore() + 30);
		GameData.SetTutorialDone();
		GameData.UnlockCharacter(CharacterType.SUPER);
		GameData.IncreasePickupLevel(UpgradeItemType.MAGNET);
		GameData.IncreasePickupLevel(UpgradeItemType.SHOTGUN);
		GameData.IncrementKills();
		GameData.AddXP(40);
		GameData.soundOff = 1;
		Host.ApplicationPause(true);
		GameData.soundOff = 0;
		Dictionary<string, string> saved = Read(file);
		Assert.Equal("1", saved["soundOff"]);
		
		// A second start may only add one to numSessions; with that key copied over, every other
		// saved key and value must match.
		Assert.Equal(0, Harness.RunStart(file, out _, "0.1"));
		Dictionary<string, string> next = Read(file);
		Assert.Equal(int.Parse(saved["numSessions"]) + 1, int.Parse(next["numSessions"]));
		next["numSessions"] = saved["numSessions"];
		Assert.Equal(saved, next);
		File.Delete(file);
	}
	
	[Fact]
	public void SubmitScoreKeepsANewBestSavesAndPostsIt() {
		Load();
		GameData.SetScore(12);
		Assert.Equal(12, GameData.GetScore());
		GameServiceManager.Instance.Connect();
		Steps(2);
		int best = GameData.GetTopScore() + 100;
		Assert.True(GameData.SubmitScore(best));
		Assert.False(GameData.SubmitScore(best - 1));
		Assert.False(GameData.SubmitScore(best));
		Assert.Equal(best, GameData.GetTopScore());
		Assert.Equal(best, GameServicesHost.BestScore());
		PlayerPrefs.Reload();
		Assert.Equal(best, PlayerPrefs.GetInt("topScore"));
	}
	
	/// <summary>
	/// GetXPRemaining minus GetXPNeeded is minus the XP already earned into the current level, so
	/// adding one less drops a level. For example, at level 1 with 150 of 200, remaining is 50 and
	/// adding -151 leaves 99 at level 0. The last add then takes those 99 away.
	/// </summary>
	static void ZeroXP() {
		while (GameData.GetPlayerXPLevel() > 0) {
			GameData.AddXP(GameData.GetXPRemaining() - GameData.GetXPNeeded() - 1);
		}
		GameData.AddXP(GameData.GetXPRemaining() - GameData.GetXPNeeded());
	}
	
	[Fact]
	public void XPLevelsUnlockCharactersAndShowInTheHUD() {
		Load();
		ZeroXP();
		Assert.Equal(0, GameData.GetPlayerXPLevel());
		Assert.False(GameData.IsCharacterUnlocked(CharacterType.BADGER));
		int unlocked = GameData.GetNumCharactersUnlocked();
		GameData.newCharacterAvailable = 0;
		
		GameData.AddXP(250);
		Assert.Equal(1, GameData.GetPlayerXPLevel());
		Assert.Equal(200, GameData.GetXPNeeded());
		Assert.Equal(50, GameData.GetXPRemaining());
		GameData.CheckIfNewCharacterUnlocked();
		Assert.Equal(1, GameData.newCharacterAvailable);
		Assert.Equal(unlocked + 1, GameData.GetNumCharactersUnlocked());
		Host.Step(frame);
		Assert.Equal((unlocked + 1) + "/11", Scene.unlockedCharactersCounter.GetComponent<Text>().text);
		Assert.Equal("LEVEL 1", Scene.playerXPLevelText.GetComponent<Text>().text);
		Scene.playerXPLevelText.doNewLine = true;
		Host.Step(frame);
		Assert.Equal("LEVEL" + Environment.NewLine + "1", Scene.playerXPLevelText.GetComponent<Text>().text);
		
		GameData.UnlockCharacter(CharacterType.STARK);
		Assert.True(GameData.IsCharacterUnlocked(CharacterType.STARK));
		PlayerPrefs.Reload();
		Assert.True(PlayerPrefs.GetInt("characterSTARK") > 0);
		ZeroXP();
	}
	
	[Fact]
	public void XPPastTheTableStaysAtTheTopLevel() {
		Load();
		ZeroXP();
		GameData.AddXP(99);
		Assert.Equal(0, GameData.GetPlayerXPLevel());
		GameData.AddXP(1);
		Assert.Equal(1, GameData.GetPlayerXPLevel());
		GameData.AddXP(100000);
		Assert.Equal(38, GameData.GetPlayerXPLevel());
		Assert.Equal(0, GameData.GetXPRemaining());
		GameData.AddXP(-100100);
		ZeroXP();
	}
	
	[Fact]
	public void WeaponTrophyReadsOneExactlyAtItsGoal() {
		Load();
		UpgradeItemType gun = UpgradeItemType.LIGHTNING;
		int needed = GameData.GetWeaponTrophiesNeeded(gun);
		Assert.Equal(16, needed);
		Assert.True(GameData.GetWeaponTrophiesCollected(gun) < needed);
		while (GameData.GetWeaponTrophiesCollected(gun) < needed - 1) {
			GameData.IncreasePickupLevel(gun);
		}
		Assert.Equal(0, GameData.GetPickupLevel(gun));
		Assert.False(GameData.IsDoneCollectingWeaponTrophy(gun));
		GameData.IncreasePickupLevel(gun);
		Assert.Equal(1, GameData.GetPickupLevel(gun));
		Assert.True(GameData.IsDoneCollectingWeaponTrophy(gun));
		GameData.IncreasePickupLevel(gun);
		Assert.Equal(0, GameData.GetPickupLevel(gun));
		Assert.True(GameData.IsDoneCollectingWeaponTrophy(gun));
		
		int magnets = GameData.GetPickupLevel(UpgradeItemType.MAGNET);
		GameData.IncreasePickupLevel(UpgradeItemType.MAGNET);
		Assert.Equal(magnets + 1, GameData.GetPickupLevel(UpgradeItemType.MAGNET));
		Assert.Equal(-1, GameData.GetWeaponTrophiesNeeded(UpgradeItemType.MAGNET));
		Assert.False(GameData.IsDoneCollectingWeaponTrophy(UpgradeItemType.MAGNET));
	}
	
	[Fact]
	public void KillGoalsUnlockAchievementsPendingUntilSignIn() {
		Load();
		int character = GameData.curCharacter;
		GameData.curCharacter = (int)CharacterType.BADGER;
		for (int i = 1; i < 100; i++) {
			GameData.IncrementKills();
		}
		Assert.False(PlayerPrefs.HasKey("berserkerAchievement"));
		GameData.IncrementKills();
		Assert.Equal(1, PlayerPrefs.GetInt("berserkerAchievement"));
		Assert.Empty(GameServicesHost.Achievements());
		
		GameServiceManager.Instance.Connect();
		Steps(2);
		Assert.Equal(new[] { "berserkerAchievement" }, GameServicesHost.Achievements());
		Assert.Equal(2, PlayerPrefs.GetInt("berserkerAchievement"));
		
		GameData.curCharacter = (int)CharacterType.HULK;
		for (int i = 0; i < 100; i++) {
			GameData.IncrementKills();
		}
		Assert.Equal(2, PlayerPrefs.GetInt("smashAchievement"));
		Assert.Contains("smashAchievement", GameServicesHost.Achievements());
		GameData.curCharacter = character;
		GameData.Save();
		PlayerPrefs.Reload();
		Assert.Equal(100, PlayerPrefs.GetInt("badgerKills"));
	}
	
	[Fact]
	public void SignInIsRememberedAndFetchesFriendsScores() {
		Load();
		int mine = GameData.GetTopScore() + 60;
		GameData.SubmitScore(mine);
		GameServiceManager.Instance.Connect();
		Steps(2);
		Assert.Equal(mine, GameServicesHost.BestScore());
		Host.ApplicationQuit();
		
		// A new launch: a new process, whose GameData knows no best until its Start loads the save.
		Host.Reset();
		GameServicesHost.Reset();
		GameServicesHost.AddFriendScore("ann", "Ann", mine + 10);
		GameServicesHost.AddFriendScore("bob", "Bob", 40);
		PlayerPrefs.Reload();
		typeof(GameData).GetField("beenStarted", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		typeof(GameData).GetField("topScore", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
		Scene.Load();
		Steps(3);
		GameServiceManager gsm = GameServiceManager.Instance;
		Assert.True(gsm.IsConnected());
		List<GameServiceManager.TopScore> ann = gsm.ScoresAtIndex(mine + 10);
		Assert.Equal("Ann", Assert.Single(ann).playerTemplate.Name);
		Assert.Equal(-1, ann[0].relativeRank);
		Assert.Empty(gsm.ScoresAtIndex(40));
		Assert.Same(gsm.PlayerScore(), Assert.Single(gsm.ScoresAtIndex(mine)));
		
		gsm.Disconnect();
		Assert.Empty(gsm.ScoresAtIndex(mine + 10));
		Host.ApplicationQuit();
		Host.Reset();
		GameServicesHost.Reset();
		PlayerPrefs.Reload();
		Scene.Load();
		Steps(3);
		Assert.False(GameServiceManager.Instance.IsConnected());
	}
	
	[Fact]
	public void ScreensSignInFirstAndOnlyHigherScoresArePosted() {
		Load();
		GameServiceManager gsm = GameServiceManager.Instance;
		gsm.ShowTopScores();
		Assert.Empty(GameServicesHost.OpenedUIs);
		Steps(2);
		Assert.Equal(new[] { "leaderboard:Top Hop Score" }, GameServicesHost.OpenedUIs);
		gsm.ShowAchievements();
		Assert.Contains("achievements", GameServicesHost.OpenedUIs);
		
		long best = GameServicesHost.BestScore().Value;
		gsm.PostTopScore(best - 1, true);
		Assert.Equal(best, GameServicesHost.BestScore());
		gsm.PostTopScore(best + 5);
		Assert.Equal(best + 5, GameServicesHost.BestScore());
		gsm.Disconnect();
		gsm.PostTopScore(best + 9);
		Assert.Equal(best + 5, GameServicesHost.BestScore());
		Assert.Equal(best + 9, gsm.PlayerScore().score);
	}
	
	[Fact]
	public void RefusedSignInKeepsAchievementsPending() {
		Load();
		GameServicesHost.SignInRefused = true;
		GameServiceManager.Instance.UnlockAchievement(AchievementType.HERO);
		GameServiceManager.Instance.ShowAchievements();
		Steps(2);
		Assert.False(GameServiceManager.Instance.IsConnected());
		Assert.Equal(0, PlayerPrefs.GetInt("hasLoggedIn"));
		Assert.Equal(1, PlayerPrefs.GetInt("heroAchievement"));
		Assert.Empty(GameServicesHost.OpenedUIs);
		GameServicesHost.SignInRefused = false;
		GameServiceManager.Instance.Connect();
		Steps(2);
		Assert.Equal(2, PlayerPrefs.GetInt("heroAchievement"));
		Assert.Equal(new[] { "achievements" }, GameServicesHost.OpenedUIs);
	}
}
