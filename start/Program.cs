using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: builds the scene, seeds Random when a seed is given, runs frames of 1/60 s for the
/// seconds given and prints the live rows of the board, farthest first, as the text view that
/// stands in for the renderer. The first start of a save plays the tutorial's rows; the save lives
/// in PlayerPrefs.txt in the current directory, or where PLAYERPREFS_FILE says.
/// Usage: dotnet run --project start -- [seconds] [seed]
/// </summary>
public static class Program
{
	const float defaultSeconds = 2f;
	
	public static int Main(string[] args) {
		float seconds = defaultSeconds;
		int seed = 0;
		if (args.Length > 2
			|| (args.Length > 0 && !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			|| (args.Length > 1 && !int.TryParse(args[1], out seed))
			|| seconds < 0f) {
			Console.Error.WriteLine("usage: dotnet run --project start -- [seconds (default " + defaultSeconds + ")] [seed]");
			return 2;
		}
		
		Scene.Load();
		if (args.Length > 1) {
			UnityEngine.Random.seed = seed;
		}
		Host.Run(seconds);
		
		Console.WriteLine("after " + seconds.ToString(CultureInfo.InvariantCulture) + " s; columns 0-9: # blocked  ~ deadly  . traversable  _ open  Z enemy  $ pickup");
		for (int i = 19; i >= 0; i--) {
			Slice slice = MapGenerator.Instance.SliceAtIndex(i);
			if (slice != null) {
				Console.WriteLine(Row(slice));
			}
		}
		// Quitting saves the game as the engine would, so the next start skips the tutorial.
		Host.ApplicationQuit();
		return 0;
	}
	
	/// <summary>
	/// One row: its coverage, its class and a character per column, an occupant before the
	/// column's state.
	/// </summary>
	static string Row(Slice slice) {
		int z = slice.Index();
		StringBuilder cells = new StringBuilder();
		for (int x = 0; x < slice.walkability.Length; x++) {
			if (Stands<Enemy>(x, z)) {
				cells.Append('Z');
			}
			else if (Stands<Pickup>(x, z)) {
				cells.Append('$');
			}
			else if (!slice.walkability[x]) {
				cells.Append('#');
			}
			else if (slice.death[x]) {
				cells.Append('~');
			}
			else if (slice.traversability[x]) {
				cells.Append('.');
			}
			else {
				cells.Append('_');
			}
		}
		return string.Format("{0,5} {1,-20} {2}", z, slice.GetType().Name, cells);
	}
	
	/// <summary>
	/// Whether a live T stands on column x of row z; a pickup already taken (its collider off)
	/// does not count.
	/// </summary>
	static bool Stands<T>(int x, int z) where T : Component {
		foreach (T t in UnityEngine.Object.FindObjectsOfType<T>()) {
			Vector3 p = t.transform.position;
			if (Mathf.RoundToInt(p.x) == x && Mathf.RoundToInt(p.z) == z && (t.collider == null || t.collider.enabled)) {
				return true;
			}
		}
		return false;
	}
}
