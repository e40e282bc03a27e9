/*
 * Checks what a start does: defaults in PlayerPrefs, services started, settings fetched from the
 * web, the language, performance measuring and the wiring of the bars. Device traits such as
 * language, frame rate and memory are set through Env. Files are supplied through Png and Serve
 * before Run, then output, prefs and UI dumps are read back.
 */
using Xunit;

// The start, settings from the web, performance, languages and the bars.
public class StartTests
{
	[Fact]
	public void FirstStartLoadsTheSceneWithDefaultsInPlayerPrefs()
	{
		var game = new Game();
		// Three frames on a fresh Game are enough to log each service start and to write the
		// defaults read below.
		string output = game.Run("frames 3", "ui", "shot start.png");
		Assert.Contains("[GoogleAnalytics] screen _New: Index", output);
		Assert.Contains("[Billing] noads not purchased", output);
		Assert.Contains("[AdMob] banner 1 SMART_BANNER at LowerCenter", output);
		Assert.Contains("[AdMob] interstitial loaded", output);
		Assert.Contains("[Notifications] all cancelled", output);
		var prefs = game.Prefs();
		Assert.Equal("Review", prefs["popup_at_start"]);
		Assert.Equal("admob", prefs["ad_networks"]);
		Assert.Equal("no", prefs["noads"]);
		Assert.Contains("Canvas/GUIContainer/IndexScreen/BlankPageButton", game.UI());
		Assert.Contains("LoadingTextBackground \"Loading..\"", game.UI());
		Assert.DoesNotContain("Exception", output);
		Assert.True(game.Shot("start.png").Is(100, 400, Shot.White));
	}

	[Fact]
	public void TextsAndAppNameFollowTheSystemLanguage()
	{
		var game = new Game();
		game.Env["UNITY_LANGUAGE"] = "Dutch";
		// A 2×2 image under translatesheet_nl replaces the button's image when the language is
		// Dutch; the UI dump shows it by sprite name on the next run.
		game.Png("Translate/translatesheet_nl/BlankPageButton.png", 2, 2, (x, y) => (1, 2, 3, 255));
		game.Run(Game.OnPage("press PopupManager ShowIAPPopup true", "ui"));
		Assert.Contains("[Notifications] #1 in 86400 s: Prinses kleurboek: Zin om je kleurplaat af te maken?", game.Output);
		Assert.Contains("PriceText \"Prijs: $1.99\"", game.UI());
		Assert.Contains("NoAdsText \"Nooit meer advertenties in deze app?\"", game.UI());
		game.Run("frames 1", "ui");
		Assert.Contains("BlankPageButton <BlankPageButton>", game.UI());
		Assert.Contains("LoadingTextBackground \"Laden\"", game.UI());
	}

	[Fact]
	public void PerformanceIsMeasuredOnceAndRemembered()
	{
		var game = new Game();
		// Two hundred frames at the normal rate rate the device as SSAA. A later run at 15 fps
		// keeps SSAA because the stored AA_Mode is not measured again.
		game.Run("frames 200", "ui");
		Assert.Equal("SSAA", game.Prefs()["AA_Mode"]);
		Assert.Contains("IndexScreen/Sun", game.UI());
		game.Env["UNITY_FPS"] = "15";
		game.Run("frames 200");
		Assert.Equal("SSAA", game.Prefs()["AA_Mode"]);

		var slow = new Game();
		slow.Env["UNITY_FPS"] = "15";
		// Measuring at 15 fps on a fresh start gives none, turns animations off and disables the
		// coloring book button.
		slow.Run("frames 200", "ui");
		Assert.Equal("none", slow.Prefs()["AA_Mode"]);
		Assert.Equal("0", slow.Prefs()["animationsEnabled"]);
		Assert.Contains("ColoringbookButton [ disabled]", slow.UI());
	}

	[Fact]
	public void LittleMemoryGivesTheSlowDeviceSettingsAtOnce()
	{
		var game = new Game();
		// UNITY_MEMORY 512 applies the slow settings within two frames and drops the Boy object.
		// It never measures, so AA_Mode is absent.
		game.Env["UNITY_MEMORY"] = "512";
		game.Run("frames 2", "ui");
		Assert.Contains("ColoringbookButton [ disabled]", game.UI());
		Assert.DoesNotContain("IndexScreen/Boy", game.UI());
		Assert.False(game.Prefs().ContainsKey("AA_Mode"));
	}

	[Fact]
	public void SettingsFromTheWebLandInPlayerPrefsAndTheScene()
	{
		var game = new Game();
		// Starts from the default promo settings, drops four keys and adds them back with new
		// values; configUpdate 24 comes back from prefs as the string "24".
		var settings = Game.Promo("none").Where(s => s.key != "buttons_on_index" && s.key != "specific_app_packagename" && s.key != "ad_networks" && s.key != "configUpdate")
			.Concat(new (string, object)[] { ("configUpdate", 24), ("buttons_on_index", "moreapps"), ("specific_app_packagename", "com.coloring.planes"), ("ad_networks", "chartboost,admob") });
		using (game.Serve(Game.Xml(settings.ToArray()))) game.Run("frames 5", "press SpecificAppPopup Show", "ui");
		var prefs = game.Prefs();
		Assert.Equal("none", prefs["popup_at_start"]);
		Assert.Equal("chartboost,admob", prefs["ad_networks"]);
		Assert.Equal("24", prefs["configUpdate"]);
		Assert.Contains("[Chartboost] cache interstitial", game.Output);
		Assert.Contains("PromoButtons/moreapps", game.UI());
		Assert.DoesNotContain("PromoButtons/review", game.UI());
		Assert.Contains("SpecificAppPopup/Text \"Our free planes coloring game.\"", game.UI());

		var malformed = new Game();
		// A truncated XML is rejected, so popup_at_start keeps its default and lastConfigUpdate is
		// never written.
		using (malformed.Serve("<root><popup_at_start>none</popup")) malformed.Run("frames 5");
		Assert.Contains("inisettings: malformed XML", malformed.Output);
		Assert.Equal("Review", malformed.Prefs()["popup_at_start"]);
		Assert.False(malformed.Prefs().ContainsKey("lastConfigUpdate"));
	}

	[Fact]
	public void BarsDoWhatTheyAreWiredFor()
	{
		var game = new Game();
		game.Run(Game.OnPage("frames 20", "press ExtendedBar ShowExtendBarStamp true", "press SelectBar DoShowBar stampbar", "press ColorSlider SetValue 0.25,0",
			"press ToolEraser doPush", "ui", "frames 70", "ui", "press WindowManager ShowPagePicker", "ui", "press WindowManager OpenClearPage", "frames 20", "ui"));
		Assert.Contains("ExtendedBar [Up=True]", game.UI());
		Assert.Contains("SelectBar [ColorBarUp=False, StampBarUp=True]", game.UI());
		Assert.Contains("ColorSlider value=0.25", game.UI());
		Assert.Contains("ToolEraser [up=True]", game.UI());
		Assert.Contains("ToolFill [up=False]", game.UI());
		Assert.Contains("ToolFill [up=False disabled]", game.UI(1));
		Assert.Contains("PagePicker [shown=True]", game.UI(2));
		Assert.Contains("ColorSlider value=0\n", game.UI(3));
	}
}
