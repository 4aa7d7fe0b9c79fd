// Stand-in for InControl's InputDevice (InControl gamepad library): one gamepad with numbered
// buttons, two sticks and a d-pad. The device InputManager reports when none is attached is a
// detached one whose controls stay at zero.
//
// Host calls (start, tests):
//   new InputDevice()
//   public InputControl Button(int index)   button number index (0, 1, ...), made on first use;
//                                           feed it with Button(i).SetValue(1f) / SetValue(0f).
//   LeftStick / RightStick / DPad .SetValue(x, y)
// Fed values take effect at the next UnityEngine.Host.Step while the device is attached.
using System.Collections.Generic;

namespace InControl
{
	public class InputDevice
	{
		readonly List<InputControl> buttons = new List<InputControl>();
		readonly InputControl noButton = new InputControl();
		readonly TwoAxisInputControl leftStick = new TwoAxisInputControl();
		readonly TwoAxisInputControl rightStick = new TwoAxisInputControl();
		readonly TwoAxisInputControl dPad = new TwoAxisInputControl();

		public bool IsAttached { get; internal set; }

		public TwoAxisInputControl LeftStick
		{
			get { return leftStick; }
		}

		public TwoAxisInputControl RightStick
		{
			get { return rightStick; }
		}

		public TwoAxisInputControl DPad
		{
			get { return dPad; }
		}

		public InputControl LeftStickX
		{
			get { return leftStick.X; }
		}

		public InputControl LeftStickY
		{
			get { return leftStick.Y; }
		}

		// The button that went down this frame, else one held down, else a control reading zero.
		public InputControl AnyButton
		{
			get
			{
				InputControl held = null;
				foreach (InputControl button in buttons)
				{
					if (button.WasPressed)
						return button;
					if (held == null && button.IsPressed)
						held = button;
				}
				return held ?? noButton;
			}
		}

		public InputControl Button( int index )
		{
			if (index < 0)
				throw new System.ArgumentOutOfRangeException( "index" );
			while (buttons.Count <= index)
				buttons.Add( new InputControl() );
			return buttons[index];
		}

		internal void Update()
		{
			foreach (InputControl button in buttons)
				button.Update();
			leftStick.Update();
			rightStick.Update();
			dPad.Update();
		}
	}
}
