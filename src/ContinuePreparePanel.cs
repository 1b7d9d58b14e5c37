/*
 * Shows the pre-resume notice in Japanese or English and, when its start button is pressed, plays
 * the confirm sound and asks GameManager to resume the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePreparePanel : MonoBehaviour {
	private GameManager gameManager;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}

	public void ResetDisp() {
		Debug.Log ("ResetDisp");
		setContinueText ();
	}

	private void setContinueText() {
		Transform backPanelObj = transform.FindChild("BackPanel");
		Transform descTxtObj = backPanelObj.FindChild ("DescriptionText");
		Text descTxt = descTxtObj.GetComponent<Text> ();
		if (CommonFuncs.Instance.IsJapanese ()) {
			descTxt.text = "Startボタンを押すとゲームが再開します。";
		} else {
			descTxt.text = "Press start button to continue the game.";
		}
	}

	public void OnStartBtn() {
		Debug.Log ("Start Button");
		SoundManager.Instance.PlaySE_ButtonDecide ();
		// Relies on Start having cached the GameManager, so the panel must have started before
		// this button can work.
		gameManager.ContinueGame ();
	}
}
