// Stand-in for InControl's InputControl (InControl gamepad library): one button or one axis of a
// pad. The value fed by the host becomes current at the start of the next frame, so WasPressed is
// true only on the frame the control goes down.
//
// Host call (start, tests):
//   public void SetValue(float value)   value in -1..1 (clamped); 0 = released, anything else = down.
//                                        Takes effect at the next UnityEngine.Host.Step, and only on
//                                        the attached device (see InputManager).
namespace InControl
{
	public class InputControl
	{
		float pendingValue;
		float value;
		bool isPressed;
		bool wasPressed;

		public void SetValue( float value )
		{
			pendingValue = System.Math.Max( -1f, System.Math.Min( 1f, value ) );
		}

		public bool WasPressed
		{
			get { return wasPressed; }
		}

		internal bool IsPressed
		{
			get { return isPressed; }
		}

		// Called once per frame by the device: the fed value becomes the current state.
		internal void Update()
		{
			bool pressedBefore = isPressed;
			value = pendingValue;
			isPressed = value != 0f;
			wasPressed = isPressed && !pressedBefore;
		}

		public static implicit operator float( InputControl control )
		{
			return control.value;
		}
	}
}
