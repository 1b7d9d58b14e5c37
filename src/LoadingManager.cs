using UnityEngine;

/// <summary>
/// The loading scene keeps the game scene's 30 fps cap, FPS display and back-key quit dialog.
/// </summary>
public class LoadingManager : MonoBehaviour {

    void Awake()
    {
        Application.targetFrameRate = 30;
    }

	// Use this for initialization
	void Start () {
        // FPS表示設定.
        SingletonMonoBehaviour<AllocMem>.Instance.show = SingletonMonoBehaviour<GlobalBox>.Instance.IsShowFps;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            SingletonMonoBehaviour<CommonFuncs>.Instance.ShowQuitDialog();
        }
	}
}
