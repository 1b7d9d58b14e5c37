/*
 * Drives the game scene through PlayerRun sessions and checks printed log lines, "screen" dumps
 * and manager state. Each test starts from the title with the tutorial marked done, on a fixed
 * seed and the named road patterns only. It then advances frames, taps or calls game objects
 * directly. The helpers look up the GameManager and ScrollManager by object name on every call.
 * They also place prefabs on the newest road piece so those scroll toward the cart, take item
 * prefabs from an ItemSupplyer in tutorial pattern 2, and step frames until the road has covered a
 * given distance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

	/// <summary>G1-G6: driving, jumps, riders, obstacles, coins and items, slot.</summary>
	public class GameTests {
		/// <summary>
		/// Found by object name on each call, so every test gets the objects of its own session's
		/// scene.
		/// </summary>
		static GameManager manager () { return PlayerRun.Get<GameManager> ("GameManager"); }
		static ScrollManager scroll () { return PlayerRun.Get<ScrollManager> ("ScrollManager"); }

		/// <summary>Puts a prefab on the road, dx ahead of the cart, so it comes with the road.</summary>
		static GameObject place (GameObject prefab, float dx, float y = 0f) {
			// Takes the last object carrying a RoadPattern as the piece to attach to. Parenting
			// the new object to it makes the road's scroll carry it along.
			Transform road = Engine.SceneObjects ().Last (g => g.GetComponent<RoadPattern> () != null).transform;
			// World x is -5 plus dx, so dx 4 gives x -1. The cast is needed because Instantiate
			// returns a plain Object here.
			GameObject o = (GameObject)Object.Instantiate (prefab, new Vector3 (-5f + dx, y, 0f), Quaternion.identity);
			o.transform.parent = road;
			return o;
		}

		/// <summary>Energy, jet, human and magnet balls, as the item boxes hold them.</summary>
		static GameObject item (int index) {
			// Uses the first child of tutorial pattern 2 that has an ItemSupplyer; First throws if
			// none does. The tests use index 0 for the energy ball (se_muteki, speed 40), 1 for
			// jet (se_jet, speed 55), 2 for human (se_human_ball) and 3 for magnet (se_magnet).
			return scroll ().tutorialPatterns[2].transform.Cast<Transform> ().Select (t => t.GetComponent<ItemSupplyer> ()).First (s => s != null).itemPrefabs[index];
		}

		static string drive (PlayerRun run, int metres) {
			string log = "";
			// Steps one frame at a time and returns everything printed. If the cart is already
			// past metres, no frame runs and the log is empty.
			for (int i = 0; scroll ().GetDistance () < metres; i++) {
				// Allows three frames per metre, for example 303 frames to reach 101 m, before
				// failing as a stalled road.
				Assert.True (i < metres * 3, "the road stopped");
				log += run.Do ("frames 1");
			}
			return log;
		}

		/// <summary>Lands on the flat road's floor button: six riders come down.</summary>
		static string pressFloorButton (PlayerRun run) {
			// The 6 m drive and the 90 frames after the tap are timings the other tests rely on to
			// find six riders in the cart.
			string log = drive (run, 6);
			return log + run.Do ("tap", "frames 90");
		}

		[Fact]
		public void RoadScrollsWithLevelsDaylightAndMusic () {
			// Coins spin the slot on the way; this seed's results let the cart live past 1500 m.
			using (PlayerRun run = PlayerRun.Game (3, "Info_TutoEnded 1", "RoadFlat")) {
				// After 60 frames at speed 12 the cart is between 25 and 27 m. The HUD text is
				// compared with the live distance rather than a fixed number.
				string log = run.Do ("frames 60", "screen");
				Assert.Contains ("[Audio] play bgm_game_normal", run.All);
				Assert.Contains ("HudCanvas/DistanceText \"" + scroll ().GetDistance () + " m\"", log);
				Assert.Contains ("HudCanvas/SpeedText \"Speed:12\"", log);
				Assert.InRange (scroll ().GetDistance (), 25, 27);
				// Passing 100 m switches the music to bgm_game_pinch. The extra frame gives it
				// time to print.
				log = drive (run, 101) + run.Do ("frames 1");
				Assert.Contains ("[Audio] play bgm_game_pinch", log);
				// Level 2 arrives by 251 m with no sunset yet. Sunset comes by 501 m, and night
				// with MapLv 7 by 1501 m.
				log = drive (run, 251) + run.Do ("screen");
				Assert.Contains ("play voice_lv_up", log);
				Assert.Contains ("\"MapLv:2\"", log);
				Assert.DoesNotContain ("BeginSunset", log);
				log = drive (run, 501);
				Assert.Contains ("BgController BeginSunset", log);
				log = drive (run, 1501) + run.Do ("screen");
				Assert.Contains ("BgController BeginNight", log);
				Assert.Contains ("\"MapLv:7\"", log);
				// Old pieces leave the scene as new ones are laid, so only two to four remain even
				// though more than 35 have been laid.
				Assert.InRange (Engine.SceneObjects ().Count (g => g.GetComponent<RoadPattern> () != null), 2, 4);
				Assert.True (scroll ().GetPetternNum () > 35);
			}
		}

		[Fact]
		public void TapJumpsTwiceBeforeLanding () {
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFlat")) {
				run.Do ("frames 10");
				// A tap at screen point (60, 590) leaves the cart on the ground at y -0.7.
				run.Do ("tap 60 590", "frames 5");
				Assert.Equal (-0.7f, PlayerRun.CartY (), 2);
				run.Do ("tap", "frames 5");
				float first = PlayerRun.CartY ();
				Assert.True (first > 1f);
				// A second tap in the air lifts the cart more than one unit higher. A third tap
				// must not push the upward speed up to 18 - 2.
				run.Do ("tap", "frames 3");
				float second = PlayerRun.CartY ();
				run.Do ("tap");
				Rigidbody2D body = GameObject.Find ("Cart").rigidbody2D;
				Assert.True (second > first + 1f);
				Assert.True (body.velocity.y < 18f - 2f);
				// Taps do nothing while paused. After resume, a tap jumps again.
				run.Do ("frames 60", "click GamePlayGui/PauseButton", "tap", "frames 5");
				Assert.Equal (-0.7f, PlayerRun.CartY (), 2);
				run.Do ("click GamePlayGui/PausePanel/ResumeButton", "tap", "frames 3");
				Assert.True (PlayerRun.CartY () > 0.5f);
			}
		}

		[Fact]
		public void FloorButtonDropsRidersUntilTheCartIsFull () {
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFlat")) {
				string log = pressFloorButton (run) + run.Do ("screen");
				Assert.Contains ("play se_box_crush", log);
				Assert.Contains ("play voice_floor_btn", log);
				Assert.Contains ("HudCanvas/RiderText \"6\"", log);

				GameObject rider = GameObject.FindGameObjectsWithTag ("Men").First ();
				// Moving a rider 4 units right drops it off the cart. Within 3 frames the count
				// falls from 6 to 5 and its layer becomes FallenMen.
				rider.transform.position += new Vector3 (4f, 0f, 0f);
				log = run.Do ("frames 3", "screen");
				Assert.Contains ("HudCanvas/RiderText \"5\"", log);
				Assert.Equal ("FallenMen", LayerMask.LayerToName (rider.layer));

				// Drops a group every 15 frames until 120 riders ride. One more drop then shows
				// the kinshi mark, and the count stays at 120 in red.
				while (manager ().GetRiderNum () < 120) {
					GameEventManager.Instance.DropMen ();
					run.Do ("frames 15");
				}
				log = run.Do ("frames 30");
				GameEventManager.Instance.DropMen ();
				log = run.Do ("screen");
				Assert.Contains ("GamePlayGui/KinshiMark [kinshi_mark]", log);
				Assert.Contains ("HudCanvas/RiderText \"120\" (red)", log);
			}
		}

		/// <summary>
		/// Counts matching lines, not occurrences, so two hits on one line count once.
		/// </summary>
		static int count (string log, string what) {
			return log.Split ('\n').Count (l => l.Contains (what));
		}

		[Fact]
		public void ObstaclesCrushOrThrowRidersAndKillAnEmptyCart () {
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFlat")) {
				// Starting with six riders, the wood box leaves 3 (Damage:3). The barrel then
				// empties the cart (Damage:13) without ending the game. Only the pole, hitting the
				// empty cart, ends it.
				pressFloorButton (run);
				place (ObstPrefabList.Instance.getWoodBoxPrefab (), 4f);
				string log = run.Do ("frames 30", "screen");
				Assert.Contains ("Cart Damage:3", log);
				Assert.Contains ("HudCanvas/RiderText \"3\"", log);
				place (ObstPrefabList.Instance.getBarrelPrefab (), 4f);
				log = run.Do ("frames 30", "screen");
				Assert.Contains ("play se_explosion", log);
				Assert.Contains ("Cart Damage:13", log);
				Assert.Contains ("HudCanvas/RiderText \"0\"", log);
				Assert.DoesNotContain ("Game Over.", log);
				place (ObstPrefabList.Instance.getPolePrefab (), 4f);
				log = run.Do ("frames 30");
				Assert.Contains ("Game Over.", log);
				Assert.Contains ("play voice_crush_death", log);
				Assert.NotNull (GameObject.Find ("FlyingLeader(Clone)"));
			}
		}

		[Fact]
		public void CrushTakesTheLatestRidersOilStopsJumpsInvincibilityIgnoresAll () {
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFlat")) {
				// Three drops give 9 riders, three per drop.
				for (int i = 0; i < 3; i++) {
					GameEventManager.Instance.DropMen ();
					run.Do ("frames 20");
				}
				run.Do ("frames 40");
				Assert.Equal (9, manager ().GetRiderNum ());
				place (ObstPrefabList.Instance.getConcretePrefab (), 4f);
				run.Do ("frames 30");
				// After the concrete hit only riders 1 and 2 still ride, so the crush removed the
				// seven with the highest ids.
				int[] left = GameObject.FindGameObjectsWithTag ("Men").Select (m => m.GetComponent<Man> ()).Where (m => m.IsRiding ()).Select (m => m.GetManId ()).OrderBy (i => i).ToArray ();
				Assert.Equal (new[] { 1, 2 }, left);

				// A tap 10 frames after oil at dx 3 gives no jump. A tap 20 frames later jumps
				// again.
				place (ObstPrefabList.Instance.getOilPrefab (), 3f);
				string log = run.Do ("frames 10", "tap", "frames 3");
				Assert.Contains ("play se_oiled", log);
				Assert.Equal (-0.7f, PlayerRun.CartY (), 2);
				run.Do ("frames 20", "tap", "frames 3");
				Assert.True (PlayerRun.CartY () > 0.5f);

				run.Do ("frames 60");
				// The energy ball makes the cart invincible. The barrel, concrete and oil placed
				// after it cause no damage and no oil sound, and the two riders stay.
				place (item (0), 3f);
				run.Do ("frames 10");
				Assert.True (GameObject.Find ("Cart").GetComponent<Cart> ().IsMuteki ());
				place (ObstPrefabList.Instance.getBarrelPrefab (), 8f);
				place (ObstPrefabList.Instance.getConcretePrefab (), 12f);
				place (ObstPrefabList.Instance.getOilPrefab (), 16f);
				log = run.Do ("frames 40");
				Assert.DoesNotContain ("Cart Damage", log);
				Assert.DoesNotContain ("se_oiled", log);
				Assert.Equal (2, manager ().GetRiderNum ());
			}
		}

		[Fact]
		public void CoinsFillTheGaugeAndItemsPowerTheCart () {
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFlat")) {
				string log = drive (run, 20) + run.Do ("frames 1");
				int dots = count (log, "play se_coin");
				Assert.True (dots > 2);
				// Each se_coin line adds 2 coins.
				Assert.Equal (2 * dots, manager ().GetCoinNum ());
				Assert.Contains (Engine.SceneObjects (), g => g.name == "MiniCoinS(Clone)");
				log = run.Do ("frames 30", "screen");
				Assert.DoesNotContain (Engine.SceneObjects (), g => g.name == "MiniCoinS(Clone)");
				// Gauge scale is coins / 100, written with "0.##": 14 coins give "0.14" and 50
				// give "0.5".
				Assert.Contains ("HudCanvas/Gauge [gauge] scale " + (manager ().GetCoinNum () / 100f).ToString ("0.##", System.Globalization.CultureInfo.InvariantCulture), log);

				int coins = manager ().GetCoinNum ();
				// Prefab 1 adds 5 coins and shows the slot mouth.
				GameObject coin = CoinPrefabList.Instance.getPrefabList ()[1];
				place (coin, 3f, 0f);
				log = run.Do ("frames 10", "screen");
				Assert.Equal (coins + 5, manager ().GetCoinNum ());
				Assert.Contains ("HudCanvas/SlotMouth [slot_mouth]", log);

				place (item (0), 3f);
				log = run.Do ("frames 10", "screen");
				Assert.Contains ("play se_muteki", log);
				Assert.Contains ("\"Speed:40\"", log);
				place (item (1), 3f);
				// A jet taken during the energy ball keeps speed 40. After 150 more frames the
				// speed is back to 12.
				Assert.Contains ("\"Speed:40\"", run.Do ("frames 10", "screen"));
				Assert.Contains ("\"Speed:12\"", run.Do ("frames 150", "screen"));
				place (item (3), 3f);
				log = run.Do ("frames 10", "screen");
				Assert.Contains ("play se_magnet", log);
				Assert.Contains ("\"Speed:12\"", log);
				// With the magnet on, a coin 5 units up is pulled in and collected. Unity's bool
				// conversion on the destroyed object then gives false.
				GameObject high = place (coin, 6f, 5f);
				run.Do ("frames 10");
				Assert.False (high);
				// Jet ends the magnet and sets speed 55.
				place (item (1), 3f);
				log = run.Do ("frames 10", "screen");
				Assert.Contains ("play se_jet", log);
				Assert.Contains ("\"Speed:55\"", log);
				Assert.False (GameObject.Find ("Cart").GetComponent<Cart> ().IsMagnet ());
				place (item (2), 3f);
				Assert.Contains ("play se_human_ball", run.Do ("frames 10"));
			}
		}

		[Fact]
		public void HundredCoinsSpinTheSlotAndItsResultPlays () {
			using (PlayerRun run = PlayerRun.Game (3, "Info_TutoEnded 1", "RoadFlat")) {
				drive (run, 30);
				// Tops the coins up to exactly 98. The 5-coin pickup makes 103, and the slot takes
				// 100, leaving 3.
				manager ().AddCoinNum (98 - manager ().GetCoinNum ());
				place (CoinPrefabList.Instance.getPrefabList ()[1], 0f, 0f);
				string log = run.Do ("frames 1");
				Assert.Equal (3, manager ().GetCoinNum ());
				log += run.Do ("frames 70");
				// A spin plays three reel sounds, with two "se_slot_hit_" lines including the hit
				// mark. The SlotButton then spins once more.
				Assert.Equal (3, count (log, "play se_slot_reel"));
				Assert.Contains ("play se_slot_hit_mark", log);
				Assert.True (count (log, "play se_slot_hit_") == 2);
				log = run.Do ("click HudCanvas/SlotButton", "frames 70");
				Assert.Equal (3, count (log, "play se_slot_reel"));
			}
		}

		[Fact]
		public void SlotResultsGivePowerRidersOrMissilesWhileTheCartLives () {
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFlat")) {
				run.Do ("frames 20");
				// Results 0 and 1 set speeds 40 and 55. Result 2 drops 6 riders, result 3 reaches
				// 36 within 150 frames, and result 4 fires 7 missiles in 130 frames.
				manager ().InvokeSlotResult (0);
				Assert.Contains ("\"Speed:40\"", run.Do ("frames 2", "screen"));
				manager ().InvokeSlotResult (1);
				Assert.Contains ("\"Speed:55\"", run.Do ("frames 2", "screen"));
				manager ().InvokeSlotResult (2);
				run.Do ("frames 30");
				Assert.Equal (6, GameObject.FindGameObjectsWithTag ("Men").Length);
				manager ().InvokeSlotResult (3);
				run.Do ("frames 150");
				Assert.Equal (36, GameObject.FindGameObjectsWithTag ("Men").Length);
				manager ().InvokeSlotResult (4);
				Assert.Equal (7, count (run.Do ("frames 130"), "play se_shot_missile"));
				// After SetDeath, result 4 fires no missile.
				GameObject.Find ("Cart").GetComponent<Cart> ().SetDeath ();
				manager ().InvokeSlotResult (4);
				Assert.Equal (0, count (run.Do ("frames 130"), "play se_shot_missile"));
			}
		}

		[Fact]
		public void ItemsAreSpacedMoreThanThreePatternsApartAndTempSpeedGivesWay () {
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFloorBtn")) {
				ScrollManager road = scroll ();
				// Raising layLimitX before RoadStart lays twelve pieces in one frame.
				road.layLimitX = 440f;
				road.RoadStart (false);
				run.Do ("frames 1");
				RoadPattern[] laid = Engine.SceneObjects ().Select (g => g.GetComponent<RoadPattern> ()).Where (p => p != null).ToArray ();
				Assert.Equal (12, road.GetPetternNum ());
				// Adds one to each index so the numbers are 1-based like GetLastItemPatternNum.
				// This relies on SceneObjects listing pieces in the order they were laid.
				int[] withItem = Enumerable.Range (0, laid.Length).Where (i => laid[i].HasItem ()).Select (i => i + 1).ToArray ();
				Assert.Equal (new[] { 4, 8, 12 }, withItem);
				Assert.Equal (12, road.GetLastItemPatternNum ());

				// Speeds are negative while the road moves. After EndScroll a temp speed is
				// ignored and the speed stays 0. After RegularScroll it applies, and
				// SetBackTempSpeed restores -12.
				road.SetTempSpeed (-40f);
				road.EndScroll ();
				road.SetTempSpeed (-55f);
				Assert.Equal (0f, road.GetScrollSpeed ());
				road.RegularScroll ();
				road.SetTempSpeed (-55f);
				Assert.Equal (-55f, road.GetScrollSpeed ());
				road.SetBackTempSpeed ();
				Assert.Equal (-12f, road.GetScrollSpeed ());
			}
		}
	}
}
