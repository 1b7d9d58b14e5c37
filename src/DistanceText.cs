using UnityEngine;
using UnityEngine.UI;

public class DistanceText : MonoBehaviour
{
	ScrollManager scrollManager;
	Text distanceText;

	// Use this for initialization
	void Start () {
		scrollManager = GameObject.Find("ScrollManager").GetComponent<ScrollManager>();
		distanceText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		int distance = scrollManager.GetDistance();
		// Rewritten every frame from the distance, e.g. 120 gives "120 m".
		distanceText.text = distance+" m";
	}
}
