using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Security.Cryptography.X509Certificates;

public class CommonFuncs : SingletonMonoBehaviour<CommonFuncs> {

	private static Action<bool> ae;

	public void Awake() {
		if(this != CommonFuncs.Instance) {
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	public void ShowQuitDialog (){
		DialogManager.Instance.SetLabel("Yes", "No", "Close");
		DialogManager.Instance.ShowSelectDialog("Quit this game?", (result) => {
			Debug.Log("Dialog Result:"+result.ToString());
			if(result == true){
				Application.Quit();
				return;
			}
		});
	}

	public bool IsJapanese () {
		if (Application.systemLanguage.ToString() == "Japanese") {
			return true;
		}
		return false;
	}

	public int GetiOSVersionMajor (){
#if !UNITY_EDITOR && UNITY_IOS
		int ret = IOSUtil.GetNativeIosVersionMajor();
#else
		int ret = -1;
#endif
		return ret;
	}

	// バージョン名取得
	public string GetAppVersionName () {
		string VersionName = "---";
#if UNITY_ANDROID && !UNITY_EDITOR
		VersionName = GetAppVersionName_Android ();
#endif
		return VersionName;
	}
	
	// バージョン名取得 Android
	public string GetAppVersionName_Android () {
		// PackageInfo取得
		AndroidJavaObject packageInfo = GetPackageInfo();
		// バージョン名取得
		string versionName = packageInfo.Get<string>("versionName");
		return versionName;
	}
	
	private AndroidJavaObject GetPackageInfo () {
		//UnityPlayer.currentActivityを取得
		AndroidJavaClass unityPlayerCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayerCls.GetStatic<AndroidJavaObject>("currentActivity");
		// Context取得
		AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
		// パッケージマネージャ取得
		AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
		// パッケージ情報取得
		AndroidJavaObject packageInfoObj = packageManager.Call<AndroidJavaObject> (
			"getPackageInfo", context.Call<string>("getPackageName"), packageManager.GetStatic<int>("GET_ACTIVITIES")
			);
		return packageInfoObj;
	}
}
