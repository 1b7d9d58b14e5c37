/*
 * Tests title-scene and meta flows on fresh PlayerRun sessions: boot counting with icon and
 * full-screen ads, the back-key quit dialog, and starting with or without Lobi recording. Also
 * covered are option volumes saved to the prefs file, remove-ad buying and restoring through
 * StoreBilling's answer controls, help pages per locale, the debug panel and the loading screen.
 * The path constants prefix object names in "click" commands and "screen" lines. restart boots a
 * new session on the same prefs file so saved values carry over.
 */
using System.IO;
using System.Text.RegularExpressions;
using Kayac.Lobi.SDK;
using UnityEngine;
using Xunit;

namespace Tests {

	public class TitleTests {
		/// <summary>
		/// Hierarchy paths as they appear in "click" commands and in "screen" output.
		/// </summary>
		const string Menu = "TitleMenuPanel/";
		const string Option = "TitleMenuPanel/OptionPanel/BackPanel/";
		const string RemoveAd = "TitleMenuPanel/RemoveAdPanel/BackPanel/";
		const string Dbg = "TitleMenuPanel/DebugPanel/BackPanel/";
		const string Over = "GamePlayGui/GameOverPanel/";

		/// <summary>
		/// Marks the log length first so only what the new boot printed is returned.
		/// </summary>
		static string restart (PlayerRun run) {
			int from = run.All.Length;
			run.Start ();
			return run.All.Substring (from);
		}

		[Fact]
		public void BootPlaysTitleBgmShowsIconAdAndCountsStarts () {
			using (PlayerRun run = new PlayerRun (prefs: "Config_BgmVol 0.5")) {
				string boot = run.All;
				// A saved BGM volume of 0.5 plays the title music at 0.35, the same 0.7 factor
				// that turns 0.4 into 0.28 later.
				Assert.Contains ("[Audio] play bgm_title at volume 0.35 (loop)", boot);
				Assert.Contains ("[DirectTap] icon ad shown at 'top-right'", boot);
				Assert.Contains ("Boot Count:1", boot);
				// Boots 2 to 7: only boots 3 and 6 show the full-screen ad, and the prefs file
				// ends with a count of 7.
				for (int start = 2; start <= 7; start++) {
					boot = restart (run);
					Assert.Contains ("Boot Count:" + start, boot);
					Assert.Equal (start == 3 || start == 6, boot.Contains ("full-screen ad shown"));
				}
				Assert.Contains ("Info_BootCount\t7", File.ReadAllText (run.Prefs));
			}
		}

		[Fact]
		public void BackKeyAsksToQuitInEveryScene () {
			using (PlayerRun run = new PlayerRun (prefs: "Info_TutoEnded 1")) {
				// Escape opens the same quit dialog in the title, in loading (16 frames after
				// start) and in the game. "No" keeps the session running, and only "yes" ends it.
				Assert.Contains ("[Player] no dialog is open", run.Do ("dialog no"));
				Assert.Contains ("[Dialog] Quit this game? [Yes] [No]", run.Do ("key escape"));
				run.Do ("dialog no", "click TitleMenuPanel/StartButton", "frames 16");
				Assert.Contains ("[Dialog] Quit this game?", run.Do ("key escape"));
				string log = run.Do ("dialog no", "frames 100");
				Assert.Contains ("[Scene] GameScene", log);
				Assert.False (run.Session.Ended);
				Assert.Contains ("[Dialog] Quit this game?", run.Do ("key escape"));
				Assert.Contains ("[Application] Quit", run.Do ("dialog yes"));
				Assert.True (run.Session.Ended);
			}
		}

		[Fact]
		public void StartPlaysWithoutRecording () {
			using (PlayerRun run = new PlayerRun (prefs: "Info_TutoEnded 1")) {
				string log = run.Do ("click TitleMenuPanel/StartButton", "frames 100");
				// The decide sound plays before LoadingScene, which comes before GameScene.
				Assert.True (log.IndexOf ("se_button_decide") < log.IndexOf ("[Scene] LoadingScene"));
				Assert.True (log.IndexOf ("[Scene] LoadingScene") < log.IndexOf ("[Scene] GameScene"));
				Assert.Contains ("PlayMode isRecording:False(0)", log);
				// EnableBtns marks the game-over buttons becoming usable. Without recording there
				// is no capture, and ShareMovie stays disabled.
				log += run.Until ("EnableBtns", 600);
				Assert.DoesNotContain ("[Lobi] capture", log);
				Assert.Contains (Over + "ShareMovieButton (button, disabled)", run.Do ("screen"));
			}
		}

