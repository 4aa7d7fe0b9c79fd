using UnityEngine;

/// <summary>
/// Something floating on a liquid row: it drifts along x at its speed (negative: towards lower
/// x), carries the player standing on one of its columns, and is destroyed once it has drifted
/// off the board. Its position is its first column; it covers length columns from there.
/// </summary>
public class Floater : MonoBehaviour
{
	// Columns of the board, and how far past its edges a floater drifts before it goes.
	private const int boardWidth = 10;
	private const float offBoardMargin = 2f;
	
	public float speed;
	public int length = 1;
	
	protected virtual void Update() {
		if (GameData.gameState == GameState.PAUSED) {
			return;
		}
		Vector3 step = Vector3.right * (speed * Time.deltaTime);
		carry(step);
		transform.position += step;
		
		float x = transform.position.x;
		if ((speed > 0f && x > boardWidth + offBoardMargin) || (speed < 0f && x + length < -offBoardMargin)) {
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// True when x lies on one of the columns the floater covers, within half a column.
	/// </summary>
	public bool Covers(float x) {
		float start = transform.position.x;
		return x >= start - 0.5f && x < start + length - 0.5f;
	}
	
	/// <summary>
	/// Moves the living player by step when it stands on this floater: on its row and its
	/// columns.
	/// </summary>
	protected void carry(Vector3 step) {
		MainPlayer player = MainPlayer.Instance;
		if (player == null || player.IsDead()) {
			return;
		}
		Vector3 p = player.transform.position;
		if (Mathf.RoundToInt(p.z) == Mathf.RoundToInt(transform.position.z) && Covers(p.x)) {
			player.transform.position += step;
		}
	}
}
