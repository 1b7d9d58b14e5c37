// Stand-in for the game's Unity scenes and prefabs (engine assets, not available here): builds,
// for TitleScene, LoadingScene and GameScene, just the objects, names, tags, layers, components
// and field values that the scripts look up, with blank placeholder sprites and clips, the
// animation-event tables of the clips, and the buttons wired to the scripts' handlers.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Zoo.ShoppingCartR.Purchase;

namespace Player {

	public static class Scenes {
		public static void Register () {
			// The project's settings: layers, physics.
			string[] layers = { "Ground", "GroundHelper", "Player", "Men", "FallenMen", "Step", "Obstruction", "Missile", "Item", "FloorBtn" };
			// Unity reads layer names from the project settings and has no writable
			// LayerMask.names. Here they fill the stub's table from index 8, the first user layer
			// in Unity, so Ground is 8, Player 10, Men 11 and FloorBtn 17.
			for (int i = 0; i < layers.Length; i++) { LayerMask.names[8 + i] = layers[i]; }
			Physics2D.gravity = new Vector2 (0f, -40f);
			Physics2D.IgnoreLayerCollision (layer ("Men"), layer ("Ground"), true);
			Physics2D.IgnoreLayerCollision (layer ("Men"), layer ("GroundHelper"), true);
			foreach (string l in layers) { Physics2D.IgnoreLayerCollision (layer ("FallenMen"), layer (l), true); }
			Physics2D.IgnoreLayerCollision (layer ("FallenMen"), 0, true);
			Application.targetFrameRate = 30;

			Engine.RegisterScene ("TitleScene", Title);
			Engine.RegisterScene ("LoadingScene", Loading);
			Engine.RegisterScene ("GameScene", Game);
		}

		static int layer (string name) { return LayerMask.NameToLayer (name); }

		// ---- building blocks ----

		static GameObject obj (string name, Transform parent, float x = 0f, float y = 0f) {
			GameObject go = new GameObject (name);
			if (parent != null) { go.transform.parent = parent; }
			go.transform.localPosition = new Vector3 (x, y, 0f);
			return go;
		}

		static GameObject ui (string name, Transform parent, float x = 568f, float y = 320f) {
			GameObject go = new GameObject (name, typeof (RectTransform));
			if (parent != null) { go.transform.parent = parent; }
			go.transform.position = new Vector3 (x, y, 0f);
			return go;
		}

		static T add<T> (GameObject go) where T : Component { return go.AddComponent<T> (); }

		static Button button (Transform parent, string name, UnityAction onClick, float x = 568f, float y = 320f) {
			GameObject go = ui (name, parent, x, y);
			// Unity makes sprites through Sprite.Create from a texture. This stub's Sprite is
			// built from a name alone, the name that Screen prints.
			add<Image> (go).sprite = new Sprite (name);
			Button b = add<Button> (go);
			b.onClick.AddListener (onClick);
			return b;
		}

		static Text text (Transform parent, string name, string value = "") {
			Text t = add<Text> (ui (name, parent));
			t.text = value;
			return t;
		}

		static Image image (Transform parent, string name, string sprite) {
			Image im = add<Image> (ui (name, parent));
			im.sprite = new Sprite (sprite);
			return im;
		}

		/// <summary>
		/// Unity's AudioClip comes from assets or AudioClip.Create, not a constructor; these clips
		/// carry only a name.
		/// </summary>
		static AudioClip clip (string name) { return new AudioClip (name); }

		static AudioClip[] clips (string name) { return new[] { clip (name + "_1"), clip (name + "_2") }; }

		static Sprite[] sprites (string name, int n) {
			Sprite[] list = new Sprite[n];
			for (int i = 0; i < n; i++) { list[i] = new Sprite (name + "_" + (i + 1)); }
			return list;
		}

		static Animator animator (GameObject go) { return add<Animator> (go); }

		static BoxCollider2D box (GameObject go, float w, float h, bool trigger, float ox = 0f, float oy = 0f) {
			BoxCollider2D b = add<BoxCollider2D> (go);
			b.size = new Vector2 (w, h);
			b.offset = new Vector2 (ox, oy);
			b.isTrigger = trigger;
			return b;
		}

		static Rigidbody2D body (GameObject go, bool kinematic) {
			Rigidbody2D rb = add<Rigidbody2D> (go);
			rb.isKinematic = kinematic;
			return rb;
		}

