// Stand-in for the game engine's services (UnityEngine): time, input, saved preferences, application,
// screen, log and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		/// <summary>
		/// This stub never smooths: it always equals deltaTime, while Unity averages it over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1;
		public static float timeSinceLevelLoad { get { return time - Host.levelLoadTime; } }

		internal static void Advance(float seconds)
		{
			deltaTime = seconds * timeScale;
			smoothDeltaTime = deltaTime;
			time += deltaTime;
		}

		internal static void Reset() { deltaTime = 0; smoothDeltaTime = 0; time = 0; timeScale = 1; }
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, JoystickButton0 = 330, JoystickButton1 = 331 }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Input state; the host sets it for the next frame.</summary>
	public static class Input
	{
		public static DeviceOrientation deviceOrientation = DeviceOrientation.Unknown;
		public static List<Touch> touches = new List<Touch>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttonsDown = new HashSet<string>();
		public static HashSet<string> buttonsUp = new HashSet<string>();
		public static string[] joystickNames = new string[0];

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		/// <summary>
		/// An axis name that was never set gives 0 here; Unity throws for an axis that is not set
		/// up, and the button lookups below likewise give false where Unity throws.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
		public static string[] GetJoystickNames() { return joystickNames; }

		internal static void EndFrame() { buttonsDown.Clear(); buttonsUp.Clear(); }
		internal static void Clear() { EndFrame(); touches.Clear(); axes.Clear(); deviceOrientation = DeviceOrientation.Unknown; }
	}

	/// <summary>Saved values, kept in a plain text file (one "type key value" line each).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string filePath = "PlayerPrefs.txt";

		public static string path
		{
			get { return filePath; }
			set { filePath = value; values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(filePath)) return values;
				foreach (string line in File.ReadAllLines(filePath))
				{
					string[] p = line.Split('\t');
					if (p.Length < 3) continue;
					if (p[0] == "int") values[p[1]] = int.Parse(p[2], CultureInfo.InvariantCulture);
					else if (p[0] == "float") values[p[1]] = float.Parse(p[2], CultureInfo.InvariantCulture);
					else values[p[1]] = p[2];
				}
				return values;
			}
		}

		/// <summary>
		/// Every change is written to the file at once; Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue)
		{
			if (!Values.TryGetValue(key, out object v)) return defaultValue;
			return v is float f ? f : v is int i ? i : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save()
		{
			File.WriteAllLines(filePath, Values.Select(kv =>
				(kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + kv.Key + "\t" +
				(kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString())));
		}
	}

	public static class Application
	{
		public static void Quit() { Host.quitRequested = true; }
		/// <summary>
		/// This only prints the address to the console and opens nothing, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open URL " + url); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
	}
}
