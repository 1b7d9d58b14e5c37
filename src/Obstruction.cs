using UnityEngine;

/// <summary>
/// Removes itself once it has scrolled past x = -35.
/// </summary>
public class Obstruction : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// 削除
		Vector3 pos = transform.position;
		if (pos.x < -35) {
			Destroy (gameObject);
		}
	}
}
