/*
 * Plays the button-decide sound effect whenever NewRecordAppear is called.
 */
using UnityEngine;

public class NewRecord : MonoBehaviour
{
	public void NewRecordAppear(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE_ButtonDecide();
	}
}
