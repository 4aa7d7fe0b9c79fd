/*
 * Lets a shot pass when its piercing level is at least this obstacle's, in the order None, Flesh,
 * Wood, Metal; Hit is an empty overridable hook.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	public Piercing piercing;
	
	public bool CanPierce (Piercing p) {
		switch (piercing) {
		case Piercing.None:
			return true;
		case Piercing.Flesh:
			if (p == Piercing.None) {
				return false;
			}
			return true;
		case Piercing.Wood:
			if (p == Piercing.None || p == Piercing.Flesh) {
				return false;
			}
			return true;
		case Piercing.Metal:
			if (p == Piercing.None || p == Piercing.Flesh || p == Piercing.Wood) {
				return false;
			}
			return true;
		}
		return false;
	}
	
	public virtual void Hit (int damage) {
		
	}
}
