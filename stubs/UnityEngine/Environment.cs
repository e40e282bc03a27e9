// Stand-in for the Unity engine: Screen, Time, Application, SystemInfo, PlayerPrefs and Input,
// read from the settings of HOST.md (UNITY_* environment variables).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum SystemLanguage { Afrikaans, Arabic, Chinese, ChineseSimplified, ChineseTraditional, Danish, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Swedish, Turkish, Unknown }
	public enum RuntimePlatform { Android, IPhonePlayer, WindowsPlayer, OSXPlayer, LinuxPlayer, WindowsEditor, OSXEditor, WebGLPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	internal static class Settings
	{
		internal static string Get(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
		internal static int Int(string name, int fallback) { return int.Parse(Get(name, fallback.ToString()), CultureInfo.InvariantCulture); }
		internal static T Enum<T>(string name, T fallback) where T : struct { return (T)System.Enum.Parse(typeof(T), Get(name, fallback.ToString())); }
	}

	public static class Screen
	{
		static readonly string[] size = Settings.Get("UNITY_SCREEN", "720x1280").Split('x');
		public static int width { get { return int.Parse(size[0]); } }
		public static int height { get { return int.Parse(size[1]); } }
		public static float dpi { get { return float.Parse(Settings.Get("UNITY_DPI", "0"), CultureInfo.InvariantCulture); } }
	}

	public static class Time
	{
		internal static int fps = Settings.Int("UNITY_FPS", 30);
		public static int frameCount { get; internal set; }
		/// <summary>
		/// deltaTime is the fixed 1/UNITY_FPS, and time counts frames at that rate, unlike Unity,
		/// which measures real elapsed time. At the default 30 fps, each frame is about 0.0333 s.
		/// </summary>
		public static float deltaTime { get { return 1f / fps; } }
		public static float time { get { return frameCount / (float)fps; } }
		/// <summary>
		/// Returns the same simulated frame time instead of a wall clock, unlike Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Application
	{
		public static int targetFrameRate;
		internal static bool quitRequested;
		public static RuntimePlatform platform { get { return Settings.Enum("UNITY_PLATFORM", RuntimePlatform.Android); } }
		public static SystemLanguage systemLanguage { get { return Settings.Enum("UNITY_LANGUAGE", SystemLanguage.English); } }
		public static NetworkReachability internetReachability { get { return Settings.Enum("UNITY_INTERNET", NetworkReachability.ReachableViaLocalAreaNetwork); } }
		public static string persistentDataPath
		{
			get
			{
				string path = Path.GetFullPath(Settings.Get("UNITY_DATA", "./data"));
				Directory.CreateDirectory(path);
				return path;
			}
		}
		/// <summary>
		/// OpenURL and Quit only print a line, and Quit also sets quitRequested. Unity's player
		/// would open the URL and exit.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[Application] open URL " + url); }
		public static void Quit() { Console.WriteLine("[Application] quit"); quitRequested = true; }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return Settings.Int("UNITY_MEMORY", 2048); } }
	}

	/// <summary>Kept in PlayerPrefs.txt in the data folder, a line a key: name, type (i, f, s), value.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
					}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
				+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace("\t", " ").Replace("\n", " ")));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int fallback = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : fallback; }
		public static float GetFloat(string key, float fallback = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : fallback; }
		public static string GetString(string key, string fallback = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : fallback; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); File.WriteAllText(FilePath, ""); }
		/// <summary>
		/// Save does nothing here because every Set already rewrites the file, unlike Unity, where
		/// Save writes pending changes to disk.
		/// </summary>
		public static void Save() { }
	}

	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
		public TouchPhase phase;
	}

	/// <summary>The player loop sets this each frame from its commands.</summary>
	public static class Input
	{
		internal static Vector3 mouse;
		internal static bool held, down, up, escape;
		internal static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only mouse button 0 and only Escape ever report input; other buttons and keys always
		/// give false, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return touchList; } }
		public static Touch GetTouch(int i) { return touchList[i]; }
	}
}
