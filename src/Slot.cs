/*
 * Runs a slot: SlotStart draws a weighted result, sets the reel sprites and fires the animator
 * trigger. The public Animation and ReelSound methods then play sounds, show the hit mark and
 * report hitId to GameManager. hitOld and hitNext hold the previous and upcoming result sprites,
 * and both are seeded at random in Start.
 */
using UnityEngine;
using UnityEngine.UI;


public class Slot : MonoBehaviour {
	public Sprite[] reelMain;
	public Sprite[] reelParts;
	public Sprite[] hitMarks;

	GameManager gameManager;
	Image main1;
	Image main2;
	Image hitOld;
	Image hitNext;
	Image hitMarkEffect;
	
	int hitId = 0;

	// 確率
	float per_jet = 0;	// 残骸
	float per_muteki = 35;
	float per_men = 25;
	float per_menlot = 25;
	float per_missile = 20;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		GameObject target1 = GameObject.Find("ReelMain1").gameObject;
		GameObject target2 = GameObject.Find("ReelMain2").gameObject;
		GameObject targetA = GameObject.Find("ReelA").gameObject;
		GameObject targetB = GameObject.Find("ReelB").gameObject;
		GameObject targetHitMark = GameObject.Find("HitMarkEffect").gameObject;
		main1 = target1.GetComponent<Image>();
		main2 = target2.GetComponent<Image>();
		hitOld = targetA.GetComponent<Image>();
		hitNext = targetB.GetComponent<Image>();
		hitMarkEffect = targetHitMark.GetComponent<Image>();
		hitId = 0;
		hitOld.sprite = reelParts[chooseHit()];
		hitNext.sprite = reelParts[chooseHit()];
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SlotStart(){
		hitId =chooseHit();
		
		hitOld.sprite = hitNext.sprite;
		hitNext.sprite = reelParts[hitId];

		// main1 is picked freely, while main2's random index is rewritten for results 2, 3 and 4
		// so that certain indexes are avoided.
		main1.sprite = reelMain[Random.Range(0, reelMain.Length)];
		int randNum = Random.Range(0, reelMain.Length);
		switch (hitId) {
		case 0:			// 無敵


			break;
		case 2:			// 眼

			if (randNum == 1) {
				randNum = 2;		// 奇数鎖はダメ
			}
			break;

		case 3:			// 眼ロット

			if (randNum == 2) {
				randNum = 1;
			}
			break;

		case 4:			// ミサイル

			if (randNum == 0) {
				randNum = 1;
			}
			break;

		default:
			break;
		}

		main2.sprite = reelMain[randNum];

		GetComponent<Animator>().SetTrigger("SlotStartTrigger");
	}

	int chooseHit () {
		// 抽選結果
		float total = 0; 
		// For example, a rand of 50 passes the totals 35 and 35, then falls under 60, giving 2.
		// Because per_jet is 0, result 1 cannot be returned, and a roll of at most 100 always
		// lands below 105, so the final return is not reached.
		float rand = Random.Range(0f, 100f);

		// 無敵
		total += per_muteki;
		if (rand < total) {
			return 0;
		}

		// 残骸
		total += per_jet;
		if (rand < total) {
			return 1;
		}

		// 眼
		total += per_men;
		if (rand < total) {
			return 2;
		}

		// 眼ロット
		total += per_menlot;
		if (rand < total) {
			return 3;
		}

		// ミサイル
		total += per_missile;
		if (rand < total) {
			return 4;
		}

		return 0;
	}

	public void AnimationStarted () {
		hitMarkEffect.sprite = hitMarks[hitId];
	}

	public void ReelSound () {
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_SlotReel();
	}

	public void AnimationHitMark (){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_SlotHitMarkEff();
	}

	public void AnimationEnded() {
		// Copying next into old again means the old reel shows this spin's result when GameManager
		// receives hitId.
		hitOld.sprite = hitNext.sprite;
		gameManager.InvokeSlotResult(hitId);
	}

	public void AnimationHit (){
		// Results 0 and 3 play the good sound, result 4 plays the bad one, and all others play the
		// normal one.
		switch (hitId) {
		case 0:			// 無敵
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_SlotHitGood();
			break;
		case 1:			// 残骸
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_SlotHitNormal();
			break;
		case 2:			// 眼

			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_SlotHitNormal();
			break;
		case 3:			// 眼ロット
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_SlotHitGood();
			break;
		case 4:			// ミサイル
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_SlotHitBad();
			break;
		default:
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_SlotHitNormal();
			break;
		}
	}
}
