// Stand-in for the XboxCtrlrInput gamepad reader plug-in. The host holds pad inputs by name
// ("pad1.A", "pad2.Up", "pad1.LeftStickY") through UnityEngine.Input.Hold; controller First..Fourth
// are pads 1..4.
using UnityEngine;

namespace XboxCtrlrInput
{
	public enum XboxController { First = 1, Second = 2, Third = 3, Fourth = 4 }
	public enum XboxButton { A, B, X, Y, Start, Back, LeftBumper, RightBumper }
	public enum XboxAxis { LeftStickX, LeftStickY, RightStickX, RightStickY, LeftTrigger, RightTrigger }
	public enum XboxDPad { Up, Down, Left, Right }

	public static class XCI
	{
		static string Pad(XboxController c) => "pad" + (int)c + ".";

		public static bool GetButton(XboxButton button, XboxController controller) => Input.GetButton(Pad(controller) + button);
		public static bool GetButtonDown(XboxButton button, XboxController controller) => Input.Down(Pad(controller) + button);
		public static bool GetDPadDown(XboxDPad padDirection, XboxController controller) => Input.Down(Pad(controller) + padDirection);
		public static float GetAxis(XboxAxis axis, XboxController controller) => Input.GetAxis(Pad(controller) + axis);
	}
}
