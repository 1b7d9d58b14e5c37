using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Tests {

	/// <summary>Starts the Player in this process on a fresh PlayerPrefs file and keeps what it
	/// prints. The engine stand-in is one per process, so tests run one at a time.</summary>
	public sealed class PlayerRun : IDisposable {
		readonly TextWriter stdout = Console.Out;
		readonly CultureInfo culture = CultureInfo.CurrentUICulture;
		readonly StringWriter output = new StringWriter ();
		public readonly string Prefs = Path.Combine (Path.GetTempPath (), "cart-test-" + Guid.NewGuid ().ToString ("N") + ".prefs");
		public Session Session;

		/// <summary>prefs: PlayerPrefs lines "key\tvalue" to start with; japanese: the locale.</summary>
		public PlayerRun (int seed = 1, string prefs = null, bool japanese = false) {
			if (prefs != null) { File.WriteAllText (Prefs, prefs.Replace (" ", "\t") + "\n"); }
			CultureInfo.CurrentUICulture = new CultureInfo (japanese ? "ja-JP" : "en-US");
			Console.SetOut (output);
			Start (seed);
		}

		/// <summary>Starts the program again on the same PlayerPrefs file.</summary>
		public void Start (int seed = 1) {
			Session = new Session (seed, Prefs);
		}

		/// <summary>Runs the commands and returns what they printed.</summary>
		public string Do (params string[] commands) {
			int from = output.GetStringBuilder ().Length;
			foreach (string c in commands) {
				foreach (string line in c.Split ('\n')) { Session.Command (line); }
			}
			return output.ToString ().Substring (from);
		}

		public string All { get { return output.ToString (); } }

		/// <summary>Runs frames one at a time until the line is printed; returns what was printed.</summary>
		public string Until (string line, int max = 900) {
			string log = "";
			for (int i = 0; i < max && !log.Contains (line); i++) { log += Do ("frames 1"); }
			Assert.Contains (line, log);
			return log;
		}

		public static float CartY () { return GameObject.Find ("Cart").transform.position.y; }

		/// <summary>Starts a game from the title (tutorial done unless prefs say otherwise), on the
		/// named road patterns only when given, the first of them under the cart.</summary>
		public static PlayerRun Game (int seed = 1, string prefs = "Info_TutoEnded 1", params string[] roads) {
			PlayerRun run = new PlayerRun (seed, prefs);
			if (roads.Length > 0) {
				Engine.LevelLoaded += level => {
					if (level != "GameScene") { return; }
					ScrollManager scroll = Get<ScrollManager> ("ScrollManager");
					scroll.patterns = roads.Select (r => scroll.patterns.Concat (scroll.tutorialPatterns).First (p => p.name == r)).ToArray ();
				};
			}
			run.Do ("click TitleMenuPanel/StartButton", "frames 80");
			return run;
		}

		public static T Get<T> (string name) where T : Component {
			return GameObject.Find (name).GetComponent<T> ();
		}

		public void Dispose () {
			Console.SetOut (stdout);
			CultureInfo.CurrentUICulture = culture;
			File.Delete (Prefs);
			if (All.Contains ("Exception")) { stdout.WriteLine (All); }
			Assert.DoesNotContain ("Exception", All);
		}
	}
}
