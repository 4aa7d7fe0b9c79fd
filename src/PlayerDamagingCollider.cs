/*
 * Places a damage-carrying collider, multiplies its prefab scale by the given scale, and destroys
 * it after ttl seconds.
 */
using UnityEngine;

public class PlayerDamagingCollider : MonoBehaviour {
	public int damage;
	
	public void Init (Vector3 position, Vector3 scale, float ttl)
	{
		transform.position = position;
		Vector3 ls = transform.localScale;
		ls.Scale(scale);
		transform.localScale = ls;
		Destroy (gameObject, ttl);
	}
}
