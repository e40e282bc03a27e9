/*
 * Shows and closes the app's popup screens, each found in the popups array by its PopupType. Start
 * counts app starts and stores the first start time in PlayerPrefs, then after two frames asks for
 * a promo at the Start moment. handlePromoPopupMoment takes the popup name that the ini settings
 * give for a moment. It shows that popup only while the promo is still available and the timing,
 * device and start-count checks pass. The ad callbacks set adOpened, so the next regained focus
 * runs the BackFromOpenedAd moment once.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour {

	private static PopupManager _instance;
	/// <summary>
	/// Found with FindObjectOfType on first use and then cached. A destroyed instance compares
	/// equal to null, which starts a new search.
	/// </summary>
	public static PopupManager instance{ get{ if(_instance == null) _instance = GameObject.FindObjectOfType<PopupManager>(); return _instance;}}

	public PopupScreen[] popups;
	public Text specificAppText;

	/// <summary>
	/// Only these four types can ever be shown as promos. RemovePromoFromAvailableList shrinks the
	/// list for this session only.
	/// </summary>
	private List<PopupType> availablePromos = new List<PopupType> { PopupType.Review, PopupType.SpecificApp, PopupType.NoAdsPromo, PopupType.FacebookShareApp };
	// an ad took the user out of the app
	private bool adOpened;

	IEnumerator Start () {
		// GetInt gives 0 for a missing key, so only the first run stores the time.
		if (PlayerPrefs.GetInt("firstStartSeconds") == 0) {
			PlayerPrefs.SetInt("firstStartSeconds", secondsNow());
		}
		PlayerPrefs.SetInt("starts", PlayerPrefs.GetInt("starts") + 1);
		SetSpecificAppPopup();
		// after AdvertisingManager has started (it waits a frame), so that ShowAds holds
		yield return null;
		yield return null;
		handlePromoPopupMoment(PromoMoment.Start);
	}

	void OnApplicationFocus (bool focus) {
		if (focus && adOpened) {
			adOpened = false;
			handlePromoPopupMoment(PromoMoment.BackFromOpenedAd);
		}
	}

	// seconds since 2015, as PromoPopupScreen counts them
	private int secondsNow () {
		return (int) (DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds;
	}

	private PopupScreen getPopup (PopupType type) {
		return Array.Find(popups, popup => popup.Type == type);
	}

	private void showPopup (PopupType type, bool show) {
		if (show) {
			getPopup(type).Show();
		} else {
			getPopup(type).Close();
		}
	}

	public void ShowClearPopup (bool show) { showPopup(PopupType.Clear, show); }
	public void ShowIAPPopup (bool show) { showPopup(PopupType.IAP, show); }
	public void WaitForIAP (bool show) { showPopup(PopupType.WaitIAP, show); }
	public void WaitForIAPRestore (bool show) { showPopup(PopupType.WaitIAPRestore, show); }
	public void ShowWait (bool show) { showPopup(PopupType.Wait, show); }
	public void ShowSavedDrawingPopup (bool show) { showPopup(PopupType.SavedDrawing, show); }

	// the yes button of the clear popup
	public void ClearPopupYes () {
		DrawerMain.instance.ClearCanvas();
		ShowClearPopup(false);
	}

	public bool AnyPopupOpen {
		get { return Array.Exists(popups, popup => popup.gameObject.activeSelf); }
	}

	public void CloseAllPopups () {
		foreach (PopupScreen popup in popups) {
			popup.Close();
		}
	}

	public void ClosePopup (PopupType type) {
		getPopup(type).Close();
	}

	public void RemovePromoFromAvailableList (PopupType type) {
		availablePromos.Remove(type);
	}

	public void SetSpecificAppPopup () {
		specificAppText.text = SettingsLocale.GetOtherAppPromoText(SettingsIni.iniSettings.specific_app_packagename);
	}

	// the button of the specific app popup
	public void OpenSpecificApp () {
		Tracking.instance.logPromoPopupEvent("Open " + SettingsIni.iniSettings.specific_app_packagename);
		Application.OpenURL("market://details?id=" + SettingsIni.iniSettings.specific_app_packagename);
		ClosePopup(PopupType.SpecificApp);
	}

	public void InterstitialOpened () {
		adOpened = true;
	}

	public void BannerOpened () {
		adOpened = true;
	}

	public void handlePromoPopupMoment (PromoMoment moment) {
		IniSettings settings = SettingsIni.iniSettings;
		string popupName = moment == PromoMoment.Start ? settings.popup_at_start
			: moment == PromoMoment.BackToIndex ? settings.popup_at_back_to_index
			: moment == PromoMoment.AppClose ? settings.popup_at_app_close
			: moment == PromoMoment.InterstitialClose ? settings.popup_at_interstitial_close
			: settings.popup_at_back_from_opened_ad;

		PopupType type;
		// An empty or unknown name fails to parse, and a parsed type that is not a promo, such as
		// Clear, is not in the list. In either case nothing is shown.
		if (!Enum.TryParse(popupName, out type) || !availablePromos.Contains(type)) {
			return;
		}
		int now = secondsNow();
		if (now - PlayerPrefs.GetInt("firstStartSeconds") < settings.min_seconds_before_first_promoscreen ||
			now - PromoPopupScreen.SecondsLastPromo < settings.min_seconds_between_promoscreens) {
			return;
		}
		if (type == PopupType.Review &&
			(SystemInfo.systemMemorySize < settings.min_memory_for_review || Screen.height < settings.min_screenheight_for_review)) {
			return;
		}
		if (moment == PromoMoment.Start) {
			int starts = PlayerPrefs.GetInt("starts");
			// With start_delay 3 and start_freq 2, starts 3, 5 and 7 pass while 1, 2 and 4 do not.
			// A start_freq of 0 or less counts as 1.
			if (starts < settings.start_delay || (starts - settings.start_delay) % Mathf.Max(1, settings.start_freq) != 0) {
				return;
			}
		}

		PopupScreen popup = getPopup(type);
		popup.Show();
		// Show is virtual, so the event is logged only if the popup really became active.
		if (popup.gameObject.activeSelf) {
			Tracking.instance.logPromoPopupEvent("Show " + type + " at " + moment);
		}
	}
}
