/*
 * Sets up the title screen: a 30 fps cap, saved BGM and SE volumes, title music and a top-right
 * icon ad. When GlobalBox.IsBootEnd is set, it also raises the saved boot count and shows an
 * interstitial every third count. Escape opens the quit dialog.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour {
	private  void Awake( ) {
		Application.targetFrameRate = 30;
	}
	
	// Use this for initialization
	void Start( ) {
		Debug.Log("TitleManager Start");
		SingletonMonoBehaviour<SoundManager>.Instance.LoadBgmVolumeSetting( );
		SingletonMonoBehaviour<SoundManager>.Instance.LoadSeVolumeSetting( );
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm_Title( );

		SingletonMonoBehaviour<AdManager>.Instance.ShowIconAd( 
			true, AdManager.AdAlignVertical.TOP, AdManager.AdAlignHorizontal.RIGHT );
		// Invoke finds adPositionChange by its string name, so that method must keep this exact
		// name.
		Invoke( "adPositionChange", 1.0f );

		SingletonMonoBehaviour<AllocMem>.Instance.show = SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps;
		if( SingletonMonoBehaviour<GlobalBox>.Instance.IsBootEnd ) {
			int c = SingletonMonoBehaviour<SaveManager>.Instance.Info_BootCount;
			c++;
			SingletonMonoBehaviour<SaveManager>.Instance.Info_BootCount = c;
			Debug.Log("Boot Count:" + c );
			// Counts 3, 6, 9 and so on leave remainder 0, so the interstitial shows on every third
			// counted boot.
			if( c % 3 == 0 ) {
				SingletonMonoBehaviour<AdManager>.Instance.ShowInterstitialAd( );
			}
		}
		Debug.Log("Title Manager  IsBootEnd:" + SingletonMonoBehaviour<GlobalBox>.Instance.IsBootEnd );
		// Clearing the flag stops later Start calls from counting again unless something sets it
		// back.
		SingletonMonoBehaviour<GlobalBox>.Instance.IsBootEnd = false;
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyUp( KeyCode.Escape ) ) { 
			SingletonMonoBehaviour<CommonFuncs>.Instance.ShowQuitDialog( );
		}
	}
	
	
	void adPositionChange( ) {
		SingletonMonoBehaviour<AdManager>.Instance.ChangeIconAdPos( 
			AdManager.AdAlignVertical.TOP, AdManager.AdAlignHorizontal.RIGHT );
		
	}
	
	public void TitleCall( ) { SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_Title( ); }
	
}
