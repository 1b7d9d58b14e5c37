/*
 * Drives the purchase-to-continue dialog: ResetDisp fills in Japanese or English text and
 * re-enables the buy button, the buy button disables itself and starts the continue purchase, and
 * cancel asks GameGuiEventHandler to hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePanel : MonoBehaviour {
	private GameGuiEventHandler gameGui;
	private Button buyBtn;

	// Use this for initialization
	void Start () {
		gameGui = GameObject.Find ("GamePlayGui").GetComponent<GameGuiEventHandler> ();
		Transform backPanelObj = transform.FindChild("BackPanel");
		buyBtn = backPanelObj.FindChild ("BuyButton").GetComponent<Button>();
	}

	public void ResetDisp() {
		Debug.Log ("ResetDisp");
		setPurchaseText ();
		SetInteractiveBuyBtn (true);
	}

	private void setPurchaseText() {
		Transform backPanelObj = transform.FindChild("BackPanel");
		Transform itemNameTxtObj = backPanelObj.FindChild ("ItemNameText");
		Transform descTxtObj = backPanelObj.FindChild ("DescriptionText");
		Text itemNameTxt = itemNameTxtObj.GetComponent<Text> ();
		Text descTxt = descTxtObj.GetComponent<Text> ();
		// Any language other than Japanese gets the English text.
		if (CommonFuncs.Instance.IsJapanese ()) {
			itemNameTxt.text = "コンティニュー？";
			descTxt.text = "購入するとコンティニューできます。";
		} else {
			itemNameTxt.text = "Continue?";
			descTxt.text = "Purchase and continue game.";
		}
	}

	/// <summary>
	/// Looks the button up again on every call rather than relying on the copy cached in Start, so
	/// it works whatever the call order.
	/// </summary>
	public void SetInteractiveBuyBtn(bool active) {
		Transform backPanelObj = transform.FindChild("BackPanel");
		buyBtn = backPanelObj.FindChild ("BuyButton").GetComponent<Button>();
		buyBtn.interactable = active;
	}

	public void OnCancelBtn() {
		Debug.Log ("Cancel Button");
		SoundManager.Instance.PlaySE_ButtonDecide ();
		gameGui.ShowContinuePanel (false);
	}

	public void OnBuyBtn() {
		Debug.Log ("Buy Button");
		SoundManager.Instance.PlaySE_ButtonDecide ();
		// 複数回ボタンが押されないように無効にする
		SetInteractiveBuyBtn (false);
		// The button stays disabled until ResetDisp runs again.
		Zoo.ShoppingCartR.Purchase.PurchaseManager.Instance.BuyContinue ();
	}
}
