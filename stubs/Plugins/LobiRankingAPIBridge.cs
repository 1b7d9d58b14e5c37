// Stand-in for the Lobi SDK's ranking API bridge (an online ranking service that cannot run here):
// keeps the best score per ranking id in memory and answers the caller by SendMessage with JSON.
using System.Collections.Generic;
using UnityEngine;

namespace Kayac.Lobi.SDK {

	public static class LobiRankingAPIBridge {

		static Dictionary<string, long> best = new Dictionary<string, long>();
		static List<string> order = new List<string>();

		public static void Reset () {
			best.Clear();
			order.Clear();
		}

		// Higher is better; the first score sent for an id is always a new best.
		public static void SendRanking (string gameObjectName, string callbackMethodName, string rankingId, long score) {
			long old;
			bool had = best.TryGetValue(rankingId, out old);
			bool updated = !had || score > old;
			if (updated) {
				if (!had) {
					order.Add(rankingId);
				}
				best[rankingId] = score;
			}
			long kept = best[rankingId];
			Debug.Log("[Lobi] ranking " + rankingId + ": sent " + score + ", best " + kept + (updated ? " (new best)" : ""));

			GameObject target = GameObject.Find(gameObjectName);
			if (target == null) {
				return;
			}
			var answer = new Dictionary<string, object>();
			answer["ranking_id"] = rankingId;
			answer["score"] = score;
			answer["best"] = kept;
			answer["updated"] = updated;
			target.SendMessage(callbackMethodName, LitJson.JsonMapper.ToJson(answer));
		}

		// The kept best of an id, or 0 when nothing was sent for it.
		public static long GetBest (string rankingId) {
			long value;
			return best.TryGetValue(rankingId, out value) ? value : 0;
		}

		// Ids in the order they were first sent, for the ranking screen.
		internal static string[] RankingIds () {
			return order.ToArray();
		}
	}
}
