/*
 * Drives the player cart each frame: it reads taps to make up to two jumps, ticks the timed
 * muteki, jet, magnet and oiled states, and keeps the cart level and above its fall line. Physics
 * work runs in FixedUpdate. There a downward raycast stores groundY, and the landing check snaps
 * the cart onto it and switches gravity on the cart and the separate CartSlider body together.
 * Power-ups start through the public Set methods, which first end any conflicting state so that
 * ScrollManager's temporary speed and the collision layers stay consistent. ResetCart restores
 * most state before a new run or a continue, and CartAtari calls in through SetOiled, SetMuteki,
 * SetJet, SetMagnet, CartDamage, SetDeath and the state queries.
 */
using UnityEngine;
using System.Linq;

public class Cart : MonoBehaviour {
	
	private SimpleInputManager inputManager;
	private ScrollManager scrollManager;
	private GameObject forceField, jetEngine, magnetAura;
	private GameObject cartSlider;
	private Animator cartAnimator;
	private Animator jumpEffect1, jumpEffect2;
	private Animator dustEffect;
	private Animator auraEffect;
	private bool isAlive;
	private bool isGrounded;
	/// <summary>
	/// Jumps used since the last landing. groundJudge resets it to 0, and tryJump refuses once it
	/// reaches multiJumpNum.
	/// </summary>
	private int jumpNum;
	/// <summary>
	/// Time.time of the latest landing. CartAtari reads it to accept floor-button presses only
	/// right after touchdown.
	/// </summary>
	private float lastGroundTime;
	/// <summary>
	/// Set when a tap makes a jump and cleared only when the tap is released, so holding the input
	/// gives one jump, not one per frame.
	/// </summary>
	private bool isUsedTap;
	private bool isOiled;
	private float oiledRemainTime;
	/// <summary>
	/// Seconds of oiled state per pickup. A pickup while already oiled adds this to the remaining
	/// time.
	/// </summary>
	private float oiledTime = 0.6f;
	private float mutekiTime = 5f;
	/// <summary>
	/// Negative scroll speed given to ScrollManager while muteki is active. It drops to 70% (-28)
	/// in the last part of muteki.
	/// </summary>
	private float mutekiSpeed = -40f;
	private bool isMuteki;
	private float mutekiRemainTime;
	private float jetTime = 3f;
	private float jetSpeed = -55f;
	private bool isJet;	
	private float jetRemainTime;
	private float magnetTime = 5f;
	private bool isMagnet;
	private float magnetRemainTime;
	/// <summary>
	/// True for 2 seconds after a continue. During that time fallJudge is skipped, so the cart can
	/// rise from y -10, below the fall line of -3, without dying.
	/// </summary>
	private bool isContinueRecovering;
	/// <summary>
	/// Damage summed over hits until ResetCart. At 10 or more the damaged animation is shown.
	/// </summary>
	private int cartDamage;
	private bool isTutorial;
	//パラメータ
	private float groundY;
	
	private float fallJudgeHeight = -3f;
	private float jumpSpeed = 18f;
	private float initY = 2f;
	private float continueInitY = -10f;
	/// <summary>
	/// 2 allows one extra jump in the air before landing.
	/// </summary>
	private int multiJumpNum = 2;
	
	private void Start () {
		//カートの速度初期化
		Vector2 velocity = new Vector2 (0f, 0f);
		rigidbody2D.velocity = velocity;

		inputManager = GetComponent<SimpleInputManager>();
		scrollManager = GameObject.Find("ScrollManager").GetComponent<ScrollManager>();
		forceField = transform.FindChild("ForceField").gameObject;
		jetEngine  = transform.FindChild("JetEngine").gameObject;
		magnetAura = transform.FindChild("MagnetAura").gameObject;
		cartSlider = GameObject.Find("CartSlider").gameObject;
		cartAnimator = transform.GetComponent<Animator>();
		jumpEffect1 = transform.FindChild("JumpEffect1").GetComponent<Animator>();
		jumpEffect2 = transform.FindChild("JumpEffect2").GetComponent<Animator>();
		dustEffect = transform.FindChild("DustEffect").GetComponent<Animator>();
		auraEffect = transform.FindChild("AuraEffect").GetComponent<Animator>();
		isAlive = true;
		isGrounded = false;
		lastGroundTime = Time.time;
		jumpNum = 0;
		isUsedTap = false;
		isOiled = false;
		isMuteki = false;
		isJet = false;
		isMagnet = false;
		mutekiRemainTime = 0f;
		jetRemainTime = 0f;
		magnetRemainTime = 0f;
		oiledRemainTime = 0f;
		isContinueRecovering = false;
		cartDamage = 0;
		isTutorial = false;
		// -10 means no ground found. measureGroundPos overwrites it on every physics step.
		groundY = -10f;
		// The Player layer passes through GroundHelper until SetMuteki turns that contact back on.
		initializeCollision ();
		forceField.SetActive (false);
		jetEngine.SetActive (false);
		magnetAura.SetActive (false);
		cartAnimator.SetBool("IsDeath", false);
	}
	
