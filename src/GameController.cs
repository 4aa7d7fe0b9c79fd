using UnityEngine;

/// <summary>
/// Runs the game: starts the map when the scene starts, keeps the board laid ahead of the player
/// every frame, and pauses and resumes play.
/// </summary>
public class GameController : MonoBehaviour
{
	void Start() {
		MapGenerator.Instance.StartMap();
	}
	
	/// <summary>
	/// One row at most is laid a frame, so a player who jumps ahead is caught up over the next
	/// frames.
	/// </summary>
	void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		MainPlayer player = MainPlayer.Instance;
		if (player != null) {
			MapGenerator.Instance.UpdateProgress(player.SliceIndex());
		}
	}
	
	public void Pause(bool paused) {
		GameData.gameState = paused ? GameState.PAUSED : GameState.RUN;
	}
}
