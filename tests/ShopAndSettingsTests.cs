/*
 * Exercises the dog shop, owning and equipping dogs, the settings panel, the language menu, the
 * pop-up button stack and the settings canvas. Results come from recorded shows, saved preferences
 * and the store dump. In the dump, an owned dog is a char_N line with count 1, and the equipped
 * dog carries an extra equipped field. A language choice is saved under Language, and later
 * launches read it back.
 */
using System.IO;
using Xunit;

public class ShopAndSettingsTests
{


	[Fact]
	public void ShopShowsTheSlotsNamePriceOrPlayIconAndThePurchaseStaysUnpaid()
	{
		var g = new GameRun();
		// Object 2 is shown twice, 0.3 s apart, to see it turning. Tapping buyButton on a priced
		// dog goes to billing, which reports the purchase unpaid.
		g.Launch(GameRun.FirstGameOver + "tap storebutton; wait 2; show charSelectMenu; contact Item_2 charMenuCube; wait 1; show 2; wait 0.3; show 2; show chName; show buyButtonPrice; show buyButtonPlayIcon; tap buyButton; wait 1; contact Item_1 charMenuCube; wait 1; show chName; show buyButtonPlayIcon; tap backButton; wait 2; show charSelectMenu; show storebutton");
		Assert.Equal("True", g.Shown("charSelectMenu", "active")[0]);
		Assert.Equal(new[] { "HOTDOG", "SAUSAGE" }, g.Shown("chName", "text"));
		Assert.NotEqual(g.Shown("2", "euler")[0], g.Shown("2", "euler")[1]);
		Assert.Equal("$0.99", g.Shown("buyButtonPrice", "text")[0]);
		Assert.Equal(new[] { "False", "True" }, g.Shown("buyButtonPlayIcon", "active"));
		Assert.Contains("Billing: purchase of iap_ch_2 not paid", g.Output);
		// An unpaid purchase must not add the dog to the store.
		Assert.DoesNotContain("char_2", g.Store());
		Assert.Equal("False", g.Shown("charSelectMenu", "active")[1]);
		Assert.Equal("True", g.Shown("storebutton", "renderer")[0]);
	}

	[Fact]
	public void EquippingAnOwnedDogUnequipsTheOthersAndTheNextRoundFliesIt()
	{
		var g = new GameRun();
		// Winning the seeded race unlocks Item_2. Tapping buyButton on an owned dog then equips it
		// and closes the shop.
		g.Launch(GameRun.RaceScreen + "tap buyButton; wait 1; contact racer(Clone) FinishLine; wait 2; contact Item_2 charMenuCube; wait 1; show buyButtonPlayIcon; tap buyButton; wait 2; show charSelectMenu", seed: 3);
		Assert.Equal("True", g.Shown("buyButtonPlayIcon", "active")[0]);
		Assert.Equal("False", g.Shown("charSelectMenu", "active")[0]);
		// The trailing newline proves char_1 is still owned but no longer equipped.
		Assert.Contains("char_1\t1\n", g.Store());
		Assert.Contains("char_2\t1\tequipped", g.Store());
		// The next round must spawn the equipped dog 2 and not dog 1. The later shop visit equips
		// Item_1 again.
		g.Launch("wait 10; tap playbutton; wait 7; show 2(Clone); show 1(Clone); contact Dog Floor; wait 3; send charMenuCube exit; wait 12; tap playbutton; wait 7; contact Dog Floor; wait 3; tap storebutton; wait 2; contact Item_1 charMenuCube; wait 1; tap buyButton; wait 2");
		Assert.Equal("True", g.Shown("2(Clone)", "active")[0]);
		Assert.Contains("show 1(Clone): no such object", g.Output);
		Assert.Contains("char_1\t1\tequipped", g.Store());
		Assert.DoesNotContain("Exception", g.Output);
	}

	[Fact]
	public void SettingsToggleSoundAndReplayRestoreAndGoBackThroughTheLanguageMenu()
	{
		var g = new GameRun();
		// Each toggle changes its label and its saved preference. The pop-up button backs out one
		// level at a time: from the language menu to settings, then from settings to the menu.
		g.Launch(GameRun.FirstGameOver + "tap popupbutton; wait 1; tap settingsbutton; wait 1.5; show settingsMenu; tap settings_sound; wait 1; show sound_settings; tap settings_replay; wait 1; show replay_settings; tap settings_restorepbtn; wait 0.5; show restorep_settings; wait 3; show restorep_settings; tap settings_languagebtn; wait 1.5; show languageMenu; tap popupbutton; wait 1; show languageMenu; show settingsMenu; tap popupbutton; wait 1; show settingsMenu; show Menu");
		Assert.StartsWith("(100.00,", g.Shown("settingsMenu", "pos")[0]);
		Assert.Equal("SOUND: OFF", g.Shown("sound_settings", "text")[0]);
		// Sound off is saved as volume 0, and replay on as isEveryPlayEnabled 1.
		Assert.Equal("0", g.Pref("volume"));
		Assert.Equal("REPLAY: ON", g.Shown("replay_settings", "text")[0]);
		Assert.Equal("1", g.Pref("isEveryPlayEnabled"));
		Assert.Equal("RESTORED", g.Shown("restorep_settings", "text")[0]);
		// Three seconds after RESTORED appears, the restore panel has moved away from x 100.
		Assert.DoesNotMatch(@"^\(100\.00,", g.Shown("restorep_settings", "pos")[1]);
		Assert.StartsWith("(100.00,", g.Shown("languageMenu", "pos")[0]);
		Assert.StartsWith("(70.00,", g.Shown("languageMenu", "pos")[1]);
		Assert.StartsWith("(100.00,", g.Shown("settingsMenu", "pos")[1]);
		// The language menu moves from x 100 to x 70, and settings from x 100 to x 150, when each
		// is closed.
		Assert.StartsWith("(150.00,", g.Shown("settingsMenu", "pos")[2]);
		Assert.StartsWith("(100.00,", g.Shown("Menu", "pos")[0]);
	}

