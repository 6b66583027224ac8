// Stand-in for Unity's runtime services: Time, Application, Screen, Input, Debug, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Ended }

	public enum SystemLanguage { Arabic, Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish }

	// Simulated time: each frame adds 1/60 s, scaled by timeScale except for realtimeSinceStartup.
	public static class Time
	{
		public const float frame = 1f / 60f;
		public static float timeScale = 1f;
		public static float time;
		public static float deltaTime;
		public static float smoothDeltaTime;
		public static float realtimeSinceStartup;

		internal static void Advance()
		{
			realtimeSinceStartup += frame;
			deltaTime = frame * timeScale;
			smoothDeltaTime = deltaTime;
			time += deltaTime;
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static LogCallback logCallback;
		public static string loadedLevelName = "";
		public static bool isLoadingLevel;
		public static int targetFrameRate;
		public static bool quit;
		public static SystemLanguage systemLanguage = LanguageOf(Environment.GetEnvironmentVariable("LANG"));

		private static SystemLanguage LanguageOf(string lang)
		{
			string code = (lang ?? "").Length >= 2 ? lang.Substring(0, 2) : "";
			switch (code)
			{
				case "ar": return SystemLanguage.Arabic;
				case "zh": return SystemLanguage.Chinese;
				case "fr": return SystemLanguage.French;
				case "de": return SystemLanguage.German;
				case "it": return SystemLanguage.Italian;
				case "ja": return SystemLanguage.Japanese;
				case "ko": return SystemLanguage.Korean;
				case "pt": return SystemLanguage.Portuguese;
				case "ru": return SystemLanguage.Russian;
				case "es": return SystemLanguage.Spanish;
				default: return SystemLanguage.English;
			}
		}

		// The switch happens at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.pendingScene = name;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}

		public static void Quit()
		{
			// Only sets the flag, which RunSeconds checks to stop running frames, so a direct call
			// to Engine.Frame still runs; Unity's Quit closes the player.
			quit = true;
		}

		// A new registration replaces the one handler; null removes it.
		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler;
		}

		internal static void Report(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logCallback;
			if (handler == null) return;
			logCallback = null;
			try
			{
				handler(condition, stackTrace, type);
			}
			catch (Exception e)
			{
				Console.WriteLine("[exception in log handler] " + e.Message);
			}
			if (logCallback == null) logCallback = handler;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message, "", LogType.Log); }

		public static void LogWarning(object message) { Write(message, "", LogType.Warning); }

		public static void LogError(object message) { Write(message, "", LogType.Error); }

		public static void LogException(Exception exception)
		{
			Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		private static void Write(object message, string stackTrace, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : "[" + type.ToString().ToLowerInvariant() + "] ";
			Console.WriteLine(prefix + text);
			Application.Report(text, stackTrace, type);
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int fingerId;
	}

	// Each input is true for the one frame the host gives it.
	public static class Input
	{
		private static Touch[] touches = new Touch[0];
		private static bool mouseDown;
		private static bool mouseUp;
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>
		/// Only the left button (0) is simulated, so other buttons always give false here, unlike
		/// Unity, which reports them.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		public static void SetTouches(params Touch[] frameTouches) { touches = frameTouches; }

		public static void SetMouse(Vector3 position, bool down, bool up)
		{
			mousePosition = position;
			mouseDown = down;
			mouseUp = up;
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		internal static void EndFrame()
		{
			touches = new Touch[0];
			mouseDown = false;
			mouseUp = false;
			keys.Clear();
		}
	}

	// Values in memory, with a save to and a load from one file for the host.
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static string file;

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteKey(string key) { values.Remove(key); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }

		public static void SetFloat(string key, float value) { values[key] = value; }

		public static void SetString(string key, string value) { values[key] = value; }

		public static void Save()
		{
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				lines.Add(kind + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(file, lines);
		}

		public static void Load(string path)
		{
			file = path;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				if (parts[0] == "int") values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else if (parts[0] == "float") values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
				else values[parts[1]] = parts[2];
			}
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class Sprite : Object { }

	// Assets come from the files in Resources/ beside the built game, GameObjects from the prefab table.
	public static class Resources
	{
		private static readonly List<KeyValuePair<string, GameObject>> prefabs = new List<KeyValuePair<string, GameObject>>();
		private static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static void AddPrefab(string path, GameObject prefab)
		{
			Engine.MakePrefab(prefab);
			prefabs.Add(new KeyValuePair<string, GameObject>(path, prefab));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject))
			{
				return prefabs.Find(p => p.Key == path).Value;
			}
			string directory = Path.Combine(root, Path.GetDirectoryName(path));
			if (!Directory.Exists(directory)) return null;
			string[] files = Directory.GetFiles(directory, Path.GetFileName(path) + ".*");
			return files.Length == 0 ? null : Asset(files[0], type);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			if (typeof(T) == typeof(GameObject))
			{
				foreach (KeyValuePair<string, GameObject> p in prefabs)
				{
					if (p.Key.StartsWith(path + "/")) found.Add(p.Value as T);
				}
				return found.ToArray();
			}
			string directory = Path.Combine(root, path);
			if (!Directory.Exists(directory)) return found.ToArray();
			string[] files = Directory.GetFiles(directory);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files) found.Add(Asset(file, typeof(T)) as T);
			return found.ToArray();
		}

		private static Object Asset(string file, Type type)
		{
			Object asset;
			// An AudioClip is made empty, so it keeps the default length of one second whatever
			// the file holds, whereas a Unity clip's length is that of its audio.
			if (type == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(file) };
			else if (type == typeof(AudioClip)) asset = new AudioClip();
			else if (type == typeof(Sprite)) asset = new Sprite();
			else return null;
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Does nothing and returns an operation with no state, whereas Unity unloads assets
			// that are no longer referenced.
			return new AsyncOperation();
		}
	}
}
