using UnityEngine;
using UnifiedIO;
#if !UNITY_WSA
using System.Xml.Serialization;
#endif
#if UNITY_WSA
using XPUtility;
#endif

[XmlRootAttribute (ElementName = "root")]
public class IniSettings {
	public int configUpdate = 0;
	public int start_delay = 0;
	public int start_freq = 0;
	public int min_seconds_before_first_promoscreen = 0;
	public int min_seconds_between_promoscreens = 0;
	public int schedule_push_notifications = 0;
	public int min_memory_for_review = 0;
	public int min_screenheight_for_review = 0;
	public string popup_at_start = null;
	public string popup_at_back_to_index = null;
	public string popup_at_app_close = null;
	public string popup_at_interstitial_close = null;
	public string popup_at_back_from_opened_ad = null;
	public string buttons_on_index = null;
	public string specific_app_packagename = null;
	public string ad_networks = null;
	public int use_superawesome_banner = 0;
}
