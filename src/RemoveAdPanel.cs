/*
 * Purchase screen for removing ads. TitlePanel calls ResetDisp when it shows the panel, which sets
 * the localized item text and enables both buttons again. Buy and restore each disable both
 * buttons before passing the request to PurchaseManager, so no second request can be started by
 * tapping while they stay disabled. They are enabled again by a later ResetDisp or by a call to
 * the public SetInteractivePurchaseBtn(true).
 */
using UnityEngine;

using Zoo.ShoppingCartR.Purchase;

public class RemoveAdPanel : MonoBehaviour {
	private TitlePanel titlePanel;
	private UnityEngine.UI.Button buyBtn;
	private UnityEngine.UI.Button restoreBtn;
	
	// Use this for initialization
	void Start () {
		titlePanel = GameObject.Find("TitleMenuPanel").GetComponent<TitlePanel>();
		Transform backPanel = transform.FindChild("BackPanel");
		buyBtn = backPanel.FindChild("BuyButton").GetComponent<UnityEngine.UI.Button>();
		restoreBtn = backPanel.FindChild("RestoreButton").GetComponent<UnityEngine.UI.Button>();
	}
	
	public void ResetDisp(){
		Debug.Log("ResetDisp");
		//表示を更新.
		setPurchaseText();
		SetInteractivePurchaseBtn(true);
	}
	
	private void setPurchaseText(){
		Transform backPanel = transform.FindChild("BackPanel");
		
		Transform itemNameTra = backPanel.FindChild("ItemNameText");
		Transform descTra = backPanel.FindChild("DescriptionText");
		
		UnityEngine.UI.Text itemNameText = itemNameTra.GetComponent<UnityEngine.UI.Text>();
		UnityEngine.UI.Text descText = descTra.GetComponent<UnityEngine.UI.Text>();

		// Japanese devices get the Japanese texts; every other language gets the English ones.
		if( CommonFuncs.Instance.IsJapanese() ){
			itemNameText.text = "広告除去";
			descText.text = "広告を非表示にできます。";
		} else {
			//宣伝文句を短く（買ってくれなければ嫌です！）
			itemNameText.text = "Advertisement\ncancellation";
			descText.text = "Remove advertisement permanently.";
		}
	}
	
	public void SetInteractivePurchaseBtn(bool active){
		setInteractiveBuyBtn(active);
		setInteractiveRestoreBtn(active);
	}
	
	private void setInteractiveBuyBtn(bool active){
		Transform backPanel = transform.FindChild("BackPanel");
		// The button is looked up again rather than taken from the field. On the first show,
		// ResetDisp runs right after SetActive(true), before this object's Start has set the
		// fields.
		buyBtn = backPanel.FindChild("BuyButton").GetComponent<UnityEngine.UI.Button>();
		buyBtn.interactable = active;
	}
	
	private void setInteractiveRestoreBtn(bool active){
		Transform backPanel = transform.FindChild("BackPanel");
		restoreBtn = backPanel.FindChild("RestoreButton").GetComponent<UnityEngine.UI.Button>();
		restoreBtn.interactable = active;
	}

	public void OnCancelBtn(){
		Debug.Log("Cancel Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		titlePanel.ShowRemoveAdPanel(false);
	}
	
	public void OnBuyBtn(){
		Debug.Log("Buy Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		SetInteractivePurchaseBtn(false);
		PurchaseManager.Instance.BuyAdOff();
	}
	
	public void OnRestoreBtn(){
		Debug.Log("Cancel Button");
		SoundManager.Instance.PlaySE_ButtonDecide();
		SetInteractivePurchaseBtn(false);
		PurchaseManager.Instance.Restore();
	}
}
