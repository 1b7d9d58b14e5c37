using UnityEngine;

public class MiniCoin : MonoBehaviour {

	GameObject coinHole;
	GameObject mainCamera;

	float coinSpeed = 30.0f;



	// Use this for initialization
	void Start () {
		coinHole = GameObject.Find("CoinHole").gameObject;

		// Removed after 3 seconds, whether or not it has reached the hole.
		Destroy( this.gameObject , 3.0f );	
	}

	
	// Update is called once per frame
	void Update () {
		Vector3 v = coinHole.transform.position - this.transform.position;
		float m = v.magnitude;
		v = v/m * coinSpeed;
		this.rigidbody2D.velocity = v;
	}
}
