/*
 * Invisible spawner that acts on Awake. If enough patterns have passed since the last item and a
 * percent roll succeeds, it places one random prefab from itemPrefabs with its own velocity and
 * parent, marks the parent RoadPattern as holding an item, and destroys itself.
 */
using UnityEngine;

public class ItemSupplyer : MonoBehaviour {

	public GameObject[] itemPrefabs;
	public float percent;
	public bool ignoreItemDistance;		// スーパーコイン用

	ScrollManager scrollManager;
	GameObject thisItem;

	// Use this for initialization
	void Awake () {
		scrollManager = GameObject.Find("ScrollManager").GetComponent<ScrollManager>();

		// 抽選前に消しておく
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		sprite.enabled = false;

		// アイテムリストが空なら抽選しない
		if (itemPrefabs.Length <= 0) {
			Debug.LogError("ItemBox couldn't make item.(Empty Prefab)");
			return;
		}
	
		// アイテム出現有効間隔ではないパターンならアイテムを置かない
		if (ignoreItemDistance == false) {
			int curP = scrollManager.GetPetternNum();
			int lastP = scrollManager.GetLastItemPatternNum();
			// The gap must be above 3: with current pattern 8 and last item pattern 5 the gap is 3
			// and nothing spawns, while at pattern 9 it proceeds.
			int measureVal = curP -lastP;
			if (measureVal <= 3) {
				return;
			}
		}else {
			// distanc抽選無視
		}
		// アイテム抽選
		float per = percent;

		// 0%以下なら処理しない
		if (per <= 0.0f) {
			return;
		}

		// 100超え対応
		if (per >= 100.0f) {
			per = 100.0f;
		}

		float rand = Random.Range(0.0f, 100.0f);
		if (rand > per) {
			// 当たらない
			return;
		}
		
		// アイテム確定取得
		int databaseNum = Random.Range(0,itemPrefabs.Length);

		thisItem = (GameObject)Instantiate(itemPrefabs[databaseNum],transform.position, Quaternion.identity);
		// 物理があれば、重力で降下するように速度を与える。
		if (thisItem.rigidbody2D) {
			thisItem.rigidbody2D.velocity = rigidbody2D.velocity;
		}
		// アイテム置いた場所の子どもにする
		thisItem.transform.parent = transform.parent;
		
		// 置いたパターンにアイテム有りを記録する
		RoadPattern rp = thisItem.transform.parent.GetComponent<RoadPattern>();
		if (rp) {
			rp.SetHasItem(true);
		}

		// 自分自身は不要
		Destroy(this.gameObject);

	}
}
