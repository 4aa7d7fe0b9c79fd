/*
 * Counts calls to Progress and returns true only on the call where the count reaches bend.
 */
using UnityEngine;
using System;

public class Walkway {
	public int index;
	public int bend;
	public int progress;

	public Walkway (int ind, int bend) {
		index = ind;
		this.bend = bend;
		progress = 0;
	}

	public bool Progress () {
		progress++;
		if (progress == bend) {
			return true;
		}
		return false;
	}
}
