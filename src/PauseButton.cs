using UnityEngine;

public class PauseButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Returns the world position and logs it on every call.
	/// </summary>
	public Vector3 GetPauseBtnPos(){
		Vector3 ret = transform.position;
		Debug.Log("GetPauseBtnPos:" + ret);
		return ret;
	}
}
