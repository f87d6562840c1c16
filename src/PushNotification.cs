/*
 * Keeps one push-notification object alive across scene loads and starts the OneSignal SDK from
 * it. Awake keeps the first instance as the singleton and destroys any later copy; Start then
 * registers a handler for opened notifications, which only logs when debug is on.
 */
using UnityEngine;

public class PushNotification : MonoBehaviour
{ 
    private static PushNotification pushNotification = null;  

    private static bool debug = false;

	public static PushNotification getSingleton()
	{
		return pushNotification;
	}
	
    void Awake()
    {
        // The first instance claims the singleton; any later instance fails the second check and
        // destroys its own GameObject.
        if( pushNotification == null ) {
            pushNotification = this;
            DontDestroyOnLoad(gameObject);
        }  
        if(pushNotification != this) {
            Destroy(gameObject);
        }
    }
	
    /* Initializes the Unity side of OneSignal. */
    void Start()
    {
        if (debug)
            Debug.Log("PushNotification.Start");

        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
                     .HandleNotificationOpened(HandleNotificationOpened)
                     .EndInit();
    }

	private static OneSignal.NotificationOpened el;
	
    /* This is the code that is processed when a user clicks through the notification. */
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        if (debug)
            Debug.Log("PushNotification.HandleNotificationOpened result=" + result.action+": " + result.notification);
    }
}
