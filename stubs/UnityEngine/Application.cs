// Stand-in for the Unity engine: Application, Screen, Debug, Time, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }

	public enum SystemLanguage { English, French, Korean, Unknown }

	public static class Application
	{
		/// <summary>URLs passed to OpenURL, oldest first.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		static SystemLanguage? language;
		/// <summary>The device's language: that of the current UI culture (LANG), unless a test sets it.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				if (language != null) return language.Value;
				CultureInfo culture = CultureInfo.CurrentUICulture;
				if (!culture.IsNeutralCulture) culture = culture.Parent;
				// Only cultures whose English name is English, French or Korean match, so German
				// gives Unknown here, while Unity reports the device's actual language.
				return Enum.TryParse(culture.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
			}
			// Unity's systemLanguage is read-only; this setter lets a test fix the value until
			// Reset clears it.
			set { language = value; }
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}
		/// <summary>
		/// No browser opens, unlike in Unity; the URL is only recorded.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); }
		/// <summary>Nothing is drawn, so no picture is written.</summary>
		public static void CaptureScreenshot(string filename) { }

		internal static void Reset()
		{
			OpenedUrls.Clear();
			language = null;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 720 by 1280, where Unity reports the real screen's resolution.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	/// <summary>A simulated clock: only EngineHost.Frame moves it.</summary>
	public static class Time
	{
		internal static double timeD, fixedTimeD, realD;
		static float frameDelta;
		static bool inFixed;

		public static float time { get { return (float)Now; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// This advances by the same simulated dt as time, unlike Unity's, which follows the wall
		/// clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realD; } }

		internal static double Now { get { return inFixed ? fixedTimeD : timeD; } }
		internal static void Advance(float dt)
		{
			frameDelta = dt;
			timeD += frameDelta;
			realD += dt;
		}
		internal static void SetFixedStep(bool on)
		{
			if (on) fixedTimeD += fixedDeltaTime;
			inFixed = on;
		}
		internal static void Reset()
		{
			timeD = fixedTimeD = realD = 0;
			frameDelta = 0f;
			fixedDeltaTime = 0.02f;
			inFixed = false;
		}
	}

	/// <summary>Kept in one file (env PLAYERPREFS_PATH, default player.prefs): a line per key, "key TAB type TAB value", escaped.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool dirty;

		public static string Path { get; private set; }

		static PlayerPrefs()
		{
			var env = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
			SetPath(string.IsNullOrEmpty(env) ? "player.prefs" : env);
		}

		/// <summary>Switches to another file and loads it.</summary>
		public static void SetPath(string path)
		{
			Path = System.IO.Path.GetFullPath(path);
			Load();
		}

		internal static void Load()
		{
			values.Clear();
			dirty = false;
			if (!File.Exists(Path)) return;
			foreach (var line in File.ReadAllLines(Path, Encoding.UTF8))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[0]), v = Unescape(p[2]);
				values[key] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
					: p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; Changed(); }
		public static void DeleteAll() { values.Clear(); Changed(); }
		public static void Save() { dirty = true; Flush(); }

		/// <summary>Written at once outside a frame, else at the frame's end.</summary>
		static void Changed() { dirty = true; if (!EngineHost.InFrame) Flush(); }

		internal static void Flush()
		{
			if (!dirty) return;
			dirty = false;
			var sb = new StringBuilder();
			foreach (var kv in values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
			File.WriteAllText(Path + ".tmp", sb.ToString(), new UTF8Encoding(false));
			File.Move(Path + ".tmp", Path, true);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}
		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	/// <summary>Prefabs the host registers by path; any asked sprite is a blank placeholder named after the path's last part.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		/// <summary>Takes the object out of the scene (a prefab gets no Awake/Update); build it inside BeginLoad/EndLoad.</summary>
		public static void Register(string path, GameObject prefab)
		{
			if (prefab.inScene)
			{
				prefab.transform.parentTm?.children.Remove(prefab.transform);
				prefab.transform.parentTm = null;
				EngineHost.Unadopt(prefab);
			}
			assets[path] = prefab;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out var o) && type.IsInstanceOfType(o)) return o;
			if (type != typeof(Sprite)) return null;
			// Unity returns null for a path with no sprite. Here every path yields a placeholder,
			// cached so that repeated loads give the same object.
			if (!sprites.TryGetValue(path, out var s))
				sprites[path] = s = new Sprite { name = path.Substring(path.LastIndexOf('/') + 1) };
			return s;
		}

		internal static void Clear()
		{
			foreach (var o in assets.Values)
				if (o is GameObject g)
					foreach (var c in g.GetComponentsInChildren<Component>(true)) { c.destroyed = true; c.gameObject.destroyed = true; }
			assets.Clear();
			sprites.Clear();
		}
	}
}
