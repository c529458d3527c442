/*
 * Plays rounds from the menu and checks scoring, coin pay-outs, the saved high score and how a
 * round ends. FirstShot waits out the intro, taps play and waits for the first shot. Score holds
 * for half a second and then touches the score trigger, so each appended Score adds one point. The
 * saved high scores of 1 after one Score and 3 after three Scores confirm this.
 */
using System.IO;
using Xunit;

public class RoundTests
{
	const string FirstShot = "wait 10; tap playbutton; wait 7; ";
	const string Score = "hold 0.5; contact Dog scoreTrigger; wait 3; ";

	[Fact]
	public void PerfectShotScoresExtendsThePipeAndPaysFiveCoins()
	{
		var g = new GameRun();
		// This shot holds for one second, unlike the half second in Score, before touching the
		// trigger. GOScore is shown 0.5 s and 1.2 s after the contact.
		g.Launch(FirstShot + "show Dog; show holdLabel; show tutorialclock; show Cannon; show tube; hold 1; contact Dog scoreTrigger; show holdLabel; wait 0.5; show GOScore; wait 0.7; show GOScore; show pipeBottom; show speedo; wait 3; show GOCoinsText; send Menu readdThumb; wait 0.5; show tutorialclockholder");
		// Measures x relative to 100. A cannon at 92 gives -8 and a tube at 108 gives +8, so a
		// negative product (-64) means they are on opposite sides.
		float x(string p) => GameRun.Coord(p, 0) - 100f;
		Assert.True(x(g.Shown("Cannon", "pos")[0]) * x(g.Shown("tube", "pos")[0]) < 0, "cannon and tube on opposite sides");
		Assert.Equal("HOLD TO DIVE", g.Shown("holdLabel", "text")[0]);
		Assert.Equal("True", g.Shown("tutorialclock", "active")[0]);
		Assert.NotEqual(g.Shown("holdLabel", "pos")[0], g.Shown("holdLabel", "pos")[1]);
		Assert.NotEqual("(92.00, 3.00, 20.00)", g.Shown("Dog", "pos")[0]);
		Assert.Contains("fastthoop", g.Output);
		Assert.Equal(new[] { "0", "1" }, g.Shown("GOScore", "text"));
		// After the point, the pipe bottom has two children.
		Assert.Equal("2", g.Shown("pipeBottom", "children")[0]);
		Assert.NotEqual("(0.00, 180.00, 0.00)", g.Shown("speedo", "euler")[0]);
		// The five coins appear both on the label and in the store.
		Assert.Equal("5", g.Shown("GOCoinsText", "text")[0]);
		Assert.Contains("currency_coins\t5", g.Store());
		Assert.Equal("True", g.Shown("tutorialclockholder", "active")[0]);
		Assert.DoesNotContain("Exception", g.Output);
	}

	[Fact]
	public void GameOverSavesTheBestShowsTheMenuAndOffersAndThePlayButtonStartsAgain()
	{
		var g = new GameRun();
		g.Launch(FirstShot + Score + "contact Dog Floor; wait 3; show GOHighScore; show storebutton; show gameoverbackgroundcolor; show watchvideo_notification; show getdogs_notification; show photo; tap playbutton; wait 1; show GOScore");
		Assert.Equal("1", g.Pref("highScore"));
		Assert.Equal("1", g.Shown("GOHighScore", "text")[0]);
		Assert.Equal("True", g.Shown("storebutton", "renderer")[0]);
		Assert.Equal("True", g.Shown("gameoverbackgroundcolor", "active")[0]);
		Assert.StartsWith("(100.00,", g.Shown("watchvideo_notification", "pos")[0]);
		Assert.StartsWith("(140.00,", g.Shown("getdogs_notification", "pos")[0]);
		Assert.NotEqual("(94.00, 30.00, -5.00)", g.Shown("photo", "pos")[0]);
		Assert.DoesNotContain("Social: ReportScore", g.Output);
		Assert.Equal("0", g.Shown("GOScore", "text")[0]);
	}

	[Fact]
	public void PipeHitEndsTheRoundOnlyAfterFourSeconds()
	{
		var g = new GameRun();
		g.Launch(FirstShot + Score + "contact Dog pipeWall; wait 3.5; show storebutton; wait 2; show storebutton");
		// After the pipe hit, the store button is still hidden at 3.5 s and visible at 5.5 s,
		// which brackets the four-second delay.
		Assert.Equal(new[] { "False", "True" }, g.Shown("storebutton", "renderer"));
		Assert.Equal("1", g.Pref("highScore"));
	}

	[Fact]
	public void HighScoreMarkStandsAtTheBestAndBeatingItPopsTheLabel()
	{
		var g = new GameRun();
		// The first launch saves a best of 3, which the second launch then has to beat.
		g.Launch(FirstShot + Score + Score + Score + "contact Dog Floor; wait 3");
		Assert.Equal("3", g.Pref("highScore"));
		// highScoreMark is shown after two points, before the tie at three. The fourth point then
		// beats the best and brings up the popup.
		g.Launch(FirstShot + Score + Score + "show highScoreMark; " + Score + "hold 0.5; contact Dog scoreTrigger; wait 1; show highScorePopup; show trophy; wait 3; contact Dog Floor; wait 3; show newhighscore");
		Assert.Equal("True", g.Shown("highScoreMark", "active")[0]);
		Assert.StartsWith("20.", g.Shown("highScoreMark", "pos")[0].Split(',')[1].Trim());
		Assert.Equal("HIGH SCORE", g.Shown("highScorePopup", "text")[0]);
		Assert.Equal("(0.00, 0.00, 0.00)", g.Shown("trophy", "scale")[0]);
		Assert.Equal("True", g.Shown("newhighscore", "active")[0]);
		// The new best of 4 replaces the 3 from the first launch.
		Assert.Equal("4", g.Pref("highScore"));
	}

	[Fact]
	public void CoinInFlightIsCreditedWhenTheDogTouchesIt()
	{
		var g = new GameRun();
		// With seed 3, a coin is in flight after two points. It is shown twice, 0.3 s apart, to
		// catch it turning before the dog touches it.
		g.Launch(FirstShot + Score + Score + "show newcoin; wait 0.3; show newcoin; contact Dog newcoin; wait 1; show GOCoinsText", seed: 3);
		Assert.NotEqual(g.Shown("newcoin", "euler")[0], g.Shown("newcoin", "euler")[1]);
		Assert.Equal("1", g.Shown("GOCoinsText", "text")[0]);
		Assert.Contains("currency_coins\t1", g.Store());
	}

	[Fact]
	public void CoinTouchingAnythingElseVanishes()
	{
		var g = new GameRun();
		g.Launch(FirstShot + Score + Score + "show coinsHolder; contact newcoin pipeWall; wait 1; show coinsHolder", seed: 3);
		// Before the coin touches pipeWall, coinsHolder holds exactly one child.
		Assert.Equal("1", g.Shown("coinsHolder", "children")[0]);
		Assert.Empty(g.Shown("coinsHolder", "children").GetRange(1, g.Shown("coinsHolder", "children").Count - 1));
	}
}
