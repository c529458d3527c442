/*
 * Checks the game-over offers: the free gift and its growing wait, the rewarded video, and the
 * race that spends a hundred coins to win a dog. Coins reads the balance from the store dump.
 * GiftIsDue rewrites the saved preferences so the next launch treats the gift wait as over.
 * NextGameOver is appended after a gift to play one more round and reach the next game-over
 * screen.
 */
using System.IO;
using System.Linq;
using Xunit;

public class OfferTests
{
	/// <summary>
	/// Taps buyButton, starts a round with playbutton and ends it with a floor contact.
	/// </summary>
	const string NextGameOver = "tap buyButton; wait 2; tap playbutton; wait 5; contact Dog Floor; wait 3; ";

	/// <summary>
	/// Parses the tab-separated value from the first store line that starts with currency_coins.
	/// First throws when no such line exists, so call this only after coins have been credited.
	/// </summary>
	static int Coins(GameRun g) { return int.Parse(g.Store().Split('\n').First(l => l.StartsWith("currency_coins")).Split('\t')[1]); }

	/// <summary>Moves the saved gift time into the past, as if the wait had passed.</summary>
	static void GiftIsDue(GameRun g)
	{
		var f = Path.Combine(g.Data, "PlayerPrefs.txt");
		// Only the line that starts with s, tab, timeStamp, tab gets the past date. Every other
		// line is written back unchanged.
		File.WriteAllLines(f, File.ReadAllLines(f).Select(l => l.StartsWith("s\ttimeStamp\t") ? "s\ttimeStamp\t01/01/2000 00:00:00" : l));
	}

