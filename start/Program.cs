using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using InControl;
using UnityEngine;

/// <summary>
/// The start: builds the scene, seeds Random when a seed is given, runs frames of 1/60 s for the
/// seconds given and prints the live rows of the board, farthest first, as the text view that
/// stands in for the renderer, then a line of what the HUD shows. Given moves, it attaches a pad
/// and feeds it one move a step, playing the player's part (and the HUD's pause buttons). The
/// first start of a save plays the tutorial's rows; the save lives in PlayerPrefs.txt in the
/// current directory, or where PLAYERPREFS_FILE says.
/// Usage: dotnet run --project start -- [seconds] [seed] [moves]
/// </summary>
public static class Program
{
	const float defaultSeconds = 2f;
	const float frame = 1f / 60f;
	// Frames a move lasts: about 0.3 s, enough for a hop to end.
	const int stepFrames = 18;
	const string moveLetters = "udlrfp.";
	
	public static int Main(string[] args) {
		float seconds = defaultSeconds;
		int seed = 0;
		string moves = args.Length > 2 ? args[2] : "";
		if (args.Length > 3
			|| (args.Length > 0 && !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			|| (args.Length > 1 && !int.TryParse(args[1], out seed))
			|| !(seconds > 0f)
			|| moves.Trim(moveLetters.ToCharArray()).Length > 0) {
			Console.Error.WriteLine("usage: dotnet run --project start -- [seconds above 0 (default " + defaultSeconds + ")] [seed] [moves: u d l r hop, f fire, p pause/unpause, . wait]");
			return 2;
		}
		
		Scene.Load();
		if (args.Length > 1) {
			UnityEngine.Random.seed = seed;
		}
		// at least one frame, so the board is laid
		int frames = Math.Max(Math.Max((int)Math.Ceiling(seconds / frame - 1e-3), 1), moves.Length * stepFrames);
		Play(moves, frames);
		
		float played = frames * frame;
		Console.WriteLine("after " + played.ToString("0.##", CultureInfo.InvariantCulture) + " s; columns 0-9: # blocked  ~ deadly  . traversable  _ open  Z enemy  C car  $ pickup  P player  = floater");
		for (int i = 19; i >= 0; i--) {
			Slice slice = MapGenerator.Instance.SliceAtIndex(i);
			if (slice != null) {
				Console.WriteLine(Row(slice));
			}
		}
		Console.WriteLine(Hud());
		// Quitting saves the game as the engine would, so the next start skips the tutorial.
		Host.ApplicationQuit();
		return 0;
	}
	
	/// <summary>
	/// Runs the frames; with moves, a pad is attached and each move starts a step of its own: a
	/// hop presses the d-pad for one frame, a fire holds button 0 for the step, a pause shows the
	/// countdown with its unpause button and the next one starts its count.
	/// </summary>
	static void Play(string moves, int frames) {
		InputDevice pad = null;
		if (moves.Length > 0) {
			pad = new InputDevice();
			InputManager.Attach(pad);
		}
		bool paused = false;
		for (int f = 0; f < frames; f++) {
			int move = f / stepFrames;
			if (pad != null && f % stepFrames == 0) {
				char m = move < moves.Length ? moves[move] : '.';
				pad.DPad.SetValue(m == 'r' ? 1f : m == 'l' ? -1f : 0f, m == 'u' ? 1f : m == 'd' ? -1f : 0f);
				pad.Button(0).SetValue(m == 'f' ? 1f : 0f);
				if (m == 'p' && !paused) {
					Scene.countDown.gc.Pause(true);
					Scene.countDown.gameObject.SetActive(true);
					Scene.unPauseButton.SetActive(true);
				}
				else if (m == 'p') {
					Scene.countDown.Go();
				}
				paused ^= m == 'p';
			}
			Host.Step(frame);
			if (pad != null) {
				pad.DPad.SetValue(0f, 0f);
			}
		}
	}
	
	/// <summary>
	/// One row: its coverage, its class and a character per column, an occupant before the
	/// column's state.
	/// </summary>
	static string Row(Slice slice) {
		int z = slice.Index();
		Liquid liquid = slice as Liquid;
		Vector3 player = MainPlayer.Instance.transform.position;
		StringBuilder cells = new StringBuilder();
		for (int x = 0; x < slice.walkability.Length; x++) {
			if (Mathf.RoundToInt(player.x) == x && Mathf.RoundToInt(player.z) == z) {
				cells.Append('P');
			}
			else if (Stands<Enemy>(x, z)) {
				cells.Append('Z');
			}
			else if (Drives(x, z)) {
				cells.Append('C');
			}
			else if (Stands<Pickup>(x, z)) {
				cells.Append('$');
			}
			else if (liquid != null && liquid.floaters.Exists(f => f != null && f.Covers(x))) {
				cells.Append('=');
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
	/// What the HUD shows: score and best, coins, hearts, the weapon held (it rides on the player)
	/// with its ammo, the timed pickups running on the player, paused or not (with the countdown
	/// while it shows), dead or not, and the gamepad hints while they show.
	/// </summary>
	static string Hud() {
		MainPlayer player = MainPlayer.Instance;
		Weapon weapon = player.GetComponentInChildren<Weapon>();
		List<string> pickups = new List<string>();
		foreach (Pickup p in player.GetComponentsInChildren<Pickup>()) {
			if (p.pickupType != PickupType.Weapon && p.timer > 0f) {
				pickups.Add(p.pickupType + " " + p.timer.ToString("0.0", CultureInfo.InvariantCulture) + "s");
			}
		}
		return "HUD: score " + GameData.GetScore() + "  best " + GameData.GetTopScore()
			+ "  coins " + GameData.GetNumCoins()
			+ "  hearts " + GameData.playerHealth + "/" + MainPlayer.maxHealth
			+ "  weapon " + (weapon != null ? weapon.weaponType + " ammo " + weapon.ammo.ToString("0.#", CultureInfo.InvariantCulture) : "none")
			+ "  pickups " + (pickups.Count > 0 ? string.Join(", ", pickups) : "none")
			+ "  " + (GameData.gameState == GameState.PAUSED ? "paused" : "running")
			+ (Scene.countDown.gameObject.activeSelf ? " (countdown " + Scene.countDown.textObj.text + ")" : "")
			+ "  " + (player.IsDead() ? "dead" : "alive")
			+ (UnityEngine.Object.FindObjectOfType<GamePadButtonsThing>() != null ? "  pad hints" : "");
	}
	
	/// <summary>
	/// Whether a car on row z covers the middle of column x.
	/// </summary>
	static bool Drives(int x, int z) {
		foreach (Car car in UnityEngine.Object.FindObjectsOfType<Car>()) {
			Vector3 p = car.transform.position;
			BoxCollider box = car.collider as BoxCollider;
			if (Mathf.RoundToInt(p.z) == z && box != null && Mathf.Abs(x - p.x) <= box.size.x / 2f) {
				return true;
			}
		}
		return false;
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
