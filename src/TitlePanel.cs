/*
 * Title screen controller. It finds its four child panels by name in Start and hides them, and
 * each menu button plays the decide sound and then opens a panel or calls LobiManager or
 * AdManager. Opening a panel also calls that panel's ResetDisp. Both start buttons set
 * GlobalBox.PlayMode and run a coroutine that loads LoadingScene with GameScene as the target. A
 * repeating check keeps the record button in step with device support.
 */
using UnityEngine;
using System.Collections;

public class TitlePanel : MonoBehaviour {
	private GameObject optionPanel;
	private GameObject removeAdPanel;
	private GameObject helpPanel;
	private GameObject debugPanel;
	
	private GameObject debugBtn;
	
	// Use this for initialization
	void Start () {
		optionPanel = transform.FindChild("OptionPanel").gameObject;
		removeAdPanel = transform.FindChild("RemoveAdPanel").gameObject;
		helpPanel = transform.FindChild("HelpPanel").gameObject;
		debugPanel = transform.FindChild("DebugPanel").gameObject;
		
		debugBtn = transform.FindChild("DebugButton").gameObject;
		
		// Every panel starts hidden until a button opens it.
		ShowOptionPanel(false);
		ShowRemoveAdPanel(false);
		ShowHelpPanel(false);
		ShowDebugPanel(false);
		
		bool isDebug = false;
		isDebug = false;
		// isDebug is false, so the debug button starts hidden.
		debugBtn.SetActive(isDebug);
		
		// Polls every 2 seconds after a 0.5 second delay and is cancelled once support is
		// reported, so an unsupported device keeps polling with the record button disabled.
		InvokeRepeating("checkRecSupportedDevice", 0.5f, 2);
	}
	
	private void checkRecSupportedDevice(){
		Debug.Log("------------------------ Title checkRecSupportedDevice check:"+LobiManager.Instance.IsRecSupportedDevice());
		bool isSupportedDevice = LobiManager.Instance.IsRecSupportedDevice();
		GameObject recPlayButton = transform.FindChild("RecPlayButton").gameObject;
		UnityEngine.UI.Button recButton = recPlayButton.GetComponent<UnityEngine.UI.Button>();
		recButton.interactable = isSupportedDevice;
		
		//判定されたので、確認停止.
		if(isSupportedDevice) {
			CancelInvoke("checkRecSupportedDevice");
		}
	}

	#region Button Event	
	public void OnStartBtn(){
		Debug.Log("Start Button");
		//ゲーム:通常プレイ.
		GlobalBox.Instance.PlayMode = 0;
		StartCoroutine("loadLoadingScene");
	}
	
	public void OnRecStartBtn(){
		Debug.Log("Rec Start Button");
		//ゲーム:録画プレイ.
		GlobalBox.Instance.PlayMode = 1;
		StartCoroutine("loadLoadingScene");
	}
	
	public void OnLobiSettingBtn(){
		Debug.Log("Lobi Setting Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		LobiManager.Instance.PresentProfile();
	}
	
	public void OnOptionBtn(){
		Debug.Log("Option Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		ShowOptionPanel(true);
	}
	
	public void OnHelpBtn(){
		Debug.Log("Help Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		ShowHelpPanel(true);
	}
	
	public void OnRankingBtn(){
		Debug.Log("Ranking Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		LobiManager.Instance.PresentRanking();
	}
	
	public void OnMovieListBtn(){
		Debug.Log("MovieList Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		LobiManager.Instance.PresentLobiMovieList();
	}
	
	public void OnRecommendBtn(){
		Debug.Log("Recommend Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		AdManager.Instance.ShowWall();
	}
	
	
	public void OnDebugBtn(){
		Debug.Log("Debug Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		ShowDebugPanel(true);
		debugPanel.GetComponent<DebugPanel>().ResetDisp();
	}
	
	private IEnumerator loadLoadingScene(){
		Debug.Log("loadLoadingScene");
		SoundManager.Instance.PlaySE_ButtonDecide();
		// Gives the decide sound half a second before LoadLevel replaces this scene.
		yield return new WaitForSeconds(0.5f);
		//ゲームシーンへ遷移する.
		GlobalBox.Instance.NextScene = "GameScene";
		Application.LoadLevel("LoadingScene");
	}
	#endregion

	#region Event:Change Panel Show.
	public void ShowOptionPanel(bool show){
		Debug.Log("ShowOptionPanel"+show);
		optionPanel.SetActive(show);
		// Hiding skips the refresh, so the panel shows the current saved values each time it
		// opens.
		if(show){
			optionPanel.GetComponent<OptionPanel>().ResetDisp();
		}
	}
	
	/// <summary>
	/// Refreshes the panel without changing whether it is shown.
	/// </summary>
	public void ResetDispOptionPanel(){
		optionPanel.GetComponent<OptionPanel>().ResetDisp();
	}

	public void ShowRemoveAdPanel(bool show){
		Debug.Log("ShowRemoveAdPanel"+show);
		removeAdPanel.SetActive(show);
		if(show){
			removeAdPanel.GetComponent<RemoveAdPanel>().ResetDisp();
		}
	}
	
	public void ResetDispRemoveAdPanel(){
		removeAdPanel.GetComponent<RemoveAdPanel>().ResetDisp();
	}

	public void ShowHelpPanel(bool show){
		Debug.Log("ShowHelpPanel"+show);
		helpPanel.SetActive(show);
	}
	
	public void ShowDebugPanel(bool show){
		Debug.Log("ShowDebugPanel"+show);
		debugPanel.SetActive(show);
	}
	#endregion
}