	private void Update () {
		bool isTapping = inputManager.IsTapping ();
		
		// Releasing the tap re-arms jumping, so tryJump runs only on the first frame of a new
		// press.
		if (!isTapping) {
			isUsedTap = false;
		}
		if (isTapping && !isUsedTap) {
			tryJump ();
		}
		
		// Each timer counts down by Time.deltaTime and calls its End method once it reaches zero.
		updateMuteki ();
		updateJet ();
		updateMagnet ();
		updateOiled ();
		limitAngle ();
		fallJudge ();
	}
	
	private void FixedUpdate () {
		// groundJudge uses the groundY measured on the previous physics step, because
		// measureGroundPos runs after it.
		groundJudge ();
		measureGroundPos ();
	}
	
	/// <summary>
	/// For a fresh start, puts cart and slider at height 2 with zero velocity; for a continue, at
	/// -10 moving up at 40. Any active power-up is ended through its End method, so scroll speed,
	/// collisions and effects are restored before the flags are cleared. isTutorial is left as it
	/// was.
	/// </summary>
	public void ResetCart (bool isContinue) {
		Vector3 pos = transform.position;
		Vector3 pos2 = cartSlider.transform.position;
		if (isContinue) {
			pos.y = continueInitY;
			pos2.y = continueInitY;
		} else {
			pos.y = initY;
			pos2.y = initY;
		}
		transform.position = pos;
		cartSlider.transform.position = pos2;
		if (isContinue) {
			Vector2 velocity = new Vector3(0f, 40f);
			transform.rigidbody2D.velocity = velocity;
			cartSlider.rigidbody2D.velocity = velocity;
		} else {
			Vector2 velocity = new Vector3(0f, 0f);
			transform.rigidbody2D.velocity = velocity;
			cartSlider.rigidbody2D.velocity = velocity;
		}
		// Restores airborne gravity; groundJudge turns it off again on the next landing.
		changePhysicalBehavior (false);
		isAlive = true;
		isGrounded = false;
		lastGroundTime = Time.time;
		jumpNum = 0;
		isUsedTap = false;
		if (isMuteki) {
			EndMuteki ();
		}
		if (isJet) {
			EndJet ();
		}
		if (isMagnet) {
			EndMagnet ();
		}
		isOiled = false;
		isMuteki = false;
		isJet = false;
		isMagnet = false;
		mutekiRemainTime = 0f;
		jetRemainTime = 0f;
		magnetRemainTime = 0f;
		oiledRemainTime = 0f;
		isContinueRecovering = false;
		cartDamage = 0;
		
		cartAnimator.SetBool("IsOiled", false);
		cartAnimator.SetBool("IsDeath", false);
		cartAnimator.SetBool("IsMuteki", false);
		cartAnimator.SetBool("IsDamaged", false);
		transform.FindChild("LeaderSprite").gameObject.SetActive(true);
		
		// A continue starts below the fall line, so jumps are used up to block air jumps until
		// landing, muteki gives protection, and fallJudge is held off for 2 seconds.
		if (isContinue) {
			//カムバック用
			forceExhaustJump();
			SetMuteki ();
			isContinueRecovering = true;
			Invoke ("endContinueRecover", 2f);
		}
	}
	
	private void endContinueRecover () {
		isContinueRecovering = false;
	}
	
