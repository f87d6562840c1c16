/*
 * Runs the first panel shown at launch. Start chooses the UI language, starts the sound and
 * Facebook singletons and calls OneSignal's init. OnEnable and Update use the same two-frame alpha
 * fade-in as the other menus. Escape goes to the quit-confirm listener instead of leaving. Leaving
 * loads the tutorial data and, when the tutorial is on, sends the player to the character select
 * panel instead of the menu the caller asked for.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisclaimerEventListener : MonoBehaviour {

	
	public GameObject disclaimerPanel;
    public GameObject selectCharactePanel;
    public QuitConfirmEventListener quitConfirmEventListener;
	
	GameObject nextMenu;
    private int enableFlag;
	
	// Use this for initialization
	void Start()
	{
        // A saved "th" chooses Thai, and any other saved value chooses English. With nothing
        // saved, a Thai system language chooses Thai and saves "th". Any other system language
        // chooses English and saves "en", so the system language is checked only once.
        if(PlayerPrefs.HasKey("lang"))
        {
            string lang = PlayerPrefs.GetString("lang","en");
            if(lang == "th")
            {
                Localization.language = "Thai";
            }
            else
            {
                Localization.language = "English";
            }
        }
        else if(Application.systemLanguage == SystemLanguage.Thai)
        {
            Localization.language = "Thai";
            PlayerPrefs.SetString("lang","th");
        }
        else
        {
            Localization.language = "English";
            PlayerPrefs.SetString("lang","en");
        }

        //Init global managers
        SoundManager.getSingleton();
        
        //Init singleton singletons related to Facebook
		FacebookManager.getSingleton().setOnDoneInitialized(onDoneInitialized);
		FacebookManager.getSingleton().setDebug(false);
		FacebookManager.getSingleton().initialize();
				
		Debug.Log("GameThrive.Init");
		OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER");
	}
	
	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
		Debug.Log("DisclaimerEventListener.HandleNotification message="+message+" isActive="+isActive);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
        if (enableFlag == 2)
        {
            onEnterThisMenu();
        }
        if (enableFlag < 3)
        {
            enableFlag++;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape never leaves this panel directly. The quit-confirm listener decides what
            // happens.
            quitConfirmEventListener.onEscapeKeyUp();
        }
	}
	
	
	void OnEnable()
	{
        enableFlag = 1;
        //Init alpha
        UIPanel panel = disclaimerPanel.GetComponent<UIPanel>();
        panel.alpha = 0.0f;
    }
	
	void onEnterThisMenu()
	{
		TweenAlpha tween = disclaimerPanel.GetComponent<TweenAlpha>();
		tween.PlayForward();
		tween.SetOnFinished(onFinishedFadeIn);

        // The purchasing setup runs on every fade-in of this panel, not once per launch.
        InAppPurchase.getSingleton().InitializePurchasing();
	}
	
	
	public void onLeaveThisMenu(GameObject nextMenu)
	{
        // Tutorial data is reloaded on each leave, so the tutorial check reflects the latest saved
        // state.
        TutorialManager.loadTutorialData();
        if (TutorialManager.isEnableTutorial())
        {
            this.nextMenu = selectCharactePanel;

            //Init Game Setting for Entering Versus Tutorial
            GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
            // This writes the versus-tutorial preset into the game setting that GameManager
            // shares, before the character select panel opens.
            PresetSettings.loadVersusTutorial(gameSetting);
        }
        else
        {
            this.nextMenu = nextMenu;
        }

		TweenAlpha tween = disclaimerPanel.GetComponent<TweenAlpha>();
		tween.PlayReverse();
		tween.SetOnFinished(onFinishedFadeOut);
	}
	
	void onFinishedFadeIn()
	{
		
		
	}
	
	void onFinishedFadeOut()
	{
		disclaimerPanel.SetActive(false);
        enableFlag = 0;
		nextMenu.SetActive(true);
	}
	
	
	void onDoneInitialized()
	{
	
	}
}
