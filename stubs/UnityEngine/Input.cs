// Stand-in for the engine's Input and KeyCode. The host (example or test) sets what is held for
// the frames it runs; a key or button is "down" only in the first frame of its hold.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>Starts a new hold: these keys, buttons ("Fire1", "pad1.A") and axes ("Mouse X",
		/// "scroll", "pad1.LeftStickY") are held until the next call.</summary>
		public static void Hold(IEnumerable<string> names, IDictionary<string, float> axisValues = null)
		{
			held = new HashSet<string>(names);
			before = new HashSet<string>();
			axes = axisValues == null ? new Dictionary<string, float>() : new Dictionary<string, float>(axisValues);
		}

		internal static void EndFrame() { before = new HashSet<string>(held); }
		internal static bool Held(string name) => held.Contains(name);
		internal static bool Down(string name) => held.Contains(name) && !before.Contains(name);
		internal static float Axis(string name) => axes.TryGetValue(name, out float v) ? v : 0;

		public static bool GetKey(KeyCode key) => Held(key.ToString());
		public static bool GetKeyDown(KeyCode key) => Down(key.ToString());
		public static bool GetButton(string name) => Held(name);
		public static float GetAxis(string name) => Axis(name);
		public static Vector2 mouseScrollDelta => new Vector2(0, Axis("scroll"));
	}

	// The engine's numbers where the code counts on them: Alpha0..Alpha9 are 48..57.
	public enum KeyCode
	{
		Tab = 9, Escape = 27, Space = 32, Minus = 45,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Equals = 61,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1
	}
}
