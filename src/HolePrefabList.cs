/*
 * Keeps one hole prefab array that survives scene loads; any duplicate holder removes its own
 * component in Awake.
 */
using UnityEngine;

public class HolePrefabList : SingletonMonoBehaviour<HolePrefabList> {
	public GameObject[] prefabList;

	// Use this for initialization
	public void Awake(){
		//ゲーム起動時にも破棄されないようにする.
		if(this != SingletonMonoBehaviour<HolePrefabList>.Instance){
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	
	// ホールのプレハブリストを返す
	public GameObject[] getPrefabList(){
		return prefabList;
	}
}