		[Fact]
		public void RecStartRecordsOnSupportedDevices () {
			using (PlayerRun run = new PlayerRun (prefs: "Info_TutoEnded 1")) {
				// While the bridge reports unsupported, RecPlay is disabled and a click is
				// refused. Once it is supported the button enables within 60 frames, and no
				// further device check prints in the next 90.
				LobiRecBridge.Supported = false;
				run.Do ("frames 20");
				Assert.Contains (Menu + "RecPlayButton (button, disabled)", run.Do ("screen"));
				Assert.Contains ("RecPlayButton is disabled", run.Do ("click TitleMenuPanel/RecPlayButton"));
				LobiRecBridge.Supported = true;
				run.Do ("frames 60");
				Assert.Contains (Menu + "RecPlayButton (button)", run.Do ("screen"));
				Assert.DoesNotContain ("checkRecSupportedDevice", run.Do ("frames 90"));

				string log = run.Do ("click TitleMenuPanel/RecPlayButton", "frames 100");
				Assert.Contains ("PlayMode isRecording:True(1)", log);
				// Capture starts only after GameScene loads. It stops between 55 and 65 frames
				// after "Game Over.".
				Assert.True (log.IndexOf ("[Scene] GameScene") < log.IndexOf ("[Lobi] capture started"));
				run.Until ("Game Over.", 600);
				Assert.DoesNotContain ("capture stopped", run.Do ("frames 55"));
				Assert.Contains ("[Lobi] capture stopped", run.Do ("frames 10"));
				run.Until ("EnableBtns", 600);
				Assert.Contains (Over + "ShareMovieButton (button)", run.Do ("screen"));

				// Retry starts a new capture, and suspending the app stops it.
				log = run.Do ("click " + Over + "BackPanel/RetryButton", "frames 30");
				Assert.Contains ("[Lobi] capture started", log);
				Assert.Contains ("[Lobi] capture stopped", run.Do ("suspend"));
			}
		}

		[Fact]
		public void OptionsSetVolumesAtOnceAndKeepThemOnClose () {
			using (PlayerRun run = new PlayerRun ()) {
				string log = run.Do ("click TitleMenuPanel/OptionButton", "frames 1", "screen");
				Assert.Contains (Option + "VersionText \"v" + projectVersion () + "\"", log);
				// The slider changes the playing music's volume immediately: 0.4 gives 0.28. Sound
				// effects use the slider value unscaled (0.2 gives 0.20).
				Assert.Contains ("bgm_title volume 0.28", run.Do ("slide " + Option + "BgmSlider 0.4"));
				run.Do ("slide " + Option + "SeSlider 0.2");
				Assert.Contains ("se_button_decide at volume 0.20", run.Do ("click " + Option + "BuyButton", "frames 1"));
				Assert.Contains (RemoveAd + "BuyButton (button)", run.Do ("screen"));
				run.Do ("click " + RemoveAd + "CancelButton", "frames 1", "click " + Option + "CloseButton");
				// Both volumes are in the prefs file once the panel closes. A closed panel's
				// slider reports "is not shown".
				string prefs = File.ReadAllText (run.Prefs);
				Assert.Contains ("Config_BgmVol\t0.4", prefs);
				Assert.Contains ("Config_SeVol\t0.2", prefs);
				Assert.Contains ("is not shown", run.Do ("slide " + Option + "SeSlider 1"));

				Assert.Contains ("play bgm_title at volume 0.28", restart (run));
				Assert.Contains ("se_button_decide at volume 0.20", run.Do ("click TitleMenuPanel/HelpButton"));
			}
		}

		static string projectVersion () {
			string dir = System.AppContext.BaseDirectory;
			// Walks up from the test binaries until src/Assembly-CSharp.csproj exists. If no
			// folder has it, GetDirectoryName ends at null and Path.Combine throws.
			while (!File.Exists (Path.Combine (dir, "src", "Assembly-CSharp.csproj"))) { dir = Path.GetDirectoryName (dir); }
			string project = File.ReadAllText (Path.Combine (dir, "src", "Assembly-CSharp.csproj"));
			// Returns an empty string when no Version element matches.
			return Regex.Match (project, "<Version>(.*)</Version>").Groups[1].Value;
		}

