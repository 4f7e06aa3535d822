// Stand-in for Unity's engine (UnityEngine): Object, GameObject, Component, Transform, MonoBehaviour.
// Only the members the game's scripts call, with the behaviour DESIGN.md gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !IsNull(o); }
		static bool IsNull(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object b ? this == b : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Unity keeps only a root GameObject and warns for any other. This stub keeps the root
			// of whatever object it is given.
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.Live().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, asset;
		internal string prefabPath;
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			asset = Engine.buildingAsset;
			Engine.Register(this);
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Engine.AwakeTree(this);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform))
			{
				var rt = new RectTransform();
				rt.CopyFrom(transform);
				components[0] = rt;
				transform = rt;
				return rt;
			}
			// one Graphic (Image, Text) an object, as in Unity
			var graphic = GetComponent<UI.Graphic>();
			if (graphic != null && typeof(UI.Graphic).IsAssignableFrom(type))
			{
				Debug.LogError("Can't add component '" + type.Name + "' to " + name + " because it conflicts with the existing '" + graphic.GetType().Name + "' derived component!");
				return null;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			Engine.SerializedDefaults(c);
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Added(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type) { foreach (var c in components) if (c.GetType().Name == type) return c; return null; }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// Unity sends no messages to inactive objects. This stub calls receivers whether or not
		/// the object is active.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
			{
				var m = Engine.FindMethod(mb.GetType(), methodName, value);
				if (m == null && mb.GetType().GetMethod(methodName) != null)
					Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name);
				if (m == null) continue;
				received = true;
				var args = m.GetParameters().Length == 1 ? new[] { value } : new object[0];
				if (m.Invoke(mb, args) is IEnumerator e) mb.StartCoroutine(e);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			var path = name.Trim('/').Split('/');
			foreach (var go in Engine.Live())
				if (go.activeInHierarchy && go.name == path[path.Length - 1] && MatchesPath(go.transform, path)) return go;
			return null;
		}
		static bool MatchesPath(Transform t, string[] path)
		{
			for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.gameObject.name != path[i]) return false;
			return true;
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Engine.Live().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(go => go.tag == tag && go.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return transform.FindInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.FindInChildren<T>(includeInactive).ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		internal IEnumerable<T> FindInChildren<T>(bool includeInactive)
		{
			var go = gameObject;
			if (!includeInactive && !go.activeInHierarchy) yield break;
			foreach (var c in go.components) if (c is T t) yield return t;
			foreach (var child in go.transform.children.ToList())
				foreach (var t in child.FindInChildren<T>(includeInactive)) yield return t;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object wait;
		internal double resumeTime;
		internal int resumeFrame, lastFrame = -1;

		// Runs the routine until its next yield and records what it waits for.
		internal void Step()
		{
			lastFrame = Engine.frame;
			while (true)
			{
				if (done) return;
				try { if (!routine.MoveNext()) { done = true; return; } }
				catch (Exception e) { done = true; Debug.LogError(e.InnerException ?? e); return; }
				var cur = routine.Current;
				wait = null;
				if (cur is WaitForSeconds w) resumeTime = Time.time + w.seconds - 1e-4;
				else if (cur is Coroutine c) { if (c.done) resumeFrame = Engine.frame + 1; else wait = c; }
				else if (cur is IEnumerator e) { var c2 = owner.StartCoroutine(e); if (c2.done) resumeFrame = Engine.frame + 1; else wait = c2; }
				else resumeFrame = Engine.frame + 1;
				if (cur is WaitForSeconds) resumeFrame = 0; else resumeTime = 0;
				return;
			}
		}
		internal bool Ready()
		{
			if (wait is Coroutine c) return c.done;
			return Engine.frame >= resumeFrame && Time.time >= resumeTime;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Unity refuses to start a coroutine on an inactive object and logs an error. This
			// stub starts it anyway.
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.routine == routine) c.done = true; }
		public void StopCoroutine(string methodName)
		{
			// Unity stops by name only the coroutines that were started by name. This stub stops
			// any coroutine of this behaviour whose iterator came from that method.
			foreach (var c in Engine.coroutines)
				if (c.owner == this && c.routine.GetType().Name.Contains("<" + methodName + ">")) c.done = true;
		}
	}
}
