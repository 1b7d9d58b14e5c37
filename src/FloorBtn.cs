/*
 * A one-shot floor button: the first SetPushed call latches isPushed, fires the Animator's
 * PushTrigger, plays a sound and voice, calls DropMen twice and shakes the camera.
 */
using UnityEngine;

public class FloorBtn : MonoBehaviour {
	private bool isPushed;
	

	void Start () {
		isPushed = false; // ボタンの初期化
	}
	
	void Update () {
	}
	
	// 床にあるエレベータ用ボタン
	public void SetPushed( ) {
		// Only Start clears isPushed, so every later call is ignored and these effects fire once.
		if( !isPushed ) { // ボタンを押せるのは一回限り
			isPushed = true;
			Animator animator = this.GetComponent<Animator>( );
			animator.SetTrigger( "PushTrigger" ); // 遷移条件をセット
			
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_BoxClush( );
			SingletonMonoBehaviour<VoiceController>.Instance.PlayVoice_FloorBtn( );
			SingletonMonoBehaviour<GameEventManager>.Instance.DropMen( 0.5f );
			SingletonMonoBehaviour<GameEventManager>.Instance.DropMen( 0.8f );
			
			// カメラシェイク
			FindObjectOfType<MainCamera>().CameraShake( 0.5f );
		}
	}
	
	public bool IsPushed( ) {
		return isPushed;
	}
	
}
