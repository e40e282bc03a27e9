/*
 * Sends Google Analytics event and screen hits, with one method per event category. Other scripts
 * reach it through a singleton that is looked up on first access. Start begins tracking and logs
 * the index screen. The index, canvas, coloring-page, saved-drawing and advertising events are
 * sent only when SettingsTheme.DoCollectAnalytics is set. Share, promo-popup and screen hits are
 * sent without that check.
 */
using UnityEngine;

public class Tracking : MonoBehaviour 
{
    static Tracking _instance;
    
    /// <summary>
    /// On first access it finds the scene's Tracking object and caches it. It stays null if the
    /// scene has none.
    /// </summary>
    public static Tracking instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<Tracking>();
            } 
            return _instance;
        }
    } 
	
	void Start () {
        // Tracking is started before the first screen hit is sent.
        GoogleAnalytics.StartTracking();
        logScreen("Index");
	}

    public void logIndexButtonEvent(string action)
    {
        if (SettingsTheme.DoCollectAnalytics)
        {
            // Each event uses the method's fixed category and the caller's action, with an empty
            // label and a value of -1.
            GoogleAnalytics.Client.SendEventHit("IndexButton", action, string.Empty, -1);
        }
    }

    public void logCanvasButtonEvent(string action)
    {
        if (SettingsTheme.DoCollectAnalytics)
        {
            GoogleAnalytics.Client.SendEventHit("CanvasButton", action, string.Empty, -1);
        }
    }

    public void logShareEvent(string action)
    {
        GoogleAnalytics.Client.SendEventHit("Share", action, string.Empty, -1);
    } 
    
    public void logPromoPopupEvent(string action)
    {
        GoogleAnalytics.Client.SendEventHit("PromoPopup", action, string.Empty, -1);
    }

    public void logSelectColoringPageEvent(string name)        
    {
        if (SettingsTheme.DoCollectAnalytics)
        {
            GoogleAnalytics.Client.SendEventHit("Coloringpage Selected", name, string.Empty, -1);
        }
    }

    public void logHandleSavedDrawingEvent(string action)
    {
        if (SettingsTheme.DoCollectAnalytics)
        {
            GoogleAnalytics.Client.SendEventHit("Saved Drawing Gallery", action, string.Empty, -1);
        }
    }

    public void logAdvertisingevent (string action) {
        if (SettingsTheme.DoCollectAnalytics) {
            GoogleAnalytics.Client.SendEventHit("Advertising", action, string.Empty, -1);
        }
    }

    public void logScreen(string screenName)
    {
        // Every screen name gets a prefix, so logScreen("Index") reports "_New: Index".
        GoogleAnalytics.Client.SendScreenHit("_New: " + screenName);
    }
}
