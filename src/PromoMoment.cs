/// <summary>
/// The points at which PopupManager may show a promo named in settings.
/// </summary>
public enum PromoMoment {
	Start,
	BackToIndex,
	AppClose,
	InterstitialClose,
	BackFromOpenedAd
}
