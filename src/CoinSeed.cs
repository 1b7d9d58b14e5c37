/*
 * Acts as a hidden placeholder. On Awake it rolls against percent, and if the roll wins and coinId
 * indexes the shared prefab list, it spawns that coin at its position with its velocity and
 * parent, then destroys itself. On any early return it stays in the scene with its sprite off.
 */
using UnityEngine;

public class CoinSeed : MonoBehaviour {

	public int coinId;
	GameObject[] coinPrefabs;
	GameObject thisItem;
	public float percent = 100.0f;
	
	// Use this for initialization
	void Awake () {
		coinPrefabs = SingletonMonoBehaviour<CoinPrefabList>.Instance.getPrefabList();

		// 抽選前に消しておく
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		sprite.enabled = false;

		// 空のコインリスト
		if (coinPrefabs.Length <= 0) {
			Debug.LogError("CoinSeed couldn't make coin.(Empty Prefab)");
			return;
		}
		

		// コイン抽選
		float per = percent;

		// 0%コインは出ない
		if (per <= 0.0f) {
			return;
		}

		// 100%超え
		if (per >= 100.0f) {
			per = 100.0f;
		}

		// With percent 30, a roll of 42 spawns nothing, while 100 or more always spawns.
		float rand = Random.Range(0.0f, 100.0f);
		if (rand > per) {
			// 当たらない
			return;
		}

		if (coinId < 0 || coinId >= coinPrefabs.Length) {
			Debug.LogError("CoinSeed couldn't make coin.(Invarid Coin Type)");
			return;
		}
		thisItem = (GameObject)Instantiate(coinPrefabs[coinId],transform.position, Quaternion.identity);


		// 物理があれば、重力で降下するように速度を与える。
		if (thisItem.rigidbody2D) {
			thisItem.rigidbody2D.velocity = rigidbody2D.velocity;
		}

		// コイン置いた場所の子どもにする
		thisItem.transform.parent = transform.parent;
		
		// 自分自身は不要
		Destroy(this.gameObject);
	}
}
