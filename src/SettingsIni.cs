/*
 * Keeps the app's remote configuration in a static IniSettings object backed by PlayerPrefs. On
 * Awake it seeds default values the first time, copies the stored prefs into iniSettings, and
 * starts a web fetch when the last successful fetch is older than the configured interval. The
 * fetch parses an XML reply and keeps it only if it parses and contains popup_at_start. It then
 * replaces iniSettings, writes every value back to PlayerPrefs, stamps the fetch time and asks the
 * popup, window and advertising managers to reapply the settings.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class SettingsIni : MonoBehaviour {
    /// <summary>
    /// Shared static instance. The fetch replaces it with a new object rather than editing it, so
    /// code holding the old reference keeps the old values.
    /// </summary>
    public static IniSettings iniSettings = new IniSettings();

    public SettingsTheme themeSettings;
    public WindowManager windowManager;

    void Awake() {
        // First load, before ever checking the website, so to set default values
        if (PlayerPrefs.GetFloat ("lastConfigUpdate") == 0) {
            PlayerPrefs.SetInt ("configUpdate", 0);
            PlayerPrefs.SetInt ("start_delay", 3);
            PlayerPrefs.SetInt ("start_freq", 2);
            PlayerPrefs.SetString ("popup_at_start", "Review");
            PlayerPrefs.SetString ("popup_at_back_to_index", "none");
            PlayerPrefs.SetString ("popup_at_app_close", "SpecificApp");
            PlayerPrefs.SetString ("popup_at_interstitial_close", "none");
            PlayerPrefs.SetString ("popup_at_back_from_opened_ad", "NoAdsPromo");
            PlayerPrefs.SetInt ("min_seconds_before_first_promoscreen", 300);
            PlayerPrefs.SetInt ("min_seconds_between_promoscreens", 180);
            PlayerPrefs.SetString ("buttons_on_index", "review,iap,moreapps");
            PlayerPrefs.SetString ("specific_app_packagename", "com.coloring.kids");
            PlayerPrefs.SetInt ("schedule_push_notifications", 1);
            PlayerPrefs.SetInt ("min_memory_for_review", 900);
            PlayerPrefs.SetInt ("min_screenheight_for_review", 700);
            PlayerPrefs.SetString ("ad_networks", "admob");
            PlayerPrefs.SetInt ("use_superawesome_banner", 0);
        }

        // Read back from PlayerPrefs even right after seeding, so iniSettings always mirrors what
        // is stored.
        iniSettings.configUpdate = PlayerPrefs.GetInt("configUpdate");
        iniSettings.start_delay = PlayerPrefs.GetInt("start_delay");
        iniSettings.start_freq = PlayerPrefs.GetInt("start_freq");
        iniSettings.popup_at_start = PlayerPrefs.GetString("popup_at_start");
        iniSettings.popup_at_back_to_index = PlayerPrefs.GetString("popup_at_back_to_index");
        iniSettings.popup_at_app_close = PlayerPrefs.GetString("popup_at_app_close");
        iniSettings.popup_at_interstitial_close = PlayerPrefs.GetString("popup_at_interstitial_close");
        iniSettings.popup_at_back_from_opened_ad = PlayerPrefs.GetString("popup_at_back_from_opened_ad");
        iniSettings.min_seconds_before_first_promoscreen = PlayerPrefs.GetInt("min_seconds_before_first_promoscreen");
        iniSettings.min_seconds_between_promoscreens = PlayerPrefs.GetInt ("min_seconds_between_promoscreens");
        iniSettings.buttons_on_index = PlayerPrefs.GetString("buttons_on_index");
        iniSettings.specific_app_packagename = PlayerPrefs.GetString("specific_app_packagename");
        iniSettings.schedule_push_notifications = PlayerPrefs.GetInt("schedule_push_notifications");
        iniSettings.min_memory_for_review = PlayerPrefs.GetInt("min_memory_for_review");
        iniSettings.min_screenheight_for_review = PlayerPrefs.GetInt("min_screenheight_for_review");
        iniSettings.ad_networks = PlayerPrefs.GetString("ad_networks");
        iniSettings.use_superawesome_banner = PlayerPrefs.GetInt("use_superawesome_banner");

        // OADate counts days and configUpdate is divided by 24, so configUpdate counts hours: with
        // configUpdate 12, a fetch starts once more than 0.5 days have passed. Before any
        // successful fetch lastConfigUpdate is 0, so the difference is the whole current OADate
        // and a fetch always starts.
        if ((float)DateTime.Now.ToOADate () - PlayerPrefs.GetFloat ("lastConfigUpdate") > (iniSettings.configUpdate / 24f))
            StartCoroutine (UpdateSettingsFromWebService ());
    }

    IEnumerator UpdateSettingsFromWebService() {
        string url = "https://settings.example/appsettings4/?id=" + SettingsTheme.PackageName;
        var www = new WWW (url);
        yield return www;

        string xml = www.text;
        www.Dispose ();

        // Trial parse into a throwaway object. A failed request or bad XML ends the coroutine here
        // with iniSettings, PlayerPrefs and lastConfigUpdate untouched, so the next Awake tries
        // again.
        try {
            IniSettings testini = SettingsIni.Deserialize<IniSettings> (xml);
            // A reply without popup_at_start is rejected the same way as a parse error.
            if (testini.popup_at_start == null) {
                throw new ArgumentNullException ();
            }
        } catch (Exception e) {
            Debug.Log ("inisettings: malformed XML " + e.Message);
            yield break;
        }

        // Parsed a second time so the shared instance is only replaced after the reply has passed
        // the checks above.
        iniSettings = SettingsIni.Deserialize<IniSettings> (xml);

        PlayerPrefs.SetInt("configUpdate", iniSettings.configUpdate);
        PlayerPrefs.SetInt("start_delay", iniSettings.start_delay);
        PlayerPrefs.SetInt("start_freq", iniSettings.start_freq);
        PlayerPrefs.SetString("popup_at_start", iniSettings.popup_at_start);
        PlayerPrefs.SetString("popup_at_back_to_index", iniSettings.popup_at_back_to_index);
        PlayerPrefs.SetString("popup_at_app_close", iniSettings.popup_at_app_close);
        PlayerPrefs.SetString("popup_at_interstitial_close", iniSettings.popup_at_interstitial_close);
        PlayerPrefs.SetString("popup_at_back_from_opened_ad", iniSettings.popup_at_back_from_opened_ad);
        PlayerPrefs.SetInt("min_seconds_before_first_promoscreen", iniSettings.min_seconds_before_first_promoscreen);
        PlayerPrefs.SetInt("min_seconds_between_promoscreens", iniSettings.min_seconds_between_promoscreens);
        PlayerPrefs.SetString("buttons_on_index", iniSettings.buttons_on_index);
        PlayerPrefs.SetString("specific_app_packagename", iniSettings.specific_app_packagename);
        PlayerPrefs.SetInt("schedule_push_notifications", iniSettings.schedule_push_notifications);
        PlayerPrefs.SetInt("min_memory_for_review", iniSettings.min_memory_for_review);
        PlayerPrefs.SetInt("min_screenheight_for_review", iniSettings.min_screenheight_for_review);
        PlayerPrefs.SetString("ad_networks", iniSettings.ad_networks);
        PlayerPrefs.SetInt("use_superawesome_banner", iniSettings.use_superawesome_banner);
        // Stamped after all values are stored; this restarts the interval tested in Awake.
        PlayerPrefs.SetFloat ("lastConfigUpdate", (float)DateTime.Now.ToOADate ());

        // Now update some stuff which depends on the config
        PopupManager.instance.SetSpecificAppPopup();
        WindowManager.instance.SetIndexPromoButtons();
        AdvertisingManager.instance.initInterstitials();
    }

    /// <summary>
    /// Generic XmlSerializer helper that throws if the text is malformed or does not match T, which
    /// the coroutine catches. XmlResolver is null, so the reader resolves no external references
    /// named in the document.
    /// </summary>
    public static T Deserialize<T>(string xml) {
        T result;
        var serializer = new XmlSerializer(typeof(T));
        using (TextReader reader = new StringReader(xml)) {
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null })) {
                result = (T)serializer.Deserialize(xmlReader);
            }
        }
        return result;
    }
}
