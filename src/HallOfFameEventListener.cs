using UnityEngine;
using System;

public class HallOfFameEventListener : MonoBehaviour
{

    public GameObject hallOfFamePanel;
    public GameObject mainMenuPanel;
    public GameObject redLeaderButton;
    public GameObject yellowLeaderButton;

    GameObject nextMenu;
    /// <summary>
    /// This is set while the unlocked-description dialog is shown, so Escape can't leave the menu
    /// behind it. Only onHideUnlockedDescDialog clears it.
    /// </summary>
    private bool showUnlockedDialog;
    private int enableFlag;

    void Awake()
    {

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (enableFlag == 2)
        {
            onEnterThisMenu();
        }
        if (enableFlag < 3)
        {
            enableFlag++;
        }
        if (!showUnlockedDialog && Input.GetKeyUp(KeyCode.Escape))
        {
            onLeaveThisMenu(mainMenuPanel);
        }
    }

    void OnEnable()
    {
        enableFlag = 1;
        //Init alpha
        UIPanel panel = hallOfFamePanel.GetComponent<UIPanel>();
        panel.alpha = 0.0f;

        HallOfFameData hallOfFameData = GameManager.getSingleton().getHallOfFameData();
        // The trophies are drawn from the saved statistics, as the frames are on fade-in.
        hallOfFameData.loadData();
        // Each leader gets two calls, one per mode, because each button carries separate survival
        // and time-attack trophy sprites.
        enableTrophyIcon(hallOfFameData.getRedLeaderUsedStatistic(), redLeaderButton, true);
        enableTrophyIcon(hallOfFameData.getRedLeaderUsedStatistic(), redLeaderButton, false);

        enableTrophyIcon(hallOfFameData.getYellowLeaderUsedStatistic(), yellowLeaderButton, true);
        enableTrophyIcon(hallOfFameData.getYellowLeaderUsedStatistic(), yellowLeaderButton, false);
    }

    /// <summary>
    /// For the given button and mode, exactly one of the four trophy sprites is left active. The
    /// level match is exact, so any string other than "Bronze", "Silver" or "Gold" shows the empty
    /// sprite.
    /// </summary>
    private void enableTrophyIcon(UsedCharacterStatistic characterStatistic, GameObject leaderButtonGameObject, bool survivalMode)
    {
        String trophyLevel;
        GameObject trophyEmptySpriteObject, trophyBronzeSpriteObject, trophySilverSpriteObject, trophyGoldSpriteObject;

        if (survivalMode)
        {
            trophyLevel = characterStatistic.getSurvivalModePlayStatistic().getTrophyLevel();
            trophyEmptySpriteObject = leaderButtonGameObject.transform.Find("iconBgSprite/iconSurEmptySprite").gameObject;
            trophyBronzeSpriteObject = leaderButtonGameObject.transform.Find("iconBgSprite/iconSurBronzeSprite").gameObject;
            trophySilverSpriteObject = leaderButtonGameObject.transform.Find("iconBgSprite/iconSurSilverSprite").gameObject;
            trophyGoldSpriteObject = leaderButtonGameObject.transform.Find("iconBgSprite/iconSurGoldSprite").gameObject;
        }
        else
        {
            trophyLevel = characterStatistic.getTimeAttackModePlayStatistic().getTrophyLevel();
            trophyEmptySpriteObject = leaderButtonGameObject.transform.Find("iconBgSprite/iconTimeEmptySprite").gameObject;
            trophyBronzeSpriteObject = leaderButtonGameObject.transform.Find("iconBgSprite/iconTimeBronzeSprite").gameObject;
            trophySilverSpriteObject = leaderButtonGameObject.transform.Find("iconBgSprite/iconTimeSilverSprite").gameObject;
            trophyGoldSpriteObject = leaderButtonGameObject.transform.Find("iconBgSprite/iconTimeGoldSprite").gameObject;
        }

        if (trophyLevel == "Bronze")
        {
            trophyEmptySpriteObject.SetActive(false);
            trophyBronzeSpriteObject.SetActive(true);
            trophySilverSpriteObject.SetActive(false);
            trophyGoldSpriteObject.SetActive(false);
        }
        else if (trophyLevel == "Silver")
        {
            trophyEmptySpriteObject.SetActive(false);
            trophyBronzeSpriteObject.SetActive(false);
            trophySilverSpriteObject.SetActive(true);
            trophyGoldSpriteObject.SetActive(false);
        }
        else if (trophyLevel == "Gold")
        {
            trophyEmptySpriteObject.SetActive(false);
            trophyBronzeSpriteObject.SetActive(false);
            trophySilverSpriteObject.SetActive(false);
            trophyGoldSpriteObject.SetActive(true);
        }
        else
        {
            trophyEmptySpriteObject.SetActive(true);
            trophyBronzeSpriteObject.SetActive(false);
            trophySilverSpriteObject.SetActive(false);
            trophyGoldSpriteObject.SetActive(false);
        }
    }

