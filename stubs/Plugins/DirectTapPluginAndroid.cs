// Stand-in for the DirectTap Android plug-in (an icon and full-screen ad SDK that cannot run here):
// keeps whether the SDK was started and which icon ad is shown where. Nothing is shown before
// Starter.Start, as on the device.
using UnityEngine;

public static class DirectTapPluginAndroid {

	static bool IsStarted;
	static bool IsIconShown;
	static string IconPosition;

	public static void Reset () {
		IsStarted = false;
		IsIconShown = false;
		IconPosition = null;
	}

	public class Starter {
		string appCode;
		bool testMode;

		public Starter (string appCode) {
			this.appCode = appCode;
		}

		public Starter SetTestMode (bool testMode) {
			this.testMode = testMode;
			return this;
		}

		public void Start () {
			IsStarted = true;
			Debug.Log("[DirectTap] SDK started for app '" + appCode + "'" + (testMode ? " in test mode" : ""));
		}
	}

	// Orientation and position strings are passed through as the caller writes them,
	// e.g. "'horizontal'" and "'top-right'".
	public class Icon {
		string orientation = "'horizontal'";
		string position = "'bottom'";
		int number = 1;

		public Icon SetIconOrientation (string orientation) {
			this.orientation = orientation;
			return this;
		}

		public Icon SetIconPosition (string position) {
			this.position = position;
			return this;
		}

		public Icon SetIconNumber (int number) {
			this.number = number;
			return this;
		}

		public void Show () {
			if (!IsStarted) {
				Debug.Log("[DirectTap] icon ad not shown: SDK not started");
				return;
			}
			IsIconShown = true;
			IconPosition = position;
			Debug.Log("[DirectTap] icon ad shown at " + position + " (" + number + " icon" + (number == 1 ? "" : "s") + ", " + orientation + ")");
		}

		public static void Dismiss () {
			if (!IsIconShown) {
				return;
			}
			IsIconShown = false;
			Debug.Log("[DirectTap] icon ad dismissed from " + IconPosition);
		}

		public static void ChangePosition (string position) {
			IconPosition = position;
			if (IsIconShown) {
				Debug.Log("[DirectTap] icon ad moved to " + position);
			} else {
				Debug.Log("[DirectTap] icon ad position set to " + position + " (not shown)");
			}
		}
	}

	public class FullScreen {
		bool noWait;

		public FullScreen SetNoWait (bool noWait) {
			this.noWait = noWait;
			return this;
		}

		public void Show () {
			if (!IsStarted) {
				Debug.Log("[DirectTap] full-screen ad not shown: SDK not started");
				return;
			}
			Debug.Log("[DirectTap] full-screen ad shown" + (noWait ? " (no wait)" : ""));
		}
	}
}
