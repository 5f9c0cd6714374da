/*
 * Stand-in for Unity 4's static services: Time, Input, Application, Debug, PlayerPrefs, Resources,
 * Screen, SystemInfo, GUI, GUILayout and Gizmos. What is drawn is recorded for the host to print.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 0.02f;
		static double now;
		public static float timeScale = 1f;
		public static int frameCount;
		public static float time { get { return (float)now; } }
		/// <summary>
		/// Each frame lasts the fixed Step times timeScale, where Unity measures real frame time.
		/// smoothDeltaTime gives the same value.
		/// </summary>
		public static float deltaTime { get { return Step * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = Step;

		internal static void Reset() { now = 0; timeScale = 1f; frameCount = 0; }
		internal static void Advance()
		{
			now += deltaTime;
			frameCount++;
		}
	}

	public enum KeyCode { None, Space, X, LeftShift, Escape, Return }

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), next = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>(), nextAxes = new Dictionary<string, float>();

		/// <summary>Sets what the host holds from the next frame on: button and key names, and "Axis=value"; false, changing nothing, when a value is not a number.</summary>
		public static bool Set(IEnumerable<string> names)
		{
			HashSet<string> buttons = new HashSet<string>();
			Dictionary<string, float> values = new Dictionary<string, float>();
			foreach (string n in names)
			{
				int eq = n.IndexOf('=');
				float value;
				if (eq < 0) buttons.Add(n);
				else if (float.TryParse(n.Substring(eq + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) values[n.Substring(0, eq)] = value;
				else return false;
			}
			next = buttons;
			nextAxes = values;
			return true;
		}

		internal static void Reset()
		{
			Set(new string[0]);
			held = new HashSet<string>();
			last = new HashSet<string>();
			axes = new Dictionary<string, float>();
		}

		internal static void Advance()
		{
			last = held;
			held = next;
			axes = nextAxes;
		}

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return held.Contains(name) && !last.Contains(name); }
		public static bool GetButtonUp(string name) { return !held.Contains(name) && last.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetButton(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return GetButtonUp(key.ToString()); }
		public static float GetAxisRaw(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedScene; } }
		public static string loadedLevelName { get { return Engine.SceneName(Engine.loadedScene); } }

		public static void LoadLevel(int index) { Engine.pendingScene = index; }
		public static void LoadLevel(string name)
		{
			int index = Engine.SceneIndex(name);
			if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else Engine.pendingScene = index;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { sceneIndex = Engine.SceneIndex(name) };
			Engine.pendingAsync = op;
			return op;
		}

		public static void Quit() { Engine.Quit(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("log: " + message); }
		public static void LogError(object message) { Engine.Log("error: " + message); }
		public static void LogException(Exception exception) { Engine.Log("exception: " + exception); }
	}

	/// <summary>Kept for the run; read from and written to PlayerPrefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FileName)) return;
			foreach (string line in File.ReadAllLines(FileName))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FileName, lines);
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			return values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v;
			return values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
	}

	/// <summary>Loads the placeholder PNGs of the game's Resources folder, copied beside the program.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			// Only a PNG is looked up, and only its size is read, so the texture holds no pixels.
			// Unity's Resources.Load finds any asset type.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file)) return null;
			byte[] png = File.ReadAllBytes(file);
			// The IHDR chunk holds the width and height as big-endian numbers at bytes 16 and 20.
			int width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
			int height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
			return new Texture2D(width, height) { name = path };
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable values. Unity reports the real window size through read-only
		/// properties.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
		public static bool fullScreen;
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects = true;
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>
		/// Positions are ignored: each call only records its text, or an image name in brackets.
		/// Button is true when the host's clicks hold its text, not on a click inside the rectangle
		/// as in Unity.
		/// </summary>
		public static void Label(Rect position, string text) { Engine.drawn.Add(text); }
		public static void Label(Rect position, Texture image) { if (image != null) Engine.drawn.Add("[" + image.name + "]"); }
		public static void Box(Rect position, string text) { Engine.drawn.Add(text); }
		public static void DrawTexture(Rect position, Texture image) { Label(position, image); }
		public static bool Button(Rect position, string text)
		{
			Engine.drawn.Add("<" + text + ">");
			return Engine.clicks.Contains(text);
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Label(string text) { Engine.drawn.Add(text); }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>The rays drawn, as origin and direction.</summary>
		public static List<Ray> rays = new List<Ray>();
		public static void DrawRay(Vector3 from, Vector3 direction) { rays.Add(new Ray { origin = from, direction = direction }); }
	}

	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
