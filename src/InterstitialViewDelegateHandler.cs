/*
 * Connects a child SuperAwesome interstitial to AdvertisingManager and to a backdrop object. It
 * keeps the view's isReady flag current, which the manager checks before showing or closing.
 */
using UnityEngine;

public class InterstitialViewDelegateHandler : MonoBehaviour
{	
	public SuperAwesome.InterstitialView interstitial;
	[SerializeField] private GameObject backdrop;

	void Start()
	{
		interstitial = gameObject.GetComponentInChildren<SuperAwesome.InterstitialView>();
		interstitial.OnInterstitialWasLoaded += OnLoad;
		interstitial.OnInterstitialWasOpened += OnOpened;
		interstitial.OnInterstitialWasClicked += OnClick;
		interstitial.OnInterstitialWasClosed += OnClosed;
		interstitial.OnInterstitialError += OnError;
        // A sorting order of 1001 puts the interstitial canvas above the banner canvas at 1000.
        gameObject.GetComponent<Canvas>().sortingOrder = 1001;
	}
	
	void OnLoad()
	{
		interstitial.isReady = true;
		// Shows the ad straight away when the view's display flag is set.
		if (interstitial.display) {
			interstitial.Show ();
		}
	}

	void OnOpened()
	{
		AdvertisingManager.instance.OnSuperAwesomeInterstitialOpened ();
		backdrop.SetActive (true);
	}

	void OnClick()
	{
        // A click is handled like a close, so the manager restores the banner and the busy state.
        interstitial.Hide();
        backdrop.SetActive(false);
        AdvertisingManager.instance.OnSuperAwesomeInterstitialClosed();
        interstitial.isReady = false;
	}

	void OnClosed()
	{
		AdvertisingManager.instance.OnSuperAwesomeInterstitialClosed();
        interstitial.isReady = false;
        backdrop.SetActive(false);
	}

	void OnError()
	{
	}
}
