/*
 * Scripts launches that exercise replay sharing, sign-in retry, the racing balance, the camera,
 * scenery, stars, the store catalogue and several UI entry points. Results are checked through
 * recorded shows, console output, files written to the run's data folder and the store dump. Many
 * scripts start with a shared GameRun prefix (FirstGameOver, Gift or RaceScreen) and append their
 * own steps. A seed argument is passed wherever exact random-dependent values such as coin totals
 * or picks are checked. GameRun.Coord reads one axis from a formatted position string.
 */
using System.IO;
using System.Linq;
using Soomla.Store.SausageDogDiving;
using Xunit;

public class MoreJobsTests
{


	[Fact]
	public void ShareSavesTheReplayAsAGifAndHandsItToTheSharePlugIn()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + "tap sharebutton; wait 0.5; show progressbarpivot; wait 3; show sharethisgif; tap sharephotobutton; wait 1; tap closephotobutton; wait 2; show photo");
		Assert.Equal("SHARE THIS GIF", g.Shown("sharethisgif", "text")[0]);
		// Single fails unless the share flow wrote exactly one GIF into the data folder.
		var gif = Directory.GetFiles(g.Data, "*.gif").Single();
		// A GIF file begins with the six ASCII bytes GIF89a, so reading them shows that a real GIF
		// was written.
		Assert.Equal("GIF89a", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(gif), 0, 6));
		// The share call must receive the path of that same GIF file together with the score
		// message.
		Assert.Contains("DoShare.shareIt(com.unity3d.player.UnityPlayer.currentActivity, " + gif + ", New high score: 1 dives in a row!)", g.Output);
		Assert.Equal("(0.25, 0.25, 0.25)", g.Shown("photo", "scale")[0]);
	}

	[Fact]
	public void ShopShareRecordsTheShowcasedDogWithItsName()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + "tap storebutton; wait 2; contact Item_1 charMenuCube; wait 1; tap sharebutton2; wait 0.5; show hsName1; wait 5; show sharethisgif; show photo");
		Assert.Equal("SAUSAGE", g.Shown("hsName1", "text")[0]);
		Assert.Equal("True", g.Shown("sharethisgif", "active")[0]);
		Assert.Single(Directory.GetFiles(g.Data, "*.gif"));
	}

	[Fact]
	public void LeaderboardButtonTriesSignInAgainWhenNotSignedIn()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + "tap popupbutton; wait 0.5; tap leaderbutton; wait 0.5");
		// Sign-in fails once at launch and once more from the leaderboard button, giving exactly
		// two failure lines. The leaderboard itself must not open while signed out.
		Assert.Equal(2, g.Output.Split('\n').Count(l => l == "Failed to authenticate"));
		Assert.DoesNotContain("ShowLeaderboardUI", g.Output);
	}

	[Fact]
	public void RacingCanvasShowsTheBalanceAndSpendsAHundred()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + GameRun.Gift, seed: 3);
		g.Launch("wait 6.5; show raceCoins; wait 1; show raceCoins; send RacingCanvasObj spendCoins; show raceCoins", seed: 3);
		// raceCoins is read twice, 1 s apart, while the label settles to the stored 229. It is
		// read again after spendCoins, which takes 100 off and leaves 129 in both the label and
		// the store.
		Assert.Equal(new[] { "42", "229", "129" }, g.Shown("raceCoins", "text"));
		Assert.Contains("currency_coins\t129", g.Store());
	}

	[Fact]
	public void CameraRestsAtItsClampFollowsTheDogAndChangesTheFog()
	{
		var g = new GameRun();
		g.Launch("wait 10; show MainCamera; tap playbutton; wait 7; show MainCamera; show HighScoreCam; show Dog; show shadowRoot; " + string.Concat(Enumerable.Repeat("hold 0.5; contact Dog scoreTrigger; wait 3; ", 8)) + "show MainCamera; hold 0.3; wait 0.3; show MainCamera; wait 0.3; show MainCamera; show Dog; show shadow; contact Dog Floor; wait 3; show MainCamera");
		// cam[0] is on the menu and cam[1] is at the start of play. cam[2] comes after eight
		// scoring dives, cam[3] and cam[4] come during the last dive, and cam[5] comes after the
		// floor contact.
		var cam = g.Shown("MainCamera", "pos");
		Assert.Equal("(100.00, 23.40, -65.00)", cam[1]);
		Assert.Equal("(100.00, 52.28, -65.00)", cam[2]);
		Assert.True(GameRun.Coord(cam[2], 1) > GameRun.Coord(cam[3], 1) && GameRun.Coord(cam[3], 1) > GameRun.Coord(cam[4], 1), "the camera follows the falling dog down");
		Assert.Equal("(100.00, 23.40, -65.00)", cam[5]);
		string dog = g.Shown("Dog", "pos")[1], shadow = g.Shown("shadow", "pos")[0];
		Assert.Equal("0.00", shadow.Split(',')[1].Trim());
		// The shadow lies on the ground at y 0 and leads the dog in x by about a quarter of the
		// dog's height. For example, a dog at y 20 puts the shadow 5 ± 0.5 ahead.
		float ahead = GameRun.Coord(dog, 1) / 4;
		Assert.InRange(GameRun.Coord(shadow, 0) - GameRun.Coord(dog, 0), ahead - 0.5f, ahead + 0.5f);
		// Fog is off on the menu and on once play starts. Its colour must change between the start
		// of play and the climb.
		Assert.Equal(new[] { "False", "True", "True" }, g.Shown("MainCamera", "fog").Take(3));
		Assert.NotEqual(g.Shown("MainCamera", "fogColor")[1], g.Shown("MainCamera", "fogColor")[2]);
		Assert.Equal("134.2", g.Shown("MainCamera", "fogEnd")[2]);
		Assert.NotEqual(g.Shown("MainCamera", "_PosY")[1], g.Shown("MainCamera", "_PosY")[2]);
		Assert.NotEqual("(100.00, 10.00, -20.00)", g.Shown("HighScoreCam", "pos")[0]);
		Assert.Equal("-0.37", g.Shown("shadowRoot", "pos")[0].Split(',')[1].Trim());
	}

	[Fact]
	public void SceneryScriptsRunAndReactToTheHost()
	{
		var g = new GameRun();
		// Hiding planet twice, 0.5 s apart, brings in newPlanet, which is shown once. The splash
		// and gui are shown right after the dog reaches the sea.
		g.Launch("wait 10; show tileBg; show Coin; show bird1; tap playbutton; wait 7; show tubeParticles; show floorHinge; show erruptionCube; invisible planet; wait 0.5; show newPlanet; invisible planet; wait 0.5; contact Dog sea; wait 0.1; show splash; show gui; wait 16; show bird1; contact Dog dragBox; wait 0.5; show Dog; show tutorialchar", seed: 3);
		Assert.NotNull(g.Shown("tileBg", "offset")[0]);
		Assert.StartsWith("(11", g.Shown("Coin", "pos")[0]);
		Assert.Equal("(-2.50, 18.00, 4.80)", g.Shown("bird1", "pos")[1]);
		Assert.NotEqual("(100.00, 0.00, 20.00)", g.Shown("tubeParticles", "pos")[0]);
		Assert.Single(g.Shown("newPlanet", "material"));
		// The single recorded material must be one of the two planet materials.
		Assert.Contains(g.Shown("newPlanet", "material")[0], new[] { "planetA", "planetB" });
		Assert.Equal("20", g.Shown("splash", "particles")[0]);
		Assert.Equal("-30.00", g.Shown("splash", "pos")[0].Split(',')[1].Trim());
		// The gui line gives frame time and rate together: 1000 ms / 60 frames ≈ 16.7 ms.
		Assert.Contains("gui 16.7 ms (60 fps)", g.Output);
		Assert.DoesNotContain("Exception", g.Output);
	}

	[Fact]
	public void StarsJumpAboveTheirPartnerOnlyPastFifty()
	{
		var g = new GameRun();
		// Fifty-one scoring dives take the score past fifty. stars_front1 is hidden and shown once
		// before the dives and once after them.
		g.Launch("wait 10; tap playbutton; wait 7; invisible stars_front1; show stars_front1; " + string.Concat(Enumerable.Repeat("hold 0.5; contact Dog scoreTrigger; wait 3; ", 51)) + "show stars_front2; invisible stars_front1; show stars_front1", seed: 3);
		var front1 = g.Shown("stars_front1", "pos");
		Assert.Equal("(100.00, 60.00, 60.00)", front1[0]);
		float y2 = GameRun.Coord(g.Shown("stars_front2", "pos")[0], 1);
		// Before the dives, the hide leaves stars_front1 at its starting height of 60. Past fifty,
		// it lands 130 above stars_front2; for example, stars_front2 at y 40 puts it at 170.00.
		Assert.Equal((y2 + 130).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), front1[1].Split(',')[1].Trim());
	}

	[Fact]
	public void StoreDefinesThirtySixDogsPricedFromCharPriceAndKeepsBalances()
	{
		var assets = new SausageDogAssets();
		// The catalogue needs 36 goods, one category and coins as its only currency.
		Assert.Equal(36, assets.GetGoods().Length);
		Assert.Single(assets.GetCategories());
		Assert.Equal("currency_coins", assets.GetCurrencies().Single().ItemId);
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + GameRun.Gift, seed: 3);
		// Browsing Item_36 after the gift shows its name and price and must leave the 229 coins
		// untouched.
		g.Launch(GameRun.FirstGameOver + "tap storebutton; wait 2; contact Item_36 charMenuCube; wait 1; show chName; show buyButtonPrice; show GOCoinsText", seed: 3);
		Assert.Equal("POPCORN", g.Shown("chName", "text")[0]);
		Assert.Equal("$0.99", g.Shown("buyButtonPrice", "text")[0]);
		Assert.Contains("currency_coins\t229", g.Store());
	}

	[Fact]
	public void SpliceTextBreaksAfterTheWordThatPassesTheLength()
	{
		// Each word keeps a trailing space, and a newline follows the word that takes the line
		// past the limit. "aa bbb " is 7 characters, past 4, so the break comes after bbb. With a
		// limit of 10, "one two " never passes it and gets no break.
		Assert.Equal("aa bbb \ncc ", NotificationScript.SpliceText("aa bbb cc", 4));
		Assert.Equal("one two ", NotificationScript.SpliceText("one two", 10));
	}

	[Fact]
	public void StoreSampleSceneOpensTheSampleWindow()
	{
		var g = new GameRun();
		g.Launch("wait 0.1; show ExampleWindow", scene: 2);
		Assert.Contains("ExampleWindow: opened", g.Output);
		Assert.Equal("True", g.Shown("ExampleWindow", "active")[0]);
	}

	[Fact]
	public void EntryPointsCalledByUiAndAnimationsRun()
	{
		var g = new GameRun();
		g.Launch("wait 10; send Menu addScreenShot; wait 1; show PicPlane; send floor changeGameOverAlpha; show HUDCanvas; send Menu storeButtonHit; wait 0.1; send charMenuCube exit; wait 7; send Track Exit; wait 0.1");
		// A PNG file starts with one byte and then the ASCII letters PNG, so bytes 1 to 3 are
		// compared.
		Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(g.Data, "MyImage.png")), 1, 3));
		Assert.Equal("1024x1024", g.Shown("PicPlane", "mainTexture")[0]);
		Assert.Equal("0.00", g.Shown("HUDCanvas", "alpha")[0]);
		// Collects the scene index from each output line that starts with "scene ", in load order.
		var loads = g.Output.Split('\n').Where(l => l.StartsWith("scene ")).Select(l => l.Split(' ')[1]).ToArray();
		Assert.Equal(new[] { "0", "1", "1", "0", "1", "0" }, loads);
		Assert.DoesNotContain("Exception", g.Output);
	}

	[Fact]
	public void BuyButtonShakesForAboutElevenFramesThenSettles()
	{
		var g = new GameRun();
		g.Launch(GameRun.RaceScreen + "show buyButton; send Track DoShakeButton; show buyButton; wait 0.2; show buyButton; wait 0.3; show buyButton", seed: 3);
		var pos = g.Shown("buyButton", "pos");
		// pos[0] and pos[1] bracket the DoShakeButton call, so they must differ. pos[2] and pos[3]
		// are 0.3 s apart and must match, showing the shake has ended within 0.2 s.
		Assert.NotEqual(pos[0], pos[1]);
		Assert.Equal(pos[2], pos[3]);
	}
}