	private void groundJudge () {
		if (!isAlive) {
			isGrounded = false;
			return;
		}
		bool lastGrounded = isGrounded;
		//ジャンプで上昇中は着地判定しない
		if (rigidbody2D.velocity.y > 0f && jumpNum > 0 && !isGrounded) {
		} else {
			// The underside sits 0.3 below the pivot. Example: groundY 1 and cart y 1.45 give dist
			// 0.15, which is within 0.2, so the cart is grounded and snapped to y 1.3.
			float dist = (transform.position.y - 0.3f) - groundY;
			isGrounded = (dist <= 0.2f);
			if (isGrounded) {
				Vector2 pos = transform.position;
				pos.y = groundY + 0.3f;
				transform.position = pos;
			}
		}
		
		if (isGrounded) {
			//地面に着いた時の挙動
			if (lastGrounded) {
				return;
			}
			// Landing step only: record the time, refill jumps, stop the fall on both bodies (the
			// slider keeps its x speed) and switch gravity off.
			lastGroundTime = Time.time;
			jumpNum = 0;
			//落下速度を0にする
			Vector2 fixVelocity = new Vector2 (0f, 0f);
			rigidbody2D.velocity = fixVelocity;
			Vector2 fix2 = cartSlider.rigidbody2D.velocity;
			fix2.y = 0f;
			cartSlider.rigidbody2D.velocity = fix2;
			changePhysicalBehavior (true);
			//振動エフェクト
			dustEffect.SetTrigger ("DustTrigger");
		} else {
			//シリアルジャンプ以外で離れた場合
			if (!lastGrounded) {
				return;
			}
			// Any step that ends ground contact turns gravity back on for both bodies.
			changePhysicalBehavior (false);
		}
	}
	
