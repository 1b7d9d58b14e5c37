// Stand-in for the Exchanger Android plug-in (an ad wall SDK that cannot run here):
// keeps whether it was started, and shows the ad wall only then.
using UnityEngine;

public static class ExchangerPluginAndroid {

	static bool IsStarted;

	public static void Reset () {
		IsStarted = false;
	}

	public static void Start (string appCode, int orientation, bool testMode) {
		IsStarted = true;
		Debug.Log("[Exchanger] SDK started for app '" + appCode + "', orientation " + orientation + (testMode ? ", test mode" : ""));
	}

	// The two flags are passed on to the device SDK; the stand-in has no use for them.
	public static void ShowFullScreen (bool a, bool b) {
		if (!IsStarted) {
			Debug.Log("[Exchanger] ad wall not shown: SDK not started");
			return;
		}
		Debug.Log("[Exchanger] ad wall shown");
	}
}
