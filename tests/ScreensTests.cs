/*
 * Checks screen changes, popups and promo timing by pressing methods on WindowManager,
 * PopupManager and the popups through the Game harness. It reads back the logged output, the UI
 * dumps and PlayerPrefs. Promo tests seed settings with PromoSettings, SetPrefs, Env or a served
 * XML before a Run. Some tests reuse one Game across runs, so prefs written during one start
 * govern the next.
 */
using Xunit;

// Screens, popups and promos: WindowManager, PopupManager, PopupScreen.
public class ScreensTests
{
	/// <summary>
	/// Whole seconds since a fixed epoch; this is the scale the test writes into SecondsLastPromo
	/// to fake when the last promo was shown.
	/// </summary>
	static int SecondsNow() { return (int)(DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds; }

	[Fact]
	public void BackToTheIndexSavesShowsTheInterstitialAndTheIndex()
	{
		var game = new Game();
		game.Run(Game.OnPage("tap 100 386", "press WindowManager CanvasToIndex", "ui", "frames 3", "ui"));
		Assert.Single(Directory.GetFiles(game.Data, "*_total.png"));
		// The place of the first ui command in the log splits it in two: the interstitial must be
		// shown before that point and closed after it.
		int ui = game.Output.IndexOf("> ui");
		Assert.InRange(game.Output.IndexOf("[AdMob] interstitial shown"), 0, ui);
		Assert.True(game.Output.IndexOf("[AdMob] interstitial closed") > ui);
		// Just after CanvasToIndex the canvas is still up; three frames later only the index
		// screen remains.
		Assert.Contains("Canvas/GUIContainer/CanvasScreen", game.UI(0));
		Assert.Contains("Canvas/GUIContainer/IndexScreen", game.UI(1));
		Assert.DoesNotContain("CanvasScreen", game.UI(1));

		var noAds = new Game();
		// With noads set to yes, the same path logs no ad traffic but still saves one drawing.
		noAds.SetPrefs(("noads", "yes"));
		noAds.Run(Game.OnPage("tap 100 386", "press WindowManager CanvasToIndex", "ui"));
		Assert.DoesNotContain("[AdMob]", noAds.Output);
		Assert.Contains("Canvas/GUIContainer/IndexScreen", noAds.UI());
		Assert.Single(Directory.GetFiles(noAds.Data, "*_total.png"));
	}

	[Fact]
	public void ThePromoOfEachMomentShows()
	{
		var game = new Game();
		// Serve supplies a settings XML naming SpecificApp as the promo for as long as the using
		// block lasts.
		using (game.Serve(Game.Xml(Game.Promo("SpecificApp"))))
			game.Run(Game.OnPage("ui", "press PopupManager CloseAllPopups", "press WindowManager CanvasToIndex", "frames 3", "press PopupManager CloseAllPopups",
			"press PopupManager InterstitialOpened", "focus false", "focus true", "ui", "key escape", "ui", "key escape", "ui", "key escape", "quit"));
		Assert.Contains("SpecificAppPopup/Text \"Our free horses coloring game.\"", game.UI(0));
		// The promo is logged at start, after an interstitial closes, on the way back to the
		// index, on regaining focus after an opened ad, and on app close.
		foreach (string moment in new[] { "Start", "InterstitialClose", "BackToIndex", "BackFromOpenedAd", "AppClose" })
			Assert.Contains("[GoogleAnalytics] event PromoPopup: Show SpecificApp at " + moment, game.Output);
		Assert.Contains("SpecificAppPopup", game.UI(1));
		// The escape before the third dump closes the popup; the next escape shows the popup again
		// at AppClose instead of quitting, so no quit is logged.
		Assert.DoesNotContain("SpecificAppPopup", game.UI(2));
		Assert.Contains("SpecificAppPopup", game.UI(3));
		Assert.DoesNotContain("[Application] quit", game.Output);
		game.Run("press SpecificAppPopup ForceShow", "press PopupManager OpenSpecificApp", "ui");
		Assert.Contains("[Application] open URL market://details?id=com.coloring.horse", game.Output);
		Assert.DoesNotContain("SpecificAppPopup", game.UI());

		var quiet = new Game();
		// With no promo served, escape leads from the gallery to the index and from a drawn blank
		// page to the index, saving into clear. At the index it quits.
		quiet.Run("frames 3", "press WindowManager ShowGallery", "key escape", "ui", "press WindowManager OpenClearPage", "drag 60 250 300 250", "key escape", "frames 2", "ui", "key escape", "frames 5");
		Assert.Contains("IndexScreen", quiet.UI(0));
		Assert.Contains("IndexScreen", quiet.UI(1));
		Assert.Single(Directory.GetFiles(Path.Combine(quiet.Data, "clear"), "*_total.png"));
		Assert.Contains("[Application] quit", quiet.Output);
	}

	[Fact]
	public void SetNoMoreLastsAcrossStartsUntilSetAgainAndForceShowShowsAnyway()
	{
		var game = new Game();
		game.PromoSettings("Review");
		// SetNoMore keeps the promo from coming back later in the same run, so only the showing at
		// start is logged.
		game.Run("frames 3", "press ReviewPopup SetNoMore", "press PopupManager CloseAllPopups", "press PopupManager InterstitialOpened", "focus true", "ui");
		Assert.Contains("Show Review at Start", game.Output);
		Assert.DoesNotContain("at BackFromOpenedAd", game.Output);
		// On the next start the popup stays away until ForceShow shows it anyway; SetAgain then
		// lets the following start show it again.
		game.Run("frames 3", "ui", "press ReviewPopup ForceShow", "ui", "press ReviewPopup SetAgain");
		Assert.DoesNotContain("ReviewPopup", game.UI(0));
		Assert.Contains("ReviewPopup/AskRateText \"Do you like this app?\"", game.UI(1));
		game.Run("frames 3");
		Assert.Contains("Show Review at Start", game.Output);
	}

	[Fact]
	public void PromosKeepToTheirTimingAndConditions()
	{
		var early = new Game();
		// A 1000-second minimum before the first promo holds it back on a fresh start.
		early.PromoSettings("Review", ("min_seconds_before_first_promoscreen", 1000));
		early.Run("frames 3");
		Assert.DoesNotContain("PromoPopup", early.Output);

		var recent = new Game();
		// A last promo 10 s ago with a 1000 s gap required blocks the promo; moving it to 2000 s
		// ago lets the next start show it.
		recent.PromoSettings("Review", ("min_seconds_between_promoscreens", 1000), ("SecondsLastPromo", SecondsNow() - 10));
		recent.Run("frames 3");
		Assert.DoesNotContain("PromoPopup", recent.Output);
		recent.SetPrefs(("SecondsLastPromo", SecondsNow() - 2000));
		recent.Run("frames 3");
		Assert.Contains("Show Review at Start", recent.Output);

		var small = new Game();
		small.PromoSettings("Review");
		small.Env["UNITY_MEMORY"] = "800";
		small.Run("frames 3");
		Assert.DoesNotContain("PromoPopup", small.Output);

		var starts = new Game();
		starts.PromoSettings("Review", ("start_delay", 2), ("start_freq", 2));
		// Four starts on one Game with start_delay 2 and start_freq 2 must show the promo on the
		// second and fourth start only.
		var shown = Enumerable.Range(0, 4).Select(i => starts.Run("frames 3").Contains("Show Review at Start")).ToArray();
		Assert.Equal(new[] { false, true, false, true }, shown);
	}

	[Fact]
	public void NoAdsAndFacebookPromosOnlyShowWhenTheyApply()
	{
		var paid = new Game();
		paid.PromoSettings("NoAdsPromo", ("noads", "yes"));
		paid.Run("frames 3", "press NoAdsPromoPopup ForceShow", "ui");
		Assert.DoesNotContain("NoAdsPromoPopup", paid.UI());
		var unpaid = new Game();
		unpaid.PromoSettings("NoAdsPromo");
		unpaid.Run("frames 3", "ui");
		Assert.Contains("NoAdsPromoPopup/PricePromoText \"Price: $1.99\"", unpaid.UI());

		var noFacebook = new Game();
		noFacebook.PromoSettings("FacebookShareApp");
		noFacebook.Run("frames 3", "press FacebookShareAppPopup ForceShow", "ui");
		Assert.DoesNotContain("FacebookShareAppPopup", noFacebook.UI());
		Assert.DoesNotContain("PromoButtons/facebook", noFacebook.UI());
		var facebook = new Game();
		facebook.PromoSettings("FacebookShareApp");
		facebook.Env["UNITY_PACKAGES"] = "com.facebook.katana";
		facebook.Run("frames 3", "ui");
		Assert.Contains("FacebookShareAppPopup/AskFacebookText", facebook.UI());
		Assert.Contains("PromoButtons/facebook", facebook.UI());
	}

	[Fact]
	public void ToolButtonsSwitchToolsBarsAndBackgrounds()
	{
		var game = new Game();
		game.Run(Game.OnPage("press ToolStamp set_isOn true", "ui", "press DrawerMain ChangeCurColor Color11", "ui",
			"press ToolEraser set_isOn true", "press DrawerMain ChangeCurColor Color2", "ui",
			"press ToolLine set_isOn true", "press ToolEraser set_isOn true", "press DrawerMain ChangeCurColor Color2", "ui"));
		Assert.Contains("ExtendedBar [Up=True]", game.UI(0));
		Assert.Contains("SelectBar [ColorBarUp=False, StampBarUp=True]", game.UI(0));
		Assert.Contains("SelectBar/StampBar/Content/Stamp0 <tiara_4>", game.UI(0));
		Assert.Contains("ToolStamp [up=True] on", game.UI(0));
		// The first color pick, made with the stamp tool on, gives the line tool its white
		// background and leaves the fill tool with no color.
		Assert.Contains("ToolLine/BackgroundOnWhite", game.UI(1));
		Assert.Contains("ToolFill/Color\n", game.UI(1));
		// Picking a color while the eraser is on switches to the fill tool with that color and
		// turns the eraser off.
		Assert.Contains("ToolFill/Color #FFE61A", game.UI(2));
		Assert.DoesNotContain("ToolLine/Background\n", game.UI(1));
		Assert.Matches(@"ToolFill \[up=True\] on", game.UI(2));
		Assert.Contains("ToolLine/Background\n", game.UI(2));
		Assert.Contains("ToolEraser [up=False] off", game.UI(2));
		// When the line tool was chosen before the eraser, a color pick returns to the line tool
		// and shows the rainbow button.
		Assert.Matches(@"ToolLine \[up=True\] on", game.UI(3));
		Assert.Contains("ExtendedBar/RainbowButton", game.UI(3));
	}
}
