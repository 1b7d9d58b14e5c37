/*
 * A coin that is destroyed past x -35 and, once within 8 units of a Cart whose magnet is on,
 * latches on and steers its velocity toward the cart every frame.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	GameObject cart;

	//磁石でひきよせ
	bool isMagnetic;
	Vector2 initialV;

	float magnetizeDistance = 8.0f;
	float magnetSpeed = 16f;

	// Use this for initialization
	void Start () {
		cart = GameObject.Find("Cart");
		isMagnetic = false;
		initialV = new Vector2(0,0);
	}
	
	// Update is called once per frame
	void Update () {
		if( this.transform.position.x < -35f ){ //画面から消えたら
			Destroy(this.gameObject);
		}

		checkMagnetize();

		if( isMagnetic ){
			guidedMove();
		}
	}

	void checkMagnetize(){
		if( isMagnetic ){ return; }

		if( cart.GetComponent<Cart>().IsMagnet() ){
			float dis = Vector2.Distance(
				cart.transform.position
				,this.transform.position);
			if( dis <= magnetizeDistance ){
				isMagnetic = true;
				initialV = this.rigidbody2D.velocity;
			}
		}
	}

	void guidedMove(){
		Vector3 v = cart.transform.position - this.transform.position;
		float m = v.magnitude;
		// The resulting speed is 16*8/m: 16 at 8 units away and 32 at 4, so the pull grows as the
		// coin nears.
		v = v/m * magnetSpeed;
		v = v/m * magnetizeDistance;

		if( v.x > 0 ){
			// The captured velocity fades with distance (half at 4 units), and leftovers of 25 or
			// less are dropped.
			Vector2 offv= initialV*(m/magnetizeDistance);
			if( offv.magnitude <= 25.0f ){
				offv.x = 0;
				offv.y = 0;
			}
			v.x += offv.x;
			v.y += offv.y;
		}

		this.rigidbody2D.velocity = v;
	}

}
