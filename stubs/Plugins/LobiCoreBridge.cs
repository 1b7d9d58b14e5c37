// Stand-in for the Lobi SDK's core bridge (a sign-in and social service that cannot run here):
// opening its screens only reports what the player would see.
namespace Kayac.Lobi.SDK {

	public static class LobiCoreBridge {

		public static void PresentProfile () {
			UnityEngine.Debug.Log("[Lobi] profile screen opened");
		}

		public static void PresentAdWall () {
			UnityEngine.Debug.Log("[Lobi] ad wall opened");
		}

		// The stand-in has nothing to sign in to, so it is always ready.
		public static bool IsReady () {
			return true;
		}
	}
}
