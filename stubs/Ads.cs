// Stand-ins for the ad plug-ins: GoogleMobileAd (AdMob), SuperAwesome, ChartboostSDK and AdColony.
// Plain: each network has an ad, its answers coming on the next frame, except the networks that
// UNITY_NO_FILL names (comma-separated: admob, superawesome, chartboost, adcolony), which have none.
// Each prints a [name] line for what it does.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

static class NoFill
{
	internal static bool For(string network)
	{
		return (Environment.GetEnvironmentVariable("UNITY_NO_FILL") ?? "").Split(',').Any(n => n.Trim() == network);
	}
}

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
		bool noAd = NoFill.For("admob");
		Debug.Log("[AdMob] interstitial requested" + (noAd ? ": no ad" : ""));
		if (!noAd) PlayerLoop.NextFrame(() => { Debug.Log("[AdMob] interstitial loaded"); OnInterstitialLoaded?.Invoke(); });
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
				bool noAd = NoFill.For("superawesome");
				Debug.Log("[SuperAwesome] banner " + placementID + (noAd ? ": no ad" : " loaded"));
				if (noAd) OnBannerError?.Invoke();
				else OnBannerWasLoaded?.Invoke();
			});
		}

		public IEnumerator DelayedLoad() { yield break; }
	}

	public class InterstitialView : MonoBehaviour
	{
		public string placementID;
		public bool isReady, display;
		bool open;
		public event Action OnInterstitialWasLoaded, OnInterstitialWasOpened, OnInterstitialWasClicked, OnInterstitialWasClosed, OnInterstitialError;

		void OnEnable() { StartCoroutine(Load()); }

		// answers after a frame, once the listeners have started
		IEnumerator Load()
		{
			yield return null;
			bool noAd = NoFill.For("superawesome");
			Debug.Log("[SuperAwesome] interstitial " + placementID + (noAd ? ": no ad" : " loaded"));
			if (noAd) OnInterstitialError?.Invoke();
			else OnInterstitialWasLoaded?.Invoke();
		}

		public void Show()
		{
			Debug.Log("[SuperAwesome] interstitial " + placementID + " shown");
			open = true;
			OnInterstitialWasOpened?.Invoke();
			PlayerLoop.NextFrame(() => { if (open) OnClose(); });
		}

		public void Hide() { Debug.Log("[SuperAwesome] interstitial " + placementID + " hidden"); }
		public void OnClose() { Debug.Log("[SuperAwesome] interstitial " + placementID + " closed"); open = false; OnInterstitialWasClosed?.Invoke(); }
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
		static bool cached;
		public static event Action<CBLocation> didDisplayInterstitial, didCloseInterstitial, didClickInterstitial;

		public static void cacheInterstitial(CBLocation location)
		{
			// Caching finishes at once in this stub, so hasInterstitial is true right after the
			// call. Chartboost itself loads the ad over the network and reports it later.
			cached = !NoFill.For("chartboost");
			Debug.Log("[Chartboost] cache interstitial " + location + (cached ? "" : ": no ad"));
		}

		public static bool hasInterstitial(CBLocation location) { return cached; }

		public static void showInterstitial(CBLocation location)
		{
			if (!cached) { Debug.Log("[Chartboost] no interstitial to show"); return; }
			cached = false;
			Debug.Log("[Chartboost] interstitial " + location + " shown");
			didDisplayInterstitial?.Invoke(location);
			PlayerLoop.NextFrame(() => { Debug.Log("[Chartboost] interstitial " + location + " closed"); didCloseInterstitial?.Invoke(location); });
		}
	}
}

public static class AdColony
{
	static string[] zones = new string[0];
	public static event Action<bool> OnVideoFinished;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		zones = NoFill.For("adcolony") ? new string[0] : zoneIds;
		Debug.Log("[AdColony] configured " + appId + (zones.Length == 0 ? ": no video" : ""));
	}

	public static bool IsVideoAvailable(string zoneId) { return zones.Contains(zoneId); }

	public static void ShowVideoAd(string zoneId)
	{
		if (!IsVideoAvailable(zoneId)) { Debug.Log("[AdColony] no video"); return; }
		Debug.Log("[AdColony] video " + zoneId + " shown");
		PlayerLoop.NextFrame(() => { Debug.Log("[AdColony] video " + zoneId + " finished"); OnVideoFinished?.Invoke(true); });
	}
}
