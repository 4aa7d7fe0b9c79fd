using System.IO;
using InControl;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the scene as the start does, on a fresh engine and a fresh save file.</summary>
public static class Harness
{
	public static void Load(int seed = 1) {
		Host.Reset();
		InputManager.Reset();
		UnityAnalytics.Reset();
		GameServicesHost.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "hopper-tests-prefs.txt");
		File.Delete(PlayerPrefs.FilePath);
		PlayerPrefs.Reload();
		Random.seed = seed;
		// A new launch starts running; one test's pause must not carry into the next.
		GameData.gameState = GameState.RUN;
		Scene.Load();
	}
	
	public static void Run(float seconds) {
		Host.Run(seconds);
	}
}
