// Stand-in for the engine's static services: Application, SceneManager, Time, Input, Screen,
// PlayerPrefs, Debug, RenderSettings and GUI. They keep what the game sets and what the host feeds
// in; nothing is drawn, opened or quit. Written for this project from what src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SystemLanguage { Chinese, English, French, German, Italian, Spanish }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>The device's language; the host sets it.</summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		internal static readonly List<string> openedURLs = new List<string>();
		internal static bool quit;

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { Runtime.pendingLoad = name; }
		/// <summary>
		/// Nothing is opened: the URL is only recorded and logged, whereas Unity opens it in the
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Runtime.Write("", "OpenURL " + url); }
		/// <summary>
		/// Quit only sets the flag and logs a line, so the process keeps running, unlike Unity,
		/// which closes the player.
		/// </summary>
		public static void Quit() { quit = true; Runtime.Write("", "Application.Quit"); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1920 by 1080 unless the host changes it; Unity reports the
		/// real display size.
		/// </summary>
		public static int width { get; internal set; } = 1920;
		public static int height { get; internal set; } = 1080;
	}

	public static class Debug
	{
		public static void Log(object message) { Runtime.Write("", message); }
		/// <summary>
		/// The context object is ignored; Unity uses it to highlight that object in the Editor.
		/// </summary>
		public static void Log(object message, Object context) { Runtime.Write("", message); }
		public static void LogWarning(object message) { Runtime.Write("Warning", message); }
		public static void LogError(object message) { Runtime.Write("Error", message); }
		public static void LogError(object message, Object context) { Runtime.Write("Error", message); }
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
	}

	/// <summary>The game's save file: values stay for the process.</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are held only in memory and are cleared by Runtime.Reset; Unity writes
		/// PlayerPrefs to storage that outlives the process.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }
		internal static void DeleteAll() { values.Clear(); }
	}

	public enum KeyCode { None, A, D, S, W, Space, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host feeds in for a frame: a Down or Up holds only in the frame it happens.</summary>
	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static readonly List<(bool? press, string name, Vector3? at)> queued = new List<(bool?, string, Vector3?)>();
		internal static readonly List<Touch> nextTouches = new List<Touch>();
		static Touch[] frameTouches = new Touch[0];

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static int touchCount { get { return frameTouches.Length; } }

		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			HashSet<string> seen = new HashSet<string>();
			foreach (var e in queued.ToArray())
			{
				if (!seen.Add(e.name)) continue;
				queued.Remove(e);
				if (e.at.HasValue) mousePosition = e.at.Value;
				if (e.press == true) { down.Add(e.name); held.Add(e.name); }
				else if (e.press == false) { up.Add(e.name); held.Remove(e.name); }
			}
			frameTouches = nextTouches.ToArray();
			nextTouches.Clear();
		}

		internal static string Name(KeyCode key) { return key.ToString().ToLowerInvariant(); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(Name(key)); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(Name(key)); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse" + button); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse" + button); }
		public static bool GetButtonDown(string name) { return down.Contains("button " + name); }
		public static bool GetButtonUp(string name) { return up.Contains("button " + name); }
	}

	public static class GUI
	{
		internal static readonly HashSet<string> clicked = new HashSet<string>();
		/// <summary>Nothing is drawn: a button reports a click that the host made on that label.</summary>
		public static bool Button(Rect position, string text) { return clicked.Remove(text); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}
