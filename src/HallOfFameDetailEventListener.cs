/*
 * Shows one mob leader's hall-of-fame statistics. setHallOfFameMobLeader picks the leader before
 * the panel opens. OnEnable then shows the matching leader sprite, campaign frame and trophies for
 * both modes, and fills the labels for the current mode. The two mode buttons switch between
 * survival and time-attack statistics, and a brief/full toggle expands the detail area. Update
 * relays the screenshot sharing state from facebookUi, and Escape leaves only while facebookUi is
 * not enabled. Fade-in and fade-out use the same frame-counter and tween pattern as the other
 * menus.
 */
using UnityEngine;
using System;

public class HallOfFameDetailEventListener : MonoBehaviour
{
    public GameObject hallOfFameDetailPanel;
    public GameObject hallOfFamePanel;
    public FacebookUi facebookUi;
    public GameObject fbSharePhotoButton;
    public GameObject briefDetailButton;
    public GameObject fullDetailButton;
    public GameObject timeAttackModeButton;
    public GameObject survivalModeButton;

    /// <summary>
    /// This is true while the full-detail area is expanded, that is, after its height tween played
    /// forward.
    /// </summary>
    bool showDetail = false;
    GameObject nextMenu;

    /// <summary>
    /// setHallOfFameMobLeader sets this before the panel is enabled. OnEnable reads it to choose
    /// sprites and statistics.
    /// </summary>
    MobLeaderType mobLeaderType;
    UsedCharacterStatistic characterStatistic;

    private int enableFlag;

    /// <summary>
    /// This chooses which mode's statistics fillUiStatisticData shows. Only Start resets it to
    /// survival, so a mode picked earlier is kept when the panel is opened again.
    /// </summary>
    private bool showSurvivalMode = true;

    void Awake()
    {

    }

    void Start()
    {
        setSurvivalModeButtonActive(true);
    }

    /// <summary>
    /// Only the button for the mode currently shown is visible. Pressing it switches to the other
    /// mode.
    /// </summary>
    private void setSurvivalModeButtonActive(bool value)
    {
        survivalModeButton.SetActive(value);
        timeAttackModeButton.SetActive(!value);

        showSurvivalMode = value;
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

        // The share dialog opens as soon as facebookUi reports a ready screenshot.
        if (facebookUi.isScreenshotReady())
        {
            facebookUi.showShareScreenshotDialog();
        }
        // The share button is hidden while the share-success flag is set. OnEnable clears that
        // flag, so the button returns on the next opening.
        if (facebookUi.isShareScreenshotSuccess())
        {
            fbSharePhotoButton.SetActive(false);
        }
        else
        {
            fbSharePhotoButton.SetActive(true);
        }

        // While facebookUi is enabled, Escape does nothing here.
        if (!facebookUi.isEnable() && Input.GetKeyUp(KeyCode.Escape))
        {
            onLeaveThisMenu(hallOfFamePanel);
        }
    }

    public void setHallOfFameMobLeader(GameObject leaderButton)
    {
        // Any button name containing "red" picks the red leader type. Every other name picks the
        // yellow type.
        if (leaderButton.name.Contains("red"))
        {
            mobLeaderType = MobLeaderType.MOB_LEADER_TYPE_RED_YINGLUCK;
        }
        else
        {
            mobLeaderType = MobLeaderType.MOB_LEADER_TYPE_YELLOW_SUTHEP;
        }

    }

    void OnEnable()
    {
        enableFlag = 1;
        //Init alpha
        UIPanel panel = hallOfFameDetailPanel.GetComponent<UIPanel>();
        panel.alpha = 0.0f;
        facebookUi.clearShareScreenshotSuccess();

        // Passing true includes inactive sprites. Without it, a leader sprite hidden on an earlier
        // opening could never be shown again.
        UISprite[] sprites = hallOfFameDetailPanel.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite sprite in sprites)
        {
            if (sprite.gameObject.name == "redLeaderSprite")
            {
                if (mobLeaderType == MobLeaderType.MOB_LEADER_TYPE_RED_YINGLUCK)
                {
                    sprite.gameObject.SetActive(true);
                }
                else
                {
                    sprite.gameObject.SetActive(false);
                }
            }
            if (sprite.gameObject.name == "yellowLeaderSprite")
            {
                if (mobLeaderType == MobLeaderType.MOB_LEADER_TYPE_YELLOW_SUTHEP)
                {
                    sprite.gameObject.SetActive(true);
                }
                else
                {
                    sprite.gameObject.SetActive(false);
                }
            }
        }

