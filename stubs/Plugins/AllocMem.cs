// Stand-in for the FPS and memory display script (an on-screen debug overlay): while show is on,
// draws the frame rate averaged over half-second windows and the managed memory in use.
using System.Globalization;
using UnityEngine;

public class AllocMem : MonoBehaviour {

	static AllocMem instance;

	public static AllocMem Instance {
		get {
			if (instance == null) {
				instance = (AllocMem) FindObjectOfType(typeof(AllocMem));
			}
			return instance;
		}
	}

	public bool show;

	bool shownBefore;
	int frames;
	float elapsed;
	float fps;

	void Awake () {
		if (instance == null) {
			instance = this;
		}
		if (Instance != this) {
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		frames++;
		elapsed += Time.deltaTime;
		if (elapsed >= 0.5f) {
			fps = frames / elapsed;
			frames = 0;
			elapsed = 0f;
		}
		NoteShown();
	}

	void OnGUI () {
		NoteShown();
		if (!show) {
			return;
		}
		GUI.Label(new Rect(10, 10, 300, 24), Text());
	}

	string Text () {
		// Before the first full window, use what has been counted so far.
		float shownFps = fps;
		if (shownFps == 0f && elapsed > 0f) {
			shownFps = frames / elapsed;
		}
		double mb = System.GC.GetTotalMemory(false) / (1024.0 * 1024.0);
		return "FPS: " + shownFps.ToString("0.0", CultureInfo.InvariantCulture)
			+ "  Mem: " + mb.ToString("0.0", CultureInfo.InvariantCulture) + " MB";
	}

	// Prints once each time the overlay appears or goes away.
	void NoteShown () {
		if (show == shownBefore) {
			return;
		}
		shownBefore = show;
		Debug.Log(show ? "[AllocMem] overlay on: " + Text() : "[AllocMem] overlay off");
	}
}
