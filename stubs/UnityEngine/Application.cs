// Stand-in for the Unity engine: Time, Application, Screen, Resources, PlayerPrefs, Debug and Social.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		static float frameDelta;
		internal static double clock;
		internal static bool inFixedStep;
		public static float deltaTime { get => inFixedStep ? fixedDeltaTime : frameDelta; internal set => frameDelta = value; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1;
		internal static void reset() { frameDelta = 0; clock = 0; time = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixedStep = false; }
	}

	public static class Application {
		public static readonly List<string> openedUrls = new List<string>();
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) => EngineHost.loadLater(name);
		/// <summary>
		/// OpenURL only records the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => openedUrls.Add(url);
		internal static void reset() { openedUrls.Clear(); loadedLevelName = ""; }
	}

	public static class Screen {
		/// <summary>
		/// Width and height are settable, with fixed defaults; Unity's are read-only and follow the
		/// display.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static float dpi { get; set; } = 326;
	}

	public class TextAsset : Object {
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() => text;
	}

	// Text from Resources/<path>.json or .txt beside the program; no art ships, so a Sprite, Texture, Material or AudioClip is a blank placeholder named after the file.
	public static class Resources {
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type) {
			if (cache.TryGetValue((path, type), out Object o) && o) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(TextAsset))) {
				foreach (string ext in new[] { ".json", ".txt" }) {
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) o = new TextAsset(File.ReadAllText(file));
					if (o != null) break;
				}
			} else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(256, 256);
			else if (type == typeof(Sprite) || type == typeof(Material) || type == typeof(AudioClip)) o = (Object)Activator.CreateInstance(type);
			if (o == null) return null;
			o.name = name;
			return cache[(path, type)] = o;
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Prefs live in memory only and are lost at exit; Unity saves them to disk.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteAll() => prefs.Clear();
	}

	public static class Debug {
		public static void Log(object message) => Console.Error.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture));
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		/// <summary>
		/// Draws nothing; Unity draws the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
	}

	// Achievements through Unity's Social API: the progress reported is recorded.
	public static class Social {
		public static readonly List<(string id, double progress)> reportedProgress = new List<(string, double)>();
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			reportedProgress.Add((achievementID, progress));
			// The callback always gets true; Unity's answer comes from the active social platform.
			callback?.Invoke(true);
		}
	}
}
