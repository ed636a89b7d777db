// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Debug, Application,
// PlayerPrefs (kept in a file, written on Save), Physics settings and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time => (float)Engine.clock;
	}

	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return }

	public static class Input
	{
		internal static readonly bool[] buttons = new bool[3], downs = new bool[3], ups = new bool[3];
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) => downs[button];
		public static bool GetMouseButtonUp(int button) => ups[button];
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

		internal static void EndFrame()
		{
			Array.Clear(downs);
			Array.Clear(ups);
			keysDown.Clear();
			keysUp.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 540;
		public static int height = 960;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
	}

	public static class Application
	{
		/// <summary>
		/// Opens nothing here and only writes the address to the console, unlike Unity, which hands
		/// it to the system to open.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
	}

	/// <summary>Keys kept in a JSON file: read on first use, written on Save.</summary>
	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.json";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(file)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

		/// <summary>Host only: points the keys at another file, read on next use.</summary>
		public static void UseFile(string path)
		{
			file = path;
			values = null;
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Values));

		static string Get(string key, char type) => Values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void SetInt(string key, int value) => Values[key] = "i" + value;
		public static void SetString(string key, string value) => Values[key] = "s" + value;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>
		/// Only each collider's transform position is measured against the radius here, ignoring
		/// the collider's shape and size. Unity tests each collider's volume against the sphere.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Object.FindObjectsOfType<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene loads at the end of the frame.</summary>
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
		public static void LoadScene(int sceneBuildIndex) => LoadScene(Host.SceneAt(sceneBuildIndex));
	}
}
