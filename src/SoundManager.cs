/*
 * Keeps one persistent sound player: music plays through the object's own AudioSource, one clip at
 * a time, while each effect is fired through a one-shot source at the manager's position using the
 * stored effect volume. Both volumes are read from SaveManager in Start, and PlayVoice routes
 * VoiceController's randomly picked clips through the same effect path.
 */
using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	public AudioClip bgmGameNormalClip;
	public AudioClip bgmGamePinchClip;
	public AudioClip bgmTitleClip;

	// 効果音ファイル列挙
	public AudioClip explosionClip;
	public AudioClip boxCrushClip;
	public AudioClip coinClip;
	public AudioClip mutekiClip;
	public AudioClip jetClip;
	public AudioClip humanBallClip;
	public AudioClip magnetClip;
	public AudioClip btnDecideClip;
	public AudioClip landingClip;
	public AudioClip oiledClip;
	public AudioClip gameOverClip;
	public AudioClip bonusClip;
	public AudioClip pauseClip;
	public AudioClip slotHitGoodClip;
	public AudioClip slotHitNormalClip;
	public AudioClip slotHitBadClip;
	public AudioClip slotReelClip;
	public AudioClip slotHitMarkEffClip;
	public AudioClip shotMissileClip;
	public AudioClip maxMenClip;

	private float volBgm = 1f;
	private float volSe = 1f;


	public void Awake() {
		// A second copy, such as one in a newly loaded scene, removes its own component so only
		// the first instance keeps playing.
		if (this != Instance) {
			Destroy (this);
			return;
		}
		DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start () {
		LoadBgmVolumeSetting ();
		LoadSeVolumeSetting ();
	}

	public void LoadBgmVolumeSetting() {
		Debug.Log ("LoadBgmVolumeSetting");
		// Goes through SetBgmVolume so the saved value is clamped and applied to the source.
		volBgm = SaveManager.Instance.Config_BgmVol;
		SetBgmVolume (volBgm);
	}

	public void LoadSeVolumeSetting() {
		Debug.Log ("LoadSeVolumeSetting");
		volSe = SaveManager.Instance.Config_SeVol;
	}

	/// <summary>
	/// Clamps to 0..1 and plays at 70 percent of it: 0.5 becomes an output volume of 0.35.
	/// </summary>
	public void SetBgmVolume(float vol) {
		if (vol <= 0f) {
			vol = 0f;
		}
		if (vol >= 1f) {
			vol = 1f;
		}
		volBgm = vol;
		audio.volume = volBgm * 0.7f; // 音割れ防止
	}

	/// <summary>
	/// Only stores the value; it takes effect on the next effect played.
	/// </summary>
	public void SetSeVolume(float vol) {
		if (vol <= 0f) {
			vol = 0f;
		}
		if (vol >= 1f) {
			vol = 1f;
		}
		volSe = vol;
	}

	public void PlayBgm_Driving() {
		// Returns early when this clip is already playing so it is not restarted; switching from
		// another clip starts the new one from the beginning.
		if (audio.isPlaying && audio.clip == bgmGameNormalClip) {
			// 重複再生しない
			return;
		}
		audio.clip = bgmGameNormalClip;
		audio.Play ();
	}

	public void PlayBgm_Pinch() {
		if (audio.isPlaying && audio.clip == bgmGamePinchClip) {
			// 重複再生しない
			return;
		}
		audio.clip = bgmGamePinchClip;
		audio.Play ();
	}

	public void PlayBgm_Title() {
		if (audio.isPlaying && audio.clip == bgmTitleClip) {
			// 重複再生しない
			return;
		}
		audio.clip = bgmTitleClip;
		audio.Play ();
	}

	public void StopBgm() {
		audio.Stop ();
	}

	private void playSe(AudioClip clip) {
		// PlayClipAtPoint creates a temporary source per call, so overlapping effects do not cut
		// each other off.
		AudioSource.PlayClipAtPoint (clip, transform.position, volSe);
	}

	public void PlaySE_Explosion() {
		playSe (explosionClip);
	}

	public void PlaySE_BoxClush() {
		playSe (boxCrushClip);
	}

	public void PlaySE_Coin() {
		playSe (coinClip);
	}

	public void PlaySE_Muteki() {
		playSe (mutekiClip);
	}

	public void PlaySE_CartJet() {
		playSe (jetClip);
	}

	public void PlaySE_HumanBall() {
		playSe (humanBallClip);
	}

	public void PlaySE_Magnet() {
		playSe (magnetClip);
	}

	public void PlaySE_ButtonDecide() {
		playSe (btnDecideClip);
	}
	
	public void PlaySE_Landing() {
		playSe (landingClip);
	}

	public void PlaySE_Oiled() {
		playSe (oiledClip);
	}

	public void PlaySE_GameOver() {
		playSe (gameOverClip);
	}

	public void PlaySE_Bonus() {
		playSe (bonusClip);
	}

	public void PlaySE_Pause() {
		playSe (pauseClip);
	}

	public void PlaySE_SlotHitGood() {
		playSe (slotHitGoodClip);
	}

	public void PlaySE_SlotHitNormal() {
		playSe (slotHitNormalClip);
	}

	public void PlaySE_SlotHitBad() {
		playSe (slotHitBadClip);
	}

	public void PlaySE_SlotReel() {
		playSe (slotReelClip);
	}

	public void PlaySE_SlotHitMarkEff() {
		playSe (slotHitMarkEffClip);
	}

	public void PlaySE_SlotMissile() {
		playSe (shotMissileClip);
	}

	public void PlaySE_MaxMen() {
		playSe (maxMenClip);
	}

	// スローネタ
	public void PlayVoice(AudioClip clip) {
		// Skips a missing clip.
		if (clip) {
			playSe (clip);
		}
	}

}
