/*
 * Turns the object each frame from the active InControl device's left stick: horizontal tilt spins
 * it around world down and vertical tilt around world right.
 */
using UnityEngine;

using InControl;


namespace BasicExample
{
	public class CubeController : MonoBehaviour
	{
		
		void Update()
		{
			var device = InputManager.ActiveDevice;
			
			// At full tilt this turns 500 degrees per second, and multiplying by deltaTime keeps
			// that rate the same at any frame rate.
			transform.Rotate( Vector3.down, 500.0f * Time.deltaTime * device.LeftStickX, Space.World );
			transform.Rotate( Vector3.right, 500.0f * Time.deltaTime * device.LeftStickY, Space.World );
		}
	}
}
