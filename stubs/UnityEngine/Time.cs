// Stand-in for Unity's Time, Application (LoadLevel, quit), Screen, Debug (console log), Input (key state set by the
// host and the tests) and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float timeValue, fixedTimeValue, unscaledTimeValue, deltaValue, unscaledDeltaValue;
		internal static bool inFixedStep;
		static float scale = 1f;

		public static float time { get { return inFixedStep ? fixedTimeValue : timeValue; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : deltaValue; } }
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float unscaledTime { get { return unscaledTimeValue; } }
		public static float unscaledDeltaTime { get { return unscaledDeltaValue; } }
		/// <summary>
		/// In this stub this is the sum of the frame times passed to BeginFrame, so it stays still
		/// within a frame; Unity's reads the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTimeValue; } }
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
			// This stub does not cap deltaTime at maximumDeltaTime; Unity caps it there after a
			// long frame.
			deltaValue = frameTime * scale;
			timeValue += deltaValue;
		}

		internal static void ResetState()
		{
			timeValue = fixedTimeValue = unscaledTimeValue = deltaValue = unscaledDeltaValue = 0f;
			inFixedStep = false;
			scale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 0.3333333f;
			frameCount = 0;
		}
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		static string pendingLevel;
		static int levelIndex;

		public static string loadedLevelName { get; private set; }
		public static bool isLoadingLevel { get { return pendingLevel != null; } }
		public static int targetFrameRate { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) { if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type); }

		static Application() { loadedLevelName = ""; }

		// The level changes at the end of this frame: every object not marked DontDestroyOnLoad is destroyed (scenes hold nothing else here).
		public static void LoadLevel(string name) { pendingLevel = name; }

		internal static void ProcessLevelLoad()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in Simulation.SceneObjects) if (!go.dontDestroyOnLoad) Engine.DestroyNow(go);
			Engine.ProcessDestroys();
			loadedLevelName = name;
			// In this stub OnLevelWasLoaded gets a count of loads (1 for the first), not the build
			// index of the loaded level as in Unity.
			levelIndex++;
			foreach (GameObject go in Simulation.SceneObjects) go.BroadcastMessage("OnLevelWasLoaded", levelIndex, SendMessageOptions.DontRequireReceiver);
		}

		// Sends OnApplicationQuit to every live object and saves PlayerPrefs, as the player does when it closes.
		public static void Quit()
		{
			foreach (GameObject go in Simulation.SceneObjects) go.BroadcastMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
			PlayerPrefs.Save();
		}

		internal static void ResetState() { pendingLevel = null; levelIndex = 0; loadedLevelName = ""; }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; set; }
		/// <summary>
		/// This stub starts from a fixed size rather than the real window's size, as Unity reports.
		/// </summary>
		static Screen() { width = 1136; height = 640; }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Debug
	{
		/// <summary>
		/// This is always false in this stub; Unity gives true in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogException(Exception e)
		{
			Console.Error.WriteLine(e.ToString());
			Application.RaiseLog(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
		}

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

	// Keys are set by the host or a test between frames; they take effect at the next Simulation.Step.
	public static class Input
	{
		static HashSet<KeyCode> wanted = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressQueue = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();

		// Down for the next frame, up the frame after.
		public static void PressKey(KeyCode key) { pressQueue.Add(key); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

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
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers; the project's own layer names take the free user layers (8..31) in the order first asked for.
		static List<string> names = new List<string>(new string[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });

		int mask;
		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.mask = i; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = names.IndexOf(layerName);
			if (i >= 0) return i;
			if (names.Count >= 32) return -1;
			// This stub gives an unknown name the next free layer; Unity's NameToLayer returns -1
			// for a name the project does not define.
			names.Add(layerName);
			return names.Count - 1;
		}
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}
}
