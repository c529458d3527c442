/*
 * Tests the menu intro, the failed sign-in and the rate prompt by scripting launches of a game
 * run. Each Launch script is a semicolon-separated list of steps, and Shown returns the values
 * that object's show steps recorded, in order. Repeated Launch calls on one run keep the saved
 * preferences, so the launch counter keeps growing.
 */
using System.IO;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuIntroRisesTheMenuLowersTheCameraFailsSignInAndGrantsTheFirstDog()
	{
		var g = new GameRun();
		// The first camera and menu shows come at 6.5 s and the second at 10.5 s. Index 0 is
		// therefore before the intro moves and index 1 after them.
		g.Launch("wait 6.5; show MainCamera; show Menu; wait 4; show MainCamera; show Menu; show logo; show playbutton; show storebutton; wait 0.5; show playbutton");
		Assert.Equal(new[] { "(100.00, 69.00, -65.00)", "(100.00, 36.00, -65.00)" }, g.Shown("MainCamera", "pos"));
		Assert.Equal(new[] { "(100.00, 23.00, 0.00)", "(100.00, 28.00, 0.00)" }, g.Shown("Menu", "pos"));
		Assert.Equal("(100.00, 21.80, 0.00)", g.Shown("logo", "pos")[0]);
		Assert.Equal("True", g.Shown("playbutton", "renderer")[0]);
		Assert.Equal("False", g.Shown("storebutton", "renderer")[0]);
		// The play button is shown twice, 0.5 s apart, and its colour must differ between the two.
		Assert.NotEqual(g.Shown("playbutton", "color")[0], g.Shown("playbutton", "color")[1]);
		Assert.Contains("Failed to authenticate", g.Output);
		Assert.Contains("char_1\t1\tequipped", g.Store());
	}

	[Fact]
	public void RatePromptShowsFromTheSeventhLaunchUntilDeclined()
	{
		var g = new GameRun();
		// Six launches leave startUpCount at 6 and no prompt. The seventh launch is the first to
		// show it.
		for (int i = 1; i <= 6; i++) Assert.DoesNotContain("RateDialog", g.Launch("wait 7"));
		Assert.Equal("6", g.Pref("startUpCount"));
		Assert.Contains("RateDialog: Rate the game | Enjoying the dives? Please take a moment to rate us. | [Rate now] [Later] [No, thanks]", g.Launch("wait 7; answer DECLINED"));
		Assert.Equal("0", g.Pref("showRateDialog"));
		Assert.DoesNotContain("RateDialog", g.Launch("wait 7"));
		Assert.Equal("8", g.Pref("startUpCount"));
	}

	[Fact]
	public void RatePromptRemindComesBackAndRatedStopsIt()
	{
		var g = new GameRun();
		for (int i = 1; i <= 6; i++) g.Launch("wait 7");
		g.Launch("wait 7; answer REMIND");
		// Answering REMIND leaves showRateDialog unset, so the next launch asks again.
		Assert.Null(g.Pref("showRateDialog"));
		Assert.Contains("RateDialog", g.Launch("wait 7; answer RATED"));
		Assert.Equal("0", g.Pref("showRateDialog"));
		Assert.DoesNotContain("RateDialog", g.Launch("wait 7"));
	}
}
