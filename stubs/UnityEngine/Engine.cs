// Stand-in for the Unity engine: time, screen, application, coroutine waits and Player preferences.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The frame's time multiplied by timeScale, fixed for the frame.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum SystemLanguage { English, Russian }

	public enum ThreadPriority { Low, Normal }

	public static class Application
	{
		/// <summary>Russian when the LANG environment variable starts with "ru", else English.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ru", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Russian : SystemLanguage.English;
			}
		}
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		/// <summary>The scene switches at the end of the frame.</summary>
		public static void LoadLevel(string name) { PlayerLoop.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.RequestScene(name); }
		public static void Quit() { PlayerLoop.quit = true; }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>Counts scaled time, so it never ends while timeScale is 0.</summary>
	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Keys last for the run. When path names a file, Save writes every key to it and the first use
	/// after path is set reads it back: a line a key, "name TAB type TAB value".
	/// </summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> keys;

		public static string path
		{
			get { return file; }
			set { file = value; keys = null; }
		}

		static Dictionary<string, object> Keys
		{
			get
			{
				if (keys != null) return keys;
				keys = new Dictionary<string, object>();
				if (file == null || !File.Exists(file)) return keys;
				foreach (string line in File.ReadAllLines(file))
				{
					string[] f = line.Split('\t');
					if (f.Length < 3) continue;
					if (f[1] == "int") keys[f[0]] = int.Parse(f[2], CultureInfo.InvariantCulture);
					else if (f[1] == "float") keys[f[0]] = float.Parse(f[2], CultureInfo.InvariantCulture);
					else keys[f[0]] = f[2];
				}
				return keys;
			}
		}

		public static bool HasKey(string key) { return Keys.ContainsKey(key); }
		public static void DeleteAll() { Keys.Clear(); }
		public static void SetInt(string key, int value) { Keys[key] = value; }
		public static void SetFloat(string key, float value) { Keys[key] = value; }
		public static void SetString(string key, string value) { Keys[key] = value; }
		public static int GetInt(string key) { object v; return Keys.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return Keys.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
		public static string GetString(string key) { object v; return Keys.TryGetValue(key, out v) && v is string ? (string)v : ""; }

		public static void Save()
		{
			if (file != null) File.WriteAllLines(file, Lines());
		}

		/// <summary>Every key as "name TAB type TAB value", in the order they were first set.</summary>
		public static IEnumerable<string> Lines()
		{
			foreach (KeyValuePair<string, object> k in Keys)
			{
				string type = k.Value is int ? "int" : k.Value is float ? "float" : "string";
				yield return k.Key + "\t" + type + "\t" + Convert.ToString(k.Value, CultureInfo.InvariantCulture);
			}
		}
	}
}
