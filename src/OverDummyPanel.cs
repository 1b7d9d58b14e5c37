using UnityEngine;

/// <summary>
/// Carries no logic; its Start is empty.
/// </summary>
public class OverDummyPanel : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
}
