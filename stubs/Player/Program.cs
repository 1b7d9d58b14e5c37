// Stand-in for Unity's player (the host program, not available here): starts the game at
// TitleScene and takes the device's input as typed commands, one a line, on standard input.
// Options: --seed N (the random seed of the run), --prefs FILE (the PlayerPrefs file).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Kayac.Lobi.SDK;

namespace Player {

	public static class Program {
		public static int Main (string[] args) {
			int seed = 1;
			string prefs = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "cart-game", "PlayerPrefs.txt");
			for (int i = 0; i + 1 < args.Length; i += 2) {
				if (args[i] == "--seed") { seed = int.Parse (args[i + 1], CultureInfo.InvariantCulture); }
				else if (args[i] == "--prefs") { prefs = args[i + 1]; }
				else { Console.Error.WriteLine ("usage: Player [--seed N] [--prefs FILE]"); return 2; }
			}
			Console.OutputEncoding = Encoding.UTF8;
			Session session = new Session (seed, prefs);
			string line;
			while (!session.Ended && (line = Console.In.ReadLine ()) != null) {
				session.Command (line);
			}
			Console.Out.WriteLine ("[Player] end");
			return 0;
		}
	}

	/// <summary>One run of the game: boots TitleScene and carries out the Player's commands.</summary>
	public class Session {
		public bool Ended { get; private set; }

		public Session (int seed, string prefsPath) {
			Engine.Reset ();
			DirectTapPluginAndroid.Reset ();
			ExchangerPluginAndroid.Reset ();
			LobiRankingAPIBridge.Reset ();
			LobiRecBridge.Reset ();
			StoreBilling.Reset ();
			PlayerPrefs.FilePath = prefsPath;
			// The run's random numbers come from --seed, or 1 when it is not given, so the same
			// seed and commands lay the same roads. The Unity player picks its own seed at each
			// start.
			UnityEngine.Random.seed = seed;
			Scenes.Register ();
			Engine.Boot ("TitleScene");
			Engine.Frame ();
		}

		public void Command (string line) {
			string[] w = line.Trim ().Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith ("#")) { return; }
			Console.Out.WriteLine ("> " + string.Join (" ", w));
			try {
				run (w);
			} catch (Exception e) {
				Debug.LogError (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
			if (Engine.QuitRequested) { Ended = true; }
		}

		void run (string[] w) {
			switch (w[0]) {
			case "frames":
				Frames (w.Length > 1 ? int.Parse (w[1], CultureInfo.InvariantCulture) : 1);
				break;
			case "tap":
				point (w);
				stroke (KeyCode.Mouse0);
				break;
			case "press":
				point (w);
				Input.Press (KeyCode.Mouse0);
				Frames (1);
				break;
			case "release":
				Input.Release (KeyCode.Mouse0);
				Frames (1);
				break;
			case "key":
				if (w.Length < 2 || w[1] != "escape") { say ("keys: escape"); break; }
				stroke (KeyCode.Escape);
				break;
			case "click":
				click (w.Length > 1 ? w[1] : "");
				break;
			case "slide":
				slide (w.Length > 1 ? w[1] : "", w.Length > 2 ? float.Parse (w[2], CultureInfo.InvariantCulture) : 0f);
				break;
			case "dialog":
				DialogManager dialog = DialogManager.Instance;
				if (dialog == null || !dialog.IsShowing) { say ("no dialog is open"); break; }
				dialog.Answer (w.Length > 1 && w[1] == "yes");
				break;
			case "suspend":
				// Unity sends OnApplicationPause itself when the device suspends or resumes the
				// app; these two commands stand in for that.
				Engine.Broadcast ("OnApplicationPause", true);
				break;
			case "resume":
				Engine.Broadcast ("OnApplicationPause", false);
				break;
			case "screen":
				Screen ();
				break;
			case "quit":
				Ended = true;
				break;
			default:
				say ("unknown command: " + w[0] + " (frames N, tap [x y], press [x y], release, key escape, click PATH, slide PATH VALUE, dialog yes|no, suspend, resume, screen, quit)");
				break;
			}
		}

		static void say (string s) {
			Console.Out.WriteLine ("[Player] " + s);
		}

		public void Frames (int n) {
			for (int i = 0; i < n && !Engine.QuitRequested; i++) { Engine.Frame (); }
		}

		/// <summary>Holds the key for a frame and lets go for a frame.</summary>
		void stroke (KeyCode key) {
			Input.Press (key);
			Frames (1);
			Input.Release (key);
			Frames (1);
		}

		static void point (string[] w) {
			float x = UnityEngine.Screen.width / 2f, y = UnityEngine.Screen.height / 2f;
			if (w.Length > 2) {
				x = float.Parse (w[1], CultureInfo.InvariantCulture);
				y = float.Parse (w[2], CultureInfo.InvariantCulture);
			}
			// Unity's Input.mousePosition is read-only and follows the real pointer. This stub
			// lets the command set it, at the screen's centre when no x and y are given.
			Input.mousePosition = new Vector3 (x, y, 0f);
		}

		/// <summary>The object at root/child/..., active or not.</summary>
		public static GameObject Find (string path) {
			string[] parts = path.Split ('/');
			foreach (GameObject go in Engine.SceneObjects ()) {
				if (go.transform.parent != null || go.name != parts[0]) { continue; }
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) { t = t.FindChild (parts[i]); }
				if (t != null) { return t.gameObject; }
			}
			return null;
		}

		static T usable<T> (string path) where T : Selectable {
			GameObject go = Find (path);
			T ui = go == null ? null : go.GetComponent<T> ();
			if (ui == null) { say ("nothing to use at " + path); return null; }
			if (!go.activeInHierarchy) { say (path + " is not shown"); return null; }
			if (!ui.interactable) { say (path + " is disabled"); return null; }
			return ui;
		}

		void click (string path) {
			Button b = usable<Button> (path);
			if (b == null) { return; }
			say ("click " + path);
			Engine.StartPending ();
			// Unity's event system raycasts the pointer and lets anything on top block a button.
			// This instead invokes the handlers directly once usable finds the button shown and
			// interactable.
			b.onClick.Invoke ();
		}

		void slide (string path, float value) {
			Slider s = usable<Slider> (path);
			if (s == null) { return; }
			Engine.StartPending ();
			s.value = value;
			say (path + " = " + s.value.ToString ("0.##", CultureInfo.InvariantCulture));
		}

		static string pathOf (Transform t) {
			return t.parent == null ? t.gameObject.name : pathOf (t.parent) + "/" + t.gameObject.name;
		}

		/// <summary>What a person would see: texts, buttons, images and GUI labels.</summary>
		public void Screen () {
			foreach (GameObject go in Engine.SceneObjects ()) {
				if (!go.activeInHierarchy) { continue; }
				string path = pathOf (go.transform);
				Button b = go.GetComponent<Button> ();
				Slider sl = go.GetComponent<Slider> ();
				Text t = go.GetComponent<Text> ();
				Image im = go.GetComponent<Image> ();
				if (b != null) { Console.Out.WriteLine ("[screen] " + path + " (button" + (b.interactable ? "" : ", disabled") + ")"); }
				if (sl != null) { Console.Out.WriteLine ("[screen] " + path + " (slider " + sl.value.ToString ("0.##", CultureInfo.InvariantCulture) + ")"); }
				if (t != null && t.enabled) { Console.Out.WriteLine ("[screen] " + path + " \"" + t.text.Replace ("\n", "\\n") + "\"" + (t.color == Color.red ? " (red)" : "")); }
				if (im != null && im.enabled && b == null && im.sprite != null) {
					Vector3 s = go.transform.localScale;
					Console.Out.WriteLine ("[screen] " + path + " [" + im.sprite.name + "]" + (s.x != 1f ? " scale " + s.x.ToString ("0.##", CultureInfo.InvariantCulture) : ""));
				}
			}
			foreach (string label in GUI.drawn) { Console.Out.WriteLine ("[screen] GUI \"" + label.Replace ("\n", "\\n") + "\""); }
			// The world in the main camera's view: each sprite where it stands.
			GameObject main = GameObject.Find ("Main Camera");
			Camera cam = main == null ? null : main.GetComponent<Camera> ();
			if (cam == null) { return; }
			Vector3 c = cam.transform.position;
			float h = cam.orthographicSize, w = h * UnityEngine.Screen.width / UnityEngine.Screen.height;
			foreach (GameObject go in Engine.SceneObjects ()) {
				SpriteRenderer r = go.activeInHierarchy ? go.GetComponent<SpriteRenderer> () : null;
				Vector3 p = go.transform.position;
				if (r == null || !r.enabled || r.sprite == null || p.z <= c.z || Mathf.Abs (p.x - c.x) > w || Mathf.Abs (p.y - c.y) > h) { continue; }
				Console.Out.WriteLine ("[screen] world " + pathOf (go.transform) + " [" + r.sprite.name + "] at " + p);
			}
		}
	}
}
