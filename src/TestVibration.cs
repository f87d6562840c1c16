/*
 * Shows an immediate-mode GUI with duration and period fields and buttons that start or stop
 * vibration through VibrationManager.
 */
using UnityEngine;

public class TestVibration : MonoBehaviour 
{
	string vibrationDuration = "3";
	string vibrationPeriod = "1";


	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnGUI()
	{
		GUI.Label(new Rect(0,0,100, 50), "duration:");
		vibrationDuration = GUI.TextField(new Rect(100,0,200, 50),vibrationDuration);
		GUI.Label(new Rect(0,50,100, 50), "period:");
		vibrationPeriod = GUI.TextField(new Rect(100,50,200, 50),vibrationPeriod);
			
		if(GUI.Button(new Rect(0, 100, 300, 50), "Vibrate!"))
		{
			// float.Parse throws a FormatException on text such as an empty field, and no
			// vibration starts.
			VibrationManager.getSingleton().vibrate(float.Parse(vibrationDuration),float.Parse(vibrationPeriod));
		}

		if(GUI.Button(new Rect(0, 150, 300, 50), "Stop"))
		{
			VibrationManager.getSingleton().stopVibration();
		}
	}
}
