// Small helpers that keep the scenes short: objects placed under a parent, components added with
// the fields the engine's inspector would have set, texts and blank meshes.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	static class Build
	{
		// Layers: 0 is the ground and scenery, 2 ignores raycasts (pick-ups, sensors, kill fields),
		// 8 the players' mechs, 9 the map's base layer (players' icons 10..13), 14 projectiles.
		public const int Default = 0, IgnoreRaycast = 2, Mechs = 8, MapBase = 9, Projectiles = 14;

		public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
		{
			var g = new GameObject(name);
			if (parent != null) g.transform.SetParent(parent.transform);
			g.transform.localPosition = new Vector3(x, y, z);
			g.transform.localRotation = Quaternion.identity;
			g.transform.localScale = Vector3.one;
			return g;
		}

		public static GameObject Turn(this GameObject g, float x, float y, float z)
		{
			g.transform.localEulerAngles = new Vector3(x, y, z);
			return g;
		}

		public static GameObject Scale(this GameObject g, float s)
		{
			g.transform.localScale = Vector3.one * s;
			return g;
		}

		public static GameObject Layer(this GameObject g, int layer)
		{
			g.layer = layer;
			return g;
		}

		public static GameObject Off(this GameObject g)
		{
			g.SetActive(false);
			return g;
		}

		public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
		{
			T c = g.AddComponent<T>();
			set?.Invoke(c);
			return c;
		}

		public static Text Label(GameObject parent, string name, string text = "") => Obj(name, parent).Add<Text>(t => t.text = text);

		// Art is blank: a mesh is an empty renderer with a named material.
		public static GameObject Mesh(GameObject parent, string name, Material material, float x = 0, float y = 0, float z = 0)
		{
			GameObject g = Obj(name, parent, x, y, z);
			g.Add<MeshRenderer>(r => r.sharedMaterial = material);
			return g;
		}

		public static int Mask(params int[] layers)
		{
			int m = 0;
			foreach (int l in layers) m |= 1 << l;
			return m;
		}
	}
}
