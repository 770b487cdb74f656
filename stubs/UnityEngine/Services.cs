// Stand-in for the Unity engine (UnityEngine): Time, Input, Camera, Application, PlayerPrefs, Debug, Random, WWW, yield instructions, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum KeyCode
	{
		None = 0, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
	}

	public static class Input
	{
		internal static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>(), s_Keys = new HashSet<KeyCode>();
		internal static bool s_PendingClick, s_Click;
		internal static Vector3 s_PendingMouse;

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		/// <summary>
		/// Buttons other than 0 always give false in this stub, while Unity reports the right and
		/// middle buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Click; }

		internal static void BeginFrame()
		{
			s_Keys = s_PendingKeys;
			s_PendingKeys = new HashSet<KeyCode>();
			s_Click = s_PendingClick;
			// mousePosition changes only on a frame that has a click, unlike Unity, which updates
			// it every frame.
			if (s_PendingClick) mousePosition = s_PendingMouse;
			s_PendingClick = false;
		}
		internal static void EndFrame() { s_Keys.Clear(); s_Click = false; }
		internal static void Reset()
		{
			s_PendingKeys.Clear(); s_Keys.Clear();
			s_PendingClick = s_Click = false;
			mousePosition = Vector3.zero;
		}
	}

	public class Camera : Behaviour
	{
		// The active, enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineHost.FindLive(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// The host feeds world coordinates, so screen and world are the same.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size here, unlike Unity, which reports the real screen or window.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	public enum SystemLanguage { English = 10 }

	public static class Application
	{
		/// <summary>
		/// Always English in this stub, while Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
		/// <summary>
		/// This stub only prints the address, unlike Unity, which opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	// Values kept in memory; loaded from PLAYERPREFS_FILE at first use, written there as JSON by Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static string FilePath
		{
			get
			{
				string f = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(f) ? "playerprefs.json" : f;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
						{
							foreach (JsonProperty p in doc.RootElement.GetProperty("ints").EnumerateObject()) s_Values[p.Name] = p.Value.GetInt32();
							foreach (JsonProperty p in doc.RootElement.GetProperty("strings").EnumerateObject()) s_Values[p.Name] = p.Value.GetString();
						}
					}
				}
				return s_Values;
			}
		}

		internal static void Unload() { s_Values = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }

		/// <summary>
		/// Only this method writes the file in this stub, while Unity also saves PlayerPrefs when
		/// the application quits.
		/// </summary>
		public static void Save()
		{
			var ints = new SortedDictionary<string, int>();
			var strings = new SortedDictionary<string, string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				if (kv.Value is int) ints[kv.Key] = (int)kv.Value;
				else strings[kv.Key] = (string)kv.Value;
			}
			var all = new Dictionary<string, object> { { "ints", ints }, { "strings", strings } };
			File.WriteAllText(FilePath, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	// Seeded from RANDOM_SEED (default 1).
	public static class Random
	{
		static System.Random s_Random;

		static System.Random Rng
		{
			get
			{
				if (s_Random == null)
				{
					int seed;
					// Every run gives the same sequence for the same seed, unlike Unity, which
					// seeds its generator differently each run.
					if (!int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out seed)) seed = 1;
					s_Random = new System.Random(seed);
				}
				return s_Random;
			}
		}

		internal static void Reseed() { s_Random = null; }

		// max exclusive
		public static int Range(int min, int max) { return max <= min ? min : Rng.Next(min, max); }
		// max inclusive
		public static float Range(float min, float max) { return min + (max - min) * value; }
		static float value { get { return (float)Rng.Next(0, 16777217) / 16777216f; } }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.magnitude <= 1f) return v;
				}
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_ReadyFrame;
		internal bool m_Done;
		internal Coroutine() { }
	}

	// Reads file:// addresses and plain paths at once; any other address fails with an error.
	public class WWW : IDisposable
	{
		internal byte[] bytes;
		public string error { get; private set; }
		/// <summary>
		/// Always true, since the constructor reads the file at once, unlike Unity, where a
		/// download finishes later.
		/// </summary>
		internal bool isDone { get { return true; } }

		public WWW(string url)
		{
			string path = url;
			if (url.StartsWith("file://")) path = new Uri(url).LocalPath;
			else if (url.Contains("://")) { error = "Cannot resolve destination host"; return; }
			try { bytes = File.ReadAllBytes(path); }
			catch (Exception e) { error = e.Message; }
		}

		// No image decoder here: the texture keeps its pixels.
		public void LoadImageIntoTexture(Texture2D tex) { }

		public void Dispose() { bytes = null; }

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
