/*
 * Replaces a hidden placeholder in Awake with the obstacle prefab picked by obstId, spawned with a
 * percent chance at z 40 and carrying over the placeholder's velocity and parent; an unknown id or
 * a failed roll just destroys the placeholder.
 */
using UnityEngine;

public class ObstSeed : MonoBehaviour {
	public int obstId;
	GameObject pfab;
	GameObject thisItem;
	public float percent = 100f; // 生成確率

	void Awake () {
		GetComponent<SpriteRenderer> ().enabled = false;
		// Ids 0 to 8 map to fixed prefabs from ObstPrefabList; any other id spawns nothing.
		switch (obstId) {
		case 0:
			pfab = ObstPrefabList.Instance.getBarrelPrefab ();
			break;
		case 1:
			pfab = ObstPrefabList.Instance.getBarricadeAPrefab ();
			break;
		case 2:
			pfab = ObstPrefabList.Instance.getBarricadeBPrefab ();
			break;
		case 3:
			pfab = ObstPrefabList.Instance.getWoodBoxPrefab ();
			break;
		case 4:
			pfab = ObstPrefabList.Instance.getOilPrefab ();
			break;
		case 5:
			pfab = ObstPrefabList.Instance.getFloorBtnPrefab ();
			break;
		case 6:
			pfab = ObstPrefabList.Instance.getConcretePrefab ();
			break;
		case 7:
			pfab = ObstPrefabList.Instance.getPolePrefab ();
			break;
		case 8:
			pfab = ObstPrefabList.Instance.getMenSignPrefab ();
			break;
		default:
			Destroy (gameObject);
			return;
		}

		// 生成確率を決定
		if (!culcPercent ()) {
			Destroy (gameObject);
			return;
		}

		Vector3 plusPos = transform.position;

		// z軸=40(手前側)に変更
		plusPos.z = 40;

		thisItem = (GameObject)Instantiate (pfab, plusPos, Quaternion.identity);
		if (thisItem.rigidbody2D) {
			thisItem.rigidbody2D.velocity = rigidbody2D.velocity;
		}
		thisItem.transform.parent = transform.parent;
		Destroy (gameObject);
	}


	/// <summary>
	/// Returns false at 0 or below and true at 100 or above; with 30, a roll of 45 fails and a roll
	/// of 12 passes.
	/// </summary>
	private bool culcPercent() {
		float pct = this.percent;
		if (pct <= 0f) {
			return false;
		}
		if (pct >= 100f) {
			pct = 100f;
		}
		float rndPct = Random.Range (0f, 100f);
		if (rndPct > pct) {
			return false;
		}
		return true;
	}

}
