/*
 * Spins its object by rotationRate degrees per second unless paused. Projectile.Init removes it
 * outside minLevel to maxLevel.
 */
using UnityEngine;

public class ProjectileComponent : MonoBehaviour 
{
	public int minLevel;
	public int maxLevel;
	public Vector3 rotationRate = Vector3.zero;


	void Update()
	{
		if (GameData.gameState == GameState.PAUSED)
            return;
		
		if (rotationRate != Vector3.zero)
		{
			transform.Rotate (rotationRate * Time.deltaTime);
		}
	}
}
