/*
 * Tracks one passenger: first contact with an object tagged Cup or Men makes it ride, and while
 * riding it is pulled sideways toward the cart. Leaving the cart's span moves it to the FallenMen
 * layer, and GameManager supplies an id in Start that orders passengers through CompareTo. Explode
 * and Crush knock it off with a random force and pause the pull for one second.
 */
using UnityEngine;
using System;

public class Man : MonoBehaviour, IComparable<Man> {
	GameObject cart;
	GameManager gameManager;
	bool isRiding = false;
	/// <summary>
	/// Set on the first qualifying contact and never cleared, so a fallen passenger cannot start
	/// riding again.
	/// </summary>
	bool isTouched = false;
	bool isExploded = false;

	int manId = -1;

	// Use this for initialization
	void Start () {
		cart = GameObject.Find ("Cart");
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		isRiding = false;
		isTouched = false;
		isExploded = false;
		manId = gameManager.GetNewManId ();
	}

	// Update is called once per frame
	void Update () {
		judgeRiding ();
		if (isRiding && !isExploded) {
			Vector3 cartPos = cart.transform.position;
			Vector3 myPos = transform.position;
			Vector2 vec = new Vector2 (cartPos.x - myPos.x, 0);
			vec = vec * 15;
			float diffX = Mathf.Abs (cart.transform.position.x - transform.position.x);
			// Pulling applies only within 2 units, while judgeRiding drops the rider beyond 2.5,
			// leaving a band where it slides without pull.
			if (diffX <= 2) {
				rigidbody2D.AddForce (vec);
			}
		}

		// 人間の削除
		if (transform.position.x < -10 || transform.position.y < -150) {
			Destroy (gameObject);
		}

		if (!isRiding) {
			Vector3 vec1 = transform.position;
			vec1.y -= 5;
			Vector3 vec2 = transform.position;
			vec2.y += 5;
			Debug.DrawLine (vec1, vec2);
		}
	}

	void FixedUpdate () {
	}

	void OnCollisionEnter2D(Collision2D c) {
		if (isTouched) {
			return;
		}
		if (c.gameObject.tag == "Cup" || c.gameObject.tag == "Men") {
			isTouched = true;
			isRiding = true;
		}
	}

	public bool IsRiding() {
		return isRiding;
	}

	public int GetManId() {
		return manId;
	}

	private void judgeRiding() {
		if (!isRiding) {
			return;
		}
		bool lost = false;
		if (cart) {
			float diffX = Mathf.Abs(cart.transform.position.x - transform.position.x);
			// カートの上にいるかチェック
			bool up = (cart.transform.position.y - 0.5f) > transform.position.y;
			if (diffX <= 2.5f && !up) {
				lost = false;
			} else {
				lost = true;
			}
		} else {
			lost = true;
		}
		if (lost) {
			// 振り落とす
			fall ();
		}
	}

	private void fall() {
		isRiding = false;
		gameObject.layer = LayerMask.NameToLayer("FallenMen");
	}

	public void Explode() {
		isExploded = true;
		Invoke ("resetExploded", 1.0f);
		// 振り落とす
		fall ();
		// 吹っ飛ぶ
		float x = UnityEngine.Random.Range (-10000f, 10000f);
		float y = UnityEngine.Random.Range (+ 1000f, 3000f);
		Vector2 vec = new Vector3 (x, y);
		rigidbody2D.AddForce (vec);
	}

	public void Crush() {
		isExploded = true;
		Invoke ("resetExploded", 1.0f);
		// 振り落とす
		fall ();
		// 吹っ飛ぶ
		float x = UnityEngine.Random.Range (- 500f, 2500f);
		float y = UnityEngine.Random.Range (+ 1000f, 1600f);
		Vector2 vec = new Vector3 (x, y);
		rigidbody2D.AddForce (vec);
	}

	public bool IsExploded() {
		return isExploded;
	}
	
	private void resetExploded() {
		isExploded = false;
	}


	/// <summary>
	/// Orders by id ascending; a null other sorts after this one.
	/// </summary>
	public int CompareTo(Man other) {
		if (other == null) {
			return -1;
		}
		return manId - other.manId;
	}

}
