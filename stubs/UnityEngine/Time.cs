// Stand-in for Unity's Time, Application (LoadLevel, quit), Screen, Debug (console log), Input (key/mouse state set by the
// host and the tests) and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float timeValue, fixedTimeValue, unscaledTimeValue, deltaValue, unscaledDeltaValue, levelLoadTime;
		internal static bool inFixedStep;
		static float scale = 1f;

		public static float time { get { return inFixedStep ? fixedTimeValue : timeValue; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : deltaValue; } }
		public static float smoothDeltaTime { get { return deltaValue; } }
		public static float fixedTime { get { return fixedTimeValue; } }
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float unscaledTime { get { return unscaledTimeValue; } }
		public static float unscaledDeltaTime { get { return unscaledDeltaValue; } }
		public static float realtimeSinceStartup { get { return unscaledTimeValue; } }
		public static float timeSinceLevelLoad { get { return timeValue - levelLoadTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale
		{
			get { return scale; }
			set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); scale = value; }
		}

		internal static void BeginFrame(float frameTime)
		{
			frameCount++;
			unscaledDeltaValue = frameTime;
			unscaledTimeValue += frameTime;
			deltaValue = frameTime * scale;
			timeValue += deltaValue;
		}

		internal static void ResetState()
		{
			timeValue = fixedTimeValue = unscaledTimeValue = deltaValue = unscaledDeltaValue = levelLoadTime = 0f;
			inFixedStep = false;
			scale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 0.3333333f;
			frameCount = 0;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		static string pendingLevel;
		static int levelIndex;

		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get { return levelIndex; } }
		public static bool isLoadingLevel { get { return pendingLevel != null; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		public static bool runInBackground { get; set; }
		public static string persistentDataPath { get { return AppContext.BaseDirectory; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string version { get { return "1.0"; } }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) { if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type); }

		static Application() { loadedLevelName = ""; }

		// The level changes at the end of this frame: every object not marked DontDestroyOnLoad is destroyed (scenes hold nothing else here).
		public static void LoadLevel(string name) { pendingLevel = name; }
		public static void LoadLevel(int index) { pendingLevel = "Level" + index; }
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }

		internal static void ProcessLevelLoad()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in Simulation.SceneObjects) if (!go.dontDestroyOnLoad) Engine.DestroyNow(go);
			Engine.ProcessDestroys();
			loadedLevelName = name;
			levelIndex++;
			Time.levelLoadTime = Time.timeValue;
			foreach (GameObject go in Simulation.SceneObjects) go.BroadcastMessage("OnLevelWasLoaded", levelIndex, SendMessageOptions.DontRequireReceiver);
		}

		// Sends OnApplicationQuit to every live object and saves PlayerPrefs, as the player does when it closes.
		public static void Quit()
		{
			foreach (GameObject go in Simulation.SceneObjects) go.BroadcastMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
			PlayerPrefs.Save();
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		internal static void ResetState() { pendingLevel = null; levelIndex = 0; loadedLevelName = ""; }
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }
		static Screen() { width = 1136; height = 640; }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void Log(object message, Object context) { Write(message, LogType.Log); }
		public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogError(object message, Object context) { Write(message, LogType.Error); }
		public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }
		public static void LogException(Exception e)
		{
			Console.Error.WriteLine(e.ToString());
			Application.RaiseLog(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
		}
		public static void LogException(Exception e, Object context) { LogException(e); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Log) Console.WriteLine(text);
			else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : "Error: ") + text);
			Application.RaiseLog(text, "", type);
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	// Keys and mouse are set by the host or a test between frames; they take effect at the next Simulation.Step.
	public static class Input
	{
		static HashSet<KeyCode> wanted = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressQueue = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
		static Vector3 mouse;

		public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) wanted.Add(key); else wanted.Remove(key); }
		// Down for the next frame, up the frame after.
		public static void PressKey(KeyCode key) { pressQueue.Add(key); }
		// Mouse position in screen pixels and the left button (Mouse0).
		public static void SetMouse(Vector3 position, bool leftButtonHeld) { mouse = position; SetKey(KeyCode.Mouse0, leftButtonHeld); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string key) { return GetKey(Parse(key)); }
		public static bool GetKeyDown(string key) { return GetKeyDown(Parse(key)); }
		public static bool GetKeyUp(string key) { return GetKeyUp(Parse(key)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static int touchCount { get { return 0; } }
		public static bool multiTouchEnabled { get; set; }

		static KeyCode Parse(string key)
		{
			KeyCode k;
			if (key.Length == 1 && char.IsLetter(key[0])) return (KeyCode)char.ToLowerInvariant(key[0]);
			return Enum.TryParse(key.Replace(" ", ""), true, out k) ? k : KeyCode.None;
		}

		internal static void BeginFrame()
		{
			foreach (KeyCode k in releaseNext) wanted.Remove(k);
			releaseNext.Clear();
			foreach (KeyCode k in pressQueue) { wanted.Add(k); releaseNext.Add(k); }
			pressQueue.Clear();
			down.Clear(); up.Clear();
			foreach (KeyCode k in wanted) if (!held.Contains(k)) down.Add(k);
			foreach (KeyCode k in held) if (!wanted.Contains(k)) up.Add(k);
			held = new HashSet<KeyCode>(wanted);
		}

		internal static void ResetState()
		{
			wanted.Clear(); held.Clear(); down.Clear(); up.Clear(); pressQueue.Clear(); releaseNext.Clear();
			mouse = Vector3.zero;
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers; the project's own layer names take the free user layers (8..31) in the order first asked for.
		static List<string> names = new List<string>(new string[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });

		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.mask = i; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = names.IndexOf(layerName);
			if (i >= 0) return i;
			if (names.Count >= 32) return -1;
			names.Add(layerName);
			return names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}
}
