/*
 * Holds the app's fixed configuration as static values behind read-only properties: the package
 * and store URLs, ad network switches and IDs, screen-size values and the ordered coloring page
 * list. Start fills the two values that are not constant, the market URL and the localized app
 * name. It also shows the vanes and boy objects when useVanesBoy is set.
 */
using UnityEngine;

public class SettingsTheme : MonoBehaviour {
	public GameObject vanes;
	public GameObject boy;
	public bool useVanesBoy = true;

	/// <summary>
	/// Static initializers run in textual order, so packageName must stay above appHttpUrl, or the
	/// URL would be built with an empty package part.
	/// </summary>
	static string packageName = "com.princess.coloring";
	static string appHttpUrl = "http://store.example/?app=" + packageName;
	/// <summary>
	/// appMarketUrl stays null and appName stays empty until Start runs, so a reader that runs
	/// earlier gets those values.
	/// </summary>
	static string appMarketUrl;	
	static string appName = string.Empty;	

    static bool useAdColony = true;
	static string adColonyAppID = "YOUR_ADCOLONY_APP_ID";
	static string adColonyZoneID = "YOUR_ADCOLONY_ZONE_ID";

    static bool useChartboost = true;

    static bool useSuperAwesome = true;
    static string superAwesomeSmallBannerID = "YOUR_SUPERAWESOME_SMALL_BANNER_ID";
    static string superAwesomeLargeBannerID = "YOUR_SUPERAWESOME_LARGE_BANNER_ID";
    static string superAwesomeSmallInterstitialID = "YOUR_SUPERAWESOME_SMALL_INTERSTITIAL_ID";
    static string superAwesomeLargeInterstitialID = "YOUR_SUPERAWESOME_LARGE_INTERSTITIAL_ID";

    static bool doShowZoomExplain = false;

	static bool doCollectAnalytics = true;

	/// <summary>
	/// Exposed for other code and not read anywhere in this class.
	/// </summary>
	public static int smallScreenHeight = 900;
	public static int maxColoringPagesOnSmallScreenHeight = 59;
	/// <summary>
	/// Page names in the order they are listed; blank lines group related pages.
	/// </summary>
	public static string[] sortedColoringPages = {
		"Princess_face_9",
		"Princess_face_1",
					
        "Princess_princess-in-dress_5_UPDATED",
	"Princess_princess-in-dress_3_UPDATED",
		
        "Princess-and-horse_6",
		"Princess-and-horse_7",
		
	};

	/// <summary>
	/// Empty, so no page is named as unsuited.
	/// </summary>
	public static string[] notSuitedForSmallScreensColoringPages = {};
	
	public static string PackageName {
		get { return packageName; }
	}

	public static string AppMarketUrl {
		get { return appMarketUrl; }
	}

	public static string AppHttpUrl {
		get { return appHttpUrl; }
	}

	public static string AppName {
		get { return appName; }
	}

    public static bool UseAdColony {
		get { return useAdColony; }
	}

	public static string AdColonyAppID {
		get { return adColonyAppID; }
	}

	public static string AdColonyZoneID {
		get { return adColonyZoneID; }
	}

    public static bool UseChartboost {
		get { return useChartboost; }
	}

    public static bool UseSuperAwesome {
        get { return useSuperAwesome; }
    }

    public static string SuperAwesomeSmallBannerID {
        get { return superAwesomeSmallBannerID; }
    }

    public static string SuperAwesomeLargeBannerID {
        get { return superAwesomeLargeBannerID; }
    }

    public static string SuperAwesomeSmallInterstitialID {
        get { return superAwesomeSmallInterstitialID; }
    }

    public static string SuperAwesomeLargeInterstitialID {
        get { return superAwesomeLargeInterstitialID; }
    }

    public static bool DoShowZoomExplain {
		get { return doShowZoomExplain; }
	}

	public static bool DoCollectAnalytics {
		get { return doCollectAnalytics; }
	}

	void Start() {
		// Built from packageName at Start and prefixed with the market scheme.
		appMarketUrl = "market://details?id=" + packageName;

		// Both objects must be assigned when this is true. When it is false, they keep whatever
		// active state the scene gives them.
		if(useVanesBoy) {
			vanes.SetActive(true);
			boy.SetActive(true);
		}
		
		// Same eight languages as SettingsLocale; every other language gets the default name.
		switch(Application.systemLanguage) {
		case SystemLanguage.Dutch:
			appName = "Prinses kleurboek";
			break;
		case SystemLanguage.German:				
			appName = "Prinzessin malen für Kinder";
			break;
		case SystemLanguage.French:				
			appName = "Jeux des Filles";
			break;
		case SystemLanguage.Portuguese:				
			appName = "Coloriage Princesse";
			break;
		case SystemLanguage.Spanish:			
			appName = "Princesa Colorear";
			break;
		case SystemLanguage.Italian:			
			appName = "Principessa da Colorare";
			break;
		case SystemLanguage.Russian:		
			appName = "Принцесса раскраска";
			break;
		case SystemLanguage.ChineseSimplified:					
			appName = "公主著色";
			break;
		default:
			appName = "Princess Coloring Game";
			break;
		}
	}

	public void LoadAndOrderColoringThumbnails() {
	}

	void Update () {
	}
}
