using System.Diagnostics;
using System.IO;
using InControl;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the scene as the start does, on a fresh engine and a fresh save file.</summary>
public static class Harness
{
	public static void Load(int seed = 1) {
		Reset(seed);
		Scene.Load();
	}
	
	/// <summary>A fresh engine, stand-ins and save file, with no scene yet.</summary>
	public static void Reset(int seed = 1) {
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
	}
	
	/// <summary>
	/// The start, built beside the tests (Tests.csproj references it), run as a process of its own
	/// on the given save file: its exit code, and what it printed in output.
	/// </summary>
	public static int RunStart(string prefsFile, out string output, params string[] args) {
		ProcessStartInfo psi = new ProcessStartInfo("dotnet");
		psi.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Start.dll"));
		foreach (string arg in args) {
			psi.ArgumentList.Add(arg);
		}
		psi.Environment["PLAYERPREFS_FILE"] = prefsFile;
		psi.RedirectStandardOutput = true;
		using (Process p = Process.Start(psi)) {
			output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return p.ExitCode;
		}
	}
	
	public static void Run(float seconds) {
		Host.Run(seconds);
	}
}