		[Fact]
		public void UnpaidRemoveAdLeavesAdsOnAndEnablesTheButtonsAgain () {
			using (PlayerRun run = new PlayerRun ()) {
				run.Do ("click TitleMenuPanel/OptionButton", "frames 1", "click " + Option + "BuyButton", "frames 1");
				// While store answers are held, Buy and Restore stay disabled. Releasing them
				// re-enables both.
				StoreBilling.HoldAnswers ();
				run.Do ("click " + RemoveAd + "BuyButton");
				string shown = run.Do ("screen");
				Assert.Contains (RemoveAd + "BuyButton (button, disabled)", shown);
				Assert.Contains (RemoveAd + "RestoreButton (button, disabled)", shown);
				Assert.Contains ("RestoreButton is disabled", run.Do ("click " + RemoveAd + "RestoreButton"));
				StoreBilling.ReleaseAnswers ();
				Assert.Contains (RemoveAd + "RestoreButton (button)", run.Do ("screen"));
				// Restoring with nothing owned saves nothing and leaves the icon ad up.
				Assert.Contains ("[Store] restore: nothing owned", run.Do ("click " + RemoveAd + "RestoreButton"));
				Assert.Contains (RemoveAd + "BuyButton (button)", run.Do ("screen"));
				Assert.DoesNotContain ("Purchased_RemoveAd", File.ReadAllText (run.Prefs));
				Assert.DoesNotContain ("icon ad dismissed", run.All);

				// Owned on another device: restore removes the ads.
				StoreBilling.GiveOwned ("ad_off");
				// Once "ad_off" is owned, Restore dismisses the icon ad and saves
				// Purchased_RemoveAd.
				Assert.Contains ("icon ad dismissed", run.Do ("click " + RemoveAd + "RestoreButton"));
				Assert.Contains ("Purchased_RemoveAd\t1", File.ReadAllText (run.Prefs));
			}
		}

		[Fact]
		public void PaidRemoveAdSavesItAndStopsAds () {
			using (PlayerRun run = new PlayerRun (prefs: "Info_BootCount 1")) {
				run.Do ("click TitleMenuPanel/OptionButton", "frames 1", "click " + Option + "BuyButton", "frames 1");
				// With purchases approved, Buy dismisses the icon ad, saves the flag and disables
				// the option BuyButton.
				StoreBilling.ApprovePurchases (true);
				Assert.Contains ("icon ad dismissed", run.Do ("click " + RemoveAd + "BuyButton"));
				Assert.Contains ("Purchased_RemoveAd\t1", File.ReadAllText (run.Prefs));
				Assert.Contains (Option + "BuyButton (button, disabled)", run.Do ("screen"));

				// The saved count of 1 becomes 2 at construction and 3 here. The restarted boot
				// shows no icon ad.
				string boot = restart (run);
				Assert.Contains ("Boot Count:3", boot);
				Assert.DoesNotContain ("[DirectTap]", boot);
				run.Do ("click TitleMenuPanel/OptionButton", "frames 1");
				Assert.Contains ("BuyButton is disabled", run.Do ("click " + Option + "BuyButton"));
			}
		}

		[Fact]
		public void HelpShowsFivePagesInTheLocaleLanguage () {
			// Runs once per locale, each on its own fresh session.
			foreach (bool japanese in new[] { true, false }) {
				using (PlayerRun run = new PlayerRun (japanese: japanese)) {
					Assert.Contains ("is not shown", run.Do ("click TitleMenuPanel/HelpPanel/CloseButton"));
					string shown = run.Do ("click TitleMenuPanel/HelpButton", "frames 1", "screen");
					for (int i = 1; i <= 5; i++) {
						// Each page's sprite name carries the locale prefix jp_ or en_ and the
						// page number 1 to 5.
						Assert.Contains ("HelpPanel/Help0" + i + " [help_" + (japanese ? "jp_" : "en_") + i + "]", shown);
					}
					run.Do ("click TitleMenuPanel/HelpPanel/CloseButton", "frames 1");
					Assert.DoesNotContain ("HelpPanel", run.Do ("screen"));
				}
			}
		}

