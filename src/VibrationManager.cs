/*
 * Keeps one persistent vibration controller that repeats device vibration pulses over a requested
 * span. vibrate records the start time, span and pulse period and fires the first pulse; Update
 * then fires another pulse each time the period has passed, until the span ends. The on/off choice
 * lives in PlayerPrefs under the "vibrate" key, is loaded when the first instance wakes and is
 * written back whenever it changes.
 */
using UnityEngine;

public class VibrationManager : MonoBehaviour {

	private static VibrationManager vibrationManager = null;

	public const float MIN_VIBRATION_DURATION = 0.5f;

	private bool enableVibration;
	private float vibrationDuration;
	private float startVibrationTime;
	private float lastVibrationTime;
	private float vibrationPeriod = MIN_VIBRATION_DURATION;

	public static VibrationManager getSingleton()
	{
		return vibrationManager;
	}

	void Awake () {

        if(vibrationManager == null)
        {
            vibrationManager = this;
            DontDestroyOnLoad(this.gameObject);

            loadVibrationSettings();
        }

		// Runs after the assignment above, so only a later duplicate fails this test and is
		// destroyed.
		if (vibrationManager != this)
		{
			Destroy(this.gameObject);
		}
	}

	public void loadVibrationSettings()
	{
		setEnableVibration(PlayerPrefs.GetInt("vibrate", 1) > 0 ? true: false);
	}

	public void saveVibrationSettings()
	{
		PlayerPrefs.SetInt("vibrate", isVibrationEnable() ? 1: 0);
    }

    public void setEnableVibration(bool enable)
    {
        // Saves only on a real change; since the field starts false, loading a stored 1 writes it
        // back while a stored 0 writes nothing.
        if (isVibrationEnable() != enable)
        {
            if (!enable)
            {
                stopVibration();
            }

			enableVibration = enable;

            saveVibrationSettings();
        }
    }

    public bool isVibrationEnable()
    {
        return enableVibration;
    }

    public void vibrate()
    {
        vibrate(MIN_VIBRATION_DURATION, MIN_VIBRATION_DURATION);
    }

    public void vibrate(float duration)
    {
        vibrate(duration, MIN_VIBRATION_DURATION);
    }

    public void vibrate(float duration, float period)
    {
        if (enableVibration)
        {
            vibrationDuration = duration;
            startVibrationTime = Time.time;
            lastVibrationTime = startVibrationTime;
            vibrationPeriod = period;

            Handheld.Vibrate();
        }
    }

    public void stopVibration()
    {
        // A zero span makes the Update test fail, so pulses stop at once.
        vibrationDuration = 0.0f;
        startVibrationTime = 0.0f;
        lastVibrationTime = 0.0f;
        vibrationPeriod = MIN_VIBRATION_DURATION;
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        float time = Time.time;
        // With vibrate(2, 0.5), pulses follow each time more than 0.5 s has passed since the last
        // one, until 2 s have passed.
        if ((time - startVibrationTime) < vibrationDuration
            && (time - lastVibrationTime) > vibrationPeriod)
        {
            Handheld.Vibrate();

            lastVibrationTime = time;
        }
	}
}
