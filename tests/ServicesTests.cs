/*
 * Checks ads, billing, sharing, reminders and analytics as the game meets them through harness
 * services that log lines such as "[AdMob] …" and write shared pictures and texts into an outbox
 * folder. Environment variables steer these services. UNITY_NO_FILL makes named ad networks fail,
 * UNITY_PACKAGES lists installed apps, UNITY_PLATFORM switches to iPhone behaviour, and
 * UNITY_INTERNET cuts the network. Most checks read the logged events, prefs and UI dumps after a
 * Run.
 */
using Xunit;

// The outside services: ads, billing, sharing, reminders and analytics, through their stand-ins.
public class ServicesTests
{
	[Fact]
	public void InterstitialsTryTheNetworksInOrderThenAdmob()
	{
		// Each row is (ad_networks setting, networks made to fail, network expected to show).
		// Networks are tried in list order and AdMob takes over after them. For example,
		// "superawesome,chartboost" with both failing ends at admob, and failing admob alone shows
		// nothing and logs a reload.
		foreach (var (networks, noFill, shown) in new[] { ("superawesome,admob", "", "superawesome"), ("chartboost,admob", "", "chartboost"),
			("adcolony", "", "adcolony"), ("superawesome,chartboost", "superawesome,chartboost", "admob"), ("unknown", "", "admob"), ("admob", "admob", "none") })
		{
			var game = new Game();
			game.PromoSettings("none", ("ad_networks", networks));
			game.Env["UNITY_NO_FILL"] = noFill;
			// Escape on the canvas asks for an interstitial and returns to the index whether or
			// not one shows.
			game.Run(Game.OnPage("key escape", "frames 2", "ui"));
			foreach (string failed in noFill.Split(',', StringSplitOptions.RemoveEmptyEntries))
				Assert.Contains("event Advertising: Interstitial failed " + failed, game.Output);
			if (shown == "none") Assert.Contains("event Advertising: Interstitial not shown, reload admob", game.Output);
			else Assert.Contains("event Advertising: Interstitial succes " + shown, game.Output);
			Assert.Contains("IndexScreen", game.UI());
			// An unknown network name logs an ArgumentException but still falls through to AdMob.
			if (networks == "unknown") Assert.Contains("Error: System.ArgumentException", game.Output);
		}
	}

	[Fact]
	public void TheBannerIsAdmobsOrSuperAwesomesAndTheCanvasLeavesRoomForIt()
	{
		var game = new Game();
		game.Run("frames 3", "shot banner.png");
		Assert.Contains("[AdMob] banner 1 SMART_BANNER", game.Output);
		Assert.DoesNotContain("[SuperAwesome] banner", game.Output);
		// With the default AdMob smart banner, pixel (5, 131) is grey.
		Assert.True(game.Shot("banner.png").Is(5, 131, (217, 217, 217)));

		var superAwesome = new Game();
		superAwesome.PromoSettings("none", ("use_superawesome_banner", 1));
		superAwesome.Run("frames 3");
		Assert.Contains("event Advertising: Show SuperAwesome Banner", superAwesome.Output);
		Assert.DoesNotContain("[AdMob] banner", superAwesome.Output);

		var noFill = new Game();
		noFill.PromoSettings("none", ("use_superawesome_banner", 1));
		noFill.Env["UNITY_DPI"] = "160";
		noFill.Env["UNITY_NO_FILL"] = "superawesome";
		// At DPI 160 with SuperAwesome failing, the no-ad line is logged before the AdMob banner
		// request that replaces it.
		noFill.Run("frames 3", "shot banner.png");
		Assert.Contains("[SuperAwesome] banner YOUR_SUPERAWESOME_SMALL_BANNER_ID: no ad", noFill.Output);
		Assert.Contains("event Advertising: Show Admob Banner", noFill.Output);
		Assert.True(noFill.Output.IndexOf("[AdMob] banner 1") > noFill.Output.IndexOf("[SuperAwesome] banner"));
		Shot shot = noFill.Shot("banner.png");
		// Here the grey row sits at y 126 while y 131 is white, so the area kept for the banner
		// differs from the default case.
		Assert.True(shot.Is(5, 126, (217, 217, 217)) && shot.Is(5, 131, Shot.White));
	}

