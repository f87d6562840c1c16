/*
 * These tests cover what follows a match: campaign progress saved per leader, the result screen,
 * the time-attack score screen and the hall of fame. Each screen is assembled by hand as a
 * GameObject hierarchy, with the named children and components its scripts look up. The tests then
 * run frames and call the button handlers directly. Saved data is checked by calling Restart and
 * fetching the GameManager singleton again, so only what went through PlayerPrefs or the save data
 * can still be read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AfterMatchTests : GameTest
{
	[Fact]
	public void CampaignProgressIsSavedPerLeaderAndAWonCampaignUnlocksTheModes()
	{
		GameManager manager = GameManager.getSingleton();
		HallOfFameData data = manager.getHallOfFameData();
		Assert.False(data.isUnlockedSurvivalMode());
		// Saving a level for the protesters writes the yellowcplv key, so the protester leader is
		// the yellow one and the government is the red one.
		manager.saveCampaignLevel(3, MobFaction.PROTESTER);
		// Saving one past the last Campaign+ level marks that mode won; after reload the level
		// reads back as 1. Saving one past the last campaign level does the same for the red
		// leader's campaign.
		manager.saveCampaignPlusLevel(PresetSettings.maxCampaignPlusLevel + 1, MobFaction.PROTESTER);
		manager.saveCampaignLevel(PresetSettings.maxCampaignLevel + 1, MobFaction.GOVERNMENT);
		Assert.Equal(3, PlayerPrefs.GetInt("yellowcplv"));
		// The just-won flag is true straight after saving, with no reload needed.
		Assert.True(data.isJustWinCampaignMode());

		Restart();
		manager = GameManager.getSingleton();
		data = manager.getHallOfFameData();
		manager.loadCampaignLevel(MobFaction.PROTESTER);
		Assert.Equal(3, manager.getGameSetting().getCampaignLevel());
		manager.loadCampaignLevel(MobFaction.GOVERNMENT);
		// A won campaign loads back as level 1 rather than the stored value past the maximum.
		Assert.Equal(1, manager.getGameSetting().getCampaignLevel());
		Assert.True(data.getRedLeaderUsedStatistic().isWinCampaignMode());
		Assert.True(data.getYellowLeaderUsedStatistic().isWinCampaignPlusMode());
		Assert.Equal(1, data.getYellowLeaderUsedStatistic().getCampaignPlusLevel());
		Assert.True(data.isUnlockedCampaignPlusMode() && data.isUnlockedSurvivalMode() && data.isUnlockedTimeAttackMode());
		// Only the government won the campaign, so only that character counts as unlocked.
		Assert.True(data.isUnlockedWithCharacter(MobFaction.GOVERNMENT));
		Assert.False(data.isUnlockedWithCharacter(MobFaction.PROTESTER));
	}

	static GameResult Result(MobFaction winner, GameStatistic loser)
	{
		// The winner's statistic carries nothing but its faction. The caller supplies the loser's
		// statistic.
		GameStatistic won = new GameStatistic();
		won.setMobFaction(winner);
		GameResult result = new GameResult();
		result.setWinnerStatistic(won);
		result.setLoserStatistic(loser);
		return result;
	}

	static RateUsEventListener RateUs(GameObject parent)
	{
		GameObject dialog = Make("rateUsDialog", parent);
		// The Animation component sits on the dialog object itself, next to the listener.
		dialog.AddComponent<Animation>();
		RateUsEventListener rateUs = dialog.AddComponent<RateUsEventListener>();
		return rateUs;
	}

	public static void Services()
	{
		MenuScene.Managers();
		Make("inAppPurchase").AddComponent<InAppPurchase>();
		AdsManager.getSingleton().addAdNetwork(AdNetworkType.AD_NETWORK_UNITY_ADS);
		AdsManager.getSingleton().initialize();
	}

	/// <summary>The result scene: ResultScript with the player panels, the unlocked-mode dialog and the rate-us dialog.</summary>
	static ResultScript ResultScene()
	{
		Services();
		GameObject root = Make("resultPanel");
		Make("backgroundTexture", root);
		ResultScript result = Make("resultScript", root).AddComponent<ResultScript>();
		foreach (string name in new[] { "playerOnePanel", "playerTwoPanel" })
		{
			GameObject panel = Make(name, root);
			panel.AddComponent<UIPanel>();
			panel.AddComponent<TweenPosition>();
			foreach (string part in new[] { "endButton", "nextButton", "particle", "winSpriteTh", "winSpriteEn", "loseSprite", "logoBackground",
				"topWoodDialogSprite", "backgroundSprite", "bottomWoodDialogSprite", "redLeaderFlag/redLeftParticle", "redLeaderFlag/redRightParticle",
				"yellowLeaderFlag/yellowLeftParticle", "yellowLeaderFlag/yellowRightParticle" })
				MakePath(panel, part);
			AddAt<UILabel>(panel, "rematchButton/rematchLabel");
			foreach (string flag in new[] { "redLeaderFlag", "yellowLeaderFlag" })
			{
				MakePath(panel, flag).AddComponent<TweenPosition>();
				foreach (string sprite in new[] { "/winLeaderAnimSprite", "/loseLeaderAnimSprite" })
				{
					MakePath(panel, flag + sprite).AddComponent<TweenPosition>();
					MakePath(panel, flag + sprite).AddComponent<TweenScale>();
				}
			}
			// The field is chosen by reflection, by the panel's own name, so the one loop fills
			// both playerOnePanel and playerTwoPanel.
			typeof(ResultScript).GetField(name).SetValue(result, panel);
		}
		result.fbShareButton = Make("fbShareButton", root);
		result.loadingSprite = Make("loadingSprite", root);
		result.rateUsDialog = RateUs(root);
		GameObject dialog = Make("unlockedModeDialog", root);
		dialog.AddComponent<Animation>();
		foreach (string part in new[] { "campaignPlusIconSprite", "survivalIconSprite", "timeAttackIconSprite", "yellowFlag", "redFlag" }) Make(part, dialog);
		Make("modeNameLabel", dialog).AddComponent<UILabel>();
		UnlockedModeEventListener unlocked = Make("unlockedModeEventListener", dialog).AddComponent<UnlockedModeEventListener>();
		unlocked.unlockedModeDialog = dialog;
		unlocked.resultScript = result;
		// The unlocked-mode dialog starts hidden. The test expects the result script to show it
		// after a first campaign win.
		dialog.SetActive(false);
		return result;
	}

	[Fact]
	public void AFirstCampaignWinShowsEachUnlockedModeThenAsksForARatingAndNeverAsksAgain()
	{
		GameManager manager = GameManager.getSingleton();
		GameSetting setting = manager.getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		PresetSettings.loadCampaign(setting, PresetSettings.maxCampaignLevel);
		// Playing the last campaign level and then saving one past it makes this a first campaign
		// win, which unlocks the three modes.
		setting.setCampaignLevel(PresetSettings.maxCampaignLevel);
		manager.getHallOfFameData();
		manager.saveCampaignLevel(PresetSettings.maxCampaignLevel + 1, MobFaction.GOVERNMENT);
		manager.setGameResult(Result(MobFaction.GOVERNMENT, new GameStatistic()));
		ResultScript result = ResultScene();
		GameObject dialog = result.transform.parent.Find("unlockedModeDialog").gameObject;
		UnlockedModeEventListener unlocked = dialog.GetComponentsInChildren<UnlockedModeEventListener>(true)[0];

		EngineHost.RunFrames(2);
		Assert.True(result.playerOnePanel.transform.Find("winSpriteEn").gameObject.activeSelf);
		// There is no next level after the last one, so the next button stays hidden.
		Assert.False(result.playerOnePanel.transform.Find("nextButton").gameObject.activeSelf);
		// The unlocked modes are shown one at a time in this order. Each onLeaveThisMenu moves on
		// to the next mode, and the rate-us dialog must wait until all three are done.
		foreach (string mode in new[] { "Campaign+", "Survival", "TimeAttack" })
		{
			Assert.True(dialog.activeSelf);
			Assert.Equal(mode, dialog.transform.Find("modeNameLabel").GetComponent<UILabel>().text);
			Assert.False(result.rateUsDialog.isShow());
			unlocked.onLeaveThisMenu();
			EngineHost.RunFrames(3);
		}
		Assert.True(result.rateUsDialog.isShow());
		// Never hides the dialog, and the choice survives Restart, as isNeverRate checks at the
		// end.
		result.rateUsDialog.onNeverClicked();
		EngineHost.RunFrames(2);
		Assert.False(result.rateUsDialog.gameObject.activeSelf);

		result.onEndButtonClicked();
		// The end button shows the loading sprite at once. The scene switch to mainMenu is only
		// seen a few frames later.
		Assert.True(result.loadingSprite.activeSelf);
		EngineHost.RunFrames(3);
		Assert.Equal("mainMenu", EngineHost.loadedScene);

		Restart();
		Assert.True(GameManager.getSingleton().getHallOfFameData().isNeverRate());
	}

	[Fact]
	public void NextLoadsTheNextCampaignLevelAfterAWin()
	{
		GameManager manager = GameManager.getSingleton();
		GameSetting setting = manager.getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.PROTESTER);
		setting.setPlayerTwoMobFaction(MobFaction.GOVERNMENT);
		PresetSettings.loadCampaign(setting, 2);
		setting.setCampaignLevel(2);
		manager.getHallOfFameData();
		manager.saveCampaignLevel(3, MobFaction.PROTESTER);
		manager.setGameResult(Result(MobFaction.PROTESTER, new GameStatistic()));
		ResultScript result = ResultScene();
		EngineHost.RunFrames(2);
		Assert.True(result.playerOnePanel.transform.Find("nextButton").gameObject.activeSelf);

		result.onNextButtonClicked();
		EngineHost.RunFrames(3);
		Assert.Equal(3, setting.getCampaignLevel());
		// Next moves from level 2 to 3 and applies that level's preset, which gives player two 13
		// pawns before the loading scene is entered.
		Assert.Equal(13, setting.getNumberOfPlayerTwoMobMember());
		Assert.Equal("loading", EngineHost.loadedScene);
		Assert.Empty(EngineHost.errors);
	}

	/// <summary>The score result scene, with the services a match leaves running.</summary>
	public static ScoreResult ScoreScene()
	{
		Services();
		GameObject root = Make("scoreResultPanel");
		foreach (string part in new[] { "timeWidget", "bestScoreWidget", "scoreWidget/goldStarParticle", "scoreWidget/scoreRibbon", "scoreWidget/scoreRibbonTh" })
			MakePath(root, part);
		AddAt<UILabel>(root, "woodHeadTitleSprite/titleLabel");
		ScoreResult score = Fill(Make("scoreResult", root).AddComponent<ScoreResult>());
		score.rateUsDialog.gameObject.AddComponent<Animation>();
		// The rate-us dialog starts inactive. The score screen is expected to activate it later,
		// once the count-up ends.
		score.rateUsDialog.gameObject.SetActive(false);
		foreach (string trophy in new[] { "bronzeSurvival", "silverSurvival", "goldSurvival", "bronzeTimeAttack", "silverTimeAttack", "goldTimeAttack" })
			Make(trophy, score.unlockedTrophyWidget).AddComponent<TweenAlpha>();
		return score;
	}

	[Fact]
	public void TheScoreScreenCountsUpToANewRecordAndKeepsIt()
	{
		GameManager manager = GameManager.getSingleton();
		GameSetting setting = manager.getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		PresetSettings.loadTimeAttack(setting);
		GameStatistic player = new GameStatistic();
		player.setMobFaction(MobFaction.GOVERNMENT);
		// The losing player is the government, and the one whose score is shown: 22 pawn kills and
		// one leader kill.
		player.addPawnKilled(22);
		player.addLeaderKilled();
		GameResult gameResult = Result(MobFaction.PROTESTER, player);
		// A play time of 95 seconds is 1 minute 35 seconds, shown as 1:35.
		gameResult.setPlayTime(95f);
		manager.setGameResult(gameResult);
		ScoreResult score = ScoreScene();
		GameObject root = score.transform.parent.gameObject;
		EngineHost.RunFrame();
		Assert.Equal("27", score.currentScoreLabel.text);
		Assert.Equal("1:35", score.usedTimeLabel.text);
		Assert.Equal("TimeAttack", root.transform.Find("woodHeadTitleSprite/titleLabel").GetComponent<UILabel>().text);
		// The best score starts at 0. After three seconds of frames it has counted up to the new
		// record of 27.
		Assert.Equal("0", score.bestScoreLabel.text);
		EngineHost.RunFor(3f);
		Assert.Equal("27", score.bestScoreLabel.text);
		// A score of 27 earns the bronze time-attack trophy but not the silver one.
		Assert.True(score.unlockedTrophyWidget.transform.Find("bronzeTimeAttack").gameObject.activeSelf);
		Assert.False(score.unlockedTrophyWidget.transform.Find("silverTimeAttack").gameObject.activeSelf);
		Assert.True(RunUntilShown(score.rateUsDialog));
		score.rateUsDialog.onLaterClicked();
		EngineHost.RunFrames(2);
		Assert.False(score.rateUsDialog.isShow());
		// Later only hides the dialog. It stores nothing under nRt, so the key still gives the
		// empty default.
		Assert.Equal("", PlayerPrefs.GetString("nRt", ""));

		Restart();
		// The record is kept under the red leader, the government's, in its time-attack statistic.
		Assert.Equal(27, GameManager.getSingleton().getHallOfFameData().getRedLeaderUsedStatistic().getTimeAttackModePlayStatistic().getBestScore());
	}

	static bool RunUntilShown(RateUsEventListener dialog)
	{
		// Gives up after 600 frames and returns whether the dialog ended up shown.
		for (int i = 0; i < 600 && !dialog.isShow(); i++) EngineHost.RunFrame();
		return dialog.isShow();
	}

	/// <summary>
	/// Four survival icons, from empty to gold, followed by the four time-attack icons in the same
	/// order.
	/// </summary>
	static readonly string[] trophies = { "iconSurEmptySprite", "iconSurBronzeSprite", "iconSurSilverSprite", "iconSurGoldSprite",
		"iconTimeEmptySprite", "iconTimeBronzeSprite", "iconTimeSilverSprite", "iconTimeGoldSprite" };

	static void Trophies(GameObject owner)
	{
		foreach (string trophy in trophies) MakePath(owner, "iconBgSprite/" + trophy);
	}

	static bool Shown(GameObject owner, string path) { return owner.transform.Find(path).gameObject.activeSelf; }

	[Fact]
	public void TheHallOfFameShowsTrophiesFramesAndTheSavedStatistics()
	{
		GameManager.getSingleton().getHallOfFameData();
		GameManager.getSingleton().saveCampaignLevel(PresetSettings.maxCampaignLevel + 1, MobFaction.GOVERNMENT);
		PlayStatistic survival = GameManager.getSingleton().getHallOfFameData().getRedLeaderUsedStatistic().getSurvivalModePlayStatistic();
		survival.setBestScore(60);
		survival.setPawnKilled(40);
		survival.setLeaderKilled(4);
		// The counts give 30 of 50 attacks hit, which the detail panel shows as 60%.
		survival.setTotalAttackCount(50);
		survival.setSuccessAttackCount(30);
		// This records one combo entry for x3 with count 2, so only the first combo row is filled
		// and the second stays hidden.
		survival.setComboCount(3, 2);
		survival.saveData();
		Restart();
		MenuScene.Managers();

		GameObject mainMenu = Make("mainMenu");
		GameObject hall = MenuScene.Panel("hallOfFame");
		HallOfFameEventListener list = Make("hallOfFameEventListener", hall).AddComponent<HallOfFameEventListener>();
		list.hallOfFamePanel = hall;
		list.mainMenuPanel = mainMenu;
		list.redLeaderButton = Make("redLeaderButton", hall);
		list.yellowLeaderButton = Make("yellowLeaderButton", hall);
		foreach (GameObject button in new[] { list.redLeaderButton, list.yellowLeaderButton })
		{
			Trophies(button);
			Make("goldFrame", button);
			Make("bronzeFrame", button);
		}
		Make("redLeaderDisableButton", hall);
		Make("yellowLeaderDisableButton", hall);

		GameObject detail = MenuScene.Panel("hallOfFameDetail");
		HallOfFameDetailEventListener details = Fill(Make("hallOfFameDetailEventListener", detail).AddComponent<HallOfFameDetailEventListener>());
		details.hallOfFameDetailPanel = detail;
		details.hallOfFamePanel = hall;
		Trophies(detail);
		AddAt<UISprite>(detail, "redLeaderSprite", "yellowLeaderSprite");
		Make("campaignFrameSprite", detail);
		Make("campaignPlusFrameSprite", detail);
		// Moved under the detail panel so it is deactivated and reactivated together with the
		// panel.
		details.briefDetailButton.transform.SetParent(detail.transform);
		AddAt<UILabel>(details.briefDetailButton, "gameModeLabel", "bestScoreValue");
		details.fullDetailButton.AddComponent<TweenHeight>();
		AddAt<UILabel>(details.fullDetailButton, "clipPanel/pawnKilledValue", "clipPanel/leaderKilledValue", "clipPanel/totalAttackValue", "clipPanel/hitAccValue", "clipPanel/killAccValue");
		for (int i = 1; i < 6; i++) AddAt<UILabel>(details.fullDetailButton, "clipPanel/Xx" + i + "ComboLabel", "clipPanel/Xx" + i + "ComboValue");
		details.facebookUi.gameObject.AddComponent<Animation>();
		details.facebookUi.gameObject.AddComponent<UIPanel>();
		MakePath(details.facebookUi.gameObject, "loadingWidget");
		detail.SetActive(false);

		EngineHost.RunFrames(3);
		// A survival best of 60 shows the silver survival icon for red. Red has no time-attack
		// data, so that icon is empty, and yellow has no data at all.
		Assert.True(Shown(list.redLeaderButton, "iconBgSprite/iconSurSilverSprite"));
		Assert.True(Shown(list.redLeaderButton, "iconBgSprite/iconTimeEmptySprite"));
		Assert.True(Shown(list.yellowLeaderButton, "iconBgSprite/iconSurEmptySprite"));
		Assert.True(Shown(list.redLeaderButton, "bronzeFrame"));
		Assert.False(Shown(list.redLeaderButton, "goldFrame"));
		Assert.False(list.yellowLeaderButton.activeSelf);
		Assert.True(Shown(hall, "yellowLeaderDisableButton"));

		details.setHallOfFameMobLeader(list.redLeaderButton);
		detail.SetActive(true);
		EngineHost.RunFrames(3);
		Assert.True(Shown(detail, "redLeaderSprite"));
		Assert.False(Shown(detail, "yellowLeaderSprite"));
		Assert.True(Shown(detail, "campaignFrameSprite"));
		Assert.True(Shown(detail, "iconBgSprite/iconSurSilverSprite"));
		Transform clip = details.fullDetailButton.transform.Find("clipPanel");
		Assert.Equal("60", details.briefDetailButton.transform.Find("bestScoreValue").GetComponent<UILabel>().text);
		Assert.Equal("40", clip.Find("pawnKilledValue").GetComponent<UILabel>().text);
		Assert.Equal("4", clip.Find("leaderKilledValue").GetComponent<UILabel>().text);
		Assert.Equal("50", clip.Find("totalAttackValue").GetComponent<UILabel>().text);
		Assert.Equal("60%", clip.Find("hitAccValue").GetComponent<UILabel>().text);
		Assert.Equal("combo x3", clip.Find("Xx1ComboLabel").GetComponent<UILabel>().text);
		Assert.StartsWith("2(", clip.Find("Xx1ComboValue").GetComponent<UILabel>().text);
		Assert.False(clip.Find("Xx2ComboLabel").gameObject.activeSelf);
		Assert.Equal("Survival", details.briefDetailButton.transform.Find("gameModeLabel").GetComponent<UILabel>().text);

		// The mode button switches the brief detail from Survival to TimeAttack. Red has no
		// time-attack score, so the best score reads 0.
		details.onSurvivalModeButtonClicked();
		Assert.Equal("TimeAttack", details.briefDetailButton.transform.Find("gameModeLabel").GetComponent<UILabel>().text);
		Assert.Equal("0", details.briefDetailButton.transform.Find("bestScoreValue").GetComponent<UILabel>().text);
		Assert.True(details.timeAttackModeButton.activeSelf);

		details.setHallOfFameMobLeader(list.yellowLeaderButton);
		// Deactivating and then reactivating the panel runs its enable callbacks again, so it
		// redraws for the newly chosen yellow leader.
		detail.SetActive(false);
		detail.SetActive(true);
		EngineHost.RunFrames(3);
		// Yellow has won neither campaign, so neither frame is shown.
		Assert.False(Shown(detail, "campaignFrameSprite"));
		Assert.False(Shown(detail, "campaignPlusFrameSprite"));

		EditSaveDataScript editor = Make("editSaveData").AddComponent<EditSaveDataScript>();
		EngineHost.RunFrame();
		// Unlocking yellow through the save editor must also give it a gold time-attack trophy.
		// The hall panel is toggled so it reads the new data.
		editor.onUnlockYellowClicked();
		hall.SetActive(false);
		hall.SetActive(true);
		EngineHost.RunFrames(3);
		Assert.True(list.yellowLeaderButton.activeSelf);
		Assert.True(Shown(list.yellowLeaderButton, "iconBgSprite/iconTimeGoldSprite"));
		Assert.False(Shown(list.yellowLeaderButton, "iconBgSprite/iconTimeEmptySprite"));
		Assert.Empty(EngineHost.errors);
	}
}