	/// <summary>
	/// Casts 5 units straight down against Ground, plus GroundHelper during muteki. On a miss
	/// hit.point is the origin, and that is mapped to the -10 no-ground value.
	/// </summary>
	private void measureGroundPos () {
		int playerLayerMask = 1 << LayerMask.NameToLayer ("Ground");
		
		//むてき中のみ地面に足をつく判定を狭める
		if (isMuteki) {
			playerLayerMask += 1 << (LayerMask.NameToLayer ("GroundHelper") & 31);
		}
		
		RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 5f, playerLayerMask);
		groundY = hit.point.y;
		if (Mathf.Approximately (groundY, 0f)) {
			groundY = -10f;
		}
	}
	
	private void initializeCollision () {
		int cartLayer = LayerMask.NameToLayer ("Player");
		int barLayer  = LayerMask.NameToLayer ("GroundHelper");
		
		//常に透過するコリジョンを設定
		Physics2D.IgnoreLayerCollision(cartLayer, barLayer, true);
	}
	
	/// <summary>
	/// Grounded: gravity is off on both bodies so the snapped position holds. Airborne: the cart
	/// uses gravity 1 and the slider 7, so the slider falls faster.
	/// </summary>
	private void changePhysicalBehavior (bool isGrounded) {
		if (isGrounded) {
			rigidbody2D.gravityScale = 0f;
			cartSlider.rigidbody2D.gravityScale = 0f;
		} else {
			rigidbody2D.gravityScale = 1f;
			cartSlider.rigidbody2D.gravityScale = 7f;
		}
	}
	
	/// <summary>
	/// Called by Invoke 2 seconds after death or a fall; it freezes both bodies in place.
	/// </summary>
	private void deathPhysicalBehavior () {
		Debug.Log ("deathPhysicalBehavior");
		rigidbody2D.gravityScale = 0f;
		cartSlider.rigidbody2D.gravityScale = 0f;
		rigidbody2D.velocity = new Vector2 (0f, 0f);
		cartSlider.rigidbody2D.velocity = new Vector2 (0f, 0f);
	}
	
	private void fallJudge () {
		if (isContinueRecovering) {
			return;
		}
		// The voice, gravity change and delayed freeze run only on the frame isAlive first turns
		// false. Later frames below the line only keep isAlive false.
		if (transform.position.y <= fallJudgeHeight) {
			if (isAlive) {
				SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Falling ();
				changePhysicalBehavior (false);
				Invoke ("deathPhysicalBehavior", 2f);
			}
			isAlive = false;
			
		}
	}
	
	/// <summary>
	/// Maps eulerAngles.z into -180..180, halves it each frame while grounded so the cart levels
	/// out, clamps it to ±20 in the air, then maps it back to 0..360. Example: z 350 becomes -10;
	/// grounded that gives -5, stored as 355. Airborne, 40 becomes 20.
	/// </summary>
	private void limitAngle () {
		float angle_z;
		float magnif_z = 0f;
		
		angle_z = (transform.eulerAngles.z > 180f) ? transform.eulerAngles.z - 360f : transform.eulerAngles.z;
		
		if (isGrounded) {
			angle_z *= 0.5f;
		} else {
			float max = 20f;
			float min = max * -1f;
			angle_z = Mathf.Clamp (angle_z, min, max);
		}
		
		magnif_z = (angle_z < 0f) ? angle_z + 360f : angle_z;
		
		transform.rotation = Quaternion.Euler (0, 0, magnif_z);
	}
	
	//カートと下にいる男性の位置を修正
	private void manRift () {
		// Lifts each riding, unexploded man who has dropped below the cart to 10 units above it.
		GameObject[] men = GameObject.FindGameObjectsWithTag ("Men").Where(t => (!t.GetComponent<Man>().IsExploded() && t.GetComponent<Man>().IsRiding() == true)).ToArray();
		//カートの座標
		Vector2 cartPos = transform.position;
		//カート下のgameObjsのゲームオブジェクトの座標
		foreach (GameObject men_val in men) {
			Vector3 gameObjsPos = men_val.transform.position;
			if (gameObjsPos.y < cartPos.y) {
				Debug.Log ("manRift");
				gameObjsPos.y = cartPos.y + 10f;
				men_val.transform.position = gameObjsPos;
			}
		}
	}
	
	private void tryJump () {
		// Jumps are refused while dead, oiled or in the tutorial, and once jumpNum reaches
		// multiJumpNum.
		if (!isAlive) { return; }
		if (isOiled) { return; }
		if (isTutorial) { return; }
		if (jumpNum < multiJumpNum) {
			jump ();
		}
	}
	
	private void jump () {
		jumpNum++;
		isUsedTap = true;
		
		// Both bodies get the same upward speed, so the slider rises with the cart.
		Vector2 velocity = new Vector2 (0f, jumpSpeed);
		rigidbody2D.velocity = velocity;
		cartSlider.rigidbody2D.velocity = velocity;
		
		/* 乗っている男性に加勢をする */
		GameObject[] men = GameObject.FindGameObjectsWithTag ("Men").Where(t => (!t.GetComponent<Man>().IsExploded() && t.GetComponent<Man>().IsRiding() == true)).ToArray();
		Vector2 cartPos = transform.position;
		foreach (GameObject men_val in men) {
			// A rider less than 4 above the cart gets an upward speed scaled by height. A man 1.5
			// above gets 18 × 0.5 = 9, one at or below the cart gets 0, and the cap is 25. Riders
			// 4 or more above keep their current velocity.
			float heightDistance = men_val.transform.position.y - cartPos.y;
			Vector2 manVelocity = men_val.rigidbody2D.velocity;
			//4m以上になったらジャンプ加勢する必要ないのでカット
			if (heightDistance < 4f) {
				float heightRatio = heightDistance / 3f;
				manVelocity.y = Mathf.Clamp ((jumpSpeed * 1.0f) * heightRatio, 0, 25.0f);
				Vector2 y = new Vector2 (0f, 50.0f);
				men_val.rigidbody2D.AddForce(y);
			}
			men_val.rigidbody2D.velocity = manVelocity;
		}
		
		// The first jump plays the first effect; the air jump plays the second.
		if (jumpNum <= 1) {
			jumpEffect1.SetTrigger ("JumpTrigger");
		} else {
			jumpEffect2.SetTrigger ("JumpTrigger");
		}
	}
	
	public void TutorialJump () {
		// Calls jump directly, skipping all of tryJump's checks, including the jump count.
		jump ();
	}
	
	private void forceExhaustJump () {
		// Marks every jump as used, so no jump is possible until groundJudge resets the count on
		// landing.
		jumpNum = multiJumpNum;
	}
	
	public void SetMuteki () {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Muteki ();
		SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Muteki (1f);
		GameObject.FindObjectOfType<MainCamera>().CameraShake(mutekiTime, 0.5f);
		
		// Other power-ups end before the muteki speed is set, because EndJet calls
		// SetBackTempSpeed and would otherwise undo it.
		if (isJet) {
			EndJet ();
		}
		if (isMagnet) {
			EndMagnet ();
		}
		if (isOiled) {
			EndOiled ();
		}
		
		// A second pickup adds 5 seconds to the time left instead of resetting it.
		if (isMuteki) {
			mutekiRemainTime += mutekiTime;
		} else {
			mutekiRemainTime = mutekiTime;
		}
		
		isMuteki = true;
		scrollManager.SetTempSpeed (mutekiSpeed);
		
		int playerLayer = LayerMask.NameToLayer ("Player");
		int				menLayer = LayerMask.NameToLayer ("Men");
		int workLayer   = LayerMask.NameToLayer ("Step");
		int barLayer   = LayerMask.NameToLayer ("GroundHelper");
		
		//常に透過するコリジョンを設定
		Physics2D.IgnoreLayerCollision(playerLayer, workLayer, true);
		Physics2D.IgnoreLayerCollision(menLayer, workLayer, true);
		//地面の判定も狭める
		Physics2D.IgnoreLayerCollision(playerLayer, barLayer, false);
		
		forceField.SetActive (true);
		ParticleSystem ps = forceField.GetComponent<ParticleSystem> ();
		ps.emissionRate = 15f;
		
		auraEffect.SetBool("IsEnding",false);
		auraEffect.SetBool("IsAura",true);
		
		cartAnimator.SetBool ("IsMuteki", true);
	}
	
	private void updateMuteki () {
		if (!isMuteki) { return; }
		
		mutekiRemainTime -= Time.deltaTime;
		
		ParticleSystem ps = forceField.GetComponent<ParticleSystem> ();
		// The phase follows remaining time / 5. At 0.3 or more (1.5 s or more, including stacked
		// totals above 5 s) nothing changes. From 0.25 s to 1.5 s the field thins, the aura shows
		// its ending state and scrolling slows to -28. Below 0.25 s the field, blinking and shake
		// stop before EndMuteki runs.
		float mutekiRatio = (float)mutekiRemainTime / mutekiTime;
		//残り時間比率に応じて挙動島
		if (mutekiRatio >= 0.3f) {
			
		} else if (mutekiRatio >= 0.05f) {
			ps.emissionRate = 5f;
			auraEffect.SetBool("IsEnding",true);
			scrollManager.SetTempSpeed (mutekiSpeed * 0.7f);
		} else {
			scrollManager.SetTempSpeed (mutekiSpeed * 0.7f);
			forceField.SetActive (false);
			//明滅終了
			cartAnimator.SetBool("IsMuteki",false);
			auraEffect.SetBool("IsAura",false);
			
			//揺れ終わり
			GameObject.FindObjectOfType<MainCamera>().StopShake();
		}
		if (mutekiRemainTime <= 0f) {
			EndMuteki ();
		}
	}
	
	/// <summary>
	/// Restores scroll speed and makes Player pass through GroundHelper again. Called when the
	/// timer runs out, and when another power-up or a reset replaces muteki.
	/// </summary>
	public void EndMuteki () {
		mutekiRemainTime = 0f;
		isMuteki = false;
		scrollManager.SetBackTempSpeed ();
		
		int playerLayer = LayerMask.NameToLayer ("Player");
		int barLayer = LayerMask.NameToLayer ("GroundHelper");
		
		//常に透過するコリジョンを設定
		Physics2D.IgnoreLayerCollision(playerLayer, barLayer, true);
		
		forceField.SetActive (false);
		
		//明滅終了
		cartAnimator.SetBool("IsMuteki",false);
		auraEffect.SetBool("IsAura",false);
		
		//揺れ終わり
		GameObject.FindObjectOfType<MainCamera>().StopShake();
	}
	
	public void SetJet () {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_CartJet ();
		//カメラの揺れを開始	
		GameObject.FindObjectOfType<MainCamera>().CameraShake(mutekiTime, 0.5f);
		
		// Muteki and magnet are ended before the jet speed is set. A pickup while already jetting
		// only adds 3 seconds.
		if (isMuteki) {
			EndMuteki ();
		}
		if (isMagnet) {
			EndMagnet ();
		}
		
		//重ねがけ
		if (isJet) {
			jetRemainTime += jetTime;
			return;
		}
		isJet = true;
		jetRemainTime = jetTime;
		scrollManager.SetTempSpeed(jetSpeed);
		jetEngine.SetActive (true);
	}
	
	private void updateJet () {
		if (!isJet) { return; }
		
		jetRemainTime -= Time.deltaTime;
		
		float jetRatio = (float)jetRemainTime / jetTime;
		if (jetRatio <= 0.35f) {
		}
		
		if (jetRemainTime <= 0f) {
			EndJet ();
		}
	}
	
	public void EndJet () {
		jetRemainTime = 0f;
		isJet = false;
		scrollManager.SetBackTempSpeed ();
		jetEngine.SetActive (false);
		
		//揺れ終わり
		GameObject.FindObjectOfType<MainCamera>().StopShake();
	}
	
	public void SetMagnet () {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_Magnet ();
		
		// Magnet ends muteki and jet. A repeat pickup adds 5 seconds.
		if (isMuteki) {
			EndMuteki ();
		}
		if (isJet) {
			EndJet ();
		}
		
		//重ねがけ
		if (isMagnet) {
			magnetRemainTime += magnetTime;
			return;
		}
		isMagnet = true;
		magnetRemainTime = magnetTime;
		magnetAura.SetActive (true);
	}
	
	private void updateMagnet () {
		if (!isMagnet) { return; }
		
		magnetRemainTime -= Time.deltaTime;
		
		float magnetRatio = (float)magnetRemainTime / magnetTime;
		if (magnetRatio <= 0.35f) {
		}
		
		if (magnetRemainTime <= 0f) {
			EndMagnet ();
		}
	}
	
	public void EndMagnet () {
		magnetRemainTime = 0f;
		isMagnet = false;
		magnetAura.SetActive (false);
	}
	
	public void SetOiled () {
		//無敵中は無効
		if (isMuteki) { return; }
		
		//重ねがけ
		if (isOiled) {
			oiledRemainTime += oiledTime;
			return;
		}
		isOiled = true;
		oiledRemainTime = oiledTime;
		cartAnimator.SetBool ("IsOiled", true);
	}
	
	private void updateOiled () {
		if (!isOiled) { return; }
		
		oiledRemainTime -= Time.deltaTime;
		
		if (oiledRemainTime <= 0f) {
			EndOiled ();
		}
	}
	
	public void EndOiled () {
		oiledRemainTime = 0f;
		isOiled = false;
		cartAnimator.SetBool ("IsOiled", false);
	}
	
	public void CartDamage (int damage) {
		cartDamage += damage;
		// One explosion adds 10, so a single explosion is enough to show the damaged look.
		if (cartDamage >= 10) {
			cartAnimator.SetBool ("IsDamaged", true);
		}
		Debug.Log ("Cart Damage:" + cartDamage);
	}
	
	public void SetDeath () {
		// Gravity is restored so the cart drops, and deathPhysicalBehavior freezes it 2 seconds
		// later. With isAlive false, jumping and landing checks stop.
		isAlive = false;
		changePhysicalBehavior (false);
		Invoke ("deathPhysicalBehavior", 2f);
		
		cartAnimator.SetBool ("IsDeath", true);
	}
	
	public bool IsAlive () {
		return isAlive;
	}
	
	public bool IsMuteki () {
		return isMuteki;
	}
	
	public bool IsJet () {
		return isJet;
	}
	
	public bool IsMagnet () {
		return isMagnet;
	}
	
	public void SetTutorial (bool val) {
		isTutorial = val;
	}
	
	public float GetLastGroundTime () {
		// CartAtari compares this with Time.time to allow floor-button presses only within 0.1 s
		// of landing.
		return lastGroundTime;
	}
}
