/*
 * Resume hands control back to the game manager. Return blacks out the screen and reaches the
 * title scene through the loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PausePanel : MonoBehaviour {

	GameManager gameManager;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}
	
	public void OnResumeBtn(){
		Debug.Log ("Resume Button");
		gameManager.ResumePause ();
	}

	public void OnReturnBtn(){
		Debug.Log ("Return Button");
		gameManager.ShowBlackScreen (true);
		StartCoroutine ("gotoTitleScene");
	}

	IEnumerator gotoTitleScene(){
		Debug.Log ("gotoTitleScene");
		// This is restored first because WaitForSeconds counts scaled time and would never finish
		// at a time scale of 0.
		Time.timeScale = 1.0f;
		SoundManager.Instance.PlaySE_ButtonDecide ();
		yield return new WaitForSeconds (0.5f);
		GlobalBox.Instance.NextScene = "TitleScene";
		Application.LoadLevel ("LoadingScene");
	}
}
