/*
 * Plays random voice lines for game events: each public method picks one clip from its event's
 * array, sometimes after a percent roll or a delay, and hands it to SoundManager.PlayVoice. Three
 * events share a one-second cooldown rule, with the last play time stored per event.
 */
using UnityEngine;

public class VoiceController : SingletonMonoBehaviour<VoiceController>
{
	// スローネタファイル列挙
	public AudioClip[] voiceTitle;
	public AudioClip[] voiceStart;
	public AudioClip[] voiceFloorBtn;
	public AudioClip[] voiceFalling;
	public AudioClip[] voiceCrushing;
	public AudioClip[] voiceCrushDeath;
	public AudioClip[] voiceLvUp;
	public AudioClip[] voiceMuteki;
	public AudioClip[] voiceMutekiClush;
	public AudioClip[] voiceResultGood;
	public AudioClip[] voiceResultNormal;
	public AudioClip[] voiceResultBad;

	/// <summary>
	/// Set to Time.time in Start, so those three voices stay silent for the first second.
	/// </summary>
	private float prevVoiceTime_clushing;
	private float prevVoiceTime_mutekiClush;
	private float prevVoiceTime_floorbtn;

	// Use this for initialization
	void Start () {
		prevVoiceTime_clushing = Time.time;
		prevVoiceTime_mutekiClush = Time.time;
		prevVoiceTime_floorbtn = Time.time;
	}

	/// <summary>
	/// Returns the played index, or -1 when the array is empty or the roll fails; with percent 30,
	/// a roll of 45 returns -1.
	/// </summary>
	private int playRandomVoice(AudioClip[] clips, float percent) {
		int ret = -1;
		// 指定されたネタ抽選
		if (clips.Length <= 0) {
			return ret;
		}
		// 再生パーセント抽選
		float rndPercent = Random.Range (0f, 100f);
		if (rndPercent > percent) {
			return ret;
		}
		// ネタ抽選
		int rndIdx = Random.Range (0, clips.Length);
		ret = rndIdx;
		// 再生
		SoundManager.Instance.PlayVoice (clips [rndIdx]);
		return ret;
	}
	
	// タイトル画面
	public void PlayVoice_Title() {
		playRandomVoice (voiceTitle, 100f);
	}

	// ゲームスタート時
	public void PlayVoice_Start() {
		playRandomVoice (voiceStart, 100f);
	}
	
	// フロアボタン
	public void PlayVoice_FloorBtn() {
		if (Time.time < prevVoiceTime_floorbtn + 1.0f) {
			return;
		}
		int rtn = playRandomVoice (voiceFloorBtn, 100f);
		// The cooldown restarts only when a clip actually played, so a failed roll or empty array
		// leaves it open.
		if (rtn >= 0) {
			prevVoiceTime_floorbtn = Time.time;
		}
	}
	
	// 転倒時
	public void PlayVoice_Falling() {
		playRandomVoice (voiceFalling, 100f);
	}
	
	// 無敵時
	public void PlayVoice_Muteki(float delaySec) {
		// Invoke finds the method by name, so renaming playVoice_Muteki breaks the delayed call.
		Invoke ("playVoice_Muteki", delaySec);
	}

	private void playVoice_Muteki() {
		playRandomVoice (voiceMuteki, 100f);
	}
	
	// 衝突時
	public void PlayVoice_Crushing() {
		if (Time.time < prevVoiceTime_clushing + 1.0f) {
			return;
		}
		int rtn = playRandomVoice (voiceCrushing, 100f);
		if (rtn >= 0) {
			prevVoiceTime_clushing = Time.time;
		}
	}
	
	// 衝突死時
	public void PlayVoice_CrushDeath(float delaySec) {
		Invoke ("playVoice_CrushDeath", delaySec);
	}

	private void playVoice_CrushDeath() {
		playRandomVoice (voiceCrushDeath, 100f);
	}
	
	// レベルアップ時
	public void PlayVoice_LvUp() {
		playRandomVoice (voiceLvUp, 100f);
	}
	
	// 無敵中の衝突回避
	public void PlayVoice_MutekiClush() {
		if (Time.time < prevVoiceTime_mutekiClush + 1.0f) {
			return;
		}
		// Only about 30 percent of attempts play, and failed ones do not start the cooldown.
		int rtn = playRandomVoice (voiceMutekiClush, 30f);
		if (rtn >= 0) {
			prevVoiceTime_mutekiClush = Time.time;
		}
	}
	
	// 成績が良かったら
	public void PlayVoice_ResultGood() {
		playRandomVoice (voiceResultGood, 100f);
	}
	
	// 成績が普通だったら
	public void PlayVoice_ResultNormal() {
		playRandomVoice (voiceResultNormal, 100f);
	}
	
	// 成績が微妙だったら
	public void PlayVoice_ResultBad() {
		playRandomVoice (voiceResultBad, 100f);
	}

}
