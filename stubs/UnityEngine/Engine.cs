// Stand-in for Unity's engine (UnityEngine): the player loop that Unity runs itself.
// A host registers the scene and prefab builders, loads the first scene and calls Frame();
// the scripts see Unity's own behaviour (Awake, Start, Update, coroutines, destroy, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> buildOrder = new List<string>();
		static readonly List<(string path, Func<string, GameObject> build)> prefabs = new List<(string, Func<string, GameObject>)>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static int building;
		static string nextScene;
		internal static bool buildingAsset;
		internal static int frame;
		internal static double time;

		/// Called with the scene's name each time a scene has been loaded.
		public static Action<string> SceneLoaded = name => { };

		/// Clears every object, coroutine, builder and the input state (a fresh start of the player).
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); pendingAwake.Clear(); pendingDestroy.Clear();
			scenes.Clear(); buildOrder.Clear(); prefabs.Clear(); assets.Clear();
			building = 0; nextScene = null; buildingAsset = false; frame = 0; time = 0;
			Input.Clear();
		}

		/// Adds a scene builder; the order of the calls is the build index.
		public static void AddScene(string name, Action build) { scenes[name] = build; buildOrder.Add(name); }
		/// Adds a prefab builder for a Resources path; a path ending in '*' serves every path it starts.
		public static void AddPrefab(string path, Func<string, GameObject> build) { prefabs.Add((path, build)); }

		internal static string SceneAt(int index) { return buildOrder[index]; }
		internal static int IndexOf(string name) { return buildOrder.IndexOf(name); }
		internal static void RequestScene(string name) { nextScene = name; }

		/// Loads a scene at once, as the player does at its start.
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			foreach (var go in objects.ToList())
				if (go.transform.parent == null && !go.keep && !go.asset) DestroyNow(go);
			Build(scenes[name]);
			SceneLoaded(name);
			var index = IndexOf(name);
			foreach (var go in objects.ToList())
				if (go.keep && go.activeInHierarchy)
					foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
					{
						var m = FindMethod(mb.GetType(), "OnLevelWasLoaded", index);
						if (m != null && m.Invoke(mb, new object[] { index }) is IEnumerator e) mb.StartCoroutine(e);
					}
		}

		/// Runs one frame: Start, Update, coroutines, then destroys and scene loads due at its end.
		public static void Frame()
		{
			frame++;
			// Every frame adds a fixed 1/30 second, unlike Unity, where the step follows the real
			// frame time.
			time += 1.0 / 30.0;
			// Start is called here even on a disabled behaviour, unlike Unity, which calls it only
			// once the script is enabled.
			foreach (var mb in Behaviours()) if (!mb.started && mb.awoken) { mb.started = true; Call(mb, "Start"); }
			foreach (var mb in Behaviours()) if (mb.started && mb.enabled && !mb.destroyed) Call(mb, "Update");
			RunCoroutines();
			foreach (var d in pendingDestroy.Where(d => d.at <= time).ToList()) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
			if (nextScene != null) { var s = nextScene; nextScene = null; LoadScene(s); }
			Input.EndFrame();
		}

		static void RunCoroutines()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool progress = false;
				foreach (var c in coroutines.ToList())
				{
					if (c.done) continue;
					var go = c.owner.gameObject;
					if (c.owner.destroyed || go.destroyed || !go.activeInHierarchy) { c.done = true; continue; }
					if (c.lastFrame == frame && !(c.wait is Coroutine)) continue;
					if (!c.Ready()) continue;
					c.lastFrame = frame;
					c.Step();
					progress = true;
				}
				coroutines.RemoveAll(c => c.done);
				if (!progress) break;
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.Where(go => !go.asset && go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Call(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name, null);
			if (m == null || m.GetParameters().Length != 0) return;
			object result;
			try { result = m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return; }
			if (result is IEnumerator routine) mb.StartCoroutine(routine);
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			MethodInfo none = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(flags | BindingFlags.DeclaredOnly).Where(m => m.Name == name))
				{
					var ps = m.GetParameters();
					if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) return m;
					if (ps.Length == 1 && value == null && !ps[0].ParameterType.IsValueType) none = none ?? m;
					if (ps.Length == 0) none = none ?? m;
				}
			return none;
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(go => !go.asset && !go.destroyed).ToList(); }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(MonoBehaviour mb)
		{
			if (mb.gameObject.asset) return;
			if (building > 0) pendingAwake.Add(mb);
			else if (mb.gameObject.activeInHierarchy) Awake(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static void AwakeTree(GameObject go)
		{
			if (building > 0 || go.asset || !go.activeInHierarchy) return;
			foreach (var mb in go.transform.FindInChildren<MonoBehaviour>(false).ToList()) Awake(mb);
		}

		static T Build<T>(Func<T> build)
		{
			building++;
			try { return build(); }
			finally
			{
				if (--building == 0)
				{
					var list = pendingAwake.ToList();
					pendingAwake.Clear();
					foreach (var mb in list) if (mb.gameObject.activeInHierarchy) Awake(mb);
				}
			}
		}
		static void Build(Action build) { Build(() => { build(); return 0; }); }

		internal static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out var cached)) return cached;
			var prefab = prefabs.FirstOrDefault(p => p.path == path || p.path.EndsWith("*") && path.StartsWith(p.path.TrimEnd('*')));
			Object asset = null;
			if (prefab.build != null)
			{
				buildingAsset = true;
				try { var go = prefab.build(path); go.prefabPath = path; asset = go; }
				finally { buildingAsset = false; }
			}
			else if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material))
			{
				// A path with no prefab still yields an empty Sprite, AudioClip or Material,
				// unlike Unity's Resources.Load, which gives null for a missing asset.
				asset = (Object)Activator.CreateInstance(type);
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
			}
			if (asset != null) assets[path] = asset;
			return asset;
		}

		internal static Object Instantiate(Object original)
		{
			if (original is GameObject go && go.prefabPath != null)
			{
				var prefab = prefabs.First(p => p.path == go.prefabPath || p.path.EndsWith("*") && go.prefabPath.StartsWith(p.path.TrimEnd('*')));
				var copy = Build(() => prefab.build(go.prefabPath));
				copy.name = go.name + "(Clone)";
				return copy;
			}
			// These come back as the same instance, unlike Unity's Instantiate, which returns a
			// new copy.
			if (original is Sprite || original is AudioClip || original is Material) return original;
			// Other objects throw here, unlike Unity, which can copy any object.
			throw new NotSupportedException("Instantiate of " + original?.name + ": only prefabs from Resources are copied");
		}

		internal static void ScheduleDestroy(Object obj, float t) { pendingDestroy.Add((obj, time + t - 1e-6)); }

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (var c in go.components) c.destroyed = true;
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
			}
		}

		// What Unity's serializer leaves in an object made in the editor: no null arrays, lists,
		// strings or serializable class instances in the fields it serializes.
		internal static void SerializedDefaults(object obj, int depth = 0)
		{
			if (depth > 6) return;
			for (var t = obj.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.GetValue(obj) != null) continue;
					var ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(obj, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1 && !ft.GetElementType().IsArray && ft.GetElementType() != typeof(object))
						f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)
						&& ft.GetConstructor(Type.EmptyTypes) != null)
					{
						var v = Activator.CreateInstance(ft);
						SerializedDefaults(v, depth + 1);
						f.SetValue(obj, v);
					}
				}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
