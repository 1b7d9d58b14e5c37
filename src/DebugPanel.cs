/*
 * Debug menu showing the app version, the ad-removal purchase state and two toggles. ResetDisp
 * rebuilds every label from current state, so each toggle handler flips its GlobalBox flag first
 * and then calls it. TitlePanel calls ResetDisp when it opens this panel, and the cancel button
 * asks TitlePanel to hide it again.
 */
using UnityEngine;

public class DebugPanel : MonoBehaviour {
	private TitlePanel titlePanel;
	// Use this for initialization
	void Start () {
		// The title panel is found by name once here, and the cancel button depends on it.
		titlePanel = GameObject.Find("TitleMenuPanel").GetComponent<TitlePanel>();
	}
	
	public void OnCancelBtn(){
		Debug.Log("DebugPanel/Cancel Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		titlePanel.ShowDebugPanel(false);
	}
	
	public void ResetDisp(){
		Debug.Log("DebugPanel ResetDisp()");

		//表示を更新.
		Transform backPanel = transform.FindChild("BackPanel");
		
		//refresh version.
		string versionStr = CommonFuncs.Instance.GetAppVersionName();
		UnityEngine.UI.Text versionText = backPanel.FindChild("VersionText").GetComponent<UnityEngine.UI.Text>();
		versionText.text = versionStr;
		
		//check purchase status.
		bool isPurchased = false;
		// Purchase counts only when the key exists and holds a value above zero; a missing key or
		// 0 shows the not-purchased text.
		if(PlayerPrefs.HasKey("Purchased_RemoveAd") && PlayerPrefs.GetInt("Purchased_RemoveAd")>0) {
			isPurchased = true;
		}
		
		string purchaseStr = "---";
		if(isPurchased) {
			purchaseStr = "購入済み";
		} else {
			purchaseStr = "未購入";
		}
		UnityEngine.UI.Text purStatusText = backPanel.FindChild("PurchaseStatusText").GetComponent<UnityEngine.UI.Text>();
		purStatusText.text = purchaseStr;
		
		//FpsButtonText
		Transform fpsButton =backPanel.FindChild("FpsButton").transform;
		UnityEngine.UI.Text fpsText = fpsButton.FindChild("FpsBtnText").GetComponent<UnityEngine.UI.Text >();
		if(GlobalBox.Instance.IsShowFps){
			fpsText.text = "ON";
		} else {
			fpsText.text = "OFF";
		}
		
		//TutoButtonText
		Transform tutoButton =backPanel.FindChild("TutoButton").transform;
		UnityEngine.UI.Text tutoText = tutoButton.FindChild("TutoBtnText").GetComponent<UnityEngine.UI.Text >();
		if(GlobalBox.Instance.IsForceTutorial){
			tutoText.text = "ON";
		} else {
			tutoText.text = "OFF";
		}
	}
	

	
	public void OnFpsBtn(){
		Debug.Log("Fps Button");
		GlobalBox.Instance.IsShowFps = !GlobalBox.Instance.IsShowFps;
		ResetDisp();
		
		//set FPS disp flag.
		AllocMem.Instance.show = GlobalBox.Instance.IsShowFps;
	}
	
	public void OnTutoBtn(){
		Debug.Log("Tuto Button");
		GlobalBox.Instance.IsForceTutorial = !GlobalBox.Instance.IsForceTutorial;
		ResetDisp();
	}
	
	public void OnLobiMovieBtn(){
		Debug.Log("Lobi Movie Button");
		LobiManager.Instance.PresentLobiMovieList();
	}
}
