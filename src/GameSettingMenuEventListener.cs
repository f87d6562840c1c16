/*
 * Edits the shared game setting through the game-setting menu. Awake caches that setting from
 * GameManager. Each OnEnable resets it to the versus-computer preset and moves the toggles and the
 * pawn-count scroller to match. The toggle callbacks write each change back and flip the paired
 * toggle. Leaving fades the panel out, activates the next menu and, for the main menu, turns on
 * its sub-menu.
 */
using UnityEngine;
using System;

public class GameSettingMenuEventListener : MonoBehaviour
{
	public GameObject gameSettingMenuPanel;
	public GameObject mainMenuPanel;
    /// <summary>
    /// This is the setting object that GameManager shares, so edits made here are what the game
    /// reads afterwards.
    /// </summary>
    GameSetting gameSetting;
	UICenterOnChild pawnCountCenter;

	GameObject nextMenu;
    private int enableFlag;

    /// <summary>
    /// Awake runs before OnEnable, so gameSetting is set before OnEnable first uses it.
    /// </summary>
    void Awake()
	{
		GameManager gameManager = GameManager.getSingleton();
		gameSetting = gameManager.getGameSetting();
	}

	void OnEnable()
	{
        enableFlag = 1;
        //Init alpha
        UIPanel panel = gameSettingMenuPanel.GetComponent<UIPanel>();
        panel.alpha = 0.0f;

        // Every opening discards the previous choices and starts from the versus-computer preset.
        PresetSettings.loadVersusComputer(gameSetting);



        GameObject vsComAsset = gameSettingMenuPanel.transform.Find("playerOrCom/vsComputerButton").gameObject;
        vsComAsset.GetComponent<UIToggle>().value = gameSetting.isPlayerTwoComputer();
        GameObject vsPlayerAsset = gameSettingMenuPanel.transform.Find("playerOrCom/vsPlayerButton").gameObject;
        vsPlayerAsset.GetComponent<UIToggle>().value = !gameSetting.isPlayerTwoComputer();


        int pawnCountValue = gameSetting.getNumberOfPlayerOneMobMember();
        string pawnCountString = getNumberString(pawnCountValue);
        // Example: 8 members gives "eight", so the child found is
        // "pawnCountScrollGrid/eightButton", and the scroller centres on it.
        Transform item = gameSettingMenuPanel.transform.Find("pawnCount/pawnCountScroll/pawnCountScrollGrid/" + pawnCountString + "Button");
        // This local copy is used only to centre the scroller. The field with the same name is
        // assigned in Start.
        UICenterOnChild pawnCountCenter = gameSettingMenuPanel.transform.Find("pawnCount/pawnCountScroll/pawnCountScrollGrid").gameObject.GetComponent<UICenterOnChild>();
		pawnCountCenter.CenterOn(item);

        GameObject dayAsset = gameSettingMenuPanel.transform.Find("dayOrNight/dayButton").gameObject;
        dayAsset.GetComponent<UIToggle>().value = gameSetting.getGameTimeMode() == GameTimeMode.NOON;
        GameObject nightAsset = gameSettingMenuPanel.transform.Find("dayOrNight/nightButton").gameObject;
        nightAsset.GetComponent<UIToggle>().value = gameSetting.getGameTimeMode() != GameTimeMode.NOON;
	}
	
	// Use this for initialization
	void Start()
	{
		// Start runs after the first OnEnable. From then on, each centring that finishes calls
		// onPawnCountScrollItemSelected.
		pawnCountCenter = GameUtility.findInactiveComponentInChildren<UICenterOnChild>(gameSettingMenuPanel, "pawnCountScrollGrid");
		if(pawnCountCenter != null)
        {
			pawnCountCenter.onFinished = onPawnCountScrollItemSelected;
        }
        else
        {
            Debug.LogError("pawnCountCenter == null");
        }
	}


    // Update is called once per frame
	void Update()
	{
        if(enableFlag == 2)
        {
            onEnterThisMenu();
        }
        if (enableFlag < 3)
        {
            enableFlag++;
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            onLeaveThisMenu(mainMenuPanel);
        }
	}
	
	public void onVersusPlayerToggled(bool active)
	{
		// Player one is always human here. The two toggles are kept opposite, so checking
		// versus-player unchecks versus-computer.
		gameSetting.setPlayerTwoIsComputer(!active);
		gameSetting.setPlayerOneIsComputer(false);

        GameObject vsComAsset = gameSettingMenuPanel.transform.Find("playerOrCom/vsComputerButton").gameObject;
        vsComAsset.GetComponent<UIToggle>().value = !active;
    }
	