		// ---- TitleScene ----

		/// <summary>The global managers live here and keep themselves across loads; coming back to
		/// the title builds second copies, which their duplicate checks remove.</summary>
		static void globals () {
			add<GlobalBox> (obj ("GlobalBox", null));
			add<SaveManager> (obj ("SaveManager", null));

			GameObject sm = obj ("SoundManager", null);
			add<AudioSource> (sm).loop = true;
			SoundManager sound = add<SoundManager> (sm);
			sound.bgmGameNormalClip = clip ("bgm_game_normal");
			sound.bgmGamePinchClip = clip ("bgm_game_pinch");
			sound.bgmTitleClip = clip ("bgm_title");
			sound.explosionClip = clip ("se_explosion");
			sound.boxCrushClip = clip ("se_box_crush");
			sound.coinClip = clip ("se_coin");
			sound.mutekiClip = clip ("se_muteki");
			sound.jetClip = clip ("se_jet");
			sound.humanBallClip = clip ("se_human_ball");
			sound.magnetClip = clip ("se_magnet");
			sound.btnDecideClip = clip ("se_button_decide");
			sound.landingClip = clip ("se_landing");
			sound.oiledClip = clip ("se_oiled");
			sound.gameOverClip = clip ("se_game_over");
			sound.bonusClip = clip ("se_bonus");
			sound.pauseClip = clip ("se_pause");
			sound.slotHitGoodClip = clip ("se_slot_hit_good");
			sound.slotHitNormalClip = clip ("se_slot_hit_normal");
			sound.slotHitBadClip = clip ("se_slot_hit_bad");
			sound.slotReelClip = clip ("se_slot_reel");
			sound.slotHitMarkEffClip = clip ("se_slot_hit_mark");
			sound.shotMissileClip = clip ("se_shot_missile");
			sound.maxMenClip = clip ("se_max_men");

			// The voices sit on the sound manager's object, which keeps them across loads.
			VoiceController voice = add<VoiceController> (sm);
			voice.voiceTitle = clips ("voice_title");
			voice.voiceStart = clips ("voice_start");
			voice.voiceFloorBtn = clips ("voice_floor_btn");
			voice.voiceFalling = clips ("voice_falling");
			voice.voiceCrushing = clips ("voice_crushing");
			voice.voiceCrushDeath = clips ("voice_crush_death");
			voice.voiceLvUp = clips ("voice_lv_up");
			voice.voiceMuteki = clips ("voice_muteki");
			voice.voiceMutekiClush = clips ("voice_muteki_crush");
			voice.voiceResultGood = clips ("voice_result_good");
			voice.voiceResultNormal = clips ("voice_result_normal");
			voice.voiceResultBad = clips ("voice_result_bad");

			add<AdManager> (obj ("AdManager", null));
			add<LobiManager> (obj ("LobiManager", null));
			add<CommonFuncs> (obj ("CommonFuncs", null));
			add<DialogManager> (obj ("DialogManager", null));
			add<PurchaseManager> (obj ("PurchaseManager", null));
			add<AllocMem> (obj ("AllocMem", null));
		}

