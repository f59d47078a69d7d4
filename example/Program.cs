// The start: registers the scenes, loads the first one (RootScene unless named) and runs the
// commands read from standard input, one a line, until the input ends.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Scenes.Register();
			Engine.Reset();
			var runner = new Runner(Console.Out);
			runner.Load(args.Length > 0 ? args[0] : "RootScene");
			string line;
			while ((line = Console.ReadLine()) != null) runner.Execute(line);
		}
	}
}
