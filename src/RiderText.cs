/*
 * Each frame shows GameManager's rider count in black, or the maximum rider count in red once
 * GameManager reports the riders are full.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiderText : MonoBehaviour
{
	GameManager gameManager;
	Text riderText;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		riderText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		bool isFull = gameManager.IsRiderFull();
		if (isFull) {
			riderText.text = gameManager.GetMaxRiderNum().ToString();
			riderText.color = Color.red;
		} else {
			riderText.text = gameManager.GetRiderNum().ToString();
			riderText.color = Color.black;
		}
	}
}
