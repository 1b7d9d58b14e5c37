/*
 * Fills the title screen's help pages with Japanese or English sprites, chosen once in Start. The
 * cancel button closes the panel through the title panel's ShowHelpPanel.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour {

	public Sprite[] helpEn;
	public Sprite[] helpJp;
	
	private TitlePanel titlePanel;
	private GameObject[] contents;
	private int helpPageNum = 5;

	// Use this for initialization
	void Start () {
		titlePanel = GameObject.Find ("TitleMenuPanel").GetComponent<TitlePanel> ();
		
		contents = new GameObject[helpPageNum];
		for (int i = 0; i < helpPageNum; i++) {
			// Names are built as Help01 to Help05. The "Help0" prefix only fits counts up to 9,
			// because page 10 would become Help010.
			contents [i] = GameObject.Find ("Help0" + (i + 1).ToString ()).gameObject;						
		}
		
		setHelpContents ();
	}

	private void setHelpContents(){
		Debug.Log ("Language:" + Application.systemLanguage.ToString ());
		Sprite[] helpList;
		if (CommonFuncs.Instance.IsJapanese ()) {
			helpList = helpJp;
		} else {
			helpList = helpEn;
		}

		// Both sprite arrays need at least helpPageNum entries, or this indexing throws.
		for (int i = 0; i < helpPageNum; i++) {
			contents [i].GetComponent<UnityEngine.UI.Image> ().sprite = helpList [i];
		}
	}

	public void OnCancelBtn(){
		Debug.Log ("HelpPanel/Cancel Button");
		SoundManager.Instance.PlaySE_ButtonDecide ();
		titlePanel.ShowHelpPanel (false);
	}
}
