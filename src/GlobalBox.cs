/*
 * Persistent singleton that holds cross-scene flags with plain get and set properties and no
 * validation: boot finished, next scene, play mode, FPS display and forced tutorial.
 */
using UnityEngine;

public class GlobalBox : SingletonMonoBehaviour<GlobalBox>
{
	private bool isBootEnd;
	private string nextScene;
	private int playMode;
	private bool isShowFps;
	
	private bool isForceTutorial;

	// Use this for initialization
	public void Awake ()
	{	
		// A duplicate removes only this component, not its GameObject, and skips setting defaults,
		// so the first instance's values survive scene loads.
		if(this != GlobalBox.Instance){
			Destroy(this);
			return;
		}
		DontDestroyOnLoad(this.gameObject);

		isBootEnd = true;
		nextScene = null;
		isShowFps = false;
		isForceTutorial = false;
		playMode =  -1;
	}

	public bool IsBootEnd {
		get {
			return this.isBootEnd;
		}
		set {
			isBootEnd = value;
		}
	}

	public string NextScene {
		get {
			return this.nextScene;
		}
		set {
			nextScene = value;
		}
	}

	public bool IsShowFps {
		get {
			return this.isShowFps;
		}
		set {
			isShowFps = value;
		}
	}
	
	public int PlayMode {
		get{
			return playMode;
		}
		set {
			playMode = value;
		}
	}
	
	public bool IsForceTutorial {
		get{
			return isForceTutorial;
		}
		set {
			isForceTutorial = value;
		}
	}
}