	[Fact]
	public void TheNoAdsPurchaseEndsUnpaid()
	{
		var game = new Game();
		game.Run("frames 3", "press AdvertisingManager IndexNoAdsClicked", "press AdvertisingManager PurchaseNoAds", "press PopupManager ShowIAPPopup true", "ui");
		// Splitting on the message yields one more piece than there are occurrences, so Length − 1
		// = 2 means exactly two unpaid purchase lines. The noads pref stays "no".
		Assert.Equal(2, game.Output.Split("[Billing] purchase noads: not paid").Length - 1);
		Assert.Equal("no", game.Prefs()["noads"]);
		Assert.DoesNotContain("destroyed", game.Output);
		Assert.Contains("IAPPopup/PriceText \"Price: $1.99\"", game.UI());

		var iPhone = new Game();
		iPhone.Env["UNITY_PLATFORM"] = "IPhonePlayer";
		iPhone.Run("frames 3", "press AdvertisingManager IndexNoAdsClicked", "ui", "press AdvertisingManager PurchaseNoAds", "ui",
			"press AdvertisingManager restorePurchases", "ui", "frames 1", "ui");
		Assert.Contains("[StoreKit] store started", iPhone.Output);
		Assert.Contains("PopupContainer/IAPPopup", iPhone.UI(0));
		Assert.DoesNotContain("WaitIAPPopup", iPhone.UI(1));
		Assert.Contains("WaitRestorePopup", iPhone.UI(2));
		Assert.DoesNotContain("WaitRestorePopup", iPhone.UI(3));
		Assert.Contains("[MobileNativeMessage] Restore Purchase: Failed", iPhone.Output);
	}

	[Fact]
	public void BoughtNoAdsOrNoInternetShowsNoAds()
	{
		// Each row blocks ads one way, either through the noads pref or through the internet env
		// variable. Neither case logs AdMob or billing lines or shows the no-ads button and
		// background.
		foreach (var (key, value) in new[] { ("noads", "yes"), ("UNITY_INTERNET", "NotReachable") })
		{
			var game = new Game();
			if (key == "noads") game.SetPrefs((key, value)); else game.Env[key] = value;
			game.Run(Game.OnPage("ui"));
			Assert.DoesNotContain("[AdMob]", game.Output);
			Assert.DoesNotContain("[Billing]", game.Output);
			Assert.DoesNotContain("NoAdsButton", game.UI());
			Assert.DoesNotContain("Canvas/Background", game.UI());
		}
	}