	public void onVersusComputerToggled(bool active)
	{
        // This mirrors onVersusPlayerToggled, with the two toggle targets swapped.
        gameSetting.setPlayerTwoIsComputer(active);
		gameSetting.setPlayerOneIsComputer(false);

        GameObject vsPlayerAsset = gameSettingMenuPanel.transform.Find("playerOrCom/vsPlayerButton").gameObject;
        vsPlayerAsset.GetComponent<UIToggle>().value = !active;
    }
	
	public void onPawnCountScrollItemSelected()
    {
        if (pawnCountCenter == null)
        {
            return;
        }
        // The last 6 characters are the "Button" suffix. For example, "twelveButton" becomes
        // "twelve", and that word is converted to a number and stored.
        String assetName = pawnCountCenter.centeredObject.name;
        String trimmedAssetName = assetName.Substring(0, assetName.Length - 6);
        int value = GameUtility.convertNumberStringToInt(trimmedAssetName);

        gameSetting.setNumberOfMobMember(value);
    }
	
	public void onTimeDayToggled(bool active)
	{
		// Checking the day toggle sets NOON and unchecking it sets NIGHT. The night toggle is then
		// set to the opposite, so one of the two is always checked.
		if(active)
        {
			gameSetting.setGameTimeMode(GameTimeMode.NOON);
		}
        else
        {
			gameSetting.setGameTimeMode(GameTimeMode.NIGHT);
		}

        GameObject nightAsset = gameSettingMenuPanel.transform.Find("dayOrNight/nightButton").gameObject;
        nightAsset.GetComponent<UIToggle>().value = !active;
    }
	
	public void onTimeNightToggled(bool active)
	{
		if(active)
        {
			gameSetting.setGameTimeMode(GameTimeMode.NIGHT);
		}
        else
        {
			gameSetting.setGameTimeMode(GameTimeMode.NOON);
		}

        GameObject dayAsset = gameSettingMenuPanel.transform.Find("dayOrNight/dayButton").gameObject;
        dayAsset.GetComponent<UIToggle>().value = !active;
    }
	
	void onEnterThisMenu()
	{
        TweenAlpha tween = gameSettingMenuPanel.GetComponent<TweenAlpha>();
		tween.PlayForward();
		tween.SetOnFinished(onFinishedFadeIn);
	}
	
	void onFinishedFadeIn()
	{
		
		
	}
	
	public void onLeaveThisMenu(GameObject nextMenu)
	{
        this.nextMenu = nextMenu;
        TweenAlpha tween = gameSettingMenuPanel.GetComponent<TweenAlpha>();
		tween.PlayReverse();
		tween.SetOnFinished(onFinishedFadeOut);
		
		//Hide Setting
        GameObject settingsUiWidget = gameSettingMenuPanel.transform.Find("SettingsUiWidget/optionMenuEventListener").gameObject;
        OptionMenuEventListener optionMenuEventListener = settingsUiWidget.GetComponent<OptionMenuEventListener>();
        optionMenuEventListener.onLeaveThisMenu();
	}
	
	void onFinishedFadeOut()
	{
        gameSettingMenuPanel.SetActive(false);
        enableFlag = 0;
        nextMenu.SetActive(true);
		
		// Only a next menu named exactly "mainMenu" gets its sub-menu turned on.
		// GetComponentInChildren returns null when no MainMenuEventListener exists under it.
		if(nextMenu.name == "mainMenu")
		{
			MainMenuEventListener mainMenuEventListener = nextMenu.GetComponentInChildren<MainMenuEventListener>();
			mainMenuEventListener.setShowSubMenu(true);
		}
	}

    /// <summary>
    /// Maps a member count to the word used in the pawn-count button names. Any count outside 5–15
    /// falls back to "seven", so OnEnable centres on the seven button.
    /// </summary>
    private string getNumberString(int number)
    {
        switch (number)
        {
            case 5: return "five";
            case 6: return "six";
            case 7: return "seven";
            case 8: return "eight";
            case 9: return "nine";
            case 10: return "ten";
            case 11: return "eleven";
            case 12: return "twelve";
            case 13: return "thirteen";
            case 14: return "fourteen";
            case 15: return "fifteen";
        }

        return "seven";
    }
}
