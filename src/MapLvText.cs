using UnityEngine;
using UnityEngine.UI;

public class MapLvText : MonoBehaviour
{
	ScrollManager scrollManager;
	Text lvText;

	// Use this for initialization
	void Start () {
		scrollManager = GameObject.Find("ScrollManager").GetComponent<ScrollManager>();
		lvText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshed every frame so the label tracks map level changes.
		lvText.text = "MapLv:" + scrollManager.GetMapLv();
	}
}
