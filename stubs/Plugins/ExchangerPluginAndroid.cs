// Stand-in for the Exchanger Android plug-in (an ad wall SDK that cannot run here):
// keeps whether it was started and how many times the ad wall was shown.
using UnityEngine;

public static class ExchangerPluginAndroid {

	public static bool IsStarted { get; private set; }
	public static int ShowCount { get; private set; }

	public static void Reset () {
		IsStarted = false;
		ShowCount = 0;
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
		ShowCount++;
		Debug.Log("[Exchanger] ad wall shown");
	}
}
