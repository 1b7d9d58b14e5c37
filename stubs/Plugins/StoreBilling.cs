// Stand-in for the app store's in-app billing (a billing service that cannot run here): nothing is
// paid unless a test approves purchases; approved purchases become owned and can be restored;
// a test may hold the answers to see the game while it waits for the store.
using System.Collections.Generic;
using UnityEngine;

public static class StoreBilling {

	static bool approve;
	static List<string> owned = new List<string>();
	static List<System.Action> held;

	public static void Reset () {
		approve = false;
		held = null;
		owned.Clear();
	}

	public static void Purchase (string productId, System.Action<string, bool> onResult) {
		if (Held("purchase " + productId, () => Purchase(productId, onResult))) {
			return;
		}
		bool paid = approve;
		if (!paid) {
			Debug.Log("[Store] purchase " + productId + ": not paid");
		} else {
			if (!owned.Contains(productId)) {
				owned.Add(productId);
			}
			Debug.Log("[Store] purchase " + productId + ": paid, now owned");
		}
		if (onResult != null) {
			onResult(productId, paid);
		}
	}

	public static void Restore (System.Action<string[]> onRestored) {
		if (Held("restore", () => Restore(onRestored))) {
			return;
		}
		string[] ids = owned.ToArray();
		if (ids.Length == 0) {
			Debug.Log("[Store] restore: nothing owned");
		} else {
			Debug.Log("[Store] restore: " + string.Join(", ", ids));
		}
		if (onRestored != null) {
			onRestored(ids);
		}
	}

	// Test-only: whether the store takes payment for purchases from now on.
	public static void ApprovePurchases (bool approve) {
		StoreBilling.approve = approve;
	}

	// Test-only: the store keeps its answers, as one slow to answer would, until ReleaseAnswers.
	public static void HoldAnswers () {
		held = new List<System.Action>();
	}

	public static void ReleaseAnswers () {
		System.Action[] answers = held == null ? new System.Action[0] : held.ToArray();
		held = null;
		foreach (System.Action answer in answers) {
			answer();
		}
	}

	static bool Held (string request, System.Action answer) {
		if (held == null) {
			return false;
		}
		held.Add(answer);
		Debug.Log("[Store] " + request + ": waiting for the store");
		return true;
	}

	// Test-only: the account already owns this product, as if bought on another device.
	public static void GiveOwned (string productId) {
		if (!owned.Contains(productId)) {
			owned.Add(productId);
		}
	}
}
