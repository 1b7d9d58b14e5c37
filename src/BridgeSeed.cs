/*
 * Replaces a hidden placeholder with the bridge prefab chosen by bridgeId, copying its position,
 * rotation and parent, and its velocity when the copy has a Rigidbody2D, then destroys the
 * placeholder.
 */
using UnityEngine;

public class BridgeSeed : MonoBehaviour {
	public int bridgeId;
	private GameObject[] bridgePrefabs;
	private GameObject thisParts;
	
	// Use this for initialization
	void Awake () {
		bridgePrefabs = BridgePrefabList.Instance.getPrefabList();
		GetComponent<SpriteRenderer>().enabled = false;

		if( bridgePrefabs.Length <= 0 ) {
			Debug.LogError("BridgeSeed couldn't make instance.(Empty Prefab)");
			return;
		}

		// Valid ids run from 0 to Length-1; with three prefabs, an id of 3 logs an error and
		// leaves the seed hidden.
		if(bridgeId <0 || bridgeId >= bridgePrefabs.Length) {
			Debug.LogError("BridgeSeed couldn't make instance.(Invarid Type)");
			return;
		}
		
		//インスタンス生成.
		thisParts = (GameObject)Instantiate(bridgePrefabs[ bridgeId ], transform.position, transform.rotation);
		
		if(thisParts.rigidbody2D) {
			thisParts.rigidbody2D.velocity = rigidbody2D.velocity;
		}
		
		//指定の親を設定する
		thisParts.transform.parent = transform.parent;
		
		//インスタンス化に成功したので、種は破棄する.
		Destroy(gameObject);
	}
}
