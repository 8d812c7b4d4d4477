// Stand-in for the OneSignal push notification SDK: there is no push server, so no notification
// arrives; it keeps the app ID, the opened-notification handler and the display option.
public class OSNotificationOpenedResult { }

public static class OneSignal {
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }
	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	public static OSInFocusDisplayOption inFocusDisplayType;
	static string appId;
	static NotificationOpened opened;

	public class Builder {
		public Builder HandleNotificationOpened(NotificationOpened handler) {
			opened = handler;
			return this;
		}
		public void EndInit() { }
	}

	public static Builder StartInit(string id) {
		appId = id;
		return new Builder();
	}
}
