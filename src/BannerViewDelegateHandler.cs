/*
 * Forwards a child SuperAwesome banner's events to AdvertisingManager while this object is
 * enabled: a load is logged and starts DelayedLoad, and an error makes the manager fall back to
 * the AdMob banner.
 */
using UnityEngine;

public class BannerViewDelegateHandler : MonoBehaviour {
	
	private SuperAwesome.BannerView bannerView;
	
	void OnEnable(){
		// This grabs the banner view 
		bannerView = gameObject.GetComponentInChildren<SuperAwesome.BannerView>();
		
		// These add the delegate methods required
		bannerView.OnBannerWasLoaded += OnLoad;
		bannerView.OnBannerWasClicked += OnClick;
		bannerView.OnBannerError += OnError;

        // A sorting order of 1000 puts the banner canvas below the interstitial canvas, which uses
        // 1001.
        gameObject.GetComponent<Canvas> ().sortingOrder = 1000;
	}
	
	void OnDisable(){
        Debug.Log("SA Banner ondisable");

        // Unsubscribing here pairs with OnEnable, so enabling the object again doesn't add the
        // handlers twice.
        bannerView.OnBannerWasLoaded -= OnLoad;
        bannerView.OnBannerWasClicked -= OnClick;
        bannerView.OnBannerError -= OnError;
	}

	void OnLoad(){
	    Debug.Log("SA Banner onload");
		AdvertisingManager.instance.OnSuperAwesomeBannerLoaded ();		
		StartCoroutine(bannerView.DelayedLoad());
	}
	
	void OnClick(){
		Debug.Log("SA Banner onclick");
	}
	
	void OnError(){
		Debug.Log("SA Banner onerror");
        AdvertisingManager.instance.OnSuperAwesomeBannerError();
	}
} //End of code
