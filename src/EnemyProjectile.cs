using UnityEngine;

/// <summary>
/// An enemy's shot (the monsters' spit, the turret's bolts). Init sets it flying straight along
/// the given direction; it hurts the player it touches and is gone on that hit, on touching an
/// obstacle, or after timeToLive.
/// </summary>
public class EnemyProjectile : MonoBehaviour
{
	public float speed;
	public int damage = 1;
	public float timeToLive;

	public void Init(Vector3 position, Vector3 direction)
	{
		transform.position = position;
		transform.forward = direction;

		Destroy(gameObject, timeToLive);
	}

	void Update()
	{
		if (GameData.gameState == GameState.PAUSED)
			return;

		transform.position += transform.forward * speed * Time.deltaTime;
	}

	void OnTriggerEnter(Collider other)
	{
		MainPlayer player = other.GetComponent<MainPlayer>();
		if (player != null) {
			player.Damage(damage, false);
			Destroy(gameObject);
		} else if (other.GetComponent<Obstacle>() != null) {
			Destroy(gameObject);
		}
	}
}
