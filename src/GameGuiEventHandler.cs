/*
 * Routes the pause button to GameManager and shows or hides two child continue panels. The panels
 * are found by name under this object in Start, so the show methods must not run before Start.
 */
using UnityEngine;
using System.Security.Cryptography;


using System.Security.Cryptography.X509Certificates;

public class GameGuiEventHandler : MonoBehaviour {
	
	GameManager gameManager;
	GameObject continuePanel;
	GameObject continuePreparePanel;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		continuePanel = transform.FindChild("ContinuePanel").gameObject;
		continuePreparePanel = transform.FindChild("ContinuePreparePanel").gameObject;
	}

	public void OnPauseBtn(){
		Debug.Log("Pause Button");
		gameManager.PauseGame();
	}
	
	public void ShowContinuePanel(bool show){
		continuePanel.SetActive(show);
		// Display state is reset only when a panel is shown, so hiding a panel leaves its display
		// as it was.
		if(show){
			continuePanel.GetComponent<ContinuePanel>().ResetDisp();
		}
	}
	
	public void ShowContinuePreparePanel(bool show){
		continuePreparePanel.SetActive(show);
		if(show){
			continuePreparePanel.GetComponent<ContinuePreparePanel>().ResetDisp();
		}
	}
}
