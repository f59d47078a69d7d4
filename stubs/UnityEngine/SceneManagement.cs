// Stand-in for the engine's scene manager: the host registers each scene by name with a method
// that builds it; LoadScene replaces the current scene at once, LoadSceneAsync a few frames later.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		public static void Register(string name, Action build) { scenes[name] = build; }
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.QueueLoad(sceneName);
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
		public static int sceneCount => 1;
		public static Scene GetSceneAt(int index) => GetActiveScene();
	}
}
