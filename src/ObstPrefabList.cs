/*
 * Holds the obstacle prefabs assigned to its fields and returns each through its own getter. Awake
 * keeps the instance that Instance returns alive through later loads. Any other copy removes
 * itself.
 */
using UnityEngine;

/// <summary>
/// Shared obstacle prefab list kept across scene loads; ObstSeed and BarrelSeed take their prefab
/// from it.
/// </summary>
public class ObstPrefabList : SingletonMonoBehaviour<ObstPrefabList> {
	public GameObject barrelPrefab;
	public GameObject barricadeAPrefab;
	public GameObject barricadeBPrefab;
	public GameObject woodBoxPrefab;
	public GameObject oilPrefab;
	public GameObject floorBtnPrefab;
	public GameObject concretePrefab;
	public GameObject polePrefab;
	public GameObject menSignPrefab;

	public void Awake(){
		//ゲーム起動時にも破棄されないようにする.
		if(this != SingletonMonoBehaviour<ObstPrefabList>.Instance){
			// Destroy(this) removes only this component, so a later copy's GameObject stays in the
			// scene without the list on it.
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	// 障害物のプレハブを返す
	public GameObject getBarrelPrefab(){
		return barrelPrefab;
	}

	public GameObject getBarricadeAPrefab(){
		return barricadeAPrefab;
	}

	public GameObject getBarricadeBPrefab(){
		return barricadeBPrefab;
	}

	public GameObject getWoodBoxPrefab(){
		return woodBoxPrefab;
	}

	public GameObject getOilPrefab(){
		return oilPrefab;
	}

	public GameObject getFloorBtnPrefab(){
		return floorBtnPrefab;
	}

	public GameObject getConcretePrefab(){
		return concretePrefab;
	}

	public GameObject getPolePrefab(){
		return polePrefab;
	}

	public GameObject getMenSignPrefab(){
		return menSignPrefab;
	}
}
