// Stand-in for the engine's object model: Object (names, destroyed objects compare equal to null,
// Instantiate and Destroy), GameObject, Component, Behaviour and MonoBehaviour, with the
// GetComponent family and AddComponent.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		string _name;

		public virtual string name { get => _name; set => _name = value; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		/// <summary>
		/// Compares references only, so a destroyed object's Equals(null) is false here, whereas in
		/// Unity Equals uses the same destroyed-equals-null test as ==.
		/// </summary>
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Engine.QueueDestroy(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.QueueDestroy(obj, t);

		public static T Instantiate<T>(T original) where T : Object
		{
			Transform src = Engine.GameObjectOf(original).transform;
			return Engine.Copy(original, g => { g.transform.localScale = src.localScale; g.transform.SetPositionAndRotation(src.position, src.rotation); });
		}
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			Transform src = Engine.GameObjectOf(original).transform;
			return Engine.Copy(original, g => { g.transform.Attach(parent); g.transform.SetLocal(src.localPosition, src.localRotation, src.localScale); });
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> Engine.Copy(original, g => g.transform.SetPositionAndRotation(position, rotation));
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
			=> Engine.Copy(original, g => { g.transform.Attach(parent); g.transform.SetPositionAndRotation(position, rotation); });
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			Engine.Register(this);
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public int layer { get; set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = Engine.NewComponent(type);
			Attach(c);
			Engine.RefreshOne(this, c);
			return c;
		}
		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components)
				if (c is T t && !c.destroyed) list.Add(t);
			foreach (Transform child in g._transform.children)
				Collect(child.gameObject, includeInactive, list);
		}
		/// <summary>
		/// Climbs through inactive objects as well; Unity's GetComponentInParent without
		/// includeInactive returns only components on active objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, live, started;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		internal virtual bool isEnabled => true;

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled == value) return; _enabled = value; if (go != null) Engine.RefreshOne(go, this); }
		}
		internal override bool isEnabled => _enabled;
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = this };
			// Starts even when the object is inactive, where Unity logs an error and does not
			// start it; the first step runs at once, as in Unity.
			if (routine.MoveNext()) Engine.coroutines.Add(co);
			return co;
		}
		public static void print(object message) => Debug.Log(message);
	}
}
