/*
 * Keeps one bridge prefab array that survives scene loads; seeds read it by id, and any duplicate
 * holder removes its component.
 */
using UnityEngine;

public class BridgePrefabList : SingletonMonoBehaviour<BridgePrefabList> {
	public GameObject[] prefabList;

	// Use this for initialization
	public void Awake(){
		//ゲーム起動時にも破棄されないようにする.
		if(this != SingletonMonoBehaviour<BridgePrefabList>.Instance){
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	
	// ブリッジのプレハブリストを返す
	public GameObject[] getPrefabList(){
		return prefabList;
	}
}
