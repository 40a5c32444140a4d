// Stand-in for the Unity engine: time, application, screen, input, keyboard, log, PlayerPrefs and
// the device queries that the game's code reads.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string s_m_DataPath;

		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		// The host may set the data folder; by default it is .data/ under the working folder.
		public static string persistentDataPath
		{
			get
			{
				if (s_m_DataPath == null) SetPersistentDataPath(Path.Combine(Directory.GetCurrentDirectory(), ".data"));
				return s_m_DataPath;
			}
		}

		public static void SetPersistentDataPath(string path)
		{
			s_m_DataPath = Path.GetFullPath(path);
			Directory.CreateDirectory(s_m_DataPath);
			PlayerPrefs.Reload();
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.LoadLevel(name, true); }
		public static void Quit() { Engine.Quit(); }
		/// <summary>
		/// Only logs the address in this stub; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 1136 in this stub; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Exclaim = 33, DoubleQuote = 34,
		Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127, KeypadEnter = 271,
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
	}

	// No touch unless the host feeds one: a tap is a touch that begins on one frame and ends on
	// the next at the same place (screen pixels, origin at the bottom left as in Unity); a drag
	// begins at one place, moves in a line to another over some frames, and ends there.
	public static class Input
	{
		static readonly List<Touch> s_m_Touches = new List<Touch>();
		static readonly Dictionary<int, Touch> s_m_Feed = new Dictionary<int, Touch>();
		static readonly Dictionary<int, string> s_m_Kind = new Dictionary<int, string>();

		public static bool multiTouchEnabled { get; set; }
		public static Gyroscope gyro { get; } = new Gyroscope();
		/// <summary>
		/// Always empty here, and GetKey below is always false, so no key input reaches the game;
		/// Unity reports the keys actually pressed.
		/// </summary>
		public static string inputString { get { return ""; } }
		public static int touchCount { get { return s_m_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_m_Touches[index]; }
		public static bool GetKey(KeyCode key) { return false; }

		public static void AddTap(int frame, float x, float y) { AddDrag(frame, x, y, x, y, 0); }

		public static void AddDrag(int frame, float x, float y, float x2, float y2, int frames)
		{
			s_m_Feed[frame] = new Touch { position = new Vector2(x, y), phase = TouchPhase.Began };
			s_m_Kind[frame] = frames == 0 ? "tap" : "drag";
			for (int i = 1; i <= frames; i++)
				s_m_Feed[frame + i] = new Touch { position = new Vector2(x + (x2 - x) * i / frames, y + (y2 - y) * i / frames), phase = TouchPhase.Moved };
			s_m_Feed[frame + frames + 1] = new Touch { position = new Vector2(x2, y2), phase = TouchPhase.Ended };
		}

		internal static void NewFrame(int frame)
		{
			s_m_Touches.Clear();
			if (!s_m_Feed.TryGetValue(frame, out Touch touch)) return;
			s_m_Feed.Remove(frame);
			s_m_Touches.Add(touch);
			if (touch.phase == TouchPhase.Began) Debug.Log(string.Format("[input] {0} ({1}, {2}) at frame {3}", s_m_Kind[frame], touch.position.x, touch.position.y, frame));
		}
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad }

	// The keyboard returns the texts the host gives it, one per Open: the text stands typed while
	// the keyboard is open for a frame, and it is done on the frame after; with no text left it is
	// cancelled.
	public class TouchScreenKeyboard
	{
		static readonly Queue<string> s_m_Texts = new Queue<string>();
		static TouchScreenKeyboard s_m_Open;
		int m_iDoneFrame = int.MaxValue;

		public string text { get; set; }
		public bool done { get { return Time.frameCount >= m_iDoneFrame; } }
		public bool wasCanceled { get; private set; }
		public bool active { get; set; }
		public static bool visible { get { return s_m_Open != null && !s_m_Open.done && !s_m_Open.wasCanceled; } }

		public static void AddText(string text) { s_m_Texts.Enqueue(text); }

		internal static string TakeText() { return s_m_Texts.Count > 0 ? s_m_Texts.Dequeue() : null; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
		{
			var keyboard = new TouchScreenKeyboard { text = text ?? "" };
			if (s_m_Texts.Count > 0)
			{
				keyboard.text = s_m_Texts.Dequeue();
				keyboard.m_iDoneFrame = Time.frameCount + 2;
			}
			else
			{
				keyboard.wasCanceled = true;
			}
			s_m_Open = keyboard;
			Debug.Log("[keyboard] " + (keyboard.wasCanceled ? "cancelled" : "\"" + keyboard.text + "\""));
			return keyboard;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always true in this stub; Unity gives true only in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	// Kept in a file in the data folder and read back on the next start.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_m_Values;

		static string path { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> values
		{
			get
			{
				if (s_m_Values == null) Reload();
				return s_m_Values;
			}
		}

		internal static void Reload()
		{
			s_m_Values = new Dictionary<string, string>();
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				int i = line.IndexOf('\t');
				if (i > 0) s_m_Values[line.Substring(0, i)] = Uri.UnescapeDataString(line.Substring(i + 1));
			}
		}

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in values) lines.Add(pair.Key + "\t" + Uri.EscapeDataString(pair.Value));
			File.WriteAllLines(path, lines);
		}

		public static void SetString(string key, string value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static void DeleteKey(string key) { values.Remove(key); }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}

	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
		public static uint GetMonoHeapSize() { return (uint)GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static uint GetMonoUsedSize() { return (uint)GC.GetTotalMemory(false); }
		public static uint GetTotalAllocatedMemory() { return (uint)GC.GetTotalAllocatedBytes(); }
	}

	// Android's Java bridge: there is no Java side here, so calls do nothing.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