	[Fact]
	public void SharingPutsThePictureAndMessageInTheOutbox()
	{
		var game = new Game();
		game.Env["UNITY_PACKAGES"] = "com.facebook.katana,com.whatsapp";
		// Each share writes share_<n>_<target>.png and .txt, with n counting up across the run: 1
		// for all, 2 to 5 for the named targets, and 6 for the iOS share.
		game.Run(Game.OnPage("tap 100 386", "press SaveLoad ShareOnNextFrame all", "frames 1", "ui", "press SaveLoad ShareOnNextFrame face", "press SaveLoad ShareOnNextFrame mail",
			"press SaveLoad ShareOnNextFrame twit", "press SaveLoad ShareOnNextFrame whatsapp", "press SaveLoad ShareOniOS", "press WindowManager CanvasToIndex", "frames 2"));
		Assert.DoesNotContain("WaitPanel", game.UI());
		string outbox = Path.Combine(game.Data, "outbox");
		Shot all = new Shot(Path.Combine(outbox, "share_1_all.png"));
		// In the canvas share image, the spot tapped at (100, 386) is red at (93, 253).
		Assert.True(all.Is(100 - 7, 386 - 133, Shot.Red));
		string message = "Like to draw too? Create your own: http://store.example/?app=com.princess.coloring";
		Assert.Equal(message, File.ReadAllText(Path.Combine(outbox, "share_1_all.txt")));
		foreach (string target in new[] { "2_facebook", "3_mail", "4_twitter", "5_com.whatsapp" })
			Assert.True(File.Exists(Path.Combine(outbox, "share_" + target + ".png")));
		Assert.EndsWith("A painting for you..", File.ReadAllText(Path.Combine(outbox, "share_6_all.txt")));
		Assert.Contains("ShareBar/WhatsappButton", game.Run(Game.OnPage("ui")));

		string saved = Path.GetFileName(Directory.GetFiles(game.Data, "*_total.png").Single()).Replace("_total.png", "");
		// Sharing from the gallery goes on numbering at 7 and 8 in the same outbox.
		game.Run("frames 3", "press WindowManager ShowGallery", "press " + saved + " Click", "ui", "press SocialManager ShareImageFromGallery all", "press SocialManager ShareAppOnFacebook");
		Assert.Contains("SavedDrawingPopup/GalleryFacebookButton", game.UI());
		// The gallery share image keeps x at 100, unlike the canvas share image above.
		Assert.True(new Shot(Path.Combine(outbox, "share_7_all.png")).Is(100, 386 - 133, Shot.Red));
		Assert.Equal("http://store.example/?app=com.princess.coloring&lang=en&method=facebook", File.ReadAllText(Path.Combine(outbox, "share_8_facebook.txt")));

		var noFacebook = new Game();
		// Without Facebook installed, sharing the app opens the Facebook page URL instead and logs
		// that.
		noFacebook.Run("frames 3", "press SocialManager ShareAppOnFacebook");
		Assert.Contains("[Application] open URL http://www.facebook.com/examplestudio", noFacebook.Output);
		Assert.Contains("event Share: Facebook: directed to Facebook page", noFacebook.Output);
	}

	[Fact]
	public void RemindersAreScheduledOnceARunOnAndroidAndCancelledAtTheNextStart()
	{
		var game = new Game();
		game.Run(Game.OnPage("press WindowManager CanvasToIndex", "frames 2", "press WindowManager OpenClearPage", "frames 2"));
		// 86400 s is one day and 604800 s seven days; opening a second page in the same run
		// schedules no third reminder.
		Assert.Contains("[Notifications] #1 in 86400 s: Princess Coloring Game: Do you want to finish your drawing?", game.Output);
		Assert.Contains("[Notifications] #2 in 604800 s", game.Output);
		Assert.DoesNotContain("#3", game.Output);
		// The next start cancels all scheduled reminders.
		Assert.Contains("[Notifications] all cancelled", game.Run("frames 2"));

		var iPhone = new Game();
		iPhone.Env["UNITY_PLATFORM"] = "IPhonePlayer";
		// On iPhone no reminder line is logged at all.
		Assert.DoesNotContain("[Notifications]", iPhone.Run(Game.OnPage()));
	}

	[Fact]
	public void AnalyticsGetTheScreensAndEvents()
	{
		var game = new Game();
		// Goes index, page picker, Princess_face_9, back to index, gallery, so each screen and the
		// selection event are logged once along the way.
		game.Run("frames 3", "press WindowManager ShowPagePicker", "press Princess_face_9 Click", "frames 3", "press WindowManager CanvasToIndex", "frames 2", "press WindowManager ShowGallery");
		foreach (string hit in new[] { "screen _New: Index", "screen _New: Select Coloring Page", "screen _New: Canvas: Clear Coloring Page: Princess_face_9",
			"event Coloringpage Selected: Princess_face_9", "event Advertising: Interstitial start: ShowInterstitial called", "screen _New: Gallery" })
			Assert.Contains("[GoogleAnalytics] " + hit, game.Output);
	}
}
