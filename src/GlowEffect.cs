/*
 * Creates a glow effect through the prefab factory at the given position and destroys it after the
 * given number of seconds.
 */
using UnityEngine;

public class GlowEffect : MonoBehaviour {
	
	public static GlowEffect Create(Vector3 position, float time){

		GameObject glow = PrefabFactory.Instance.CreateGlowEffect();
		GlowEffect glowEffect = glow.GetComponent<GlowEffect>();
		glowEffect.transform.position = position;	
		
		Destroy (glow, time);
		
		return glowEffect;
		
	}

}
