/*
 * Manages two Android local notifications. On start it cancels any that are pending, and
 * ScheduleNotifications queues two reminders with the app name as title. A flag keeps repeated
 * calls from queuing duplicates while this component lives.
 */
using UnityEngine;

public class PushNotifier : MonoBehaviour {
	private bool NotificationsScheduled = false;

	// Use this for initialization
	void Start () {
        if (Application.platform == RuntimePlatform.Android) {
            SA_Singleton<UM_NotificationController>.instance.CancelAllLocalNotifications();
            NotificationsScheduled = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ScheduleNotifications() {
        if (!NotificationsScheduled && Application.platform == RuntimePlatform.Android) {
			// 86400 seconds is one day; the second reminder's 604800 seconds is seven days.
			SA_Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(SettingsTheme.AppName, SettingsLocale.PushText1, 86400);
			// ScheduleLocalNotification accepts timer in seconds
			SA_Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(SettingsTheme.AppName, SettingsLocale.PushText2, 604800);
			NotificationsScheduled = true;
		}
	}
}