	[Fact]
	public void LanguageButtonRelabelsEveryPanelAndTheNextLaunchKeepsIt()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + "show lang_settings; tap popupbutton; wait 1; tap settingsbutton; wait 1.5; tap settings_languagebtn; wait 1.5; tap fr; wait 1.5; show lang_settings; show sound_settings; show freegift_notification; show restorePurLabel");
		Assert.Equal(new[] { "LANGUAGE", "LANGUE" }, g.Shown("lang_settings", "text"));
		Assert.Equal("SON : ACTIVÉ", g.Shown("sound_settings", "text")[0]);
		Assert.Equal("CADEAU GRATUIT", g.Shown("freegift_notification", "text")[0]);
		Assert.Equal("Restaurer les achats", g.Shown("restorePurLabel", "text")[0]);
		Assert.Equal("fr", g.Pref("Language"));
		g.Launch("wait 7; show lang_settings");
		Assert.Equal("LANGUE", g.Shown("lang_settings", "text")[0]);
	}

	[Fact]
	public void FirstLaunchTakesTheMachinesLanguageAndEnglishWhenNotShipped()
	{
		var fr = new GameRun();
		// The culture argument sets the machine language for the first launch.
		fr.Launch("wait 7; show lang_settings", culture: "fr_FR.UTF-8");
		Assert.Equal("LANGUE", fr.Shown("lang_settings", "text")[0]);
		var de = new GameRun();
		// German is not shipped, so the game stays in English. Tapping fr fails here because the
		// language menu is not open, and no Language preference is saved.
		de.Launch("wait 10; tap fr; show lang_settings; tap playbutton; wait 7; show holdLabel", culture: "de_DE.UTF-8");
		Assert.Contains("tap fr: not on screen", de.Output);
		Assert.Equal("LANGUAGE", de.Shown("lang_settings", "text")[0]);
		Assert.Equal("HOLD TO DIVE", de.Shown("holdLabel", "text")[0]);
		Assert.Null(de.Pref("Language"));
	}

	[Fact]
	public void PopupMenuStacksItsButtonsAndHidesThemAgain()
	{
		var g = new GameRun();
		g.Launch(GameRun.FirstGameOver + "show leaderbutton; tap popupbutton; wait 0.5; show leaderbutton; show settingsbutton; tap popupbutton; wait 0.1; show leaderbutton; wait 0.3; show leaderbutton");
		var leader = g.Shown("leaderbutton", "pos");
		var settings = g.Shown("settingsbutton", "pos");
		Assert.Equal(new[] { "False", "True", "True", "False" }, g.Shown("leaderbutton", "renderer"));
		float y(string p) => float.Parse(p.Trim('(', ')').Split(',')[1], System.Globalization.CultureInfo.InvariantCulture);
		// The settings button sits 1.55 above the open leader button. For example, a leader button
		// at y 2.00 puts settings at 3.55.
		Assert.Equal(1.55f, y(settings[0]) - y(leader[1]), 2);
		// After closing, the leader button is back at its starting position.
		Assert.Equal(leader[0], leader[3]);
	}

	[Fact]
	public void SettingsCanvasMutesAndFollowsLanguageChanges()
	{
		var g = new GameRun();
		g.Launch("wait 7; send SettingsCanvas selectLanguage fr; show muteAudioLabel; send SettingsCanvas muteAudio; show muteAudioLabel; show muteAudioButton; send SettingsCanvas muteAudio; show muteAudioLabel; show muteAudioButton");
		// Each muteAudio call flips the label and the button texture. Two calls end unmuted, so
		// isAudioMuted is saved as 0.
		Assert.Equal(new[] { "Son : activé", "Son : coupé", "Son : activé" }, g.Shown("muteAudioLabel", "text"));
		Assert.Equal(new[] { "mute_button_on", "mute_button_off" }, g.Shown("muteAudioButton", "texture"));
		Assert.Equal("0", g.Pref("isAudioMuted"));
	}
}
