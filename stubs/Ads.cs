// Stand-ins for the ad plug-ins: GoogleMobileAd (AdMob), SuperAwesome, ChartboostSDK and AdColony.
// Plain: AdMob loads and shows an interstitial, each answer coming on the next frame; SuperAwesome,
// Chartboost and AdColony never have an ad. Each prints a [name] line for what it does.
using System;
using System.Collections;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER, MEDIUM_RECTANGLE, LEADERBOARD }

public class GoogleMobileAdBanner
{
	public readonly int id;
	public event Action OnOpenedAction;
	public GoogleMobileAdBanner(int id) { this.id = id; }
	public void Show() { Debug.Log("[AdMob] banner " + id + " shown"); }
	public void Hide() { Debug.Log("[AdMob] banner " + id + " hidden"); }
}

public static class GoogleMobileAd
{
	static int banners;
	public static event Action OnInterstitialLoaded, OnInterstitialClosed, OnInterstitialLeftApplication;

	public static void Init() { Debug.Log("[AdMob] started"); }
	public static void AddTestDevice(string id) { Debug.Log("[AdMob] test device " + id); }
	public static void TagForChildDirectedTreatment(bool tag) { Debug.Log("[AdMob] child directed " + tag); }

	public static void LoadInterstitialAd()
	{
		Debug.Log("[AdMob] interstitial requested");
		PlayerLoop.NextFrame(() => { Debug.Log("[AdMob] interstitial loaded"); OnInterstitialLoaded?.Invoke(); });
	}

	public static void ShowInterstitialAd()
	{
		Debug.Log("[AdMob] interstitial shown");
		PlayerLoop.NextFrame(() => { Debug.Log("[AdMob] interstitial closed"); OnInterstitialClosed?.Invoke(); });
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		var banner = new GoogleMobileAdBanner(++banners);
		Debug.Log("[AdMob] banner " + banner.id + " " + size + " at " + anchor);
		return banner;
	}

	public static void DestroyBanner(int id) { Debug.Log("[AdMob] banner " + id + " destroyed"); }
}

namespace SuperAwesome
{
	public class BannerView : MonoBehaviour
	{
		public string placementID;
		public event Action OnBannerWasLoaded, OnBannerWasClicked, OnBannerError;

		void OnEnable()
		{
			PlayerLoop.NextFrame(() => {
				if (!gameObject.activeInHierarchy) return;
				Debug.Log("[SuperAwesome] banner " + placementID + ": no ad");
				OnBannerError?.Invoke();
			});
		}

		public IEnumerator DelayedLoad() { yield break; }
	}

	public class InterstitialView : MonoBehaviour
	{
		public string placementID;
		public bool isReady, display;
		public event Action OnInterstitialWasLoaded, OnInterstitialWasOpened, OnInterstitialWasClicked, OnInterstitialWasClosed, OnInterstitialError;

		void OnEnable()
		{
			PlayerLoop.NextFrame(() => { Debug.Log("[SuperAwesome] interstitial " + placementID + ": no ad"); OnInterstitialError?.Invoke(); });
		}

		public void Show() { Debug.Log("[SuperAwesome] interstitial " + placementID + " shown"); OnInterstitialWasOpened?.Invoke(); }
		public void Hide() { Debug.Log("[SuperAwesome] interstitial " + placementID + " hidden"); }
		public void OnClose() { Debug.Log("[SuperAwesome] interstitial " + placementID + " closed"); OnInterstitialWasClosed?.Invoke(); }
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didDisplayInterstitial, didCloseInterstitial, didClickInterstitial;
		public static void cacheInterstitial(CBLocation location) { Debug.Log("[Chartboost] cache interstitial " + location + ": no ad"); }
		public static bool hasInterstitial(CBLocation location) { return false; }
		public static void showInterstitial(CBLocation location) { Debug.Log("[Chartboost] no interstitial to show"); }
	}
}

public static class AdColony
{
	public static event Action<bool> OnVideoFinished;
	public static void Configure(string appVersion, string appId, params string[] zoneIds) { Debug.Log("[AdColony] configured " + appId); }
	public static bool IsVideoAvailable(string zoneId) { return false; }
	public static void ShowVideoAd(string zoneId) { Debug.Log("[AdColony] no video"); }
}
