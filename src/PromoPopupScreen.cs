/*
 * Controls whether a promotional popup is shown and keeps two values in PlayerPrefs: a per-popup
 * opt-out flag stored under the popup type's name, and a shared timestamp of the last promo,
 * counted in seconds from a fixed reference date. Show honours the opt-out, while ForceShow skips
 * that check. Both paths still skip the no-ads and share-app popups when those cannot apply, and
 * both stamp the time on display.
 */
using UnityEngine;
using System;

public class PromoPopupScreen : PopupScreen {

	private bool dontAsk = false;
	/// <summary>
	/// Static, so every promo popup instance shares one last-shown time, which is mirrored to the
	/// "SecondsLastPromo" preference by the setter.
	/// </summary>
	private static int secondsLastPromo = 0;
	public static int SecondsLastPromo {
		get {
			return secondsLastPromo;
		}
		set {
			secondsLastPromo = value;
			PlayerPrefs.SetInt("SecondsLastPromo", value);
		}
	}

	public bool DontAsk {
		get {
			return dontAsk;
		}
		set {
			dontAsk = value;
			if (value)
			{
				PlayerPrefs.SetInt(this.Type.ToString(), 1);
				// Opting out also removes this type from the popup manager's list of available
				// promos, so the manager stops offering it; opting back in does not re-add it
				// here.
				PopupManager.instance.RemovePromoFromAvailableList(this.Type);
			}
			else
			{
				PlayerPrefs.SetInt(this.Type.ToString(), 0);
			}
		}
	}

	protected override void Awake() {
		base.Awake();
		if (PlayerPrefs.GetInt(this.Type.ToString()) == 1)
		{
		    dontAsk = true;
		}
		// On a fresh process the static is 0. It is restored from prefs if a value was saved;
		// otherwise it is set to now, so a first launch counts as if a promo had just been shown.
		if (secondsLastPromo == 0 && PlayerPrefs.GetInt("SecondsLastPromo") > 0)
		{
			secondsLastPromo = PlayerPrefs.GetInt("SecondsLastPromo");
		}
		else if (secondsLastPromo == 0)
		{
			SecondsLastPromo = (int) (DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds;
		}
	}

	public override void Show()
	{
		if (DontAsk)
		{
			return;
		}
		if (Type == PopupType.NoAdsPromo && !AdvertisingManager.instance.ShowAds)
		{
			return;
		}
		if (Type == PopupType.FacebookShareApp && !SocialManager.instance.FacebookInstalled)
		{
			return;
		}
		if (!DontAsk)
		{
			base.Show();
			SecondsLastPromo = (int) (DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds;
		}
	}

	public void ForceShow()
	{
		if (Type == PopupType.NoAdsPromo && !AdvertisingManager.instance.ShowAds)
		{
			return;
		}
		if (Type == PopupType.FacebookShareApp && !SocialManager.instance.FacebookInstalled)
		{
			return;
		}
		base.Show();
		SecondsLastPromo = (int) (DateTime.Now - new DateTime(2015, 1, 1)).TotalSeconds;
	}

	public void SetNoMore()
	{
		DontAsk = true;
	}

	public void SetAgain()
	{
		DontAsk = false;
	}
}