		[Fact]
		public void LobiAndRecommendButtonsOpenTheirScreens () {
			using (PlayerRun run = new PlayerRun ()) {
				Assert.Contains ("[Lobi] profile screen opened", run.Do ("click TitleMenuPanel/LobiSettingButton"));
				Assert.Contains ("[Lobi] ranking screen opened", run.Do ("click TitleMenuPanel/RankingButton"));
				Assert.Contains ("[Lobi] movie list screen opened", run.Do ("click TitleMenuPanel/MovieListButton"));
				Assert.Contains ("[Exchanger] ad wall shown", run.Do ("click TitleMenuPanel/RecommendButton"));
				// DebugButton is not shown in this session.
				Assert.Contains ("DebugButton is not shown", run.Do ("click TitleMenuPanel/DebugButton"));
			}
		}

		[Fact]
		public void DebugPanelShowsStatusAndTogglesFpsAndTutorial () {
			using (PlayerRun run = new PlayerRun (prefs: "Info_TutoEnded 1")) {
				// Calls OnDebugBtn directly, since the DebugButton is not shown.
				PlayerRun.Get<TitlePanel> ("TitleMenuPanel").OnDebugBtn ();
				string shown = run.Do ("frames 1", "screen");
				Assert.Contains (Dbg + "VersionText \"" + projectVersion () + "\"", shown);
				// Status text reads 未購入 without a purchase and 購入済み with Purchased_RemoveAd 1, as
				// the second session checks.
				Assert.Contains (Dbg + "PurchaseStatusText \"未購入\"", shown);
				Assert.Contains (Dbg + "FpsButton/FpsBtnText \"OFF\"", shown);
				Assert.Contains (Dbg + "TutoButton/TutoBtnText \"OFF\"", shown);
				Assert.DoesNotContain ("GUI \"FPS", shown);

				run.Do ("click " + Dbg + "FpsButton", "click " + Dbg + "TutoButton", "frames 1");
				shown = run.Do ("screen");
				Assert.Contains ("FpsBtnText \"ON\"", shown);
				Assert.Contains ("TutoBtnText \"ON\"", shown);
				Assert.Contains ("GUI \"FPS: ", shown);
				Assert.Contains ("[Lobi] movie list screen opened", run.Do ("click " + Dbg + "LobiMovieButton"));
				run.Do ("click " + Dbg + "CloseButton", "frames 1");
				Assert.DoesNotContain ("DebugPanel", run.Do ("screen"));

				// Turning the tutorial ON makes the next start run it despite Info_TutoEnded 1,
				// and the FPS label stays on in the game.
				string log = run.Do ("click TitleMenuPanel/StartButton", "frames 100", "screen");
				Assert.Contains ("tutorial updating", log);
				Assert.Contains ("GUI \"FPS: ", log);
			}
			using (PlayerRun run = new PlayerRun (prefs: "Purchased_RemoveAd 1")) {
				PlayerRun.Get<TitlePanel> ("TitleMenuPanel").OnDebugBtn ();
				Assert.Contains ("PurchaseStatusText \"購入済み\"", run.Do ("screen"));
			}
		}

		[Fact]
		public void LoadingCyclesItsDotsAndLoadsTheNextScene () {
			using (PlayerRun run = new PlayerRun (prefs: "Info_TutoEnded 1")) {
				run.Do ("click TitleMenuPanel/StartButton", "frames 16");
				string labels = "", log = "";
				for (int i = 0; i < 6; i++) {
					log += run.Do ("screen", "frames 10");
					// Reads the latest LoadingText in the growing log by matching right to left.
					// Samples 10 frames apart show zero to four dots, then none again.
					labels += Regex.Match (log, "LoadingText \"(.*)\"", RegexOptions.RightToLeft).Groups[1].Value + "|";
				}
				Assert.Equal ("Loading  |Loading  .|Loading  ..|Loading  ...|Loading  ....|Loading  |", labels);
				Assert.Contains ("[Scene] GameScene", log + run.Do ("frames 10"));

				// Returning through the pause panel passes through LoadingScene to the title and
				// does not count a boot.
				log = run.Do ("click GamePlayGui/PauseButton", "frames 1", "click GamePlayGui/PausePanel/ReturnButton", "frames 100");
				Assert.True (log.IndexOf ("[Scene] LoadingScene") < log.IndexOf ("[Scene] TitleScene"));
				Assert.DoesNotContain ("Boot Count", log);

				// A name outside LoadingPanel's list falls back to the title.
				GlobalBox.Instance.NextScene = "ResultScene";
				Application.LoadLevel ("LoadingScene");
				log = run.Do ("frames 100");
				Assert.True (log.IndexOf ("[Scene] LoadingScene") < log.IndexOf ("[Scene] TitleScene"));
				Assert.DoesNotContain ("GameScene", log);
			}
		}
	}
}
