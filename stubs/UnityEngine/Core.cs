// Stand-in for the Unity engine (not available here): Time (fixed steps of 1/targetFrameRate,
// never the wall clock), seeded Random, Application (levels through the Player's scene builders,
// Quit, language from the process's culture), PlayerPrefs kept in a file, Input fed by the
// Player, Screen, Debug printing to standard output, LayerMask with the project's layer table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

	public enum KeyCode {
		None = 0,
		Escape = 27,
		Mouse0 = 323,
	}

	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian,
		Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
		SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Time {
		static float scale = 1f;
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Equals deltaTime in this stub, where Unity has a separate fixed step and may run
		/// FixedUpdate several times or not at all in a frame.
		/// </summary>
		public static float fixedDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }

		internal static void BeginFrame () {
			frameCount++;
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			// The step is timeScale divided by targetFrameRate, or by 30 when no rate is set, so
			// game time moves in fixed steps (1/60 s at 60 frames a second) whatever the wall
			// clock does; Unity measures each real frame instead.
			deltaTime = scale / fps;
		}

		internal static void Reset () {
			scale = 1f;
			deltaTime = 0f;
			frameCount = 0;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random (0);
		static int seedValue;

		/// <summary>One seed a run, so runs repeat.</summary>
		public static int seed {
			get { return seedValue; }
			set { seedValue = value; rng = new System.Random (value); }
		}

		/// <summary>The max is included.</summary>
		public static float Range (float min, float max) {
			double u = rng.Next () / (double)(int.MaxValue - 1);
			return min + (float)(u * (max - min));
		}

		/// <summary>The max is excluded.</summary>
		public static int Range (int min, int max) {
			return max <= min ? min : rng.Next (min, max);
		}
	}

	public class AsyncOperation : YieldInstruction {
		internal int startFrame;
		internal int frames;
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : Math.Min (0.9f, (Time.frameCount - startFrame) / (float)frames); } }
	}

	public static class Application {
		public static int targetFrameRate = -1;

		/// <summary>Frames an asynchronous load takes, as a device would need some time.</summary>
		public static int asyncLoadFrames = 60;

		public static void LoadLevel (string name) {
			Engine.LoadLevel (name, null);
		}

		public static AsyncOperation LoadLevelAsync (string name) {
			AsyncOperation op = new AsyncOperation { startFrame = Time.frameCount, frames = asyncLoadFrames };
			Engine.LoadLevelAsync (name, op);
			return op;
		}

		public static void Quit () {
			Debug.Log ("[Application] Quit");
			Engine.QuitRequested = true;
		}

		public static SystemLanguage systemLanguage {
			get {
				string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				string env = Environment.GetEnvironmentVariable ("LC_ALL");
				if (string.IsNullOrEmpty (env)) { env = Environment.GetEnvironmentVariable ("LANG"); }
				if (lang == "iv" && !string.IsNullOrEmpty (env)) { lang = env.Substring (0, Math.Min (2, env.Length)); }
				// Only seven languages are told apart; any other culture gives English, where
				// Unity returns that language or Unknown.
				switch (lang) {
				case "ja": return SystemLanguage.Japanese;
				case "en": return SystemLanguage.English;
				case "fr": return SystemLanguage.French;
				case "de": return SystemLanguage.German;
				case "zh": return SystemLanguage.Chinese;
				case "ko": return SystemLanguage.Korean;
				case "es": return SystemLanguage.Spanish;
				default: return SystemLanguage.English;
				}
			}
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string file;

		/// <summary>The file the settings are kept in (a setting, so tests use a fresh one).</summary>
		public static string FilePath {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> data () {
			if (values != null) { return values; }
			values = new Dictionary<string, string> ();
			if (file != null && File.Exists (file)) {
				foreach (string line in File.ReadAllLines (file)) {
					int tab = line.IndexOf ('\t');
					if (tab > 0) { values[line.Substring (0, tab)] = line.Substring (tab + 1); }
				}
			}
			return values;
		}

		static void set (string key, string value) {
			data ()[key] = value;
			// Every change is written to the file at once, while Unity writes on Save or on
			// quitting; with no FilePath nothing is ever written.
			Save ();
		}

		public static void Save () {
			if (file == null) { return; }
			string dir = Path.GetDirectoryName (Path.GetFullPath (file));
			Directory.CreateDirectory (dir);
			StringBuilder sb = new StringBuilder ();
			foreach (KeyValuePair<string, string> kv in data ()) { sb.Append (kv.Key).Append ('\t').Append (kv.Value).Append ('\n'); }
			File.WriteAllText (file, sb.ToString ());
		}

		public static bool HasKey (string key) { return data ().ContainsKey (key); }
		public static void SetInt (string key, int value) { set (key, value.ToString (CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { set (key, value.ToString ("R", CultureInfo.InvariantCulture)); }

		public static int GetInt (string key, int defaultValue = 0) {
			string s;
			int v;
			return data ().TryGetValue (key, out s) && int.TryParse (s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0f) {
			string s;
			float v;
			return data ().TryGetValue (key, out s) && float.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		static HashSet<KeyCode> up = new HashSet<KeyCode> ();

		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetKey (KeyCode key) { return held.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains (key); }

		/// <summary>The device side (the Player): a key goes down for the next frame.</summary>
		public static void Press (KeyCode key) {
			if (held.Add (key)) { down.Add (key); }
		}

		/// <summary>The device side (the Player): a key comes up in the next frame.</summary>
		public static void Release (KeyCode key) {
			if (held.Remove (key)) { up.Add (key); }
		}

		internal static void EndFrame () {
			down.Clear ();
			up.Clear ();
		}

		internal static void Reset () {
			held.Clear ();
			down.Clear ();
			up.Clear ();
			mousePosition = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0f);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed sizes, where Unity reports the device's real screen.
		/// </summary>
		public static int width = 1136;
		public static int height = 640;
		public static float dpi = 326f;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Out.WriteLine (message == null ? "Null" : message.ToString ());
		}

		public static void LogError (object message) {
			Console.Out.WriteLine ("Error: " + message);
		}

		/// <summary>
		/// Draws nothing, where Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end) {
		}
	}

	public struct LayerMask {
		/// <summary>The project's layer table (Unity's tag manager); the Player fills the user layers.</summary>
		public static readonly string[] names = new string[32];

		static LayerMask () {
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
		}

		public int value;

		public static int NameToLayer (string layerName) {
			return Array.IndexOf (names, layerName);
		}

		public static string LayerToName (int layer) {
			return layer >= 0 && layer < 32 ? (names[layer] ?? "") : "";
		}

		public static implicit operator int (LayerMask m) { return m.value; }
	}
}
