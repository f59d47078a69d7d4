// Stand-in for the engine's rendering, animation and sound components. There is no renderer:
// cameras, canvases, renderers, materials and particles keep the values the scripts set. The
// Animator keeps its parameters and calls the clip events that the scene lists for it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public float scaleFactor = 1;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		public Material material
		{
			get { if (sharedMaterial == null) sharedMaterial = new Material(name); return sharedMaterial; }
			set => sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer { }

	// Assets: the scene names them; they are not objects of the scene.
	public class Material : Object
	{
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
	}
	public class Texture : Object { }
	public class RenderTexture : Texture { public RenderTexture(string name) { this.name = name; } }
	public class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Debug.Log("PlayClipAtPoint " + (clip == null ? "null" : clip.name) + " at " + position);
		}
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The clip events of the scene: when a parameter becomes a value, after a delay in seconds
		// (if it still has that value then), call these methods on the scripts of this object.
		List<(string param, object value, float delay, string[] methods)> events = new List<(string, object, float, string[])>();
		List<(float due, int row)> pending = new List<(float, int)>();

		public void AddEvent(string parameter, object value, float delay, params string[] methodNames)
		{
			events.Add((parameter, value, delay, methodNames));
		}

		public void SetFloat(string name, float value) => Set(name, value, false);
		public void SetBool(string name, bool value) => Set(name, value, false);
		public void SetTrigger(string name) => Set(name, true, true);

		void Set(string name, object value, bool trigger)
		{
			object old = parameters.TryGetValue(name, out object o) ? o : value is bool ? false : (object)0f;
			bool changed = !Equals(old, value);
			parameters[name] = trigger ? false : value;
			if (!changed && !trigger) return;
			for (int i = 0; i < events.Count; i++)
			{
				if (events[i].param != name || !Equals(events[i].value, value)) continue;
				if (events[i].delay <= 0) Fire(i);
				else pending.Add((Engine.time + events[i].delay, i));
			}
		}

		void Update()
		{
			foreach (var p in pending.ToArray())
			{
				if (p.due > Engine.time) continue;
				pending.Remove(p);
				var e = events[p.row];
				if (parameters.TryGetValue(e.param, out object v) && Equals(v, e.value)) Fire(p.row);
			}
		}

		void Fire(int row)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			foreach (string m in events[row].methods)
				foreach (Component c in gameObject.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, m);
		}
	}
}
