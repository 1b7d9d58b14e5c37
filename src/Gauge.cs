using UnityEngine;

public class Gauge : MonoBehaviour {
	
	GameManager gameManager;
	RectTransform rectTrans;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		rectTrans = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		int coinNum = gameManager.GetCoinNum();
		// Width scales with coins: 50 coins gives half width, 100 gives full.
		rectTrans.localScale = new Vector3(coinNum/100.0f, 1, 1);
	}
}