		static void Title () {
			globals ();
			GameObject cam = obj ("Main Camera", null, 0f, 0f);
			cam.tag = "MainCamera";
			add<Camera> (cam);

			GameObject tm = obj ("TitleManager", null);
			// Unity keeps animation events on the AnimationClip, and its Animator has no AddEvent.
			// This stub's Animator is handed them directly, as are the slot and game-over
			// animators further down.
			animator (tm).AddEvent ("", 1.0f, "TitleCall");
			add<TitleManager> (tm);

			GameObject menu = ui ("TitleMenuPanel", null);
			TitlePanel title = add<TitlePanel> (menu);
			Transform m = menu.transform;
			image (m, "TitleLogo", "title_logo");
			button (m, "StartButton", title.OnStartBtn, 568f, 260f);
			button (m, "RecPlayButton", title.OnRecStartBtn, 568f, 180f);
			button (m, "LobiSettingButton", title.OnLobiSettingBtn, 100f, 60f);
			button (m, "OptionButton", title.OnOptionBtn, 250f, 60f);
			button (m, "HelpButton", title.OnHelpBtn, 400f, 60f);
			button (m, "RankingButton", title.OnRankingBtn, 736f, 60f);
			button (m, "MovieListButton", title.OnMovieListBtn, 886f, 60f);
			button (m, "RecommendButton", title.OnRecommendBtn, 1036f, 60f);
			button (m, "DebugButton", title.OnDebugBtn, 1036f, 600f);

			// Option panel
			GameObject op = ui ("OptionPanel", m);
			OptionPanel option = add<OptionPanel> (op);
			Transform ob = ui ("BackPanel", op.transform).transform;
			text (ob, "VersionText");
			button (ob, "BuyButton", option.OnRemoveAdBtn);
			button (ob, "CloseButton", option.OnCancelBtn);
			option.bgmSlider = add<Slider> (ui ("BgmSlider", ob));
			option.bgmSlider.onValueChanged.AddListener (v => option.OnBgmSliderChanged ());
			option.seSlider = add<Slider> (ui ("SeSlider", ob));
			option.seSlider.onValueChanged.AddListener (v => option.OnSeSliderChanged ());

			// Remove-ads panel
			GameObject rp = ui ("RemoveAdPanel", m);
			RemoveAdPanel removeAd = add<RemoveAdPanel> (rp);
			Transform rb = ui ("BackPanel", rp.transform).transform;
			text (rb, "ItemNameText");
			text (rb, "DescriptionText");
			button (rb, "BuyButton", removeAd.OnBuyBtn);
			button (rb, "RestoreButton", removeAd.OnRestoreBtn);
			button (rb, "CancelButton", removeAd.OnCancelBtn);

			// Help panel: five pages
			GameObject hp = ui ("HelpPanel", m);
			HelpPanel help = add<HelpPanel> (hp);
			help.helpEn = sprites ("help_en", 5);
			help.helpJp = sprites ("help_jp", 5);
			for (int i = 1; i <= 5; i++) { add<Image> (ui ("Help0" + i, hp.transform)); }
			button (hp.transform, "CloseButton", help.OnCancelBtn);

			// Debug panel
			GameObject dp = ui ("DebugPanel", m);
			DebugPanel debug = add<DebugPanel> (dp);
			Transform db = ui ("BackPanel", dp.transform).transform;
			text (db, "VersionText");
			text (db, "PurchaseStatusText");
			text (button (db, "FpsButton", debug.OnFpsBtn).transform, "FpsBtnText");
			text (button (db, "TutoButton", debug.OnTutoBtn).transform, "TutoBtnText");
			button (db, "LobiMovieButton", debug.OnLobiMovieBtn);
			button (db, "CloseButton", debug.OnCancelBtn);
		}

		// ---- LoadingScene ----

		static void Loading () {
			add<LoadingManager> (obj ("LoadingManager", null));
			GameObject panel = ui ("LoadingPanel", null);
			text (panel.transform, "LoadingText", "Loading");
			add<LoadingPanel> (panel);
		}

		// ---- GameScene ----

		static GameObject prefab (GameObject go) { return Engine.Prefab (go); }

		static GameObject man (string name) {
			GameObject go = obj (name, null);
			go.tag = "Men";
			go.layer = layer ("Men");
			body (go, false);
			box (go, 0.5f, 0.5f, false);
			add<SpriteRenderer> (go).sprite = new Sprite (name);
			add<Man> (go);
			return prefab (go);
		}

		static GameObject coin (string name, string tag, float size) {
			GameObject go = obj (name, null);
			go.tag = tag;
			go.layer = layer ("Item");
			body (go, true);
			box (go, size, size, true);
			add<SpriteRenderer> (go).sprite = new Sprite (name);
			add<Coin> (go);
			return prefab (go);
		}

		static GameObject item (string name, string tag) {
			GameObject go = obj (name, null);
			go.tag = tag;
			go.layer = layer ("Item");
			box (go, 1f, 1f, true);
			add<SpriteRenderer> (go).sprite = new Sprite (name);
			add<Item> (go);
			return prefab (go);
		}

		static GameObject obstacle (string name, string tag, float w, float h, string layerName = "Obstruction") {
			GameObject go = obj (name, null);
			go.tag = tag;
			go.layer = layer (layerName);
			box (go, w, h, true);
			add<SpriteRenderer> (go).sprite = new Sprite (name);
			animator (go);
			add<Obstruction> (go);
			return go;
		}

