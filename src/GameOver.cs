/*
 * Runs the game-over result panel. ResetDisp fills in the distance texts, hides the navigation
 * buttons, sets the new-record flag and fires a bad, normal or good talk trigger based on the game
 * manager's estimate. ResultAnimationEnd brings the buttons back one second later and shows an
 * interstitial ad. Button handlers play a sound and then open another panel or service, or load a
 * scene after half a second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

	public Text resultDistance;
	public Text bestDistance;

	private GameManager gameManager;
	private GameGuiEventHandler gameGui;

	Animator newRecordAnimator;

	/// <summary>
	/// Buttons under GameOverPanel/BackPanel. EnableBtns and DisableBtns always toggle all four
	/// together.
	/// </summary>
	GameObject returnBtn;
	GameObject rankingBtn;
	GameObject retryBtn;
	GameObject continueBtn;

	/// <summary>
	/// Find returns null for a missing object, so the GetComponent or gameObject access that
	/// follows would throw.
	/// </summary>
	void Start () {
		gameGui = GameObject.Find ("GamePlayGui").GetComponent<GameGuiEventHandler> ();
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		newRecordAnimator = GameObject.Find ("NewRecord").GetComponent<Animator> ();

		GameObject gameOverPanel = GameObject.Find ("GameOverPanel").gameObject;
		GameObject backPanel = gameOverPanel.transform.FindChild("BackPanel").gameObject;
		returnBtn = backPanel.transform.FindChild("ReturnButton").gameObject;
		rankingBtn = backPanel.transform.FindChild("LobiRankingButton").gameObject;
		retryBtn = backPanel.transform.FindChild("RetryButton").gameObject;
		continueBtn = backPanel.transform.FindChild("ContinueButton").gameObject;
	}

	/// <summary>
	/// Distances are shown as the float followed by " m", so 123.5 becomes "123.5 m". The manager,
	/// the animator and the buttons are looked up again here, so the fields are set even if this
	/// runs before Start.
	/// </summary>
	public void ResetDisp(float nowRec, float bestRec){
		resultDistance.text = nowRec + " m";
		bestDistance.text = bestRec + " m";

		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		newRecordAnimator = GameObject.Find ("NewRecord").GetComponent<Animator> ();
		DisableBtns ();
		newRecordAnimator.SetBool ("IsNewRecord", gameManager.IsNewRecord());

		Animator animator = GetComponent<Animator> ();
		// -1 fires the bad trigger and 0 fires the normal one. Any other value, such as 1 or 2,
		// fires the good one.
		var commentID = gameManager.EstimateResult ();
		Debug.Log ("Leader Talk ID:" + commentID);
		if (commentID == -1) {//Bad
			animator.SetTrigger ("BadTalkTrigger");
		} else if(commentID == 0){//Normal
			animator.SetTrigger ("NormalTalkTrigger");
		} else {//Good
			animator.SetTrigger ("GoodTalkTrigger");
		}

		// In any play mode other than 1, the share-movie button stays visible but cannot be
		// clicked.
		if (GlobalBox.Instance.PlayMode != 1) {
			disableLobiRecBtn ();
		}
	}

	private void disableLobiRecBtn(){
		// This is a direct child of this panel, not of BackPanel, so EnableBtns and DisableBtns
		// never touch it.
		GameObject shareMovieBtn = transform.FindChild ("ShareMovieButton").gameObject;
		Button btn = shareMovieBtn.GetComponent<Button>();
		btn.interactable = false;	
	}

	public void OnRetryBtn(){
		Debug.Log ("Retry Button");
		StartCoroutine ("reloadScene");
	}

	public void OnReturnBtn(){
		Debug.Log ("Return Button");
		StartCoroutine ("gotoTitleScene");
	}

	public void OnContinueBtn(){
		Debug.Log ("Continue Button");
		SoundManager.Instance.PlaySE_ButtonDecide ();
		gameGui.ShowContinuePanel (true);
	}

	public void OnRankingBtn(){
		Debug.Log ("Ranking Button");
		SoundManager.Instance.PlaySE_ButtonDecide ();
		LobiManager.Instance.PresentRanking ();
	}

	public void OnRecommendBtn(){
		Debug.Log ("Recommend Button");
		SoundManager.Instance.PlaySE_ButtonDecide ();
		AdManager.Instance.ShowWall ();
	}

	public void OnPostMovieBtn(){
		Debug.Log ("PostMovie Button");
		SoundManager.Instance.PlaySE_ButtonDecide ();
		LobiManager.Instance.PresentLobiPost (gameManager.GetNowRecord());
	}


	IEnumerator reloadScene(){
		Debug.Log ("reloadScene");
		SoundManager.Instance.PlaySE_ButtonDecide ();
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel ("GameScene");
	}

	IEnumerator gotoTitleScene(){
		Debug.Log ("gotoTitleScene");
		// This is reset before the wait because WaitForSeconds counts scaled time, and at a time
		// scale of 0 the coroutine would never resume.
		Time.timeScale = 1.0f;
		SoundManager.Instance.PlaySE_ButtonDecide ();
		yield return new WaitForSeconds (0.5f);
		// The title scene is not loaded directly. Its name is stored in NextScene, and the loading
		// scene is loaded instead.
		GlobalBox.Instance.NextScene = "TitleScene";
		Application.LoadLevel ("LoadingScene");
	}

	public void TalkGoodComment(){
		VoiceController.Instance.PlayVoice_ResultGood ();
	}

	public void TalkNormalComment(){
		VoiceController.Instance.PlayVoice_ResultNormal ();
	}

	public void TalkBacComment(){
		VoiceController.Instance.PlayVoice_ResultBad ();
	}

	/// <summary>
	/// Depends on the button fields set by Start or DisableBtns, which are null before either has
	/// run.
	/// </summary>
	public void EnableBtns(){
		Debug.Log ("EnableBtns");
		returnBtn.SetActive (true);
		rankingBtn.SetActive (true);
		retryBtn.SetActive (true);
		continueBtn.SetActive (true);
	}

	public void DisableBtns(){
		GameObject gameOverPanel = GameObject.Find ("GameOverPanel").gameObject;
		GameObject backPanel = gameOverPanel.transform.FindChild("BackPanel").gameObject;
		returnBtn = backPanel.transform.FindChild("ReturnButton").gameObject;
		rankingBtn = backPanel.transform.FindChild("LobiRankingButton").gameObject;
		retryBtn = backPanel.transform.FindChild("RetryButton").gameObject;
		continueBtn = backPanel.transform.FindChild("ContinueButton").gameObject;
		
		Debug.Log ("DisableBtns");
		returnBtn.SetActive (false);
		rankingBtn.SetActive (false);
		retryBtn.SetActive (false);
		continueBtn.SetActive (false);
	}

	public void ResultAnimationEnd(){
		Debug.Log ("ResultAnimationEnd");
		// Invoke finds EnableBtns by its name, so renaming the method silently stops the buttons
		// from coming back.
		Invoke ("EnableBtns", 1.0f);
		AdManager.Instance.ShowInterstitialAd ();
	}
}
