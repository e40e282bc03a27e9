/*
 * Switches the app between its index, page picker, gallery and canvas screens, keeping exactly one
 * of them active, and logs each switch with Tracking. The Escape key, which is the Android back
 * button, steps back through popups, the canvas and the other screens, and at the index it offers
 * the app-close promo before quitting. The class also drives the tool toggles and the colour and
 * stamp scroll bars, and shows the index promo buttons that the ini settings name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class WindowManager : MonoBehaviour {

	private static WindowManager _instance;
	public static WindowManager instance{ get{ if(_instance == null) _instance = GameObject.FindObjectOfType<WindowManager>(); return _instance;}}

	public GameObject indexScreen, pagePicker, gallery, canvasScreen;
	public GameObject galleryButton, rainbowButton, firstColorButton;
	public GameObject[] buttonBackgrounds, buttonBackgroundsOnWhite;
	// named as in iniSettings.buttons_on_index
	public GameObject[] indexPromoButtons;
	public Toggle lineToggle, fillToggle, stampToggle, eraserToggle;
	public ShowExtendBar extendBar;
	public ShowColorPagePicker colorPagePicker;
	public ScrollRect colorScrollRect, stampScrollRect;
	public Coloring coloring;
	public SetPerformance setPerformance;

	/// <summary>
	/// Stored by RegisterColorScrollPosition and put back by RebuildColorBar. It stays 0 until it
	/// is first stored.
	/// </summary>
	private float colorScrollPosition;

	void Start () {
		SetIndexPromoButtons();
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			handleBackKey();
		}
	}

	#region Screens

	private void showScreen(GameObject screen, string page) {
		// Each screen is compared with the one passed in, so exactly that one is active; any other
		// object hides all four.
		indexScreen.SetActive(screen == indexScreen);
		pagePicker.SetActive(screen == pagePicker);
		gallery.SetActive(screen == gallery);
		canvasScreen.SetActive(screen == canvasScreen);
		setPerformance.setAnimations(page);
	}

	public void ShowIndex() {
		colorPagePicker.ShowPickerPage(false);
		showScreen(indexScreen, "index");
		Tracking.instance.logScreen("Index");
	}

	public void ShowPagePicker() {
		colorPagePicker.ShowPickerPage(true);
		showScreen(pagePicker, "selectcoloringpage");
		Tracking.instance.logScreen("Select Coloring Page");
	}

	public void ShowGallery() {
		showScreen(gallery, "selectsaveddrawingpage");
		Tracking.instance.logScreen("Gallery");
	}

	private void toCanvas() {
		showScreen(canvasScreen, "canvas");
	}

	public void OpenThumbnail(GameObject thumbnail) {
		toCanvas();
		coloring.loadKleurplaatFromImage(thumbnail);
	}

	// the open button of the saved drawing popup
	public void OpenActiveThumbnail() {
		PopupManager.instance.ClosePopup(PopupType.SavedDrawing);
		// ColoringPageThumbnail.activeThumbnail must be set before this runs.
		OpenThumbnail(ColoringPageThumbnail.activeThumbnail.gameObject);
	}

	public void OpenClearPage() {
		toCanvas();
		coloring.ShowClearCanvas();
	}

	public void OpenMysteryPage() {
		toCanvas();
		coloring.ShowMysteryCanvas();
	}

	// the back button of the canvas: the interstitial comes first, then CanvasToIndexPhase2
	public void CanvasToIndex() {
		SaveLoad.Instance.SaveTotalDrawing();
		DrawerMain.instance.DrawingEnabled = false;
		AdvertisingManager.instance.ShowInterstitial();
	}

	public void CanvasToIndexPhase2() {
		ShowIndex();
		PopupManager.instance.handlePromoPopupMoment(PromoMoment.BackToIndex);
	}

	private void handleBackKey() {
		// Runs on every back press, before any of the branches below.
		AdvertisingManager.instance.HandleBackButton();
		// The order is: open popups close first, then the canvas goes back by way of the ad, then
		// any other screen returns to the index.
		if (PopupManager.instance.AnyPopupOpen) {
			PopupManager.instance.CloseAllPopups();
		} else if (canvasScreen.activeSelf) {
			CanvasToIndex();
		} else if (!indexScreen.activeSelf) {
			ShowIndex();
		} else {
			PopupManager.instance.handlePromoPopupMoment(PromoMoment.AppClose);
			// Quits only when the AppClose moment opened no popup. If a promo did appear, the next
			// press closes it and the press after that asks for the promo again.
			if (!PopupManager.instance.AnyPopupOpen) {
				Application.Quit();
			}
		}
	}

	#endregion

	#region Tools and colours

	// switching the toggle on runs what it is wired to (DrawerMain and ShowExtendBar)
	public void ActivateDrawingToolButton(string tool, bool showExtendBar) {
		// Any name other than Fill, Stamp or Eraser, including an unknown one, selects the line
		// tool.
		Toggle toggle = tool == "Fill" ? fillToggle : tool == "Stamp" ? stampToggle : tool == "Eraser" ? eraserToggle : lineToggle;
		toggle.isOn = true;
		// Hidden after isOn is set, since the toggle's listeners run first and may show the bar.
		if (!showExtendBar) {
			extendBar.SetShown(false);
		}
	}

	public void ResetColorBar() {
		colorScrollRect.horizontalNormalizedPosition = 0;
		DrawerMain.instance.ChangeCurColor(firstColorButton);
	}

	public IEnumerator ShowColorScrollExample() {
		return scrollExample(colorScrollRect);
	}

	public IEnumerator ShowStampScrollExample() {
		return scrollExample(stampScrollRect);
	}

	// moves the bar a little and back, to show that it scrolls
	private IEnumerator scrollExample(ScrollRect scrollRect) {
		float start = scrollRect.horizontalNormalizedPosition;
		for (int i = 1; i <= 20; i++) {
			// The offset rises by 0.01 per frame to 0.10 at i = 10, then falls back to 0 at i =
			// 20, over twenty frames in all.
			scrollRect.horizontalNormalizedPosition = start + 0.01f * (i <= 10 ? i : 20 - i);
			yield return null;
		}
		scrollRect.horizontalNormalizedPosition = start;
	}

	public void ActivateRainbowTool(bool active) {
		rainbowButton.SetActive(active);
	}

	public void SetButtonbackgroundsOnWhiteColor(bool onWhite) {
		foreach (GameObject background in buttonBackgrounds) background.SetActive(!onWhite);
		foreach (GameObject background in buttonBackgroundsOnWhite) background.SetActive(onWhite);
	}

	public void RegisterColorScrollPosition() {
		colorScrollPosition = colorScrollRect.horizontalNormalizedPosition;
	}

	public void RebuildColorBar() {
		colorScrollRect.horizontalNormalizedPosition = colorScrollPosition;
	}

	#endregion

	#region Index buttons

	public void MakeGalleryButtonActive(bool active) {
		galleryButton.SetActive(active);
	}

	public void SetIndexPromoButtons() {
		// The names are split without trimming, so "gallery, facebook" yields " facebook", which
		// matches no button. Names are compared case-sensitively.
		string[] wanted = SettingsIni.iniSettings.buttons_on_index.Split(',');
		foreach (GameObject button in indexPromoButtons) {
			bool show = Array.IndexOf(wanted, button.name) >= 0;
			if (button.name == "facebook") {
				// The facebook button is shown only if the setting names it and SocialManager
				// reports Facebook as installed.
				show = show && SocialManager.instance.FacebookInstalled;
			}
			button.SetActive(show);
		}
	}

	#endregion
}
