/*
 * Runs the scene's ads and the "noads" in-app purchase. Start reserves banner space, then a
 * coroutine waits a frame and either switches the layout to no-ads (a stored "yes" flag or no
 * internet) or hooks the purchase callbacks and starts banners and interstitials. The SuperAwesome
 * banner is used when settings allow it, with the AdMob banner otherwise or on error.
 * ShowInterstitial walks the comma-separated network list from the ini settings, falls back to
 * AdMob and, if nothing shows, moves straight on to the index phase. Each network's close callback
 * makes the same move and clears BusyWithInterstitial.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

/// <summary>
/// Script that instatiates the ad-networks as needed
/// </summary>
public class AdvertisingManager : MonoBehaviour
{
	private static AdvertisingManager _instance;
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and cached after that. It stays null if
	/// the scene has no AdvertisingManager.
	/// </summary>
	public static AdvertisingManager instance
	{
		get
		{
			if(_instance == null)
				_instance = FindObjectOfType<AdvertisingManager>();
			return _instance;
		}
	}

	//Members for own gui-stuff in need of adoptions for ads
	public bool BusyWithInterstitial{ get; private set;}
	/// <summary>
	/// Set only by initAdmobBanner, so it stays null while the SuperAwesome banner is used or ads
	/// are off; every Hide, Show and DestroyBanner call checks it first.
	/// </summary>
	private GoogleMobileAdBanner banner1;
	[SerializeField] public GameObject GUIContainer, functionBar, selectBar, indexScreen,
	noAdsButton, popupContainer, backGround;

	//Members for ad-handling
	private bool showAds = true;
	/// <summary>
	/// Their placementID values are overwritten in Awake from SettingsTheme, so any value set in
	/// the inspector is replaced.
	/// </summary>
	[SerializeField] private SuperAwesome.BannerView saBannerSmall, saBannerLarge;
	[SerializeField] private SuperAwesome.InterstitialView saInterstitialSmall, saInterstitialLarge;

	/// <summary>
	/// Rebuilt from the ini settings on every ShowInterstitial call.
	/// </summary>
	private string[] wantedAdNetworks;
	
	#region FIELDS IN USE FOR ADS
	[SerializeField]
	private GameObject SuperAwesomeBannerGameObjectSmall, SuperAwesomeBannerGameObjectLarge,
		SuperAwesomeInterstitialGameObjectSmall, SuperAwesomeInterstitialGameObjectLarge;
	/// <summary>
	/// Null until initSuperAwesomeInterstitial picks the large or small view;
	/// showSpecificInterstitial checks isSuperAwesomeInterstitialCached first, so it never reads
	/// this while it is null.
	/// </summary>
	private SuperAwesome.InterstitialView SuperAwesomeInterstitial;
	/// <summary>
	/// Set only when the ini enables the SuperAwesome banner; initBanners then skips creating the
	/// AdMob banner.
	/// </summary>
	private bool doUseSuperAwesomeBanner = false;
	private bool isSuperAwesomeInterstitialOpen = false;
	/// <summary>
	/// For Chartboost, AdColony and SuperAwesome these flags mean "initialised" and are never
	/// cleared, so initInterstitials sets each network up once. The AdMob flag instead tracks a
	/// loaded ad and is cleared on show, close or a no-ads purchase.
	/// </summary>
	private bool isChartboostInterstitialCached = false;
	private bool isAdcolonyInterstitialCached = false;
	private bool isSuperAwesomeInterstitialCached = false;
	private bool isAdmobInterstitialCached = false;

	
	#endregion FIELDS IN USE FOR ADS
	
	public bool ShowAds{
		get{ return showAds; }
	}

	/// <summary>
	/// Runs before Start, so the four SuperAwesome views have their placement IDs before any ad is
	/// activated.
	/// </summary>
	void Awake ()
	{
		saBannerSmall.placementID = SettingsTheme.SuperAwesomeSmallBannerID;
        saBannerLarge.placementID = SettingsTheme.SuperAwesomeLargeBannerID;
		saInterstitialSmall.placementID = SettingsTheme.SuperAwesomeSmallInterstitialID;
		saInterstitialLarge.placementID = SettingsTheme.SuperAwesomeLargeInterstitialID;
		BusyWithInterstitial = false;
	}

	private void Start ()
	{
		//First Element is the game container
		//Smaller because of the banner
		GUIContainer.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, GetBannerHeight ());

		// The container's bottom offset is set to the banner height before the coroutine decides
		// whether ads are shown; SetGuiForNoAds moves the other panels down again.
		StartCoroutine (startUpRoutine ());
	}
	
	private IEnumerator startUpRoutine ()
	{
		// A non-null yield value resumes on the next frame.
		yield return 1; //For IAP protection, we need to wait a frame
		// GetString returns an empty string for a missing key, so only an explicit "yes" counts as
		// purchased.
		if (PlayerPrefs.GetString ("noads") == "yes" ||
			//For IAP protection only, starting an ad-network again (in case of connection loss) is hardly possible
			Application.internetReachability == NetworkReachability.NotReachable) {
			showAds = false;
			//Doing this here also ensures the correct button count in the functionbar
			SetGuiForNoAds ();
		} else {
			// Purchase and restore callbacks are only hooked on this branch.
			initIAP ();
			if (showAds)
				initAds ();
		}
	}

	private void initIAP ()
	{
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFinished;
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnConnectFinished;	
		IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;
		IOSInAppPurchaseManager.OnRestoreComplete += OnRestoreComplete;
        
		// Init starts the billing connection, and OnConnectFinished receives the result.
		SA_Singleton<UM_InAppPurchaseManager>.instance.Init ();
	}

	private void initAds ()
	{
		// The AdMob network is started first because both the banner fallback and the last-resort
		// interstitial go through GoogleMobileAd.
		initAdmobNetwork ();
		noAdsButton.SetActive (true);

		initBanners();

		//Init interstitial based on wanted adnetworks
		initInterstitials ();
	}

	private void initBanners ()
	{
		// The SuperAwesome banner gets the first chance; initSuperAwesomeBanner sets
		// doUseSuperAwesomeBanner only when the ini value is 1, so the AdMob banner is created in
		// every other case.
		if(SettingsTheme.UseSuperAwesome){
			initSuperAwesomeBanner ();
		}
		if (!doUseSuperAwesomeBanner) {
			initAdmobBanner ();
		}
	}

	/// <summary>
	/// Public and safe to call again: networks already set up are skipped by their flags, and AdMob
	/// only reloads when no ad is loaded.
	/// </summary>
	public void initInterstitials ()
	{
		if (!showAds)
			return;
		// Contains is a substring test on the raw setting. For example, "chartboost,admob" sets up
		// Chartboost (if the theme allows it), skips AdColony and SuperAwesome, and loads an AdMob
		// interstitial.
		if (SettingsTheme.UseAdColony && SettingsIni.iniSettings.ad_networks.Contains (AdvertisingNetworks.adcolony.ToString ()) &&
			!isAdcolonyInterstitialCached) {
			initAdcolony ();
		}
		if (SettingsTheme.UseChartboost && SettingsIni.iniSettings.ad_networks.Contains (AdvertisingNetworks.chartboost.ToString ()) &&
			!isChartboostInterstitialCached) {
			initChartboost ();
		}
		if (SettingsTheme.UseSuperAwesome && SettingsIni.iniSettings.ad_networks.Contains (AdvertisingNetworks.superawesome.ToString ()) && !isSuperAwesomeInterstitialCached) {
			initSuperAwesomeInterstitial ();
		}
		if (!isAdmobInterstitialCached)
			initAdmobInterstitial ();
	}

	//Called by iap-purchase, or at startup
	public void SetGuiForNoAds ()
	{
		// Called at startup, after a purchase and from the billing check. The functionBar is moved
		// relative to its current offset, while indexScreen and popupContainer get an absolute
		// offset of minus the banner height.
		showAds = false;
		noAdsButton.SetActive (false);

		//The menu should be lowered again, as GetComponent<RectTransform>().offsetMin still refers to the banner
		functionBar.GetComponent<RectTransform> ().offsetMin = new Vector2 (functionBar.GetComponent<RectTransform> ().offsetMin.x,
			functionBar.GetComponent<RectTransform> ().offsetMin.y - GetBannerHeight ());
		indexScreen.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, -1 * GetBannerHeight ()); 
		popupContainer.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, -1 * GetBannerHeight ()); 
		backGround.SetActive(false);
		
		
		// Both SuperAwesome banners are hidden whichever one was active; the AdMob banner is
		// destroyed only if it was created.
		SuperAwesomeBannerGameObjectLarge.SetActive (false);
		SuperAwesomeBannerGameObjectSmall.SetActive (false);
		if (banner1 != null)
			GoogleMobileAd.DestroyBanner (banner1.id);
	}

	//-------------------------------------
	
	private void initAdmobNetwork ()
	{
		//Init the admob adnetwork
		GoogleMobileAd.Init ();
		GoogleMobileAd.AddTestDevice ("YOUR_TEST_DEVICE_ID");
		GoogleMobileAd.TagForChildDirectedTreatment (true);
	}
	
	private void initAdmobInterstitial ()
	{
		// Loads one ad. The loaded handler sets isAdmobInterstitialCached, and the closed handler
		// clears it and loads the next ad.
		GoogleMobileAd.LoadInterstitialAd ();
		GoogleMobileAd.OnInterstitialLoaded += OnAdmobInterstisialsLoaded;
		GoogleMobileAd.OnInterstitialClosed += OnAdmobInterstisialsClosed;
		//To track admob clicks
		GoogleMobileAd.OnInterstitialLeftApplication += PopupManager.instance.InterstitialOpened;
	}
	
    private void initAdmobBanner ()
    {
        // Checked here because this is also reached from OnSuperAwesomeBannerError, which can fire
        // after ads were switched off.
        if (ShowAds) {
            banner1 = GoogleMobileAd.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
            banner1.OnOpenedAction += PopupManager.instance.BannerOpened;

            // When AdMob takes over, for example after a SuperAwesome error, both SuperAwesome
            // banners are hidden.
            SuperAwesomeBannerGameObjectLarge.SetActive(false);
            SuperAwesomeBannerGameObjectSmall.SetActive (false);
        }
    }

	//----------------------------------

	private void initSuperAwesomeBanner ()
	{
		if (SettingsIni.iniSettings.use_superawesome_banner == 1) {
			doUseSuperAwesomeBanner = true;
			// Width in pixels picks the size: a width of 1080 gets the large banner, and a width
			// of 720 or less gets the small one.
			if (UnityEngine.Screen.width > 720) {
				SuperAwesomeBannerGameObjectLarge.SetActive (true);
				
			} else {
				SuperAwesomeBannerGameObjectSmall.SetActive (true);				
				doUseSuperAwesomeBanner = true;
			}
		}
	}
	
	/// <summary>
	/// Called by BannerViewDelegateHandler when the SuperAwesome banner loads.
	/// </summary>
	public void OnSuperAwesomeBannerLoaded ()
	{
		Tracking.instance.logAdvertisingevent ("Show SuperAwesome Banner");
	}
	
	public void OnSuperAwesomeBannerError ()
	{
		Tracking.instance.logAdvertisingevent ("Show Admob Banner");
		// A SuperAwesome banner error falls back to creating the AdMob banner.
		initAdmobBanner ();
	}
	
	///---------------------
	
	public void initSuperAwesomeInterstitial ()
	{
		// The flag only marks setup; readiness to show is the view's isReady, which
		// InterstitialViewDelegateHandler sets on load.
		isSuperAwesomeInterstitialCached = true;
		// Both limits must be exceeded. For example, 1080 tall by 1920 wide gets the large view,
		// while 720 by 1280 gets the small one.
		if (UnityEngine.Screen.height > 1000 && UnityEngine.Screen.width > 700) {
			SuperAwesomeInterstitialGameObjectLarge.SetActive (true);
			SuperAwesomeInterstitial = SuperAwesomeInterstitialGameObjectLarge.GetComponentInChildren<SuperAwesome.InterstitialView> ();
		} else {
			SuperAwesomeInterstitialGameObjectSmall.SetActive (true);
			SuperAwesomeInterstitial = SuperAwesomeInterstitialGameObjectSmall.GetComponentInChildren<SuperAwesome.InterstitialView> ();
		}
	}
	
	private void initChartboost ()
	{
		isChartboostInterstitialCached = true;
		// Caches an ad at HomeScreen; the close and click handlers cache the next one.
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.HomeScreen);
		ChartboostSDK.Chartboost.didDisplayInterstitial += OnChartBoostInterstitialOpened;
		ChartboostSDK.Chartboost.didCloseInterstitial += OnChartBoostInterstitialClosed;
		ChartboostSDK.Chartboost.didClickInterstitial += OnChartBoostInterstitialClicked;
	}
	
	private void initAdcolony ()
	{
		isAdcolonyInterstitialCached = true;
		AdColony.OnVideoFinished += OnAdColonyInterstitialClosed;
		// Configured with a single zone. Its OnVideoFinished event is treated as the interstitial
		// closing.
		AdColony.Configure ("version:1.0,store:google", SettingsTheme.AdColonyAppID, new string[]{SettingsTheme.AdColonyZoneID});
	}
	//-----------------------------------
	
	public void HandleBackButton ()
	{
		// The back button closes an open SuperAwesome interstitial and clears isReady, so it can't
		// be shown again until the next load.
		if (isSuperAwesomeInterstitialOpen) {
			SuperAwesomeInterstitial.OnClose ();
			SuperAwesomeInterstitial.isReady = false;
		}
	}

	//---------------------------------

	public void OnChartBoostInterstitialOpened (ChartboostSDK.CBLocation location)
	{
		// The AdMob banner is hidden while a Chartboost ad is up and shown again on close or
		// click.
		if (banner1 != null)
			banner1.Hide ();
	}
	public void OnChartBoostInterstitialClosed (ChartboostSDK.CBLocation location)
	{
		// Caches the next ad first, then makes the usual post-interstitial move: promo popup,
		// index phase 2, busy flag cleared, drawing re-enabled.
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.HomeScreen);
		PopupManager.instance.handlePromoPopupMoment (PromoMoment.InterstitialClose);
		WindowManager.instance.CanvasToIndexPhase2 ();
		BusyWithInterstitial = false;
		DrawerMain.instance.DrawingEnabled = true;
		if (banner1 != null)
			banner1.Show ();
	}
	public void OnChartBoostInterstitialClicked (ChartboostSDK.CBLocation location)
	{
		// A click takes the same path as a close but reports InterstitialOpened instead of the
		// promo moment.
		PopupManager.instance.InterstitialOpened ();
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.HomeScreen);
		WindowManager.instance.CanvasToIndexPhase2 ();
		BusyWithInterstitial = false;
		DrawerMain.instance.DrawingEnabled = true;
		if (banner1 != null)
			banner1.Show ();
	}

	private void OnAdColonyInterstitialClosed (bool ad_was_shown)
	{
		// ad_was_shown is not read; the same move happens either way.
		PopupManager.instance.InterstitialOpened ();
		WindowManager.instance.CanvasToIndexPhase2 ();
		BusyWithInterstitial = false;
	}
	
	public void OnSuperAwesomeInterstitialClosed ()
	{
		PopupManager.instance.handlePromoPopupMoment (PromoMoment.InterstitialClose);
		WindowManager.instance.CanvasToIndexPhase2 ();
		BusyWithInterstitial = false;
		if (banner1 != null)
			banner1.Show ();
		isSuperAwesomeInterstitialOpen = false;
	}
	public void OnSuperAwesomeInterstitialOpened ()
	{
		if (banner1 != null)
			banner1.Hide ();
		// HandleBackButton reads this to decide whether there is an interstitial to close.
		isSuperAwesomeInterstitialOpen = true;
	}
	
	
	private void OnAdmobInterstisialsLoaded ()
	{
		isAdmobInterstitialCached = true;
	}
	
	private void OnAdmobInterstisialsClosed ()
	{
		isAdmobInterstitialCached = false;
		// The next AdMob ad is requested as soon as one closes, so the flag can be set again by
		// OnAdmobInterstisialsLoaded.
		GoogleMobileAd.LoadInterstitialAd ();
		PopupManager.instance.handlePromoPopupMoment (PromoMoment.InterstitialClose);
		WindowManager.instance.CanvasToIndexPhase2 ();
		BusyWithInterstitial = false;
	}

	public void ShowInterstitial ()
	{

		// With ads off the caller still moves on to the index phase, just without an interstitial.
		if (!showAds) {
			WindowManager.instance.CanvasToIndexPhase2 ();
			return;
		}

		bool showSuccess = false;

		Tracking.instance.logAdvertisingevent ("Interstitial start: ShowInterstitial called");
		//Just a fallback, in case we get nothing from the server for any reason - prevents crash
		if(SettingsIni.iniSettings.ad_networks == null)
			SettingsIni.iniSettings.ad_networks = "admob";
		// For example, "superawesome, admob" splits into "superawesome" and " admob"; each entry
		// is trimmed before parsing.
		wantedAdNetworks = SettingsIni.iniSettings.ad_networks.Split (new char[]{','});
		// Stays true until a network close callback or the failure branch below clears it.
		BusyWithInterstitial = true;
		//First try the iniSettings-fetched adnetworks
		if (SettingsIni.iniSettings.ad_networks != string.Empty) {
			string adNetwork;
			AdvertisingNetworks network;
			foreach (string wanted in wantedAdNetworks) {
				//If we cannot find an AdvertisingNetwork for the ini-settings, Enum.passing will throw an error, and the next one is tried
				try {
					adNetwork = wanted.Trim ();
					// Enum.Parse is case-sensitive here, so an unknown or differently cased name
					// throws, gets logged, and the loop tries the next entry.
					network = (AdvertisingNetworks)Enum.Parse (typeof(AdvertisingNetworks), adNetwork);	
					//As soon as one works, break from this loop
					showSuccess = showSpecificInterstitial (network);
					if (showSuccess)
						break;
				} catch (Exception e) {
					Debug.LogError (e.ToString ());
				}
			}
		}
		//If that is not a succes, try ans show admob
		if (!showSuccess) {
			// AdMob is tried as a last resort even if it was already in the list; its flag hasn't
			// changed, so the result is the same.
			showSuccess = showSpecificInterstitial (AdvertisingNetworks.admob);		
		}		
		//If that is not a success: Show the popup at least (or call an odd behaviour...)
		if (!showSuccess) {
			Tracking.instance.logAdvertisingevent ("Interstitial not shown, reload admob");
			// A fresh AdMob ad is requested so that a later call can succeed, and the move to the
			// index phase happens at once.
			GoogleMobileAd.LoadInterstitialAd ();
			WindowManager.instance.CanvasToIndexPhase2 ();
			BusyWithInterstitial = false;
		}
	}
	
	/// <summary>
	/// Returns true only when the network reports an ad ready and showing has started;
	/// BusyWithInterstitial then stays set until that network's close callback.
	/// </summary>
	private bool showSpecificInterstitial (AdvertisingNetworks network)
	{
		Tracking.instance.logAdvertisingevent ("Try Interstitial " + network);
		if(network == AdvertisingNetworks.chartboost){
		if (isChartboostInterstitialCached && SettingsTheme.UseChartboost && 
			ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.HomeScreen)){
				Tracking.instance.logAdvertisingevent ("Interstitial succes " + network);
				ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.HomeScreen);
				// Only Chartboost turns drawing off; its close and click handlers turn it back on.
				DrawerMain.instance.DrawingEnabled = false;
				return true;
			}
		} else if(network == AdvertisingNetworks.adcolony){
			if (isAdcolonyInterstitialCached && SettingsTheme.UseAdColony &&
			 AdColony.IsVideoAvailable (SettingsTheme.AdColonyZoneID)) {
				Tracking.instance.logAdvertisingevent ("Interstitial succes " + network);
				AdColony.ShowVideoAd (SettingsTheme.AdColonyZoneID);
				return true;
			}
		} else if(network == AdvertisingNetworks.superawesome){
			if(isSuperAwesomeInterstitialCached && SettingsTheme.UseSuperAwesome && SuperAwesomeInterstitial.isReady){
				Tracking.instance.logAdvertisingevent ("Interstitial succes " + network);
				SuperAwesomeInterstitial.Show ();
				return true;
			}
		} else if(network == AdvertisingNetworks.admob){
			if (isAdmobInterstitialCached) {
				Tracking.instance.logAdvertisingevent ("Interstitial succes " + network);
				// Cleared before showing, so a second call can't show the same ad; a new one is
				// loaded when it closes.
				isAdmobInterstitialCached = false;
				GoogleMobileAd.ShowInterstitialAd ();
				return true;
			}
		}
		Tracking.instance.logAdvertisingevent ("Interstitial failed " + network);
		return false;
	}

	/// <summary>
	/// Returns the banner height in thousandths of screen height; callers turn it into pixels with
	/// /1000 * Screen.height. When dpi is unknown (0) it returns 100, which is 10%.
	/// </summary>
	public int GetBannerHeight ()
	{
		if (Screen.dpi == 0f)
			return 100;
		
		
		// For example, 1080x1920 at 480 dpi gives a diagonal of sqrt(2.25² + 4²) ≈ 4.59 inches, so
		// 50 dp × 1.15 = 57.5 dp, which is 172.5 px, or 172.5 / 1920 × 1000 ≈ 89.8, rounded to 90.
		float device_inch = Mathf.Sqrt (
			Mathf.Pow (Screen.width / Screen.dpi, 2) +
			Mathf.Pow (Screen.height / Screen.dpi, 2));
		
		
		float bannerFormatDp;
		
		
		// Exactly 6 inches takes the 90 dp branch, but the extra iPhone scaling below needs more
		// than 6 inches.
		if (device_inch < 6f) {
			bannerFormatDp = 50f;			
		} else {
			bannerFormatDp = 90f;			
		}
		bannerFormatDp = bannerFormatDp * 1.15f;
		
		if (device_inch > 6f && Application.platform == RuntimePlatform.IPhonePlayer)
			bannerFormatDp = bannerFormatDp * 1.15f;
		


		// Converts dp to pixels at the 160 dpi baseline.
		float bannerPixelHeight = bannerFormatDp * Screen.dpi / 160f;
		bannerPixelHeight = (bannerPixelHeight / Screen.height) * 1000f;
		return Mathf.RoundToInt (bannerPixelHeight);
	}

	//---------------------

	//Click on functionbar no ads button
	public void IndexNoAdsClicked ()
	{
		// On iOS a confirmation popup comes first; on other platforms the purchase starts right
		// away.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			PopupManager.instance.ShowIAPPopup (true);
		} else {
			SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase ("noads");
		}
	}

	//Click on iap popup accept button
	public void PurchaseNoAds ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// PurchaseNoAds is the popup's accept action; on iOS a wait indicator covers the store
			// dialog.
			PopupManager.instance.WaitForIAP (true);
		}
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase ("noads");		
	}

	//---------------------

	private void OnPurchaseFinished (UM_PurchaseResult result)
	{
		// The wait indicator is cleared whether the purchase succeeded or not.
		PopupManager.instance.WaitForIAP (false);
		if (result.isSuccess) {
			//just interactable = false won't work, as the button is empty and the animation triggers the button through it
			isAdmobInterstitialCached = false;
			showAds = false;
			//The menu should be lowered again, as GetComponent<RectTransform>().offsetMin still refers to the banner
			SetGuiForNoAds ();
			// Stored so that startUpRoutine goes straight to the no-ads layout on the next launch.
			PlayerPrefs.SetString ("noads", "yes");
			PopupManager.instance.ShowIAPPopup (false);
			
		}
	}

	//For testing purposes only
	public void testSetNoAds ()
	{
		// Makes the same state change as a successful purchase, without the popups.
		isAdmobInterstitialCached = false;
		showAds = false;
		SetGuiForNoAds ();
		PlayerPrefs.SetString ("noads", "yes");
	}

	//For testing purposes only
	public void testDeleteNoadsPlayerPrefs ()
	{
		// DeleteAll removes every PlayerPrefs key, not only "noads".
		PlayerPrefs.DeleteAll ();
	}

	private void OnConnectFinished(UM_BillingConnectionResult result){
		// An owned "noads" product turns ads off and is stored as "yes"; otherwise "no" is stored.
		if (result.isSuccess) {
			//OQ: did we purchased anything?
			if(SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased("noads")){
				isAdmobInterstitialCached = false;
				showAds = false;
				//Just to make sure we don't cause another dialogue from admob when the player has global no ads
				SetGuiForNoAds ();
				PlayerPrefs.SetString ("noads", "yes");					
			} else {
				PlayerPrefs.SetString ("noads", "no");			
			}
			//Price should be in any case available
			SetAndroidPrice ();
		} else {
			// If billing can't connect, the no-ads button is hidden.
			noAdsButton.SetActive (false);
		}
	}	
	
	private void OnStoreKitInitComplete (ISN_Result result)
	{
		if (result.IsSucceeded) {
			// Each product's LocalizedPrice is passed to SettingsLocale in turn.
			foreach( var product in ISN_Singleton<IOSInAppPurchaseManager>.instance.products) {
				SettingsLocale.instance.setLocalizedPrice(product.LocalizedPrice);
			}
		}
	}

	public void restorePurchases(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// Restore is only requested on iOS; OnRestoreComplete clears the wait popup.
			ISN_Singleton<IOSInAppPurchaseManager>.instance.restorePurchases();
		}
		PopupManager.instance.WaitForIAPRestore(true);
	}
	public void OnRestoreComplete (ISN_Result result)	{
		PopupManager.instance.WaitForIAPRestore(false);
		if(result.IsSucceeded){
			// Built with the localized restore title and the success text; the failure branch uses
			// restoreFailed.
			MobileNativeMessage msg = new MobileNativeMessage(SettingsLocale.restorePopupTitle, SettingsLocale.restorePopupSucces);
		} else {
			MobileNativeMessage msg = new MobileNativeMessage(SettingsLocale.restorePopupTitle, SettingsLocale.restoreFailed);
		}
	}
	
	public void SetAndroidPrice(){
		// Reads the Android inventory's price for "noads".
		SettingsLocale.instance.setLocalizedPrice (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails("noads").price);
	}
} //Class end
