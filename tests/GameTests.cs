using System.Linq;
using UnityEngine;
using Xunit;
using Zoo.ShoppingCartR.Purchase;

namespace Tests {

	/// <summary>G1-G6: driving, jumps, riders, obstacles, coins and items, slot.</summary>
	public class GameTests {
		static float cartY () { return GameObject.Find ("Cart").transform.position.y; }
		static GameManager manager () { return PlayerRun.Get<GameManager> ("GameManager"); }
		static ScrollManager scroll () { return PlayerRun.Get<ScrollManager> ("ScrollManager"); }

		/// <summary>Puts a prefab on the road, dx ahead of the cart, so it comes with the road.</summary>
		static GameObject place (GameObject prefab, float dx, float y = 0f) {
			Transform road = Engine.SceneObjects ().Last (g => g.GetComponent<RoadPattern> () != null).transform;
			GameObject o = (GameObject)Object.Instantiate (prefab, new Vector3 (-5f + dx, y, 0f), Quaternion.identity);
			o.transform.parent = road;
			return o;
		}

		/// <summary>Energy, jet, human and magnet balls, as the item boxes hold them.</summary>
		static GameObject item (int index) {
			return scroll ().tutorialPatterns[2].transform.Cast<Transform> ().Select (t => t.GetComponent<ItemSupplyer> ()).First (s => s != null).itemPrefabs[index];
		}

		static string drive (PlayerRun run, int metres) {
			string log = "";
			while (scroll ().GetDistance () < metres) { log += run.Do ("frames 1"); }
			return log;
		}

		/// <summary>Lands on the flat road's floor button: six riders come down.</summary>
		static string pressFloorButton (PlayerRun run) {
			string log = drive (run, 6);
			return log + run.Do ("tap", "frames 90");
		}

		[Fact]
		public void RoadScrollsWithLevelsDaylightAndMusic () {
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFlat")) {
				string log = run.Do ("frames 60", "screen");
				Assert.Contains ("[Audio] play bgm_game_normal", run.All);
				Assert.Contains ("HudCanvas/DistanceText \"" + scroll ().GetDistance () + " m\"", log);
				Assert.Contains ("HudCanvas/SpeedText \"Speed:12\"", log);
				Assert.InRange (scroll ().GetDistance (), 25, 27);
				log = drive (run, 101) + run.Do ("frames 1");
				Assert.Contains ("[Audio] play bgm_game_pinch", log);
				log = drive (run, 251) + run.Do ("screen");
				Assert.Contains ("play voice_lv_up", log);
				Assert.Contains ("\"MapLv:2\"", log);
				Assert.DoesNotContain ("BeginSunset", log);
				log = drive (run, 501);
				Assert.Contains ("BgController BeginSunset", log);
				log = drive (run, 1501) + run.Do ("screen");
				Assert.Contains ("BgController BeginNight", log);
				Assert.Contains ("\"MapLv:7\"", log);
				Assert.InRange (Engine.SceneObjects ().Count (g => g.GetComponent<RoadPattern> () != null), 2, 4);
				Assert.True (scroll ().GetPetternNum () > 35);
			}
		}

		[Fact]
		public void TapJumpsTwiceBeforeLanding () {
			using (PlayerRun run = PlayerRun.Game (1, "Info_TutoEnded 1", "RoadFlat")) {
				run.Do ("frames 10");
				run.Do ("tap 60 590", "frames 5");
				Assert.Equal (-0.7f, cartY (), 2);
				run.Do ("tap", "frames 5");
				float first = cartY ();
				Assert.True (first > 1f);
				run.Do ("tap", "frames 3");
				float second = cartY ();
				run.Do ("tap");
				Rigidbody2D body = GameObject.Find ("Cart").rigidbody2D;
				Assert.True (second > first + 1f);
				Assert.True (body.velocity.y < 18f - 2f);
				run.Do ("frames 60", "click GamePlayGui/PauseButton", "tap", "frames 5");
				Assert.Equal (-0.7f, cartY (), 2);
				run.Do ("click GamePlayGui/PausePanel/ResumeButton", "tap", "frames 3");
				Assert.True (cartY () > 0.5f);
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
				rider.transform.position += new Vector3 (4f, 0f, 0f);
				log = run.Do ("frames 3", "screen");
				Assert.Contains ("HudCanvas/RiderText \"5\"", log);
				Assert.Equal ("FallenMen", LayerMask.LayerToName (rider.layer));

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
	}
}
