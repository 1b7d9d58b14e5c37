/*
 * Spins a pickup's sprite to a random angle, pulls it toward the cart when very close, and removes
 * it below y -35.
 */
using UnityEngine;

public class Grab : MonoBehaviour {
	GameObject cart;

	// Use this for initialization
	void Start () {
		cart = GameObject.Find("Cart");
		GameObject sprObj = transform.FindChild ("sprite").gameObject;
		Vector3 v = new Vector3 ();
		v.z = Random.Range (0f, 360f);
		sprObj.transform.eulerAngles = v;
	}

	// Update is called once per frame
	void Update () {
		// カートに接近する
		Vector3 cartPos = cart.transform.position;
		Vector3 myPos = transform.position;
		Vector2 vec = new Vector2 (cartPos.x - myPos.x, cartPos.y - myPos.y);
		vec = vec * 20;
		// The gap is scaled by 20 first, so pulling starts only within 0.25 units: a 0.2 gap gives
		// magnitude 4.
		if (vec.magnitude < 5) {
			rigidbody2D.AddForce (vec);
		}

		// コンテナの削除
		Vector3 pos = transform.position;
		if (pos.y < -35) {
			Destroy (gameObject);
		}
	}
}
