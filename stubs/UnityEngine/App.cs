// Stands in for Unity's engine (UnityEngine): Application, PlayerPrefs, Debug, Input, Screen.
// Paths: caches under a temp folder; streaming assets under the repository's Assets/StreamingAssets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		internal static string s_LoadedLevelName = "";
		static string s_AssetsDir;

		static string DataRoot
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
				if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "unity-standin");
				return root;
			}
		}

		static string Dir(string name)
		{
			string d = Path.Combine(DataRoot, name);
			Directory.CreateDirectory(d);
			return d;
		}

		// The repository's Assets folder: UNITY_ASSETS_DIR, else the first Assets/ found walking up.
		internal static string AssetsDir
		{
			get
			{
				if (s_AssetsDir != null) return s_AssetsDir;
				string env = Environment.GetEnvironmentVariable("UNITY_ASSETS_DIR");
				if (!string.IsNullOrEmpty(env)) return s_AssetsDir = env;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return s_AssetsDir = Path.Combine(d.FullName, "Assets");
				return s_AssetsDir = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
		}

		/// <summary>
		/// The data folder here is a created folder under a temporary root (UNITY_STANDIN_DATA,
		/// else the system temp folder), not the game's own data folder as in Unity.
		/// </summary>
		public static string dataPath { get { return Dir("Data"); } }
		internal static string persistentDataPath { get { return Dir("persistent"); } }
		public static string temporaryCachePath { get { return Dir("cache"); } }
		public static string streamingAssetsPath { get { return Path.Combine(AssetsDir, "StreamingAssets"); } }

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		public static void LoadLevel(string name) { UnityHost.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return UnityHost.LoadLevelAsync(levelName); }

		/// <summary>
		/// Quit only raises the host's flag in this stub, while Unity ends the player.
		/// </summary>
		public static void Quit() { UnityHost.QuitRequested = true; }
		/// <summary>
		/// The link is ignored in this stub, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { }
	}

	// Kept in a key=value file under persistentDataPath (values escaped one per line).
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;

		// read again from the file on next use
		internal static void Forget() { s_Values = null; }

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) s_Values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
					}
				return s_Values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
			}
			return sb.ToString();
		}

		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(Escape(kv.Key) + "=" + Escape(kv.Value));
			File.WriteAllLines(FilePath, lines, Encoding.UTF8);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { if (!UnityHost.Quiet) Console.Out.WriteLine("[Log] " + message); }
		public static void LogError(object message) { if (!UnityHost.Quiet) Console.Out.WriteLine("[Error] " + message); }
		internal static void LogException(Exception exception) { Console.Error.WriteLine("[Exception] " + exception); }
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, M = 109, N = 110, S = 115, X = 120, Home = 278, F1 = 282, F2 = 283
	}

	public struct Touch
	{
		public Vector2 position;
	}

	// Input keeps the state the host sets: a key or click given for a frame is down in that frame only.
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static bool s_QueuedClick;
		static bool s_Click;
		static Vector3 s_MousePosition;

		internal static void Press(KeyCode k) { s_Queued.Add(k); }
		internal static void Click(Vector3 pos) { s_QueuedClick = true; s_MousePosition = pos; }
		internal static void ResetState()
		{
			s_Queued.Clear();
			s_Down.Clear();
			s_QueuedClick = s_Click = false;
			s_MousePosition = Vector3.zero;
		}
		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Down.UnionWith(s_Queued);
			s_Queued.Clear();
			s_Click = s_QueuedClick;
			s_QueuedClick = false;
		}

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		// a click counts as one touch during its frame
		public static int touchCount { get { return s_Click ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
			Touch t = new Touch();
			t.position = s_MousePosition;
			return t;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 960 by 640 in this stub, while Unity gives the actual window
		/// or device size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}
}
