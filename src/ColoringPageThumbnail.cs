using UnityEngine;

public class ColoringPageThumbnail : MonoBehaviour {

	// the saved drawing whose popup is open in the gallery
	public static ColoringPageThumbnail activeThumbnail;

	public string ColoringPageName;
	public bool IsColoringPage = true;
	public bool IsSavedDrawing;
	public bool IsMysteryColoringPage;

	public GameObject highlight;

	public void Click() {
		if (IsSavedDrawing) {
			activeThumbnail = this;
			PopupManager.instance.ShowSavedDrawingPopup(true);
			Tracking.instance.logHandleSavedDrawingEvent("Open popup");
		} else {
			WindowManager.instance.OpenThumbnail(gameObject);
		}
	}

	public void ShowClick() {
		highlight.SetActive(true);
	}

	public void ResetClick() {
		highlight.SetActive(false);
	}
}
