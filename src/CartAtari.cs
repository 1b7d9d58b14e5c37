/*
 * Handles the cart's trigger contacts, choosing a response first by the other collider's layer
 * name and then by its tag. Obstacles either break and sacrifice a set number of riders, or
 * explode and blow up every man, unless the Cart reports muteki. Pickups award coins through
 * GameManager or start Cart power-ups. Before each impact it checks GameManager's rider count; if
 * none are left it kills the cart and launches a single flying leader. Floor buttons are pressed
 * only while the cart has just landed.
 */
using UnityEngine;
using System.Linq;

public class CartAtari : MonoBehaviour {
	public GameObject explosionPrefab;
	public GameObject flyingLeaderPrefab;
	public GameObject miniCoinMPrefab, miniCoinSPrefab;
	private GameManager gameManager;
	//主人公
	private GameObject cart;
	private GameObject rt;
	
	/// <summary>
	/// Limits flyLeader to one launch per instance.
	/// </summary>
	private bool isReaderFlyed;
	
	private void Start () {
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		cart = GameObject.Find ("Cart");
		rt = this.transform.root.gameObject;
		
		//事前爆発のロード用
		Vector3 pos = new Vector3 (0f, 0f, -1000f);
		// Spawns one explosion far off-screen at start so the prefab is loaded before the first
		// real hit. It is destroyed after 2 seconds.
		explodeEffect(pos);
		isReaderFlyed = false;
	}
	
	private void OnTriggerEnter2D(Collider2D c) {
		
		string layerName = LayerMask.LayerToName (c.gameObject.layer);
		
		if (layerName == "Obstruction") {
			//障害物
			//ドラム缶の場合専用爆発エフェクトを生成して自壊
			if (c.gameObject.tag == "Barrel") {
				//処理が遅れるとプレイヤーが死ぬので遅延を入れる
				Destroy (c.gameObject, 3f);
				// explodeProcess hides the barrel at once, and it is removed 3 seconds later.
				explodeProcess (c);
			} 
			//木箱の場合
			else if (c.gameObject.tag == "WoodBox") {
				//粉砕して壊す
				Destroy (c.gameObject);
				//木箱は人3人犠牲
				clushProcess (c, 3);
			}
			//バリケードは人3人犠牲
			else if (c.gameObject.tag == "Barricade") {
				//粉砕して壊す
				clushProcess (c, 3);
			}
			//鉄塔は人5人犠牲
			else if (c.gameObject.tag == "Pole") {
				clushProcess (c, 5);
			}
			//コンクリート塊は人7人犠牲
			else if (c.gameObject.tag == "Concrete") {
				clushProcess (c, 7);
			}
			//油たれアイテムの場合
			else if (c.gameObject.tag == "Oil" && !cart.GetComponent<Cart>().IsMuteki()) {
				// Muteki blocks oil both here and inside SetOiled.
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Oiled ();
				rt.GetComponent<Cart>().SetOiled();
			}
		}
		//ロケット当たり判定
		else if (layerName == "Missile") {
			Debug.Log ("Missile Collided.");
			//爆発するオブジェクトの場合専用エフェクトを生成して自壊
			if (c.gameObject.tag == "Missile") {
				explodeProcess (c);
			}
		}
		//アイテム当たり判定
		else if (layerName == "Item") {
			
			if (c.gameObject.tag == "Coin") {
				//ブロックから出てくるコイン
				Destroy (c.gameObject);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Coin ();
				gameManager.AddCoinLv2();
				Instantiate (miniCoinMPrefab, c.transform.position, Quaternion.identity);
			}
			else if (c.gameObject.tag == "Dot") {
				//地面の赤点アイテム
				Destroy (c.gameObject);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Coin ();
				gameManager.AddCoinLv1();
				Instantiate (miniCoinSPrefab, c.transform.position, Quaternion.identity);
			}
			else if (c.gameObject.tag == "EnergyBall") {
				//無敵アイテム
				Destroy (c.gameObject);
				// Energy balls are collected even during muteki; SetMuteki then extends the time
				// left.
				rt.GetComponent<Cart>().SetMuteki();
			}
			else if (c.gameObject.tag == "JetBall") {
				//ジェットアイテム
				//むてき中はおかわりとビームが使えない
				if (!cart.GetComponent<Cart>().IsMuteki()) {
					// During muteki, jet, human and magnet balls are not collected and stay in the
					// scene.
					Destroy (c.gameObject);
					rt.GetComponent<Cart>().SetJet();
				}
			}
			else if (c.gameObject.tag == "HumanBall") {
				//人助けアイテム
				//むてき中はおかわりが使えない
				if (!cart.GetComponent<Cart>().IsMuteki()) {
					// A human ball only vanishes with a sound; no rider count changes here.
					Destroy (c.gameObject);
					//ここで人助け音再生
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_HumanBall ();
				}
			}
			else if (c.gameObject.tag == "Magnet") {
				//磁石アイテム
				//むてき中はおかわりが使えない
				if (!cart.GetComponent<Cart>().IsMuteki()) {
					Destroy (c.gameObject);
					rt.GetComponent<Cart>().SetMagnet();
				}
			}
		}
	}
	
	private void OnTriggerStay2D (Collider2D c) {
		string layerName = LayerMask.LayerToName (c.gameObject.layer);
		if (layerName == "FloorBtn" && c.gameObject.tag == "FloorBtn") {
			float groundTime = rt.GetComponent<Cart>().GetLastGroundTime();
			// Presses only if the cart landed within the last 0.1 s. Landing at 10.00 and staying
			// at 10.08 presses; at 10.20 it does not.
			if (Time.time - groundTime <= 0.1f) {
				c.GetComponent<FloorBtn> ().SetPushed ();
			}
		}
	}
	
