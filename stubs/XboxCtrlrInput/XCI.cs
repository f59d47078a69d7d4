// Stand-in for the XboxCtrlrInput gamepad reader plug-in. The host holds pad inputs by name
// ("pad1.A", "pad2.Up", "pad1.LeftStickY") through UnityEngine.Input.Hold; controller First..Fourth
// are pads 1..4 and Any is whichever pad.
using UnityEngine;

namespace XboxCtrlrInput
{
	public enum XboxController { Any = 0, First = 1, Second = 2, Third = 3, Fourth = 4 }
	public enum XboxButton { A, B, X, Y, Start, Back, LeftStick, RightStick, LeftBumper, RightBumper }
	public enum XboxAxis { LeftStickX, LeftStickY, RightStickX, RightStickY, LeftTrigger, RightTrigger }
	public enum XboxDPad { Up, Down, Left, Right }

	public static class XCI
	{
		static bool Any(XboxController c, System.Func<string, bool> test)
		{
			if (c != XboxController.Any) return test("pad" + (int)c + ".");
			for (int i = 1; i <= 4; i++)
				if (test("pad" + i + ".")) return true;
			return false;
		}

		public static bool GetButton(XboxButton button, XboxController controller) => Any(controller, p => Input.GetButton(p + button));
		public static bool GetButtonDown(XboxButton button, XboxController controller) => Any(controller, p => Input.GetButton(p + button) && Input.Down(p + button));
		public static bool GetDPadDown(XboxDPad padDirection, XboxController controller) => Any(controller, p => Input.Down(p + padDirection));

		public static float GetAxis(XboxAxis axis, XboxController controller)
		{
			if (controller != XboxController.Any) return Input.GetAxis("pad" + (int)controller + "." + axis);
			for (int i = 1; i <= 4; i++)
			{
				float v = Input.GetAxis("pad" + i + "." + axis);
				if (v != 0) return v;
			}
			return 0;
		}
	}
}
