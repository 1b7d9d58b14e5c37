using UnityEngine;
using UnityEngine.UI;

public class BlockText : MonoBehaviour
{

	ScrollManager scrollManager;
	Text blockText;

	// Use this for initialization
	void Start ()
	{
		scrollManager = GameObject.Find ("ScrollManager").GetComponent<ScrollManager> ();
		blockText = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shows the pattern number minus one, so pattern 1 reads as Block:0.
		blockText.text = "Block:" + (scrollManager.GetPetternNum()-1);
	}
}