	//クラッシュと破壊処理
	private void clushProcess (Collider2D c, int damageMen) {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_BoxClush ();
		// The break animation plays in every case. Only a non-muteki cart takes damage, and the
		// crushing voice is skipped when the hit killed the cart.
		c.GetComponent<Animator>().SetTrigger ("BrokenTrigger");
		if (!cart.GetComponent<Cart>().IsMuteki()) {
			//無敵じゃなかったら衝撃処理を入れる
			GameObject.FindObjectOfType<MainCamera>().CameraShake(0.5f);
			bool isDeath = collisionForce (damageMen);
			if (!isDeath) {
				SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Crushing ();
			}
		} else {
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_MutekiClush ();
		}
	}
	
	//爆発処理
	private void explodeProcess (Collider2D c) {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Explosion ();
		// The sprite is hidden rather than destroyed; barrels are destroyed by the caller after 3
		// seconds.
		c.GetComponent<SpriteRenderer>().enabled = false;
		explodeEffect (c.transform.position);
		if (!cart.GetComponent<Cart>().IsMuteki()) {
			//無敵じゃなかったら衝撃処理を入れる
			GameObject.FindObjectOfType<MainCamera>().CameraShake(0.5f, 2f);
			explodeForce ();
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Crushing ();
		} else {
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_MutekiClush ();
		}
	}
	
	private void explodeEffect ( Vector3 pos ) {
		//爆発エフェクト再生
		GameObject expl = (GameObject)Instantiate (explosionPrefab, pos, Quaternion.identity);
		//エフェクト消しておく
		Destroy (expl, 2f);
	}
	
	/// <summary>
	/// Once the death check confirms riders remain, every object tagged Men explodes, riding or
	/// not, and 10 damage is added.
	/// </summary>
	private void explodeForce () {
		if (cart.GetComponent<Cart>().IsMuteki()) {
			return;
		}
		//プレイヤーが死んでたら衝撃処理しない
		if (checkDeathAtExplode ()) {
			return;
		}
		
		//男性を爆発させる
		GameObject[] men = GameObject.FindGameObjectsWithTag ("Men");
		foreach (GameObject meni in men) {
			meni.GetComponent<Man> ().Explode ();
		}
		
		cart.GetComponent<Cart>().CartDamage (10);
	}
	
	/// <summary>
	/// Returns true only when the cart died on this hit. Riders are crushed highest ManId first,
	/// until damageMen are gone or none remain: with 3, the counter reaches 4 after the third crush
	/// and the loop stops. CartDamage always receives the full damageMen, even if fewer riders were
	/// crushed.
	/// </summary>
	private bool collisionForce (int damageMen) {
		if (cart.GetComponent<Cart>().IsMuteki()) {
			return false;
		}
		//プレイヤーが死んでたら衝撃処理しない
		if (checkDeathAtExplode ()) {
			return true;
		}
		
		//乗ってる男性でOrderしたのを配列に設定した物をreturnしてる
		GameObject[] men = GameObject.FindGameObjectsWithTag ("Men")
			.Where (t => (!t.GetComponent<Man>().IsExploded() && t.GetComponent<Man>().IsRiding() == true))
				.OrderByDescending (t => {
					Man man = t.GetComponent<Man>();
					return man != null ? man.GetManId() : -1;
				}).ToArray ();
		
		//乗ってる男性を後ろから順に犠牲にする
		if (damageMen < 0) {
			damageMen = 0;
		}
		if (damageMen > 0) {
			int i = 1;
			foreach (GameObject meni in men) {
				meni.GetComponent<Man> ().Crush ();
				i++;
				if (i > damageMen) {
					break;
				}
			}
		}
		
		cart.GetComponent<Cart>().CartDamage (damageMen);
		return false;
	}
	
	//爆発を受けた時の死亡判定を行う
	private bool checkDeathAtExplode () {
		// This runs before the hit crushes anyone, so the cart dies only if the rider count is
		// already 0 or less when it is hit.
		int riders = gameManager.GetRiderNum ();
		//全滅したら画面外に吹っ飛びながら死ぬ
		if (riders <= 0) {
			cart.GetComponent<Cart>().SetDeath ();
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_CrushDeath (0f);
			flyLeader ();
			return true;
		}
		return false;
	}
	
	//リーダーが爆発して飛んで行く
	private void flyLeader () {
		if (isReaderFlyed) { return; }
		isReaderFlyed = true;
		
		// The leader spawns 0.5 right and 2 above this collider at z 5. It is thrown with x speed
		// -10..10 and y speed 13..15, spins at -360°/s and is removed after 5 seconds.
		Vector3 pos = this.transform.position;
		pos.x += 0.5f;
		pos.y += 2f;
		pos.z = 5f;
		//かしら（リーダー）爆発
		GameObject leaderObj;
		leaderObj = (GameObject)Instantiate (flyingLeaderPrefab, pos, Quaternion.identity);
		float randX = Random.Range (-10f, 10f);
		float randY = Random.Range (13f, 15f);
		Vector3 force = new Vector3 (randX, randY, 0f);
		leaderObj.rigidbody2D.velocity = force;
		leaderObj.rigidbody2D.angularVelocity = -360f;
		Destroy (leaderObj, 5f);
	}
}
