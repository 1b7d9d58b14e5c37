/*
 * Starts purchases and restores through StoreBilling and handles the results in callbacks. A paid
 * ad-off saves the flag and tells AdManager. A paid continue swaps the game's continue panel for
 * the prepare panel. Ad-off purchases and restores both end by redrawing the title's remove-ad and
 * option panels, when the title menu can be found.
 */
using UnityEngine;
using System;

namespace Zoo.ShoppingCartR.Purchase {

	/// <summary>
	/// Asks the app store's billing for the ad removal and the paid continue, and applies the
	/// answer. Kept across scene loads like the other managers.
	/// </summary>
	public class PurchaseManager : SingletonMonoBehaviour<PurchaseManager> {
		private const string PRODUCT_AD_OFF = "ad_off";
		private const string PRODUCT_CONTINUE = "continue";

		void Awake () {
			if (this != Instance) {
				Destroy(this);
				return;
			}
			DontDestroyOnLoad(this.gameObject);
		}

		public void BuyAdOff () {
			Debug.Log("PurchaseManager BuyAdOff");
			StoreBilling.Purchase(PRODUCT_AD_OFF, onPurchased);
		}

		public void Restore () {
			Debug.Log("PurchaseManager Restore");
			StoreBilling.Restore(onRestored);
		}

		public void BuyContinue () {
			Debug.Log("PurchaseManager BuyContinue");
			StoreBilling.Purchase(PRODUCT_CONTINUE, onPurchased);
		}

		private void onPurchased (string productId, bool paid) {
			Debug.Log("Purchase " + productId + " paid:" + paid);
			if (productId == PRODUCT_AD_OFF) {
				if (paid) {
					removeAd();
				}
				// Either way the panels are drawn again, which enables the buttons RemoveAdPanel
				// disabled.
				resetTitlePanels();
			} else if (productId == PRODUCT_CONTINUE) {
				if (paid) {
					GameGuiEventHandler gameGui = GameObject.Find("GamePlayGui").GetComponent<GameGuiEventHandler>();
					gameGui.ShowContinuePanel(false);
					gameGui.ShowContinuePreparePanel(true);
				} else {
					// An unpaid continue turns the panel's buy button back on, if a ContinuePanel
					// exists, so the buyer can try again.
					ContinuePanel continuePanel = FindObjectOfType<ContinuePanel>();
					if (continuePanel) {
						continuePanel.SetInteractiveBuyBtn(true);
					}
				}
			}
		}

		private void onRestored (string[] productIds) {
			Debug.Log("Restored " + productIds.Length + " item(s)");
			// IndexOf gives -1 when ad_off is not among the restored IDs; the panels are still
			// redrawn below.
			if (Array.IndexOf(productIds, PRODUCT_AD_OFF) >= 0) {
				removeAd();
			}
			resetTitlePanels();
		}

		private void removeAd () {
			SaveManager.Instance.Purchase_IsRemoveAd = true;
			AdManager.Instance.RemoveAd();
		}

		private void resetTitlePanels () {
			GameObject titleMenu = GameObject.Find("TitleMenuPanel");
			// GameObject.Find gives null when no active TitleMenuPanel exists, as in the game
			// scene, and then nothing is redrawn.
			if (titleMenu) {
				TitlePanel titlePanel = titleMenu.GetComponent<TitlePanel>();
				titlePanel.ResetDispRemoveAdPanel();
				titlePanel.ResetDispOptionPanel();
			}
		}
	}
}
