using UnityEngine;

/// <summary>
/// A floater moved by its animation instead of a speed (a bobbing platform): each frame it
/// carries the player standing on it by as much as the animation moved it.
/// </summary>
public class AnimatedFloater : Floater
{
	private Vector3 lastPosition;
	
	void Start() {
		lastPosition = transform.position;
	}
	
	/// <summary>
	/// While the game is paused the platform's animation (on the platform above) holds still.
	/// </summary>
	protected override void Update() {
		transform.parent.animation.enabled = GameData.gameState != GameState.PAUSED;
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		carry(transform.position - lastPosition);
		lastPosition = transform.position;
	}
}
