/*
 * Sound and purchase options screen. ResetDisp puts the saved BGM and SE volumes into the sliders
 * and disables the buy button once ad removal is owned. Moving a slider changes the SoundManager
 * volume at once. OnCancelBtn writes the slider values into SaveManager, has SoundManager reload
 * them, and then asks TitlePanel to hide the panel.
 */
using UnityEngine;

public class OptionPanel : MonoBehaviour {
	public UnityEngine.UI.Slider bgmSlider;
	public UnityEngine.UI.Slider seSlider;
	
	private TitlePanel titlePanel;

	// Use this for initialization
	void Start () {
		titlePanel = GameObject.Find("TitleMenuPanel").GetComponent<TitlePanel>();
	}
	
	public void ResetDisp(){
		Debug.Log("ResetDisp");
		//ロード値を反映.
		loadSoundSetting();
		
		Transform backPanel = transform.FindChild("BackPanel");
		UnityEngine.UI.Button buyButton = backPanel.FindChild("BuyButton").GetComponent<UnityEngine.UI.Button>();
		
		// Buy stays available until SaveManager reports ad removal as purchased.
		if( SaveManager.Instance.Purchase_IsRemoveAd ) {
			buyButton.interactable = false;
		} else {
			buyButton.interactable = true;
		}

		//表示を更新.
		UnityEngine.UI.Text versionText = backPanel.FindChild("VersionText").GetComponent<UnityEngine.UI.Text>();
		versionText.text = "v"+CommonFuncs.Instance.GetAppVersionName();
	}
	
	//ロードした設定値を画面に反映.
	private void loadSoundSetting(){
		bgmSlider.value = SaveManager.Instance.Config_BgmVol;
		seSlider.value = SaveManager.Instance.Config_SeVol;
	}
	
	//SaveManagerに画面の現在値を記憶させる
	private void saveSetting(){
		SaveManager.Instance.Config_BgmVol = bgmSlider.value;
		SaveManager.Instance.Config_SeVol = seSlider.value;
	}
	
	private void setBgmVol(float sliderVal){
		SoundManager.Instance.SetBgmVolume(sliderVal);
	}
	
	private void setSeVol(float sliderVal){
		SoundManager.Instance.SetSeVolume(sliderVal);
	}
	
	public void OnCancelBtn(){
		Debug.Log("Close Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		saveSetting();
		
		//保存した値をSoundManagerに反映させる
		SoundManager.Instance.LoadBgmVolumeSetting();
		SoundManager.Instance.LoadSeVolumeSetting();

		titlePanel.ShowOptionPanel(false);
	}
	
	public void OnRemoveAdBtn(){
		Debug.Log("RemoveAd Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		// Opens the ad-removal panel without closing this one.
		titlePanel.ShowRemoveAdPanel(true);
	}
	
	#region Event:Changed Slider
	public void OnBgmSliderChanged(){
		// Skips the update when the slider field is unassigned or destroyed.
		if(bgmSlider) {
			setBgmVol(bgmSlider.value);
		}
	}
	
	public void OnSeSliderChanged(){
		if(seSlider) {
			setSeVol(seSlider.value);
		}
	}
	#endregion
}
