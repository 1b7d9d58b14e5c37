/*
 * Keeps one coin prefab array that survives scene loads; any duplicate holder removes its own
 * component in Awake.
 */
using UnityEngine;

public class CoinPrefabList : SingletonMonoBehaviour<CoinPrefabList> {
	public GameObject[] prefabList;

	// Use this for initialization
	public void Awake(){
		//ゲーム起動時にも破棄されないようにする.
		if(this != SingletonMonoBehaviour<CoinPrefabList>.Instance){
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	
	// コインのプレハブリストを返す
	public GameObject[] getPrefabList(){
		return prefabList;
	}
}
