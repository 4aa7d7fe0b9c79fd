// Stand-in for InControl's TwoAxisInputControl (InControl gamepad library): a stick or d-pad made
// of an X and a Y axis. It counts as pressed while either axis is off zero.
//
// Host call (start, tests):
//   public void SetValue(float x, float y)   each axis in -1..1; takes effect at the next
//                                            UnityEngine.Host.Step on the attached device.
namespace InControl
{
	public class TwoAxisInputControl
	{
		readonly InputControl x = new InputControl();
		readonly InputControl y = new InputControl();
		bool isPressed;
		bool wasPressed;

		public InputControl X
		{
			get { return x; }
		}

		public InputControl Y
		{
			get { return y; }
		}

		public bool WasPressed
		{
			get { return wasPressed; }
		}

		public void SetValue( float x, float y )
		{
			this.x.SetValue( x );
			this.y.SetValue( y );
		}

		internal void Update()
		{
			x.Update();
			y.Update();
			bool pressedBefore = isPressed;
			isPressed = x.IsPressed || y.IsPressed;
			wasPressed = isPressed && !pressedBefore;
		}
	}
}
