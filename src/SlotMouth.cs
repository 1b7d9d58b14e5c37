/*
 * Shows the mouth image for 0.5 seconds after each frame in which GameManager's coin count rises.
 * coinNum starts at 0, so any coins present on the first frame count as a rise.
 */
using UnityEngine;
using UnityEngine.UI;


public class SlotMouth : MonoBehaviour {
	GameManager gameManager;
	Image mouth;
	bool isOpened;
	int coinNum;
	float lastOpenTime;
	
	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		mouth = GetComponent<Image>();
		lastOpenTime = Time.time;
		isOpened = false;
	}
	
	// Update is called once per frame
	void Update () {
		int nextNum = gameManager.GetCoinNum();
		if (nextNum > coinNum) {
			isOpened = true;
			lastOpenTime = Time.time;
		}
		coinNum = nextNum;
		
		if (Time.time - lastOpenTime >= 0.5f) {
			isOpened = false;
		}
		
		mouth.enabled = isOpened;
	}
}
