// Stand-in for the OneSignal push SDK (a push service): StartInit returns a builder that keeps the
// opened-notification handler; EndInit ends the setup. No device, no network.
using System.Collections.Generic;

public class OSNotification
{
	public Dictionary<string, object> payload = new Dictionary<string, object>();
	public override string ToString() { return "OSNotification"; }
}

public class OSNotificationAction
{
	public string actionID;
	public override string ToString() { return "OSNotificationAction " + actionID; }
}

public class OSNotificationOpenedResult
{
	public OSNotificationAction action;
	public OSNotification notification;
}

public class OneSignal
{
	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	/// <summary>The builder of the last StartInit.</summary>
	public static UnityBuilder builder;

	public class UnityBuilder
	{
		public string appID, googleProjectNumber;
		public NotificationOpened notificationOpenedDelegate;
		public bool initDone;

		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
		{
			notificationOpenedDelegate = inNotificationOpenedDelegate;
			return this;
		}
		public void EndInit() { initDone = true; }
	}

	public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
	{
		builder = new UnityBuilder { appID = appID, googleProjectNumber = googleProjectNumber };
		return builder;
	}
}
