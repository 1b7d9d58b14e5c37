// Stand-in for a native dialog plug-in (the device's own dialog boxes, which cannot appear here):
// prints the dialog and waits for Answer, which the console Player calls for the player's choice.
using UnityEngine;

public class DialogManager : MonoBehaviour {

	static DialogManager instance;

	public static DialogManager Instance {
		get {
			if (instance == null) {
				instance = (DialogManager) FindObjectOfType(typeof(DialogManager));
			}
			return instance;
		}
	}

	string yesLabel = "Yes";
	string noLabel = "No";
	System.Action<bool> pending;

	public bool IsShowing {
		get { return pending != null; }
	}

	void Awake () {
		// The first copy to wake becomes the one kept across loads; a later copy removes only
		// its component.
		if (instance == null) {
			instance = this;
		}
		if (Instance != this) {
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	// The close label belongs to message-only dialogs, which the stand-in does not have.
	public void SetLabel (string yes, string no, string close) {
		yesLabel = yes;
		noLabel = no;
	}

	// A new dialog replaces one still open; the old callback is never called.
	public void ShowSelectDialog (string message, System.Action<bool> callback) {
		pending = callback ?? (result => { });
		Debug.Log("[Dialog] " + message + " [" + yesLabel + "] [" + noLabel + "]");
	}

	public void Answer (bool yes) {
		if (pending == null) {
			Debug.Log("[Dialog] no dialog open");
			return;
		}
		System.Action<bool> callback = pending;
		pending = null;
		Debug.Log("[Dialog] chose [" + (yes ? yesLabel : noLabel) + "]");
		callback(yes);
	}
}
