// The names of the promo popups are those that SettingsIni's settings use.
public enum PopupType {
	Clear,
	IAP,
	Wait,
	WaitIAP,
	WaitIAPRestore,
	SavedDrawing,
	Review,
	SpecificApp,
	NoAdsPromo,
	FacebookShareApp
}
