/*
 * Swaps a hidden placeholder for a barrel prefab in Awake with a percent chance, passing on its
 * position, velocity and parent, then destroys the placeholder.
 */
using UnityEngine;

public class BarrelSeed : MonoBehaviour {
	GameObject pfab;
	GameObject thisItem;
	public float percent = 100f;

	void Awake () {
		pfab = ObstPrefabList.Instance.getBarrelPrefab ();
		GetComponent<SpriteRenderer> ().enabled = false;
		float pct = this.percent;
		if (pct <= 0f) {
			return;
		}
		if (pct >= 100f) {
			pct = 100f;
		}
		// The float roll is at most 100, so a percent of 100 always spawns.
		float rndPct = Random.Range (0f, 100f);
		if (rndPct > pct) {
			return;
		}

		thisItem = (GameObject)Instantiate (pfab, transform.position, Quaternion.identity);
		if (thisItem.rigidbody2D) {
			thisItem.rigidbody2D.velocity = rigidbody2D.velocity;
		}
		thisItem.transform.parent = transform.parent;
		Destroy (gameObject);
	}
	
}
