// Stand-in for the engine's static services and small types: Time, Debug, Gizmos, Screen, Cursor,
// RenderSettings, GUI, AsyncOperation, the enums and the attributes the scripts carry.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 0.02 seconds scaled by timeScale, where Unity reports the measured frame time;
		/// unscaledDeltaTime is likewise fixed here.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
		public static float unscaledDeltaTime => 0.02f;
		public static float time => Engine.time;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
		public static void LogError(object message) => Engine.Print("[error] " + (message?.ToString() ?? "Null"));
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080, whereas Unity reports the real screen size.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class GUI
	{
		// True in the frame in which the host clicks this label, and only when called from OnGUI.
		public static bool Button(Rect position, string text)
		{
			// Outside OnGUI this returns false, whereas Unity throws.
			if (!Engine.inGUI) return false;
			Engine.guiButtons.Add(text);
			return Engine.Clicked(text);
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public class SelectionBaseAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Method)] public class RPC : Attribute { }
}