		static GameObject miniCoin (string name) {
			GameObject go = obj (name, null);
			go.tag = "MiniCoin";
			body (go, true);
			box (go, 0.3f, 0.3f, true);
			add<MiniCoin> (go);
			return prefab (go);
		}

		static GameObject seed<T> (Transform road, float x, float y, bool withBody) where T : MonoBehaviour {
			GameObject go = obj (typeof (T).Name, road, x, y);
			add<SpriteRenderer> (go).sprite = new Sprite ("seed");
			if (withBody) { body (go, true); }
			add<T> (go);
			return go;
		}

		static void coins (Transform road, float from, float to, float step, float y, int coinId) {
			for (float x = from; x <= to + 0.01f; x += step) { seed<CoinSeed> (road, x, y, true).GetComponent<CoinSeed> ().coinId = coinId; }
		}

		static void obst (Transform road, float x, int id) {
			seed<ObstSeed> (road, x, 0f, false).GetComponent<ObstSeed> ().obstId = id;
		}

		static void itemBox (Transform road, float x, float y, GameObject[] items, bool ignoreDistance) {
			ItemSupplyer s = seed<ItemSupplyer> (road, x, y, false).GetComponent<ItemSupplyer> ();
			s.itemPrefabs = items;
			s.percent = 100f;
			s.ignoreItemDistance = ignoreDistance;
		}

		/// <summary>A road pattern 40 long: ground boxes (top at y -1) with the given gaps.</summary>
		static GameObject road (string name, params float[] ground) {
			GameObject go = obj (name, null);
			add<RoadPattern> (go);
			for (int i = 0; i + 1 < ground.Length; i += 2) {
				GameObject g = obj ("Ground", go.transform, (ground[i] + ground[i + 1]) / 2f, -2f);
				g.layer = layer ("Ground");
				box (g, ground[i + 1] - ground[i], 2f, false);
			}
			return go;
		}

