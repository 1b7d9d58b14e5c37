using UnityEngine;
using UnityEngine.UI;

public class SpeedText : MonoBehaviour
{
	ScrollManager scrollManager;
	Text speedText;

	// Use this for initialization
	void Start () {
		scrollManager = GameObject.Find("ScrollManager").GetComponent<ScrollManager>();
		speedText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		float speed = scrollManager.GetScrollSpeed();
		// Negated for display, so a scroll speed of -5 shows as Speed:5.
		speedText.text = "Speed:"+ speed*-1.0f;
	}
}