	[Fact]
	public void FreeGiftOpensThePresentCreditsCoinsAndSchedulesTheNextOne()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + "show freegift_notification; tap giftnotificationbutton; wait 2; show prezzie; tap buyButton; wait 2; show present_top; wait 1.5; show present_top; show giftCoinText; wait 4.5; show GOCoinsText; tap buyButton; wait 2; show storebutton");
		Assert.StartsWith("(100.00,", g.Shown("freegift_notification", "pos")[0]);
		Assert.Equal("True", g.Shown("prezzie", "active")[0]);
		Assert.NotEqual(g.Shown("present_top", "pos")[0], g.Shown("present_top", "pos")[1]);
		int gift = int.Parse(g.Shown("giftCoinText", "text")[0]);
		// The gift must be between 40 and 399 coins. A fresh run has no coins, so the balance
		// equals the gift.
		Assert.InRange(gift, 40, 399);
		Assert.Equal(gift, Coins(g));
		Assert.Equal(gift.ToString(), g.Shown("GOCoinsText", "text")[0]);
		// The first wait is three minutes, and timeMultiplier is stored as 3 to match it.
		Assert.Contains("Notification scheduled in 00:03:00: Dive Club - Your free gift is ready!", g.Output);
		Assert.Equal("3", g.Pref("timeMultiplier"));
		Assert.NotNull(g.Pref("timeStamp"));
		Assert.Equal("True", g.Shown("storebutton", "renderer")[0]);
		var left = new GameRun();
		// This run taps buyButton again after only one second. It must credit no coins, schedule
		// no notification and store no timeStamp.
		left.Launch(GameRun.FirstGameOver + "tap giftnotificationbutton; wait 2; tap buyButton; wait 1; tap buyButton; wait 3");
		Assert.DoesNotContain("Notification scheduled", left.Output);
		Assert.DoesNotContain("currency_coins", left.Store());
		Assert.Null(left.Pref("timeStamp"));
	}

	[Fact]
	public void GiftWaitsStepUpToSixHoursAndTheOfferReturnsOnlyWhenDue()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + GameRun.Gift + NextGameOver + "show freegift_notification");
		// Right after a gift, the next game over must not bring the offer back to x 100.
		Assert.DoesNotMatch(@"^\(100\.00,", g.Shown("freegift_notification", "pos")[0]);
		// The multiplier equals the wait in minutes: 6 gives 00:06:00, 30 gives 00:30:00 and 360
		// gives 06:00:00. The repeated last pair checks that the wait stays at six hours once it
		// reaches that cap.
		foreach (var (wait, multiplier) in new[] { ("00:06:00", "6"), ("00:30:00", "30"), ("01:00:00", "60"), ("03:00:00", "180"), ("06:00:00", "360"), ("06:00:00", "360") })
		{
			GiftIsDue(g);
			g.Launch(GameRun.FirstGameOver + "show freegift_notification; " + GameRun.Gift);
			Assert.StartsWith("(100.00,", g.Shown("freegift_notification", "pos")[0]);
			Assert.Contains("Notification scheduled in " + wait + ":", g.Output);
			Assert.Equal(multiplier, g.Pref("timeMultiplier"));
		}
	}

	[Fact]
	public void RewardedVideoGivesTwentyCoinsWithTwentyParticles()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + "show watchvideo_notification; tap videonotificationbutton; wait 0.5; show coinParticles; wait 5; show GOCoinsText");
		Assert.StartsWith("(100.00,", g.Shown("watchvideo_notification", "pos")[0]);
		Assert.Contains("Heyzap: test ad played", g.Output);
		Assert.Equal("20", g.Shown("coinParticles", "particles")[0]);
		Assert.Equal(20, Coins(g));
		Assert.Equal("20", g.Shown("GOCoinsText", "text")[0]);
	}

	[Fact]
	public void RaceTakesAHundredCoinsAndUnlocksTheWinner()
	{
		var g = new GameRun();
		g.Launch(GameRun.RaceScreen + "show getdogs_notification; show Track; tap buyButton; wait 1; show Track; contact racer(Clone) Track; wait 0.5; contact racer(Clone) FinishLine; wait 2; show Item_2; show charMenuCube; show charSelectMenu; contact Item_2 charMenuCube; wait 1; show chName; show buyButtonPlayIcon; wait 15; show racer(Clone)", seed: 3);
		Assert.StartsWith("(100.00,", g.Shown("getdogs_notification", "pos")[0]);
		Assert.Equal("True", g.Shown("Track", "active")[0]);
		Assert.Equal(8, g.Output.Split('\n').Count(l => l == "bouncenum is 1"));
		Assert.Contains("bouncenum is 2", g.Output);
		// The race costs 100 of the 229 coins the seeded gift gave, leaving 129.
		Assert.Equal(229 - 100, Coins(g));
		Assert.Contains("char_2\t1", g.Store());
		Assert.Equal(g.Shown("charMenuCube", "pos")[0].Split(',')[0], g.Shown("Item_2", "pos")[0].Split(',')[0]);
		Assert.Equal("HOTDOG", g.Shown("chName", "text")[0]);
		Assert.Equal("True", g.Shown("buyButtonPlayIcon", "active")[0]);
		Assert.Equal("True", g.Shown("charSelectMenu", "active")[0]);
		// Fifteen seconds after the finish, the racer clone no longer exists.
		Assert.Contains("show racer(Clone): no such object", g.Output);
	}

	[Fact]
	public void RaceOfferNeedsAHundredCoinsAndTheBuyButtonThenDoesNothing()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + "show getdogs_notification; send buyButton loadRacingScene; wait 2; tap buyButton; wait 1; show racer(Clone)");
		// With fewer than a hundred coins, the race offer stays at x 140 instead of 100. Loading
		// the race scene anyway spawns no racer and spends nothing.
		Assert.StartsWith("(140.00,", g.Shown("getdogs_notification", "pos")[0]);
		Assert.Contains("show racer(Clone): no such object", g.Output);
		Assert.DoesNotContain("currency_coins\t-", g.Store());
		Assert.DoesNotContain("bouncenum", g.Output);
	}
}
