using UnityEngine;
public class Item : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Items scrolled left past x = -35 are removed.
		if(transform.position.x < -35.0){
			// 画面外に出た
			Destroy(gameObject);
		}
	}
}
