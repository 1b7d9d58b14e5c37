/*
 * On each click, finds the object named Slot and starts its spin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	public void OnSlotBtn () {
		Debug.Log("Slot Button");
		GameObject target = GameObject.Find("Slot").gameObject;
		target.GetComponent<Slot>().SlotStart();
	}
}
