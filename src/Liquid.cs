using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A row of liquid: every column drowns, and floaters drift across it in the row's direction
/// (true: towards higher x) at its speed, one after another on a random rhythm.
/// </summary>
public class Liquid : Slice
{
	// Floater lengths in columns, and the open columns between one floater and the next.
	private const int minFloaterLength = 2;
	private const int maxFloaterLength = 4;
	private const float minGap = 1.5f;
	private const float maxGap = 4f;
	// Floaters laid across the row before it is first seen.
	private const int preSimulatedFloaters = 4;
	
	public float speed;
	public bool direction;
	public List<Floater> floaters = new List<Floater>();
	
	private float timeUntilNextFloater;
	
	/// <summary>
	/// Copies the previous row's traversability as it is, element by element; an empty or shorter
	/// array leaves the remaining columns closed.
	/// </summary>
	protected void CopyTraversability(bool[] previousTraversability) {
		for (int i = 0; i < traversability.Length && i < previousTraversability.Length; i++) {
			traversability[i] = previousTraversability[i];
		}
	}
	
	/// <summary>
	/// Marks the liquid deadly and lays floaters across it, as if it had been flowing already.
	/// </summary>
	protected virtual void Start() {
		for (int i = 0; i < death.Length; i++) {
			death[i] = true;
		}
		preSimulate(preSimulatedFloaters);
	}
	
	protected virtual void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		floaters.RemoveAll(f => f == null);
		
		timeUntilNextFloater -= Time.deltaTime;
		if (timeUntilNextFloater <= 0f) {
			spawnFloater();
		}
	}
	
	/// <summary>
	/// Spawns up to numFloaters floaters and moves each on by the time the ones after it took to
	/// come, so the row starts covered the way it would be after flowing that long. It stops before
	/// the first floater would be carried past the far edge, so every floater starts on the board
	/// or entering it.
	/// </summary>
	protected virtual void preSimulate(int numFloaters) {
		for (int i = 0; i < numFloaters; i++) {
			if (floaters.Count > 0 && !onBoard(floaters[0].transform.position.x + signedSpeed() * timeUntilNextFloater, floaters[0].length)) {
				return;
			}
			foreach (Floater f in floaters) {
				f.transform.position += Vector3.right * (signedSpeed() * timeUntilNextFloater);
			}
			spawnFloater();
		}
	}
	
	/// <summary>
	/// Logs unless a liquid makes floaters of its own.
	/// </summary>
	protected virtual Floater MakeNewFloater(float speed, int length, Floater lastFloater) {
		return Log.Create(this, speed, length, lastFloater);
	}
	
	/// <summary>
	/// The next floater, after the last one; the rhythm is the floater's own length plus a random
	/// gap, crossed at the row's speed.
	/// </summary>
	private void spawnFloater() {
		int length = Random.Range(minFloaterLength, maxFloaterLength + 1);
		Floater last = floaters.Count > 0 ? floaters[floaters.Count - 1] : null;
		Floater f = MakeNewFloater(signedSpeed(), length, last);
		if (f != null) {
			floaters.Add(f);
		}
		timeUntilNextFloater = (length + Random.Range(minGap, maxGap)) / speed;
	}
	
	/// <summary>
	/// True when a floater of the given length at x covers a column of the row.
	/// </summary>
	private bool onBoard(float x, int length) {
		return x <= walkability.Length - 1 && x + length - 1 >= 0;
	}
	
	private float signedSpeed() {
		return direction ? speed : -speed;
	}
}
