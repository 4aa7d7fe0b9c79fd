// Stand-in for InControl's InputManager (InControl gamepad library): reports the active pad and
// updates it once per frame, at UnityEngine.Host.FrameStarted (before the scripts' Update).
// One device at a time.
//
// Host calls (start, tests):
//   public static void Attach(InputDevice device)   plugs the pad in: IsAttached becomes true and it
//                                                   becomes ActiveDevice (a pad attached before is
//                                                   unplugged).
//   public static void Detach()                     unplugs it: ActiveDevice is again a detached
//                                                   device reading zero.
//   public static void Reset()                      Detach and forget everything; call between tests.
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		static InputDevice detachedDevice = new InputDevice();
		static InputDevice attachedDevice;

		public static InputDevice ActiveDevice
		{
			get { return attachedDevice ?? detachedDevice; }
		}

		public static void Attach( InputDevice device )
		{
			if (device == null || device == detachedDevice)
				throw new System.ArgumentException( "Attach needs a new InputDevice", "device" );
			Detach();
			attachedDevice = device;
			device.IsAttached = true;
			// Removed first so the handler is never added twice.
			Host.FrameStarted -= UpdateDevice;
			Host.FrameStarted += UpdateDevice;
		}

		public static void Detach()
		{
			if (attachedDevice != null)
			{
				attachedDevice.IsAttached = false;
				attachedDevice = null;
			}
		}

		public static void Reset()
		{
			Detach();
			Host.FrameStarted -= UpdateDevice;
			detachedDevice = new InputDevice();
		}

		static void UpdateDevice()
		{
			if (attachedDevice != null)
				attachedDevice.Update();
		}
	}
}
