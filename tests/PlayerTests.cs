using Xunit;

namespace Tests {

	public class PlayerTests {
		[Fact]
		public void StartReachesGameSceneThroughLoadingScene () {
			using (PlayerRun run = new PlayerRun ()) {
				string shown = run.Do ("screen");
				Assert.Contains ("[screen] TitleMenuPanel/StartButton (button)", shown);
				string log = run.Do ("click TitleMenuPanel/StartButton", "frames 100", "screen");
				Assert.True (log.IndexOf ("[Scene] LoadingScene") < log.IndexOf ("[Scene] GameScene"));
				Assert.Contains ("[screen] HudCanvas/DistanceText", log);
			}
		}
	}
}
