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
	
	protected override void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		carry(transform.position - lastPosition);
		lastPosition = transform.position;
	}
}
