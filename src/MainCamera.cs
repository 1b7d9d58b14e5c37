using UnityEngine;

/// <summary>
/// Follows the cart vertically at half its height while it is alive, so a dead cart falls or
/// flies out of view. CoinHole mirrors the same cartY * 0.5 while IsCameraChasing is true.
/// </summary>
public class MainCamera : MonoBehaviour {
	private Cart cart;
	private Vector3 standardPos;
	private bool isChasing;
	private float shakeRemainTime;
	private float shakePower;

	private float defaultShakePower = 1f;
	// 揺れ幅の係数 (power 1 で最大 0.2 ずれる)
	private float shakeScale = 0.2f;

	void Start () {
		cart = GameObject.Find("Cart").GetComponent<Cart>();
		standardPos = transform.position;
		isChasing = true;
		shakeRemainTime = 0f;
		shakePower = 0f;
	}

	void Update () {
		isChasing = cart.IsAlive();

		Vector3 pos = transform.position;
		if (isChasing) {
			//カートの高さの半分だけ追従
			pos.x = standardPos.x;
			pos.y = standardPos.y + cart.transform.position.y * 0.5f;
		}

		if (shakeRemainTime > 0f) {
			shakeRemainTime -= Time.deltaTime;
			if (isChasing) {
				pos.x += Random.Range(-1f, 1f) * shakePower * shakeScale;
				pos.y += Random.Range(-1f, 1f) * shakePower * shakeScale;
			}
		}
		transform.position = pos;
	}

	public bool IsCameraChasing () {
		return isChasing;
	}

	public void CameraShake (float time) {
		CameraShake(time, defaultShakePower);
	}

	/// <summary>
	/// A new shake replaces the one running, so its time and power are the latest call's.
	/// </summary>
	public void CameraShake (float time, float power) {
		shakeRemainTime = time;
		shakePower = power;
	}

	public void StopShake () {
		shakeRemainTime = 0f;
	}
}
