// Stand-in for the Lobi SDK's ranking screen (an online ranking service that cannot run here):
// shows the best scores kept by LobiRankingAPIBridge.
using System.Text;

namespace Kayac.Lobi.SDK {

	public static class LobiRankingBridge {

		public static void PresentRanking () {
			string[] ids = LobiRankingAPIBridge.RankingIds();
			if (ids.Length == 0) {
				UnityEngine.Debug.Log("[Lobi] ranking screen opened: no scores yet");
				return;
			}
			var text = new StringBuilder("[Lobi] ranking screen opened:");
			for (int i = 0; i < ids.Length; i++) {
				text.Append(i == 0 ? " " : ", ");
				text.Append(ids[i]).Append(" best ").Append(LobiRankingAPIBridge.GetBest(ids[i]));
			}
			UnityEngine.Debug.Log(text.ToString());
		}
	}
}
