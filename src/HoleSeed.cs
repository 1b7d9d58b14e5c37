/*
 * Swaps a hidden placeholder for the hole prefab selected by holeId, placed at its position with
 * no rotation, taking its parent and, when the copy has a Rigidbody2D, its velocity, then destroys
 * the placeholder; ids outside 0 to Length-1 log an error and leave it hidden.
 */
using UnityEngine;

public class HoleSeed : MonoBehaviour {
	public int holeId;
	private GameObject[] holePrefabs;
	private GameObject thisParts;
	
	// Use this for initialization
	void Awake () {
		holePrefabs = HolePrefabList.Instance.getPrefabList();
		GetComponent<SpriteRenderer>().enabled = false;

		if( holePrefabs.Length <= 0 ) {
			Debug.LogError("HoleSeed couldn't make instance.(Empty Prefab)");
			return;
		}

		if(holeId <0 || holeId >= holePrefabs.Length) {
			Debug.LogError("HoleSeed couldn't make instance.(Invarid Type)");
			return;
		}
		
		//インスタンス生成.
		thisParts = (GameObject)Instantiate(holePrefabs[ holeId ], transform.position, Quaternion.identity); //回転の種ならば回転しなくする.
		
		if(thisParts.rigidbody2D) {
			thisParts.rigidbody2D.velocity = rigidbody2D.velocity;
		}
		
		//指定の親を設定する
		thisParts.transform.parent = transform.parent;
		
		//インスタンス化に成功したので、種は破棄する.
		Destroy(gameObject);
	}
}
