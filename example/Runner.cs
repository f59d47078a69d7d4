// The engine's part, as a console: reads commands, runs frames with the input held, and prints
// what the screen shows (each UI Text whose text or visibility changed, the GUI buttons drawn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	public class Runner
	{
		readonly TextWriter output;
		/// <summary>
		/// The last text and visibility printed per Text, so PrintScreen writes only changes.
		/// </summary>
		readonly Dictionary<Text, (string text, bool visible)> shown = new Dictionary<Text, (string, bool)>();
		string buttons = "";

		public Runner(TextWriter output)
		{
			this.output = output;
			// The engine prints through this writer, and the screen is printed just before a scene
			// load, so the outgoing scene's last changes appear.
			Engine.output = output.WriteLine;
			Engine.beforeSceneLoad = PrintScreen;
		}

		public void Load(string scene)
		{
			SceneManager.LoadScene(scene);
			PrintScreen();
		}

		public void Execute(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			try { Command(words, line); }
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) { output.WriteLine("? " + e.Message); }
			PrintScreen();
		}

		void Command(string[] words, string line)
		{
			switch (words[0])
			{
				case "wait":
					Frames(int.Parse(words[1]), new string[0]);
					break;
				case "click":
					// "click " is six characters, so the rest of the line, inner spaces included,
					// is the button's label.
					Engine.Click(line.Trim().Substring(6));
					Frames(1, new string[0]);
					break;
				case "call":
					Call(words[1], words[2], words.Length > 3 ? words[3] : null);
					Frames(1, new string[0]);
					break;
				case "load":
					// Loads without running a frame; Execute prints the screen afterwards.
					SceneManager.LoadScene(words[1]);
					break;
				case "show":
					Show(words[1]);
					break;
				default:
					// A leading positive count gives the number of frames: "5 Fire1 Mouse_X=0.5"
					// runs 5 frames with Fire1 held. "Fire1", "0 Fire1" or "-3" run one frame,
					// with every word, the number included, taken as input.
					int n = int.TryParse(words[0], out int count) ? count : 0;
					Frames(n > 0 ? n : 1, n > 0 ? words.Skip(1) : words);
					break;
			}
		}

		// Key names (Escape, Alpha2, Mouse1), button names (Fire1), pad inputs (pad1.A, pad1.Up) and
		// axes as NAME=VALUE (Mouse_X=0.5, scroll=1, pad1.LeftStickY=1).
		void Frames(int n, IEnumerable<string> inputs)
		{
			var held = new List<string>();
			var axes = new Dictionary<string, float>();
			foreach (string w in inputs)
			{
				// Underscores become spaces only in axis names ("Mouse_X" gives "Mouse X"). Values
				// use the invariant culture, so "0.5" parses anywhere.
				int eq = w.IndexOf('=');
				if (eq < 0) held.Add(w);
				else axes[w.Substring(0, eq).Replace('_', ' ')] = float.Parse(w.Substring(eq + 1), CultureInfo.InvariantCulture);
			}
			Input.Hold(held, axes);
			for (int i = 0; i < n; i++) Engine.RunFrame();
			// Inputs are released after the last frame, so the next command starts with nothing
			// held.
			Input.Hold(new string[0]);
		}

		void Call(string objectName, string method, string arg)
		{
			GameObject g = Find(objectName);
			foreach (Component c in g.GetComponents<Component>())
			{
				// The first public method, inherited ones included, with that name and 0 or 1
				// parameters. The first component that has one wins.
				MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
				if (m == null) continue;
				object[] args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
				// The method's own exception is logged as the engine logs a script's, and the run goes on.
				try { m.Invoke(c, args); }
				catch (TargetInvocationException e) { Engine.Fail(e.InnerException); }
				// Stops at the first match even when the call threw.
				return;
			}
			output.WriteLine("no method " + method + " on " + objectName);
		}

		static object Convert(string arg, Type type)
		{
			// Colours are named by a static Color property, e.g. "red" for Color.red; an unknown
			// name throws ArgumentException, which Execute reports.
			if (type == typeof(Color)) return (typeof(Color).GetProperty(arg) ?? throw new ArgumentException("no colour " + arg)).GetValue(null);
			if (type == typeof(bool)) return bool.Parse(arg);
			return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
		}

		/// <summary>An object by its path (as printed) or by its name.</summary>
		public static GameObject Find(string name)
		{
			GameObject byName = null;
			foreach (GameObject g in Engine.Objects)
			{
				// An exact path wins at once. A name match is only kept, first in Engine.Objects
				// order, in case no path matches.
				if (Path(g) == name) return g;
				if (byName == null && g.name == name) byName = g;
			}
			return byName ?? throw new ArgumentException("no object " + name);
		}

		// Names from the root down; a name shared by siblings gets its place among them: "Player(Clone)[2]".
		public static string Path(GameObject g)
		{
			Transform t = g.transform;
			// Root objects count as siblings of each other.
			IEnumerable<Transform> siblings = t.parent != null ? t.parent.Cast<Transform>() : Engine.Objects.Select(o => o.transform).Where(o => o.parent == null);
			var same = siblings.Where(s => s.name == t.name).ToList();
			// With three siblings named "Player(Clone)", the second prints as "Player(Clone)[2]";
			// a unique name gets no index.
			string name = same.Count > 1 ? t.name + "[" + (same.IndexOf(t) + 1) + "]" : t.name;
			return t.parent == null ? name : Path(t.parent.gameObject) + "/" + name;
		}

		void PrintScreen()
		{
			// Walks a copy of the object list.
			foreach (GameObject g in Engine.Objects.ToArray())
				foreach (Text t in g.GetComponents<Component>().OfType<Text>())
				{
					bool visible = g.activeInHierarchy && t.enabled;
					string text = t.text ?? "";
					bool known = shown.TryGetValue(t, out var before);
					// A Text seen for the first time prints only if it is visible and non-empty.
					// After that it prints when its visibility flips, or when it is visible and
					// its text changed; edits while hidden are not printed.
					if (known ? before.visible != visible || visible && before.text != text : visible && text != "")
						output.WriteLine(Path(g) + ": " + (visible ? text : "(hidden)"));
					shown[t] = (text, visible);
				}
			string now = string.Join(" | ", Engine.guiButtons);
			// The button line prints only when the drawn set changes.
			if (now != buttons) output.WriteLine("buttons: " + (now == "" ? "(none)" : now));
			buttons = now;
		}

		// What the editor's inspector shows.
		void Show(string name)
		{
			GameObject g = Find(name);
			Transform t = g.transform;
			output.WriteLine(Path(g) + ": active " + g.activeInHierarchy + ", layer " + g.layer + ", position " + t.position + ", euler " + t.eulerAngles);
			foreach (Component c in g.GetComponents<Component>())
			{
				if (c is Transform) continue;
				Type type = c.GetType();
				var values = new List<string>();
				// Engine components also list their properties, walking base types up to, but not
				// into, Component, Behaviour or MonoBehaviour.
				bool engine = type.Assembly == typeof(Component).Assembly;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					values.Add(f.Name + "=" + Format(f.GetValue(c)));
				if (engine)
					for (Type b = type; b != typeof(Component) && b != typeof(Behaviour) && b != typeof(MonoBehaviour); b = b.BaseType)
						foreach (PropertyInfo p in b.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
							values.Add(p.Name + "=" + Format(p.GetValue(c)));
				if (c is Behaviour be && !be.enabled) values.Insert(0, "(disabled)");
				output.WriteLine("  " + type.Name + ": " + string.Join(", ", values));
			}
		}

		static string Format(object v)
		{
			switch (v)
			{
				case null: return "null";
				// A white material prints only its name, through the next case.
				case Material m when !m.color.Equals(Color.white): return m.name + " " + m.color;
				// Uses the object's bool conversion, so an object that converts to false prints
				// "null".
				case UnityEngine.Object o: return o ? o.name : "null";
				// 0.33333 prints as "0.333", and 2 as "2".
				case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
				case string s: return "\"" + s + "\"";
				// The string and dictionary cases come before IEnumerable, since both are
				// enumerable too and would otherwise print as lists.
				case IDictionary d: return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Format(d[k]))) + "}";
				case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
				default: return System.Convert.ToString(v, CultureInfo.InvariantCulture);
			}
		}
	}
}
