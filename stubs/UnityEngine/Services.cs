// Stand-in for Unity's engine (UnityEngine): Input (state set by a host), PlayerPrefs (kept in
// one JSON file), Resources (served by registered builders), and the plain components the
// scripts hold (audio, particles, animator, physics body, light, material, renderer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { None, A, Escape, Home }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum ForceMode2D { Force, Impulse }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static bool held, downNow, upNow, moved;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// Only button 0 is ever held in this stub, while Unity also reports the other mouse
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downNow; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upNow; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static int touchCount { get { return held || upNow ? 1 : 0; } }
		public static Touch[] touches
		{
			get
			{
				if (touchCount == 0) return new Touch[0];
				var phase = downNow ? TouchPhase.Began : upNow ? TouchPhase.Ended : moved ? TouchPhase.Moved : TouchPhase.Stationary;
				return new[] { new Touch { phase = phase, position = mousePosition } };
			}
		}

		/// The host's finger: pressed at a point, moved, released; a key held for a frame.
		public static void Press(float x, float y) { mousePosition = new Vector3(x, y, 0); held = downNow = true; }
		public static void Move(float x, float y) { mousePosition = new Vector3(x, y, 0); moved = true; }
		public static void Release() { held = false; upNow = true; }
		public static void HoldKey(KeyCode key) { keys.Add(key); }
		internal static void EndFrame() { downNow = upNow = moved = false; keys.Clear(); }
		internal static void Clear() { EndFrame(); held = false; mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string path = "save.json";

		/// The file the values are kept in; setting it reads the values again from that file.
		public static string FilePath { get { return path; } set { path = value; values = null; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				return values;
			}
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		/// <summary>
		/// Each set writes the whole file at once. Unity keeps values in memory until Save or quit.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			File.WriteAllText(path, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Unity's untyped Load returns an asset of any type at the path. This stub asks only for a
		/// GameObject.
		/// </summary>
		public static Object Load(string path) { return Engine.Load(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return Engine.Load(path, typeof(T)) as T; }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only flips isPlaying; no sound is played in this stub.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = true; }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		public void SetTrigger(string name) { }
		public void Stop() { }
	}

	public class Rigidbody2D : Component
	{
		public void AddRelativeForce(Vector2 force, ForceMode2D mode) { }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(Engine.SceneAt(sceneBuildIndex)); }
	}
}
