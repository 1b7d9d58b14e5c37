using UnityEngine;

/// <summary>
/// Follows the cart 1.5 above its position and stays upright regardless of the cart's tilt.
/// </summary>
public class Cup : MonoBehaviour {
	private GameObject cart;
	
	// Use this for initialization
	void Start () {
		cart = GameObject.Find ("Cart");
	}
	
	// Update is called once per frame
	void Update () {
		transform.eulerAngles = new Vector3 (0, 0, 0);
		Vector3 pos = cart.transform.position;
		pos.y += 1.5f;
		transform.position = pos;
	}
}
