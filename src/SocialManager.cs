using UnityEngine;

public class SocialManager : MonoBehaviour
{
    /// <summary>
    /// Lazily found on first access, so `instance` is null if no SocialManager is in the scene.
    /// </summary>
    static SocialManager _instance;

    public static SocialManager instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<SocialManager>();
            } 
            return _instance;
        }
    } 

    // References to the social buttons
    [SerializeField] public GameObject facebookButton;
    [SerializeField] public GameObject twitterButton;
    [SerializeField] public GameObject whatsappButton;
    
    // References to the social buttons in the gallery
    [SerializeField] public GameObject galleryFacebookButton;
    [SerializeField] public GameObject galleryTwitterButton;
    [SerializeField] public GameObject galleryWhatsappButton;
    
    private bool facebookInstalled = false;
    public bool FacebookInstalled {
        get { return facebookInstalled; }
    } 

    /// <summary>
    /// Restores the cached result of an earlier successful check, so FacebookInstalled is already
    /// true before this run's asynchronous package check answers.
    /// </summary>
    void Awake() {
        if (PlayerPrefs.GetInt("FBInstalled") == 1) {
            facebookInstalled = true;
        } 
    }

    void Start() {
        initSharePopup();
    }

    void OnDestroy() {
        AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
    }

    // Method that handles the share button in the app promotion popup
    public void ShareAppOnFacebook() {
        // Without Facebook this falls back to the page. The popup is closed in both cases.
        if (facebookInstalled) {
            UM_ShareUtility.FacebookShare(SettingsTheme.AppHttpUrl + "&lang=" + 
                                          SettingsLocale.LanguageCode + "&method=facebook");
            Tracking.instance.logShareEvent("Facebook: app promotion sharing opened");
        } else {
            OpenFacebookPage();
            Tracking.instance.logShareEvent("Facebook: directed to Facebook page");
        }
        PopupManager.instance.ClosePopup(PopupType.FacebookShareApp);
    }

    /* 
     * BASE LOGIC FOR THE SOCIAL MANAGER 
     */

    
    // Init the share popup (check for social network, left 'invisible' in the canvas)
    private void initSharePopup() {
        // Subscribe before the checks start so no result is missed. Each check answers separately,
        // so the handler runs once per package.
        AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
        SA_Singleton<AndroidNativeUtility>.instance.CheckIsPackageInstalled(
            "com.facebook.katana");
        SA_Singleton<AndroidNativeUtility>.instance.CheckIsPackageInstalled(
            "com.twitter.android");
        SA_Singleton<AndroidNativeUtility>.instance.CheckIsPackageInstalled(
            "com.whatsapp");
    }

    // Called when the package checks are done. We check for the social networks and set available buttons accordingly 
    public void OnPackageCheckResult(AN_PackageCheckResult res) {
        // A failed check leaves the buttons as they are in the scene, so only installed apps get a
        // visible button.
        if (res.IsSucceeded && res.packageName == "com.facebook.katana") {
            facebookButton.SetActive(true);
            galleryFacebookButton.SetActive(true);
            facebookInstalled = true;
            
            // Needed to rearrange the buttons, depending on installed or not
            WindowManager.instance.SetIndexPromoButtons(); 
            // Persisted so Awake on the next launch can set facebookInstalled before the check
            // answers.
            PlayerPrefs.SetInt("FBInstalled", 1);
        }
        // Without Facebook, the Facebook app-promotion popup is no longer offered.
        if (res.IsFailed && res.packageName == "com.facebook.katana") {
            PopupManager.instance.RemovePromoFromAvailableList(PopupType.FacebookShareApp);
        }
        
        if (res.IsSucceeded && res.packageName == "com.twitter.android") {
            twitterButton.SetActive(true);
            galleryTwitterButton.SetActive(true);
        }
        
        if (res.IsSucceeded && res.packageName == "com.whatsapp") {
            whatsappButton.SetActive(true);
            galleryWhatsappButton.SetActive(true);
        }
    }

    // Method to open our Facebook page in an external browser
    public void OpenFacebookPage() {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL ("http://facebook.com/examplestudio");
        }
        else { 
            Application.OpenURL ("http://www.facebook.com/examplestudio");
        } 
    }
    
    // Method that handles sharing of saved drawings (opened in a popup from the gallery)
    public void ShareImageFromGallery(string mode) {
        // ColoringPageThumbnail.activeThumbnail must be set. The image is read from disk before
        // the mode is checked, even for an unmatched mode.
        var image = SaveLoad.Instance.GetTextureFromDisk(
                        ColoringPageThumbnail.activeThumbnail.ColoringPageName + "_share.png"); 
        // Any mode other than these five strings shares nothing. Mail and WhatsApp use an Android
        // share intent aimed at that target.
        if (mode == "all") {
            UM_ShareUtility.ShareMedia(SettingsLocale.ShareTitle, 
                                       SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, image); 
        } else if (mode == "face") {
            UM_ShareUtility.FacebookShare(
                SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, image); 

        } else if (mode == "mail") {
            AndroidSocialGate.StartShareIntent(
                SettingsLocale.ShareTitle, SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, image, "mail");  

        } else if (mode == "twit") {
            UM_ShareUtility.TwitterShare(
                SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, image); 

        } else if (mode == "whatsapp") {
            AndroidSocialGate.StartShareIntent(
                SettingsLocale.ShareTitle, SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, image, "com.whatsapp"); 
        }
        
    }
}
