using Xunit;

public class StartTests {
	[Fact]
	public void EmptyPrefsShowIntro() {
		using (TestGame g = new TestGame()) {
			Assert.StartsWith("screen: INTRO\n", g.Look());
		}
	}

	[Fact]
	public void SavedProgressShowsStartWithSavedCoins() {
		string prefs = TestGame.NewPrefsFile();
		using (TestGame first = new TestGame(prefs)) {
			PlayerVals.instance.increaseTotalDigs(30);
			PlayerVals.instance.increaseTotalCoins(1234);
			first.Quit();
			Assert.NotEqual("", first.Prefs);
		}
		using (TestGame g = new TestGame(prefs)) {
			g.Run("wait 1");
			string look = g.Look();
			Assert.StartsWith("screen: START\n", look);
			Assert.Contains("\ntotalCoins: 1234\n", look);
		}
	}
}