		static void Game () {
			// Prefabs
			GameObject[] men = { man ("Man1"), man ("Man2"), man ("Man3") };
			GameObject missile = obj ("Missile", null);
			missile.tag = "Missile";
			missile.layer = layer ("Missile");
			body (missile, false);
			box (missile, 1.5f, 0.5f, true);
			add<SpriteRenderer> (missile).sprite = new Sprite ("missile");
			add<Missile> (missile);
			prefab (missile);

			GameObject dot = coin ("Dot", "Dot", 0.5f);
			GameObject bigCoin = coin ("Coin", "Coin", 0.8f);
			GameObject[] items = { item ("EnergyBall", "EnergyBall"), item ("JetBall", "JetBall"), item ("HumanBall", "HumanBall"), item ("MagnetBall", "Magnet") };

			GameObject barrel = obstacle ("Barrel", "Barrel", 1f, 1.6f);
			GameObject floorBtn = obstacle ("FloorBtn", "FloorBtn", 2f, 0.4f, "FloorBtn");
			floorBtn.GetComponent<BoxCollider2D> ().offset = new Vector2 (0f, -0.9f);
			add<FloorBtn> (floorBtn);

			GameObject bridge = obj ("BridgePart", null);
			bridge.layer = layer ("Ground");
			box (bridge, 16f, 2f, false);
			GameObject hole = obj ("HoleHelper", null);
			hole.layer = layer ("GroundHelper");
			box (hole, 6f, 0.2f, false, 0f, 0.9f);

			GameObject explosion = obj ("Explosion", null);
			add<SpriteRenderer> (explosion).sprite = new Sprite ("explosion");
			animator (explosion);
			GameObject leader = obj ("FlyingLeader", null);
			body (leader, false);
			add<SpriteRenderer> (leader).sprite = new Sprite ("flying_leader");

			// Lists kept across loads (a reload's copies exercise the duplicate check)
			add<CoinPrefabList> (obj ("CoinPrefabList", null)).prefabList = new[] { dot, bigCoin };
			add<BridgePrefabList> (obj ("BridgePrefabList", null)).prefabList = new[] { prefab (bridge) };
			add<HolePrefabList> (obj ("HolePrefabList", null)).prefabList = new[] { prefab (hole) };
			ObstPrefabList obstList = add<ObstPrefabList> (obj ("ObstPrefabList", null));
			obstList.barrelPrefab = prefab (barrel);
			obstList.barricadeAPrefab = prefab (obstacle ("BarricadeA", "Barricade", 1f, 2f));
			obstList.barricadeBPrefab = prefab (obstacle ("BarricadeB", "Barricade", 1f, 2f));
			obstList.woodBoxPrefab = prefab (obstacle ("WoodBox", "WoodBox", 1f, 1.6f));
			obstList.oilPrefab = prefab (obstacle ("Oil", "Oil", 2f, 0.4f));
			obstList.oilPrefab.GetComponent<BoxCollider2D> ().offset = new Vector2 (0f, -0.9f);
			obstList.floorBtnPrefab = prefab (floorBtn);
			obstList.concretePrefab = prefab (obstacle ("Concrete", "Concrete", 1.5f, 2f));
			obstList.polePrefab = prefab (obstacle ("Pole", "Pole", 0.6f, 6f));
			obstList.menSignPrefab = prefab (obstacle ("MenSign", "Untagged", 1f, 2f));
			GameEventManager events = add<GameEventManager> (obj ("GameEventManager", null));
			events.menPrefabs = men;
			events.menPercent = new[] { 50f, 30f, 20f };
			events.missilePrefab = missile;

			// Road patterns: cart at x -5 stands 15 into the first one.
			GameObject flat = road ("RoadFlat", 0f, 40f);
			coins (flat.transform, 20f, 36f, 2f, -0.5f, 0);
			obst (flat.transform, 32f, 5);
			coins (flat.transform, 8f, 12f, 2f, 3f, 1);

			GameObject holeRoad = road ("RoadHole", 0f, 14f, 20f, 40f);
			seed<HoleSeed> (holeRoad.transform, 17f, -1f, false);
			coins (holeRoad.transform, 2f, 12f, 2f, -0.5f, 0);
			coins (holeRoad.transform, 15f, 19f, 2f, 3f, 1);
			coins (holeRoad.transform, 22f, 38f, 2f, -0.5f, 0);

			GameObject buttonRoad = road ("RoadFloorBtn", 0f, 40f);
			obst (buttonRoad.transform, 12f, 5);
			itemBox (buttonRoad.transform, 24f, 0f, items, false);
			seed<BarrelSeed> (buttonRoad.transform, 36f, 0f, false);
			coins (buttonRoad.transform, 2f, 8f, 2f, -0.5f, 0);

			GameObject bridgeRoad = road ("RoadBridge", 0f, 12f, 28f, 40f);
			seed<BridgeSeed> (bridgeRoad.transform, 20f, -2f, false);
			obst (bridgeRoad.transform, 6f, 3);
			obst (bridgeRoad.transform, 34f, 4);
			coins (bridgeRoad.transform, 14f, 26f, 2f, -0.5f, 0);

			GameObject obstRoad = road ("RoadObstacles", 0f, 40f);
			obst (obstRoad.transform, 4f, 8);
			obst (obstRoad.transform, 10f, 1);
			obst (obstRoad.transform, 18f, 7);
			obst (obstRoad.transform, 28f, 6);
			obst (obstRoad.transform, 37f, 2);
			obst (obstRoad.transform, 2f, 5);
			itemBox (obstRoad.transform, 23f, 0f, items, false);
			coins (obstRoad.transform, 12f, 16f, 2f, 3f, 1);

			GameObject tuto1 = road ("TutorialRoad1", 0f, 40f);
			coins (tuto1.transform, 20f, 38f, 2f, -0.5f, 0);
			GameObject tuto2 = road ("TutorialRoad2", 0f, 40f);
			obst (tuto2.transform, 8f, 5);
			coins (tuto2.transform, 16f, 24f, 2f, 3f, 1);
			coins (tuto2.transform, 26f, 38f, 2f, -0.5f, 0);
			GameObject tuto3 = road ("TutorialRoad3", 0f, 40f);
			coins (tuto3.transform, 2f, 38f, 2f, -0.5f, 0);
			itemBox (tuto3.transform, 30f, 0f, items, true);

			// Scene objects
			GameObject cam = obj ("Main Camera", null, 0f, 3f);
			cam.transform.position = new Vector3 (0f, 3f, -10f);
			cam.tag = "MainCamera";
			add<Camera> (cam).orthographicSize = 8f;
			add<MainCamera> (cam);
			GameObject gui = obj ("GuiCamera", null, 568f, 320f);
			add<Camera> (gui).orthographicSize = 320f;

			GameObject bg = obj ("BgController", null, 0f, 3f);
			add<SpriteRenderer> (bg).sprite = new Sprite ("bg_day");
			BgController bgc = add<BgController> (bg);
			bgc.sunsetSprite = new Sprite ("bg_sunset");
			bgc.nightSprite = new Sprite ("bg_night");

			ScrollManager scroll = add<ScrollManager> (obj ("ScrollManager", null));
			scroll.patterns = new[] { prefab (flat), prefab (holeRoad), prefab (buttonRoad), prefab (bridgeRoad), prefab (obstRoad) };
			// The tutorial's road runs past its last stop at 325 m, with no obstacle to jump.
			prefab (tuto1);
			prefab (tuto2);
			prefab (tuto3);
			scroll.tutorialPatterns = new[] { tuto1, tuto2, tuto3, tuto1, tuto1, tuto3, tuto1, tuto1, tuto1 };

			GameObject slider = obj ("CartSlider", null, -5f, 2f);
			body (slider, false);

			GameObject cart = obj ("Cart", null, -5f, 2f);
			cart.tag = "Player";
			cart.layer = layer ("Player");
			body (cart, false);
			box (cart, 2f, 3.2f, true, 0f, 0.5f);
			animator (cart);
			add<ParticleSystem> (obj ("ForceField", cart.transform));
			obj ("JetEngine", cart.transform);
			obj ("MagnetAura", cart.transform);
			animator (obj ("JumpEffect1", cart.transform));
			animator (obj ("JumpEffect2", cart.transform));
			animator (obj ("DustEffect", cart.transform));
			animator (obj ("AuraEffect", cart.transform));
			add<SpriteRenderer> (obj ("LeaderSprite", cart.transform, 0f, 1f)).sprite = new Sprite ("leader");
			add<Cart> (cart);
			add<SimpleInputManager> (cart);
			CartAtari atari = add<CartAtari> (cart);
			atari.explosionPrefab = prefab (explosion);
			atari.flyingLeaderPrefab = prefab (leader);
			atari.miniCoinMPrefab = miniCoin ("MiniCoinM");
			atari.miniCoinSPrefab = miniCoin ("MiniCoinS");

			GameObject cup = obj ("Cup", null, -5f, 3.5f);
			cup.tag = "Cup";
			box (cup, 2.4f, 1f, false);
			add<Cup> (cup);

			GameObject hole2 = obj ("CoinHole", null, -12f, 8f);
			box (hole2, 2f, 2f, true);
			add<CoinHole> (hole2);

			// HUD
			Transform hud = ui ("HudCanvas", null).transform;
			add<DistanceText> (text (hud, "DistanceText").gameObject);
			add<SpeedText> (text (hud, "SpeedText").gameObject);
			add<RiderText> (text (hud, "RiderText").gameObject);
			add<MapLvText> (text (hud, "MapLvText").gameObject);
			add<BlockText> (text (hud, "BlockText").gameObject);
			add<Gauge> (image (hud, "Gauge", "gauge").gameObject);
			add<SlotMouth> (image (hud, "SlotMouth", "slot_mouth").gameObject);
			GameObject slotGo = ui ("Slot", hud);
			animator (slotGo).AddEvent ("SlotStartTrigger", 0f, "AnimationStarted").AddEvent ("SlotStartTrigger", 0.2f, "ReelSound")
				.AddEvent ("SlotStartTrigger", 0.6f, "ReelSound").AddEvent ("SlotStartTrigger", 1.0f, "ReelSound")
				.AddEvent ("SlotStartTrigger", 1.3f, "AnimationHitMark").AddEvent ("SlotStartTrigger", 1.5f, "AnimationHit")
				.AddEvent ("SlotStartTrigger", 2.0f, "AnimationEnded");
			Slot slot = add<Slot> (slotGo);
			slot.reelMain = sprites ("reel_main", 3);
			slot.reelParts = sprites ("reel_part", 5);
			slot.hitMarks = sprites ("hit_mark", 5);
			foreach (string n in new[] { "ReelMain1", "ReelMain2", "ReelA", "ReelB", "HitMarkEffect" }) { image (slotGo.transform, n, "blank"); }
			SlotButton slotButton = add<SlotButton> (ui ("SlotButton", hud));
			Button sb = add<Button> (slotButton.gameObject);
			sb.onClick.AddListener (slotButton.OnSlotBtn);

			// Play GUI
			GameObject playGui = ui ("GamePlayGui", null);
			GameGuiEventHandler handler = add<GameGuiEventHandler> (playGui);
			Transform pg = playGui.transform;
			add<PauseButton> (button (pg, "PauseButton", handler.OnPauseBtn, 60f, 580f).gameObject);
			image (pg, "KinshiMark", "kinshi_mark");

			GameObject pp = ui ("PausePanel", pg);
			PausePanel pause = add<PausePanel> (pp);
			button (pp.transform, "ResumeButton", pause.OnResumeBtn);
			button (pp.transform, "ReturnButton", pause.OnReturnBtn);

			image (pg, "BlackScreen", "black").gameObject.SetActive (false);
			image (pg, "GuardScreen", "guard").gameObject.SetActive (false);

			GameObject over = ui ("GameOverPanel", pg);
			animator (over).AddEvent ("BadTalkTrigger", 0.5f, "TalkBacComment").AddEvent ("BadTalkTrigger", 1.5f, "ResultAnimationEnd")
				.AddEvent ("NormalTalkTrigger", 0.5f, "TalkNormalComment").AddEvent ("NormalTalkTrigger", 1.5f, "ResultAnimationEnd")
				.AddEvent ("GoodTalkTrigger", 0.5f, "TalkGoodComment").AddEvent ("GoodTalkTrigger", 1.5f, "ResultAnimationEnd");
			GameOver gameOver = add<GameOver> (over);
			gameOver.resultDistance = text (over.transform, "ResultDistanceText");
			gameOver.bestDistance = text (over.transform, "BestDistanceText");
			button (over.transform, "ShareMovieButton", gameOver.OnPostMovieBtn);
			button (over.transform, "RecommendButton", gameOver.OnRecommendBtn);
			GameObject record = image (over.transform, "NewRecord", "new_record").gameObject;
			animator (record).ShowsWhile ("IsNewRecord").AddEvent ("IsNewRecord", 1.0f, "NewRecordAppear");
			add<NewRecord> (record);
			Transform back = ui ("BackPanel", over.transform).transform;
			button (back, "ReturnButton", gameOver.OnReturnBtn);
			button (back, "LobiRankingButton", gameOver.OnRankingBtn);
			button (back, "RetryButton", gameOver.OnRetryBtn);
			button (back, "ContinueButton", gameOver.OnContinueBtn);

			GameObject cp = ui ("ContinuePanel", pg);
			ContinuePanel cont = add<ContinuePanel> (cp);
			Transform cb = ui ("BackPanel", cp.transform).transform;
			text (cb, "ItemNameText");
			text (cb, "DescriptionText");
			button (cb, "BuyButton", cont.OnBuyBtn);
			button (cb, "CancelButton", cont.OnCancelBtn);
			cp.SetActive (false);

			GameObject cpp = ui ("ContinuePreparePanel", pg);
			ContinuePreparePanel prepare = add<ContinuePreparePanel> (cpp);
			Transform cpb = ui ("BackPanel", cpp.transform).transform;
			text (cpb, "DescriptionText");
			button (cpb, "StartButton", prepare.OnStartBtn);
			cpp.SetActive (false);

			// Tutorial and the game's manager (after Cart and ScrollManager, which it calls)
			GameObject tp = ui ("TutorialPanel", null);
			GameObject gm = obj ("GameManager", null);
			add<GameManager> (gm);
			TutorialController tuto = add<TutorialController> (gm);
			tuto.tutoEn = sprites ("tutorial_en", 7);
			tuto.tutoJp = sprites ("tutorial_jp", 7);
			for (int i = 0; i < 7; i++) {
				GameObject panel = ui ("Panel0" + i, tp.transform);
				add<Image> (panel);
				// Panels 1-3 are the jump lessons, which go on with a tap.
				if (i == 0 || i >= 4) { button (panel.transform, "NextButton", tuto.NextBtnTapped, 1000f, 80f); }
			}
		}
	}
}