    void onEnterThisMenu()
    {
        TweenAlpha tween = hallOfFamePanel.GetComponent<TweenAlpha>();
        tween.PlayForward();
        tween.SetOnFinished(onFinishedFadeIn);

        HallOfFameData hallOfFameData = GameManager.getSingleton().getHallOfFameData();
        // Data is reloaded on fade-in too; OnEnable drew the trophies from the same saved data.
        hallOfFameData.loadData();
        // The disabled button is found even while it is inactive. It is shown only when the leader
        // has won neither campaign mode, and it replaces the real button.
        GameObject redLeaderDisableButton = GameUtility.findInactiveGameObjectInChildren(hallOfFamePanel, "redLeaderDisableButton");
        // A campaign-plus win takes priority, so a leader who has won both modes gets the gold
        // frame.
        if (hallOfFameData.getRedLeaderUsedStatistic().isWinCampaignPlusMode())
        {
            redLeaderButton.transform.Find("goldFrame").gameObject.SetActive(true);
            redLeaderButton.transform.Find("bronzeFrame").gameObject.SetActive(false);
            redLeaderButton.SetActive(true);
            redLeaderDisableButton.SetActive(false);
        }
        else if (hallOfFameData.getRedLeaderUsedStatistic().isWinCampaignMode())
        {
            redLeaderButton.transform.Find("goldFrame").gameObject.SetActive(false);
            redLeaderButton.transform.Find("bronzeFrame").gameObject.SetActive(true);
            redLeaderButton.SetActive(true);
            redLeaderDisableButton.SetActive(false);
        }
        else
        {
            redLeaderButton.SetActive(false);
            redLeaderDisableButton.SetActive(true);
        }

        GameObject yellowLeaderDisableButton = GameUtility.findInactiveGameObjectInChildren(hallOfFamePanel, "yellowLeaderDisableButton");
        if (hallOfFameData.getYellowLeaderUsedStatistic().isWinCampaignPlusMode())
        {
            yellowLeaderButton.transform.Find("goldFrame").gameObject.SetActive(true);
            yellowLeaderButton.transform.Find("bronzeFrame").gameObject.SetActive(false);
            yellowLeaderButton.SetActive(true);
            yellowLeaderDisableButton.SetActive(false);
        }
        else if (hallOfFameData.getYellowLeaderUsedStatistic().isWinCampaignMode())
        {
            yellowLeaderButton.transform.Find("goldFrame").gameObject.SetActive(false);
            yellowLeaderButton.transform.Find("bronzeFrame").gameObject.SetActive(true);
            yellowLeaderButton.SetActive(true);
            yellowLeaderDisableButton.SetActive(false);
        }
        else
        {
            yellowLeaderButton.SetActive(false);
            yellowLeaderDisableButton.SetActive(true);
        }

    }

    void onFinishedFadeIn()
    {


    }

    public void onLeaveThisMenu(GameObject nextMenu)
    {
        // The fade-out finishes later, and onFinishedFadeOut activates whatever menu is stored
        // here.
        this.nextMenu = nextMenu;
        TweenAlpha tween = hallOfFamePanel.GetComponent<TweenAlpha>();
        tween.PlayReverse();
        tween.SetOnFinished(onFinishedFadeOut);

        //Hide Setting
        GameObject settingsUiWidget = hallOfFamePanel.transform.Find("SettingsUiWidget/optionMenuEventListener").gameObject;
        OptionMenuEventListener optionMenuEventListener = settingsUiWidget.GetComponent<OptionMenuEventListener>();
        optionMenuEventListener.onLeaveThisMenu();
    }

    void onFinishedFadeOut()
    {
        hallOfFamePanel.SetActive(false);
        enableFlag = 0;
        nextMenu.SetActive(true);
    }

    public void onShowUnlockedDescDialog(GameObject dialog, GameObject button)
    {
        // The dialog's listener is found even while the dialog is inactive. It gets the pressed
        // button before the dialog is activated.
        UnlockedDescEventListener unlockedDescEventListener = GameUtility.findInactiveComponentInChildren<UnlockedDescEventListener>(dialog, "unlockedDescEventListener");
        unlockedDescEventListener.setMobLeader(button);
        dialog.SetActive(true);
        showUnlockedDialog = true;
    }

    public void onHideUnlockedDescDialog()
    {
        showUnlockedDialog = false;
    }

    public void onScoreboardButtonClicked(GameObject nextMenu)
    {
        FacebookManager fbManager = FacebookManager.getSingleton();
        // When the player is not logged in, this only starts a login and stays on this menu. The
        // player has to press the button again after logging in.
        if (fbManager.isLoggedIn())
        {
            onLeaveThisMenu(nextMenu);
        }
        else
        {
            fbManager.login(false);
        }
    }


}
