/*
 * Keeps this hole at a fixed x and moves it vertically at half the cart's height while the main
 * camera is chasing. It destroys any trigger collider tagged MiniCoin that enters it.
 */
using UnityEngine;

public class CoinHole : MonoBehaviour {
	MainCamera mainCamera;
	GameObject cart;
	Vector2 standartPos;

	// Use this for initialization
	void Start () {
		mainCamera = GameObject.Find("Main Camera").GetComponent<MainCamera>();
		cart =  GameObject.Find("Cart");
		standartPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		float cartPosY = cart.transform.position.y;
		if(mainCamera && mainCamera.IsCameraChasing()){
			Vector3 playerPos = transform.position;
			// For example, a cart at y 4 and a start y of 1 put the hole at y 3.
			playerPos.y = cartPosY*0.5f;
			playerPos.x = standartPos.x;
			playerPos.y += standartPos.y;
			transform.position = playerPos;
		}
	}

	void OnTriggerEnter2D(Collider2D c) {
		if(c.gameObject.tag == "MiniCoin"){
			Destroy(c.gameObject);
		}
	}
}
