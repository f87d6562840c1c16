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

	/// <summary>What the last EndInit set up: the opened-notification handler.</summary>
	public static NotificationOpened notificationOpened;
	public static int startInitCount;

	public class UnityBuilder
	{
		internal NotificationOpened notificationOpenedDelegate;

		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
		{
			notificationOpenedDelegate = inNotificationOpenedDelegate;
			return this;
		}
		public void EndInit()
		{
			notificationOpened = notificationOpenedDelegate;
		}
	}

	public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
	{
		startInitCount++;
		return new UnityBuilder();
	}

	internal static void Reset() { notificationOpened = null; startInitCount = 0; }
}
