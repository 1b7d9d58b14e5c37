/*
 * Drives whole game sessions through PlayerRun and checks what they print. Each case sends
 * commands such as clicks, taps, frame steps and screen prints through run.Do, or waits for a log
 * line with run.Until. It then asserts on the returned text, on the saved prefs file and on live
 * scene objects. The distance helper pulls the HUD's distance out of that text, so a case can
 * compare how far the game scrolled before and after an action; count tallies scene objects that
 * carry a given component. The cases cover the tutorial stops, pausing, game over and its result
 * screen, the buttons after game over, a paid continue and the result comment bounds.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using Xunit;

namespace Tests {

	public class FlowTests {
		const string Over = "GamePlayGui/GameOverPanel/";
		const string Back = "GamePlayGui/GameOverPanel/BackPanel/";

		/// <summary>The distance the HUD showed last in the printed text.</summary>
		static int distance (string shown) {
			// RightToLeft makes Match take the last print in the text. For example, with
			// "DistanceText \"12 m\"" and later "DistanceText \"15 m\"", it gives 15. The text
			// must hold at least one such print.
			return int.Parse (Regex.Match (shown, "DistanceText \"(\\d+) m\"", RegexOptions.RightToLeft).Groups[1].Value);
		}

		static int count<T> () where T : Component {
			// Counts objects rather than components, so an object carrying two T components counts
			// once.
			return Engine.SceneObjects ().Count (go => go.GetComponent<T> () != null);
		}

		[Fact]
		public void TutorialStopsAtEachPanelAndEndsWithTheFlagSaved () {
			// No prefs are given, so the tutorial flag is unset and the tutorial runs.
			using (PlayerRun run = PlayerRun.Game (1, null, "RoadFlat")) {
				// A next click while driving does not skip the first panel, and a tap does not jump.
				Assert.Contains ("PauseButton (button, disabled)", run.Do ("click TutorialPanel/Panel00/NextButton", "tap", "frames 10", "screen"));
				Assert.True (PlayerRun.CartY () < -0.6f);
				// Expected stops for Panel00 to Panel06; each panel must appear one to three
				// meters past its stop.
				int[] stops = { 15, 22, 35, 62, 175, 225, 325 };
				for (int p = 0; p < stops.Length; p++) {
					string panel = "TutorialPanel/Panel0" + p;
					string shown = run.Do ("screen");
					// Steps one frame at a time, for at most 400 frames, until the panel shows up
					// in the printed screen.
					for (int i = 0; i < 400 && !shown.Contains (panel); i++) { shown = run.Do ("frames 1", "screen"); }
					int at = distance (shown);
					Assert.InRange (at, stops[p] + 1, stops[p] + 3);
					// Panels 1 to 3 wait for a jump, so a tap there must lift the cart above 0.
					// The other panels ignore a tap and close only through their Next button.
					if (p >= 1 && p <= 3) {
						shown = run.Do ("frames 5", "screen");
						run.Do ("tap", "frames 3");
						Assert.True (PlayerRun.CartY () > 0f, "a tap in phase " + p + " jumps");
					} else {
						shown = run.Do ("tap", "frames 5", "screen");
						Assert.True (PlayerRun.CartY () < -0.6f);
						run.Do ("click " + panel + "/NextButton", "frames 5");
					}
					Assert.Contains (panel, shown);
					// The distance must not have moved while the panel was up, so the scroll halts
					// at every stop.
					Assert.Equal (at, distance (shown));
					shown = run.Do ("screen");
					Assert.DoesNotContain ("] " + panel, shown);
					// Once the panel is gone the scroll resumes, so the distance has grown.
					Assert.True (distance (shown) > at);
				}
				string end = run.Do ("frames 20", "screen");
				Assert.Contains ("GamePlayGui/PauseButton (button)", end);
				Assert.DoesNotContain ("] TutorialPanel", end);
				// The prefs file stores each key and its value separated by a tab.
				Assert.Contains ("Info_TutoEnded\t1", File.ReadAllText (run.Prefs));

				// Starting again from the title must skip the tutorial now that the flag is saved.
				run.Start ();
				string next = run.Do ("click TitleMenuPanel/StartButton", "frames 100", "screen");
				Assert.Contains ("GamePlayGui/PauseButton (button)", next);
				Assert.DoesNotContain ("] TutorialPanel", next);
			}
		}

		[Fact]
		public void PauseFreezesPlayResumesAndReturnsToTitle () {
			// With Info_TutoEnded set, play begins without the tutorial.
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFlat")) {
				// Before pausing, the resume button is not shown, and clicking it only reports
				// that.
				Assert.Contains ("ResumeButton is not shown", run.Do ("frames 10", "click GamePlayGui/PausePanel/ResumeButton"));
				string shown = run.Do ("click GamePlayGui/PauseButton", "frames 1", "screen");
				Assert.Contains ("play se_pause", shown);
				Assert.Contains ("GamePlayGui/PausePanel/ResumeButton (button)", shown);
				int at = distance (shown);
				// Thirty frames and a tap while paused leave the distance unchanged.
				Assert.Equal (at, distance (run.Do ("frames 30", "tap", "screen")));

				shown = run.Do ("click GamePlayGui/PausePanel/ResumeButton", "frames 30", "screen");
				Assert.DoesNotContain ("] GamePlayGui/PausePanel", shown);
				// Thirty frames after resuming add 11 to 13 meters, so scrolling runs again.
				Assert.InRange (distance (shown), at + 11, at + 13);

				shown = run.Do ("click GamePlayGui/PauseButton", "click GamePlayGui/PausePanel/ReturnButton", "frames 1", "screen");
				Assert.Contains ("GamePlayGui/BlackScreen [black]", shown);
				string log = run.Do ("frames 100", "screen");
				// Returning passes through LoadingScene before TitleScene.
				Assert.True (log.IndexOf ("[Scene] LoadingScene") < log.IndexOf ("[Scene] TitleScene"));
				Assert.Contains ("TitleMenuPanel/StartButton (button)", log);
				Assert.Equal (1f, Time.timeScale);
			}
		}

		[Fact]
		public void GameOverShowsTheResultOnceAndKeepsTheBest () {
			int fell;
			// A best of 20 is preset, and the roads RoadFlat then RoadHole are used, so the run
			// ends in a fall.
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1\nRecord_BestDistance 20", "RoadFlat", "RoadHole")) {
				string log = run.Until ("Game Over.");
				Assert.Contains ("[Audio] stop bgm_game_normal", log);
				Assert.Contains ("play se_game_over", log);
				Assert.Contains ("save Best Record.", log);
				fell = distance (run.Do ("screen"));
				Assert.Matches ("\\[Lobi\\] ranking \\w+: sent " + fell + ",", log);
				// The result texts are not yet shown 55 frames after game over, but they are 6
				// frames later.
				Assert.DoesNotContain ("ResultDistanceText", run.Do ("frames 55", "screen"));
				log = run.Do ("frames 6", "screen");
				Assert.Contains (Over + "ResultDistanceText \"" + fell + " m\"", log);
				Assert.Contains (Over + "BestDistanceText \"" + fell + " m\"", log);
				Assert.Contains (Over + "NewRecord [new_record]", log);
				Assert.DoesNotContain (Back, log);
				log += run.Until ("EnableBtns");
				Assert.Contains ("Leader Talk ID:1", log);
				Assert.Contains ("play se_button_decide", log);
				// The full-screen ad must come before the buttons are enabled.
				Assert.True (log.IndexOf ("full-screen ad shown") < log.IndexOf ("EnableBtns"));
				Assert.Contains (Back + "RetryButton (button)", run.Do ("screen"));
				Assert.Equal (fell, distance (run.Do ("frames 30", "screen")));
				// run.All holds the whole output, so a single "Game Over." means the end was
				// handled once.
				Assert.Single (Regex.Matches (run.All, "Game Over\\."));
				Assert.Contains ("Record_BestDistance\t" + fell, File.ReadAllText (run.Prefs));
			}
			// The same fall again, ads removed: an equal distance is no record.
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1\nPurchased_RemoveAd 1\nRecord_BestDistance " + fell, "RoadFlat", "RoadHole")) {
				string log = run.Until ("Game Over.") + run.Until ("EnableBtns");
				Assert.DoesNotContain ("save Best Record.", log);
				Assert.Contains ("Leader Talk ID:-1", log);
				Assert.DoesNotContain ("se_button_decide", log);
				Assert.DoesNotContain ("full-screen ad", log);
				log = run.Do ("screen");
				Assert.Contains ("BestDistanceText \"" + fell + " m\"", log);
				Assert.DoesNotContain ("NewRecord [", log);
			}
		}

		[Fact]
		public void AfterGameOverButtonsRetryShareRankRecommendAndReturn () {
			using (PlayerRun run = new PlayerRun (1, "Info_TutoEnded 1")) {
				run.Do ("click TitleMenuPanel/RecPlayButton", "frames 80");
				run.Until ("DisableBtns");
				// Until EnableBtns the result buttons are hidden, and a click only reports that.
				Assert.Contains ("RetryButton is not shown", run.Do ("click " + Back + "RetryButton"));
				run.Until ("EnableBtns");
				int reached = distance (run.Do ("screen"));
				Assert.Contains ("[Lobi] post screen: \"Reached " + reached + "m at ", run.Do ("click " + Over + "ShareMovieButton"));
				Assert.Contains ("[Lobi] ranking screen opened", run.Do ("click " + Back + "LobiRankingButton"));
				Assert.Contains ("[Exchanger] ad wall shown", run.Do ("click " + Over + "RecommendButton"));

				string log = run.Do ("click " + Back + "RetryButton", "frames 30", "screen");
				Assert.Contains ("[Scene] GameScene", log);
				Assert.Contains ("HudCanvas/RiderText \"0\"", log);
				Assert.DoesNotContain ("] " + Over, log);
				// A retry must not leave duplicates of these managers behind after the reload.
				Assert.Equal (1, count<GameEventManager> ());
				Assert.Equal (1, count<ObstPrefabList> ());

				run.Until ("EnableBtns");
				log = run.Do ("click " + Back + "ReturnButton", "frames 100");
				Assert.True (log.IndexOf ("[Scene] LoadingScene") < log.IndexOf ("[Scene] TitleScene"));
				run.Do ("click TitleMenuPanel/StartButton", "frames 80");
				run.Until ("EnableBtns");
				// A game begun with StartButton instead of RecPlayButton leaves the share button
				// disabled.
				Assert.Contains ("ShareMovieButton is disabled", run.Do ("click " + Over + "ShareMovieButton"));
			}
		}

		[Fact]
		public void PaidContinueBringsTheCartBackWithRiders () {
			const string Cont = "GamePlayGui/ContinuePanel/BackPanel/";
			const string Prep = "GamePlayGui/ContinuePreparePanel/BackPanel/";
			using (PlayerRun run = new PlayerRun (1, "Info_TutoEnded 1", true)) {
				run.Do ("click TitleMenuPanel/RecPlayButton", "frames 80");
				// Two magnet balls last 10 s, past the fall and the continue.
				Cart cart = PlayerRun.Get<Cart> ("Cart");
				cart.SetMagnet ();
				cart.SetMagnet ();
				run.Until ("EnableBtns");
				Assert.Contains ("m 到達！", run.Do ("click " + Over + "ShareMovieButton"));
				Assert.Contains ("StartButton is not shown", run.Do ("click " + Prep + "StartButton"));
				string shown = run.Do ("click " + Back + "ContinueButton", "screen");
				Assert.Contains (Cont + "ItemNameText \"コンティニュー？\"", shown);
				int at = distance (shown);

				// HoldAnswers keeps the store's reply back, so a second click finds the buy button
				// disabled while the first purchase waits; ReleaseAnswers then delivers a not-paid
				// answer.
				StoreBilling.HoldAnswers ();
				Assert.Contains ("[Store] purchase continue: waiting", run.Do ("click " + Cont + "BuyButton"));
				Assert.Contains ("BuyButton is disabled", run.Do ("click " + Cont + "BuyButton"));
				StoreBilling.ReleaseAnswers ();
				Assert.Contains ("[Store] purchase continue: not paid", run.All);
				shown = run.Do ("frames 10", "screen");
				Assert.Contains (Cont + "BuyButton (button)", shown);
				Assert.DoesNotContain ("] GamePlayGui/ContinuePreparePanel", shown);
				// A failed purchase keeps the continue panel open, without the prepare panel, and
				// the distance unchanged.
				Assert.Equal (at, distance (shown));

				StoreBilling.ApprovePurchases (true);
				shown = run.Do ("click " + Cont + "BuyButton", "screen");
				Assert.DoesNotContain ("] GamePlayGui/ContinuePanel", shown);
				Assert.Contains (Prep + "DescriptionText \"Startボタンを押すとゲームが再開します。\"", shown);

				int men = count<Man> ();
				// Start plays se_muteki and turns the magnet aura off although the two magnets set
				// earlier would still last; the cart then sits below -5.
				string log = run.Do ("click " + Prep + "StartButton", "frames 1");
				Assert.Contains ("play se_muteki", log);
				Assert.False (cart.transform.FindChild ("MagnetAura").gameObject.activeSelf);
				Assert.True (PlayerRun.CartY () < -5f);
				shown = run.Do ("frames 90", "screen");
				Assert.DoesNotContain ("] " + Over, shown);
				Assert.DoesNotContain ("] GamePlayGui/ContinuePreparePanel", shown);
				Assert.Contains ("SpeedText \"Speed:40\"", shown);
				Assert.True (distance (shown) > at);
				// Within 90 frames the cart is back above -1 and the run goes on at speed 40.
				Assert.True (PlayerRun.CartY () > -1f);
				// The continue adds exactly 12 Man objects to those present before Start.
				Assert.Equal (men + 12, count<Man> ());
				Assert.DoesNotContain ("RiderText \"0\"", shown);
			}
		}

		/// <summary>The comment follows the distance (bad under 300, normal under 1000, good
		/// from 1000), and a distance of 0 is not sent to the ranking.</summary>
		[Fact]
		public void ResultCommentFollowsTheDistanceBoundaries () {
			// The private distance field is written directly, so each case can end at an exact
			// distance.
			FieldInfo driven = typeof (ScrollManager).GetField ("distance", BindingFlags.NonPublic | BindingFlags.Instance);
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1\nRecord_BestDistance 5000", "RoadFlat")) {
				int[] distances = { 0, 299, 300, 999, 1000 };
				string[] ids = { "-1", "-1", "0", "0", "1" };
				for (int i = 0; i < distances.Length; i++) {
					// Every retry loads a fresh game, so ScrollManager and Cart are looked up
					// again on each pass.
					ScrollManager scroll = PlayerRun.Get<ScrollManager> ("ScrollManager");
					scroll.EndScroll ();
					// Adding 0.5 tests fractions: 299.5 must still give the below-300 comment (-1)
					// and 999.5 the one below 1000 (0).
					driven.SetValue (scroll, distances[i] + 0.5f);
					PlayerRun.Get<Cart> ("Cart").SetDeath ();
					string log = run.Until ("Leader Talk ID:");
					Assert.Contains ("Leader Talk ID:" + ids[i] + "\n", log);
					Assert.Equal (distances[i] > 0, log.Contains ("[Lobi] ranking"));
					run.Until ("EnableBtns");
					// The retry starts the next case from a fresh game.
					run.Do ("click " + Back + "RetryButton", "frames 20");
				}
			}
		}
	}
}
