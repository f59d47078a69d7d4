// Loads a scene as the example does and drives it with the example's commands, in process.
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
	public class Game
	{
		readonly StringWriter output = new StringWriter();
		readonly Runner runner;

		static Game() { Scenes.Register(); }

		public Game(string scene)
		{
			Engine.Reset();
			runner = new Runner(output);
			runner.Load(scene);
		}

		public Game Do(params string[] commands)
		{
			foreach (string c in commands) runner.Execute(c);
			return this;
		}

		/// <summary>What the example printed so far; Clear starts afresh.</summary>
		public string Out => output.ToString();
		public Game Clear() { output.GetStringBuilder().Clear(); return this; }

		public static GameObject Obj(string path) => Runner.Find(path);
		public static T Get<T>(string path) => Runner.Find(path).GetComponent<T>();
		public static p_playerController Player(int n) => g_GameManager.gm.playerControllers[n - 1];
		public static string Text(string path) => Get<UnityEngine.UI.Text>(path).text;
	}
}
