/*
 * A persistent singleton that drives two Android ad plugins: DirectTap for icon and full-screen
 * ads, and Exchanger for a wall. Awake starts the SDKs once and takes both out of test mode. It
 * skips DirectTap startup when the remove-ads purchase is saved. Start caches that purchase in
 * isRemoveAd, which blocks show requests but not hide requests. RemoveAd sets the same flag at
 * runtime and dismisses any visible icon.
 */
using UnityEngine;

public class AdManager :SingletonMonoBehaviour<AdManager> {

	public enum AdAlignVertical{
		TOP = 0,
		BOTTOM = 1,
	}
	public enum AdAlignHorizontal{
		LEFT = 0,
		MIDDLE = 1,
		RIGHT = 2,
	}


	/// <summary>
	/// Read from the saved purchase in Start and set by RemoveAd; when true, show requests return
	/// early but hide requests still run.
	/// </summary>
	bool isRemoveAd;
	/// <summary>
	/// True while a DirectTap icon strip is up; it keeps ShowIconAd from showing a second strip and
	/// ChangeIconAdPos from moving nothing.
	/// </summary>
	bool isShowBannerIconAd;
	bool isTemporaryHideBanner;

	AdAlignVertical nowAdAlignVertical;
	AdAlignHorizontal nowAdAlignHorizontal;


	//广告是否使用
	bool isUsingAd = true;

	//dirctAd 关连
	string directAd_applicationCode = "YOUR_DIRECTAD_APPLICATION_CODE";
	bool directAd_testMode = true;

	//exchanger 关连
	string exchanger_applicationCode = "YOUR_EXCHANGER_APPLICATION_CODE";
	bool exchanger_testMode = true;
	int exchanger_orientation = 3;



	void Awake(){

		// An extra copy removes only this component and leaves its GameObject in place.
		if( this != SingletonMonoBehaviour<AdManager>.Instance ){
			Destroy(this);
			return;
		}

		DontDestroyOnLoad(this.gameObject);

		if(!isUsingAd){
			return;
		}

		//テストから公開に
		directAd_testMode = false;
		exchanger_testMode = false;

		// Buyers of ad removal skip DirectTap startup, but Exchanger below still starts either
		// way.
		if (!SingletonMonoBehaviour<SaveManager>.Instance.Purchase_IsRemoveAd){
			new DirectTapPluginAndroid.Starter(directAd_applicationCode).SetTestMode(directAd_testMode).Start();
		}

		Debug.Log("Start Exchanger SDK");
		ExchangerPluginAndroid.Start(exchanger_applicationCode,exchanger_orientation,exchanger_testMode);

		isShowBannerIconAd = false;
		nowAdAlignVertical = AdAlignVertical.TOP;
		nowAdAlignHorizontal = AdAlignHorizontal.RIGHT;

	}
	// Use this for initialization
	void Start () {
		isRemoveAd = SingletonMonoBehaviour<SaveManager>.Instance.Purchase_IsRemoveAd;
	}


	//----ICON----
	
	public void ShowIconAd(bool show,AdAlignVertical alignV,AdAlignHorizontal alignH){
		if (!isUsingAd) { return; }

		// Only showing is blocked after ad removal, so a hide request can still dismiss an icon.
		if(isRemoveAd){if(show){return;}}

		if (show) {
			// A second show while the icon is visible is ignored, new position included;
			// ChangeIconAdPos moves it instead.
			if(!isShowBannerIconAd){
				string positionStr = getDirectAdAlignString(alignV,alignH);
				new DirectTapPluginAndroid.Icon()
					.SetIconOrientation("'horizontal'")
						.SetIconPosition(positionStr)
						.SetIconNumber(5)
						.Show();
				isShowBannerIconAd = true;
				nowAdAlignVertical = alignV;
				nowAdAlignHorizontal = alignH;
			}
		} else {
			// Dismiss is called even when no icon is up.
			DirectTapPluginAndroid.Icon.Dismiss();
			isShowBannerIconAd = false;
		}
	}

	public void ShowIconAd(bool show){
		ShowIconAd(show,AdAlignVertical.BOTTOM,AdAlignHorizontal.RIGHT);
	}

	public void ChangeIconAdPos(AdAlignVertical alignV,AdAlignHorizontal alignH){
		if (!isUsingAd) { return; }
		if(!isShowBannerIconAd){return;}

		string positionStr = getDirectAdAlignString(alignV,alignH);
		DirectTapPluginAndroid.Icon.ChangePosition(positionStr);

		nowAdAlignVertical = alignV;
		nowAdAlignHorizontal = alignH;
	}


	/// <summary>
	/// Maps the enum pair to the quoted position string passed to the plugin, e.g. BOTTOM with LEFT
	/// gives "'bottom-left'". MIDDLE drops the side, and values outside the enums fall back to
	/// "'top'" or "'bottom'".
	/// </summary>
	string getDirectAdAlignString(AdAlignVertical alignV,AdAlignHorizontal alignH){
		
		string returnStr = "'top'";
		if (alignV == AdAlignVertical.TOP) {
			if(alignH == AdAlignHorizontal.LEFT){
				returnStr = "'top-left'";
			}else if(alignH == AdAlignHorizontal.MIDDLE){
				returnStr = "'top'";
			}else if(alignH == AdAlignHorizontal.RIGHT){
				returnStr = "'top-right'";
			}else{
				returnStr = "'top'";
			}
		}
		else if (alignV == AdAlignVertical.BOTTOM) {
			if(alignH == AdAlignHorizontal.LEFT){
				returnStr = "'bottom-left'";
			}else if(alignH == AdAlignHorizontal.MIDDLE){
				returnStr = "'bottom'";
			}else if(alignH == AdAlignHorizontal.RIGHT){
				returnStr = "'bottom-right'";
			}else{
				returnStr = "'bottom'";
			}
		}
		return returnStr;
	}



	//----バナー----
	
	public void ShowBannerAd(bool show,AdAlignVertical alignV,AdAlignHorizontal alignH){
		if (!isUsingAd) { return; }

		if(isRemoveAd){if(show){return;}}
		
	}
	public void ShowBannerAd(bool show){
		ShowBannerAd(show,AdAlignVertical.BOTTOM,AdAlignHorizontal.RIGHT);
	}
	
	public void ChangeBannerAdPos(AdAlignVertical alignV,AdAlignHorizontal alignH){
		if (!isUsingAd) { return; }		

		nowAdAlignVertical = alignV;
		nowAdAlignHorizontal = alignH;
	}
	



	//----install Ad----
	
	public void ShowInterstitialAd(){
		if (!isUsingAd) { return; }

		if(isRemoveAd){return;}

		new DirectTapPluginAndroid.FullScreen().SetNoWait(false).Show();
	}



	//----Show Wall Ad----
	
	public void ShowWall(){
		ExchangerPluginAndroid.ShowFullScreen(false, false);
		
	}


	//----広告消去----

	public void RemoveAd(){
		Debug.Log("RemoveAd");
		isRemoveAd = true;

		Debug.Log("isShowBannerIconAd:" + isShowBannerIconAd);

		// This dismiss still goes through because isRemoveAd only blocks showing.
		if(isShowBannerIconAd){
			ShowIconAd(false);
		}

	}


}
