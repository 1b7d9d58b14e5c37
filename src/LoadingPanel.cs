/*
 * Loading screen that loads the scene named in GlobalBox.NextScene asynchronously. Start runs as a
 * coroutine and stores the load percentage in progress each frame, while Update cycles the dots on
 * the label.
 */
using UnityEngine;
using System.Collections;

public class LoadingPanel : MonoBehaviour {
	private UnityEngine.UI.Text loadingText;
	
	private int progress;
	private int dotCount;

	// Use this for initialization
	IEnumerator Start () {
		loadingText = transform.FindChild("LoadingText").GetComponent<UnityEngine.UI.Text>();
		progress = 0;
		dotCount = 0;

		//取得したシーンを読み込み
		string nextScene = getNextScene();
		AsyncOperation async = Application.LoadLevelAsync(nextScene);
		
		//読み込みが完了するまで待つ。
		while (!async.isDone) {
			Debug.Log(async.progress*100 + "%");
			progress = (int)(async.progress*100);
			yield return new WaitForSeconds(0);
		}
		Debug.Log("Loading complete");
	}
	
	// Update is called once per frame
	void Update () {
		loadingText.text = "Loading     ("+progress+"%)";
		dotCount++;
		// Steps every ten frames through 0 to 4 dots; at frame 37, 37/10 = 3 and 3 % 5 = 3 gives
		// three dots.
		int n = dotCount / 10 % 5;

		loadingText.text = "Loading  ";
		if(n==0){

		} else if(n == 1){
			loadingText.text += ".";
		} else if(n == 2){
			loadingText.text += "..";
		} else if(n == 3){
			loadingText.text += "...";
		} else {
			loadingText.text += "....";
		}
		Debug.Log("loading update. percent:"+progress);
	}
	
	private string getNextScene(){
		string nextScene = GlobalBox.Instance.NextScene;
		
		// Any other name, including an unset one, falls back to TitleScene.
		if(
		nextScene == "GameScene" || 
		nextScene == "TitleScene"
		){
			//Nothing to do.
		} else {
			nextScene = "TitleScene";
		}
		return nextScene;
	}
}