        // characterStatistic must be set here before the trophy, label and fill calls below,
        // because they all read it.
        HallOfFameData hallOfFameData = GameManager.getSingleton().getHallOfFameData();
        if (mobLeaderType == MobLeaderType.MOB_LEADER_TYPE_RED_YINGLUCK)
        {
            characterStatistic = hallOfFameData.getRedLeaderUsedStatistic();
        }
        else
        {
            characterStatistic = hallOfFameData.getYellowLeaderUsedStatistic();
        }
        // When neither campaign mode is won, neither frame is shown.
        if (characterStatistic.isWinCampaignPlusMode())
        {
            hallOfFameDetailPanel.transform.Find("campaignFrameSprite").gameObject.SetActive(false);
            hallOfFameDetailPanel.transform.Find("campaignPlusFrameSprite").gameObject.SetActive(true);
        }
        else if (characterStatistic.isWinCampaignMode())
        {
            hallOfFameDetailPanel.transform.Find("campaignFrameSprite").gameObject.SetActive(true);
            hallOfFameDetailPanel.transform.Find("campaignPlusFrameSprite").gameObject.SetActive(false);
        }
        else
        {
            hallOfFameDetailPanel.transform.Find("campaignFrameSprite").gameObject.SetActive(false);
            hallOfFameDetailPanel.transform.Find("campaignPlusFrameSprite").gameObject.SetActive(false);
        }
        // Trophies for both modes are drawn on every opening, whichever mode's numbers are shown.
        enableTrophyIcon(true);
        enableTrophyIcon(false);

        updateGameModeLabel();

