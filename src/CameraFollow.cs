using UnityEngine;

/// <summary>
/// Keeps the camera over the board. It looks at the middle of the farthest row the player has
/// reached, never at a row below the oldest one still laid; after TargetPlayer it follows the
/// player itself, sideways too. The calls are ignored while no camera has woken.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	private const float boardCentreX = 4.5f;
	
	// Where the camera stands from the point it looks at, and how fast it closes in (per second).
	public Vector3 offset;
	public float followSpeed = 3f;
	
	private static CameraFollow cameraFollow;
	
	private bool targetingPlayer = false;
	private float farthestZ = 0f;
	private float minZ = float.MinValue;
	
	public static void TargetPlayer() {
		if (cameraFollow != null) {
			cameraFollow.targetingPlayer = true;
		}
	}
	
	/// <summary>
	/// Raises the lowest row the camera may look at; a lower z leaves it as it is.
	/// </summary>
	public static void IncreaseMinZ(int z) {
		if (cameraFollow != null && z > cameraFollow.minZ) {
			cameraFollow.minZ = z;
		}
	}
	
	void Awake() {
		cameraFollow = this;
	}
	
	void Update() {
		Vector3 focus = new Vector3(boardCentreX, 0f, farthestZ);
		MainPlayer player = MainPlayer.Instance;
		if (player != null) {
			if (targetingPlayer) {
				focus = player.transform.position;
			}
			else {
				farthestZ = Mathf.Max(farthestZ, player.transform.position.z);
				focus.z = farthestZ;
			}
		}
		focus.z = Mathf.Max(focus.z, minZ);
		transform.position = Vector3.Lerp(transform.position, focus + offset, Mathf.Min(1f, followSpeed * Time.deltaTime));
	}
}
