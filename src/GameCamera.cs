/*
 * Drives two camera effects through static calls that reach the instance stored by Awake and do
 * nothing before it runs: a Perlin-noise jitter while taking damage and, on death, a zoom-in with
 * a shake that fades out. Update applies whichever flags are set, every frame.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour {
	private const float zoomSpeed = 1.0f;
	private const float zoomedOrthoFactor = 0.8f;
	private const float shakeSpeedX = 8.0f;
	private const float shakeSpeedY = 8.0f;
	private const float shakeDistDecay = 0.05f;
	
	private static GameCamera gameCamera;

	private bool isDoingDeathEffect = false;
	private bool isShaking = false;
	private bool isDoingDamageEffect = false;
	
	private float targetOrthoSize;
	private float shakeDistX = 0.10f;
	private float shakeDistY = 0.10f;
	
	public static void DoDeathEffect(bool shake = true) {
		if (gameCamera != null) {
			gameCamera.doDeathEffect(shake);
		}
	}
	
	public static void DoDamageEffect() {
		if (gameCamera != null) {
			gameCamera.doDamageEffect();
		}
	}
	
	private void doDeathEffect(bool shake) {
		// A later call can switch shaking on but never off, and the early return below keeps the
		// zoom target from shrinking twice.
		isShaking = isShaking || shake;
		
		if (isDoingDeathEffect) {
			return;
		}
		
		// For example, an orthographic size of 5 becomes a target of 4, which Update reaches at 1
		// unit per second.
		targetOrthoSize *= zoomedOrthoFactor;
		
		CameraFollow.TargetPlayer();
		
		isDoingDeathEffect = true;
	} 
	
	private void doDamageEffect() {
		if (isDoingDeathEffect || isDoingDamageEffect) {
			return;
		}
		
		isDoingDamageEffect = true;
		StartCoroutine(WaitThenStopDamageEffect(0.3f));
	}
	
	private IEnumerator WaitThenStopDamageEffect(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		isDoingDamageEffect = false;
	}
	
	void Awake() {
		gameCamera = this;
		
		targetOrthoSize = camera.orthographicSize;
	}
	
	void Update() {
		if (isDoingDamageEffect) {
			// PerlinNoise gives about 0 to 1, so subtracting 0.5 centres it on zero; at a distance
			// of 0.10 each axis moves by up to about ±0.05 per frame.
			transform.position += transform.right
				* (Mathf.PerlinNoise(Time.time * shakeSpeedX, 0.0f) - 0.5f)
				* shakeDistX;
			transform.position += transform.up 
				* (Mathf.PerlinNoise(Time.time * shakeSpeedX, 1.0f) - 0.5f) 
				* shakeDistY;	
		}
		
		if (!isDoingDeathEffect) {
			return;
		}
		
		camera.orthographicSize = Mathf.MoveTowards(camera.orthographicSize, targetOrthoSize, zoomSpeed * Time.deltaTime);
		
		if (isShaking) {
			transform.position += transform.right 
				* (Mathf.PerlinNoise(Time.time * shakeSpeedX, 0.0f) - 0.5f) 
				* shakeDistX;
			transform.position += transform.up 
				* (Mathf.PerlinNoise(Time.time * shakeSpeedX, 1.0f) - 0.5f) 
				* shakeDistY;
			
			// At 0.05 per second the starting 0.10 distances reach zero after 2 seconds.
			shakeDistX = Mathf.MoveTowards(shakeDistX, 0.0f, Time.deltaTime * shakeDistDecay);
			shakeDistY = Mathf.MoveTowards(shakeDistY, 0.0f, Time.deltaTime * shakeDistDecay);
		}
	}
}