        fillUiStatisticData();
    }

    /// <summary>
    /// Exactly one of the four sprites is left active. The level match is exact and case-sensitive,
    /// so any other string, such as "gold", shows the empty sprite.
    /// </summary>
    private void enableTrophyIcon(bool survivalMode)
    {
        String trophyLevel;
        GameObject trophyEmptySpriteObject, trophyBronzeSpriteObject, trophySilverSpriteObject, trophyGoldSpriteObject;

        if (survivalMode)
        {
            trophyLevel = characterStatistic.getSurvivalModePlayStatistic().getTrophyLevel();
            trophyEmptySpriteObject = hallOfFameDetailPanel.transform.Find("iconBgSprite/iconSurEmptySprite").gameObject;
            trophyBronzeSpriteObject = hallOfFameDetailPanel.transform.Find("iconBgSprite/iconSurBronzeSprite").gameObject;
            trophySilverSpriteObject = hallOfFameDetailPanel.transform.Find("iconBgSprite/iconSurSilverSprite").gameObject;
            trophyGoldSpriteObject = hallOfFameDetailPanel.transform.Find("iconBgSprite/iconSurGoldSprite").gameObject;
        }
        else
        {
            trophyLevel = characterStatistic.getTimeAttackModePlayStatistic().getTrophyLevel();
            trophyEmptySpriteObject = hallOfFameDetailPanel.transform.Find("iconBgSprite/iconTimeEmptySprite").gameObject;
            trophyBronzeSpriteObject = hallOfFameDetailPanel.transform.Find("iconBgSprite/iconTimeBronzeSprite").gameObject;
            trophySilverSpriteObject = hallOfFameDetailPanel.transform.Find("iconBgSprite/iconTimeSilverSprite").gameObject;
            trophyGoldSpriteObject = hallOfFameDetailPanel.transform.Find("iconBgSprite/iconTimeGoldSprite").gameObject;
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

    private void fillUiStatisticData()
    {
        PlayStatistic statistic;
        if (showSurvivalMode)
        {
            statistic = characterStatistic.getSurvivalModePlayStatistic();
        }
        else
        {
            statistic = characterStatistic.getTimeAttackModePlayStatistic();
        }

        // These labels show the stored values of the current mode only. Switching modes calls this
        // method again.
        briefDetailButton.transform.Find("bestScoreValue").gameObject.GetComponent<UILabel>().text = statistic.getBestScore().ToString();
        fullDetailButton.transform.Find("clipPanel/pawnKilledValue").gameObject.GetComponent<UILabel>().text = statistic.getPawnKilled().ToString();
        fullDetailButton.transform.Find("clipPanel/leaderKilledValue").gameObject.GetComponent<UILabel>().text = statistic.getLeaderKilled().ToString();
        fullDetailButton.transform.Find("clipPanel/totalAttackValue").gameObject.GetComponent<UILabel>().text = statistic.getTotalAttackCount().ToString();
        // "F0" rounds to a whole percent. For example, 66.7 is shown as "67%".
        fullDetailButton.transform.Find("clipPanel/hitAccValue").gameObject.GetComponent<UILabel>().text = statistic.getHitAccuracy().ToString("F0") + "%";
        fullDetailButton.transform.Find("clipPanel/killAccValue").gameObject.GetComponent<UILabel>().text = statistic.getKillAccuracy().ToString("F0") + "%";

        // All five combo rows are hidden first, so rows left over from the other mode or an
        // earlier opening don't stay visible.
        for (int i = 1; i < 6; i++) //Max 5 record data
        {
            fullDetailButton.transform.Find("clipPanel/Xx" + i + "ComboLabel").gameObject.SetActive(false);
            fullDetailButton.transform.Find("clipPanel/Xx" + i + "ComboValue").gameObject.SetActive(false);
        }
        //Combo 2-15
        int count = 0;
        // Multipliers are scanned from 15 down to 2, and each non-zero count takes the next free
        // row. Example: if only x7 and x3 are non-zero, row 1 shows x7, row 2 shows x3, and rows
        // 3–5 stay hidden.
        for (int xCounter = 15; xCounter > 1; xCounter--)
        {
            if (statistic.getComboCount(xCounter) > 0)
            {
                count++;

                GameObject comboLabel = fullDetailButton.transform.Find("clipPanel/Xx" + count + "ComboLabel").gameObject;
                comboLabel.SetActive(true);
                comboLabel.GetComponent<UILabel>().text = Localization.Get("combo") + " x" + xCounter;

                GameObject comboValue = fullDetailButton.transform.Find("clipPanel/Xx" + count + "ComboValue").gameObject;
                comboValue.SetActive(true);
                // Example: a count of 3 at 25.0 percent shows "3(25%)".
                comboValue.GetComponent<UILabel>().text = statistic.getComboCount(xCounter).ToString() + "(" + statistic.getComboPercent(xCounter).ToString("F0") + "%)";

                // The loop stops after the fifth filled row, because only five rows exist.
                if (count >= 5) //Max 5 record data
                {
                    break;
                }
            }
        }
    }

    void onEnterThisMenu()
    {
        TweenAlpha tween = hallOfFameDetailPanel.GetComponent<TweenAlpha>();
        tween.PlayForward();
        tween.SetOnFinished(onFinishedFadeIn);
    }

    void onFinishedFadeIn()
    {


    }

    public void onLeaveThisMenu(GameObject nextMenu)
    {
        this.nextMenu = nextMenu;
        TweenAlpha tween = hallOfFameDetailPanel.GetComponent<TweenAlpha>();
        tween.PlayReverse();
        tween.SetOnFinished(onFinishedFadeOut);

        //Hide Setting
        GameObject settingsUiWidget = hallOfFameDetailPanel.transform.Find("SettingsUiWidget/optionMenuEventListener").gameObject;
        OptionMenuEventListener optionMenuEventListener = settingsUiWidget.GetComponent<OptionMenuEventListener>();
        optionMenuEventListener.onLeaveThisMenu();

        // Leaving also collapses the full-detail area, so the next opening starts collapsed.
        onFullDetailButtonClicked();
    }

    void onFinishedFadeOut()
    {
        hallOfFameDetailPanel.SetActive(false);
        enableFlag = 0;
        nextMenu.SetActive(true);
    }

    public void onFbSharePhotoButtonClicked()
    {
        facebookUi.captureScreenshot();
    }

    public void onBriefDetailButtonClicked()
    {
        // The full-detail area toggles: a forward height tween expands it and a reverse tween
        // collapses it, with showDetail tracking which one played last.
        TweenHeight tweenHeight = fullDetailButton.GetComponent<TweenHeight>();

        if (showDetail)
        {
            tweenHeight.PlayReverse();
            showDetail = false;
        }
        else
        {
            tweenHeight.PlayForward();
            showDetail = true;
        }
    }

    public void onFullDetailButtonClicked()
    {
        TweenHeight tweenHeight = fullDetailButton.GetComponent<TweenHeight>();
        tweenHeight.PlayReverse();
        showDetail = false;
    }

    /// <summary>
    /// The survival button is visible while survival data is shown, so pressing it switches to time
    /// attack. The statistics and the mode label are then refreshed.
    /// </summary>
    public void onSurvivalModeButtonClicked()
    {
        setSurvivalModeButtonActive(false);
        fillUiStatisticData();
        updateGameModeLabel();
    }

    public void onTimeAttackModeButtonClicked()
    {
        setSurvivalModeButtonActive(true);
        fillUiStatisticData();
        updateGameModeLabel();
    }

    /// <summary>
    /// After a language change, only the visible combo rows are relabelled. Element 1 of the split
    /// is the text after the first 'x', so "Combo x7" keeps "7".
    /// </summary>
    void OnLocalize()
    {
        for (int i = 1; i < 6; i++)
        {
            GameObject comboLabel = fullDetailButton.transform.Find("clipPanel/Xx" + i + "ComboLabel").gameObject;
            if (comboLabel.activeSelf)
            {
                String comboText = comboLabel.GetComponent<UILabel>().text;
                String[] splitText = comboText.Split('x');
                comboLabel.GetComponent<UILabel>().text = Localization.Get("combo") + " x" + splitText[1];
            }
        }
        updateGameModeLabel();
    }

    private void updateGameModeLabel()
    {
        GameObject gameModeLabel = hallOfFameDetailPanel.transform.Find("briefDetailButton/gameModeLabel").gameObject;
        // The label shows the localized name of the mode that showSurvivalMode selects.
        gameModeLabel.GetComponent<UILabel>().text = showSurvivalMode ? Localization.Get("Survival") : Localization.Get("TimeAttack");
    }

}
