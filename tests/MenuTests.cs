/*
 * Checks the menu, settings, character selection, loading, credit and help screens. Each test
 * builds that screen's objects by hand, calls the listeners' click handlers directly and steps the
 * engine with EngineHost. MenuScene supplies panels and managers, and the GameTest helpers Make,
 * MakePath, AddAt and Fill add the named children the listeners use. Choices that must outlast a
 * restart are checked by calling Restart, rebuilding the managers and reading the choices back
 * from the singletons and PlayerPrefs. Scene changes show up in EngineHost.loadedScene, and each
 * test ends by expecting no logged errors.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>Stands for the gear button's NGUI click handler.</summary>
	class ClickProbe : MonoBehaviour
	{
		public int clicks;
		void OnClick() { clicks++; }
	}

	[Fact]
	public void SettingsTrayShowsEachToggleInTurnAndTheChoicesLastToTheNextStart()
	{
		MenuScene.Managers();
		// The tray comes from a logoMenu panel. The gear gets a ClickProbe so the test can count
		// the clicks sent to it.
		GameObject tray = MakePath(MenuScene.Panel("logoMenu"), "SettingsUiWidget");
		ClickProbe gear = tray.transform.Find("gearOnButton").gameObject.AddComponent<ClickProbe>();
		OptionMenuEventListener options = tray.GetComponentInChildren<OptionMenuEventListener>();
		EngineHost.RunFrame();
		// After one frame, the options are still hidden.
		Assert.False(options.vibrationOffButton.activeSelf);

		options.onShowOptions();
		// The toggles appear one after another. At 0.15 seconds the Thai button is showing but
		// vibration is not, and by 0.45 seconds the vibration, music and sound effect buttons are
		// all showing.
		EngineHost.RunFor(0.15f);
		Assert.True(options.thaiLanguageButton.activeSelf);
		Assert.False(options.vibrationOffButton.activeSelf);
		EngineHost.RunFor(0.3f);
		Assert.True(options.vibrationOffButton.activeSelf);
		Assert.True(options.bgmOffButton.activeSelf);
		Assert.True(options.sfxOffButton.activeSelf);

		// Switching music, effects and vibration off and picking Thai take effect at once: the
		// localization language becomes Thai and the NGUI sound volume drops to 0.
		options.onVibrationOffButtonClicked();
		options.onBgmOffButtonClicked();
		options.onSfxOffButtonClicked();
		options.onThaiButtonClicked();
		Assert.Equal("Thai", Localization.language);
		Assert.Equal(0f, NGUITools.soundVolume);

		// Leaving the menu clicks the gear exactly once and hides the toggles within half a
		// second.
		options.onLeaveThisMenu();
		Assert.Equal(1, gear.clicks);
		EngineHost.RunFor(0.5f);
		Assert.False(options.sfxOffButton.activeSelf);
		Assert.False(options.englishLanguageButton.activeSelf);

		// After Restart, fresh managers must read the choices back: music, effects and vibration
		// all off, the language stored as th, and bgmVol still 1 even though music is off.
		Restart();
		MenuScene.Managers();
		EngineHost.RunFrame();
		Assert.False(SoundManager.getSingleton().isBackgroundMusicEnable());
		Assert.False(SoundManager.getSingleton().isSoundEffectEnable());
		Assert.False(VibrationManager.getSingleton().isVibrationEnable());
		Assert.Equal("th", PlayerPrefs.GetString("lang", null));
		Assert.Equal(1f, PlayerPrefs.GetFloat("bgmVol", 0f));
		Assert.Empty(EngineHost.errors);
	}

	/// <summary>The main menu panel with its buttons, as the scene holds it.</summary>
	static MainMenuEventListener MainMenu(GameObject unlockedDescDialog = null)
	{
		GameObject panel = MenuScene.Panel("mainMenu");
		MainMenuEventListener menu = Fill(Make("mainMenuEventListener", panel).AddComponent<MainMenuEventListener>());
		menu.mainMenuPanel = panel;
		// Each button gets a UIButton, whose isEnabled the lock tests read, and a 0.2-second
		// TweenPosition.
		foreach (GameObject button in new[] { menu.campaignButton, menu.campaignPlusButton, menu.survivalButton, menu.timeAttackButton,
			menu.versusButton, menu.playButton, menu.hallOfFameButton, menu.creditButton, menu.helpButton, menu.backButton })
		{
			button.AddComponent<UIButton>();
			button.AddComponent<TweenPosition>().duration = 0.2f;
		}
		foreach (GameObject sprite in new[] { menu.campaignPlusSprite, menu.survivalSprite, menu.timeAttackSprite })
			sprite.AddComponent<UISprite>();
		foreach (GameObject cloud in new[] { menu.cloudAnimationSprite1, menu.cloudAnimationSprite2 })
		{
			cloud.AddComponent<UISprite>();
			cloud.AddComponent<TweenPosition>();
		}
		return menu;
	}

	/// <summary>The character selection panel with its one- and two-player widgets.</summary>
	static SelectCharacterEventListener SelectCharacter(GameObject unlockedDescDialog)
	{
		GameObject panel = MenuScene.Panel("selectCharacter");
		SelectCharacterEventListener listener = Make("selectCharacterEventListener", panel).AddComponent<SelectCharacterEventListener>();
		listener.selectCharacterPanel = panel;
		listener.gameSettingMenuPanel = Make("gameSettingMenu");
		listener.mainMenuPanel = Make("mainMenu");
		foreach (string path in new[] { "singlePlayerWidget/p1SelectCharacterWidget", "twoPlayerWidget/p1SelectCharacterWidget", "twoPlayerWidget/p2SelectCharacterWidget" })
		{
			SelectCharacterWidget widget = MakePath(panel, path).AddComponent<SelectCharacterWidget>();
			widget.selectCharacterEventListener = listener;
			widget.unlockedDescDialog = unlockedDescDialog;
			// Only the widget under p2SelectCharacterWidget belongs to player two.
			widget.playerOne = !path.EndsWith("p2SelectCharacterWidget");
			// Each widget gets a select button plus on and off buttons for both leaders, and each
			// leader button has Thai and English selected icons.
			AddAt<UIButton>(widget.gameObject, "selectButton", "redLeader/redLeaderOn", "redLeader/redLeaderOff", "yellowLeader/yellowLeaderOn", "yellowLeader/yellowLeaderOff");
			foreach (string leader in new[] { "redLeader/redLeaderOn", "redLeader/redLeaderOff", "yellowLeader/yellowLeaderOn", "yellowLeader/yellowLeaderOff" })
				foreach (string icon in new[] { "/selectedIconTH", "/selectedIconEN" }) MakePath(widget.gameObject, leader + icon);
		}
		// Only the single-player widget has a back button.
		MakePath(panel, "singlePlayerWidget/backButton").AddComponent<UIButton>();
		return listener;
	}

	/// <summary>The unlock description dialog, hidden, with its listener as a child.</summary>
	static GameObject UnlockedDescDialog()
	{
		GameObject dialog = Make("unlockedDescDialog");
		dialog.AddComponent<Animation>();
		foreach (string part in new[] { "redLeaderSprite", "yellowLeaderSprite", "campaignLogo" }) Make(part, dialog);
		Make("winCampaignLabel", dialog).AddComponent<UILabel>();
		Make("unlockedDescEventListener", dialog).AddComponent<UnlockedDescEventListener>().unlockedDescDialog = dialog;
		// The dialog starts hidden, so the tests can see it being opened.
		dialog.SetActive(false);
		return dialog;
	}

	[Fact]
	public void ChoosingACampaignMatchLoadsTheSavedLevelsPresetAndAsksForTheLoadingScene()
	{
		// A saved level of 3 under redcplv is the level the campaign choice should load.
		PlayerPrefs.SetInt("redcplv", 3);
		MenuScene.Managers();
		MainMenuEventListener menu = MainMenu();
		SelectCharacterEventListener select = SelectCharacter(UnlockedDescDialog());
		// The select panel starts hidden and must be shown by leaving the main menu.
		select.selectCharacterPanel.SetActive(false);
		EngineHost.RunFor(1f);

		menu.onPlayButtonClicked();
		EngineHost.RunFor(1f);
		// Leaving through the campaign button sets campaign mode with a computer player two before
		// any leader is picked.
		menu.onLeaveThisMenu(select.selectCharacterPanel, menu.campaignButton);
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		Assert.Equal(GamePlayMode.GAME_PLAY_MODE_CAMPAIGN, setting.getGamePlayMode());
		Assert.True(setting.isPlayerTwoComputer());

		// After 1.5 seconds the main menu is gone and the single-player widget is showing.
		EngineHost.RunFor(1.5f);
		Assert.Empty(EngineHost.errors);
		Assert.False(menu.mainMenuPanel.activeSelf);
		SelectCharacterWidget widget = select.transform.parent.Find("singlePlayerWidget/p1SelectCharacterWidget").GetComponent<SelectCharacterWidget>();
		Assert.True(widget.gameObject.activeInHierarchy);
		// Picking the red leader makes player one GOVERNMENT. The preset for saved level 3 then
		// gives 13 protesters and WIND_FORCE_NORMAL as the wind cap, and the selection asks for
		// the loading scene.
		widget.onRedLeaderOffClicked();
		widget.onSelectButtonClicked();

		Assert.Equal(MobFaction.GOVERNMENT, setting.getPlayerOneMobFaction());
		Assert.Equal(MobFaction.PROTESTER, setting.getPlayerTwoMobFaction());
		Assert.Equal(3, setting.getCampaignLevel());
		Assert.Equal(13, setting.getNumberOfPlayerTwoMobMember());
		Assert.Equal(WindForce.WIND_FORCE_NORMAL, setting.getMaxWindForce());
		Assert.Equal("loading", EngineHost.loadedScene);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void VersusSettingsFollowTheTogglesAndThePawnCountScroll()
	{
		MenuScene.Managers();
		GameObject panel = MenuScene.Panel("gameSettingMenu");
		GameSettingMenuEventListener settings = Make("gameSettingMenuEventListener", panel).AddComponent<GameSettingMenuEventListener>();
		settings.gameSettingMenuPanel = panel;
		settings.mainMenuPanel = Make("mainMenu");
		AddAt<UIToggle>(panel, "playerOrCom/vsComputerButton", "playerOrCom/vsPlayerButton", "dayOrNight/dayButton", "dayOrNight/nightButton");
		UICenterOnChild grid = AddAt<UICenterOnChild>(panel, "pawnCount/pawnCountScroll/pawnCountScrollGrid");
		// The buttons are named for counts five to fifteen. A centered button's name without
		// Button is turned into its count, so twelveButton means 12.
		foreach (string n in new[] { "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen" })
			Make(n + "Button", grid.gameObject);
		EngineHost.RunFrames(3);
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		Assert.True(panel.transform.Find("playerOrCom/vsComputerButton").GetComponent<UIToggle>().value);
		// The button centered at first must name player one's pawn count. Both sides are compared
		// as strings.
		Assert.Equal(setting.getNumberOfPlayerOneMobMember() + "", GameUtility.convertNumberStringToInt(grid.centeredObject.name.Replace("Button", "")) + "");

		// Choosing versus player, centering twelveButton and choosing night must update the
		// setting right away: player two human, 12 pawns on both sides, NIGHT, and the opposite
		// toggles switched off.
		settings.onVersusPlayerToggled(true);
		grid.CenterOn(grid.transform.Find("twelveButton"));
		settings.onTimeNightToggled(true);

		Assert.False(setting.isPlayerTwoComputer());
		Assert.False(panel.transform.Find("playerOrCom/vsComputerButton").GetComponent<UIToggle>().value);
		Assert.Equal(12, setting.getNumberOfPlayerOneMobMember());
		Assert.Equal(12, setting.getNumberOfPlayerTwoMobMember());
		Assert.Equal(GameTimeMode.NIGHT, setting.getGameTimeMode());
		Assert.False(panel.transform.Find("dayOrNight/dayButton").GetComponent<UIToggle>().value);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void LockedModesStayDisabledUntilACampaignIsWon()
	{
		MenuScene.Managers();
		GameObject dialog = UnlockedDescDialog();
		MainMenuEventListener menu = MainMenu();
		EngineHost.RunFrame();
		// With nothing saved, the three extra modes are disabled and survival shows its lock.
		Assert.False(menu.campaignPlusButton.GetComponent<UIButton>().isEnabled);
		Assert.False(menu.survivalButton.GetComponent<UIButton>().isEnabled);
		Assert.False(menu.timeAttackButton.GetComponent<UIButton>().isEnabled);
		Assert.True(menu.survivalLock.activeSelf);

		// The lock dialog opens on the campaign logo with the winCampaign toUnlock text.
		menu.onClickShowLockDialogButton(dialog);
		EngineHost.RunFrame();
		Assert.True(dialog.activeSelf);
		Assert.True(dialog.transform.Find("campaignLogo").gameObject.activeSelf);
		Assert.Equal("winCampaign toUnlock", dialog.transform.Find("winCampaignLabel").GetComponent<UILabel>().text);

		GameManager.getSingleton().getHallOfFameData();
		// Saving a level one past PresetSettings.maxCampaignLevel counts as winning the campaign.
		// After Restart, the rebuilt menu must enable all three modes and hide the survival lock.
		GameManager.getSingleton().saveCampaignLevel(PresetSettings.maxCampaignLevel + 1, MobFaction.PROTESTER);
		Restart();
		MenuScene.Managers();
		menu = MainMenu();
		EngineHost.RunFrame();
		Assert.True(menu.campaignPlusButton.GetComponent<UIButton>().isEnabled);
		Assert.True(menu.survivalButton.GetComponent<UIButton>().isEnabled);
		Assert.True(menu.timeAttackButton.GetComponent<UIButton>().isEnabled);
		Assert.False(menu.survivalLock.activeSelf);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ALockedLeaderOpensTheUnlockDescriptionInsteadOfBeingPicked()
	{
		MenuScene.Managers();
		GameObject dialog = UnlockedDescDialog();
		SelectCharacterEventListener select = SelectCharacter(dialog);
		// In survival against the computer, clicking the locked red leader opens the dialog with
		// the red leader sprite and its text. The select button stays disabled and redLeaderOn
		// stays hidden.
		GameManager.getSingleton().getGameSetting().setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_SURVIVAL);
		GameManager.getSingleton().getGameSetting().setPlayerTwoIsComputer(true);
		EngineHost.RunFrames(3);
		SelectCharacterWidget widget = select.transform.parent.Find("singlePlayerWidget/p1SelectCharacterWidget").GetComponent<SelectCharacterWidget>();

		widget.onRedLeaderOffClicked();
		EngineHost.RunFrame();

		Assert.True(dialog.activeSelf);
		Assert.True(dialog.transform.Find("redLeaderSprite").gameObject.activeSelf);
		Assert.Equal("winCampaignWith red toUnlock", dialog.transform.Find("winCampaignLabel").GetComponent<UILabel>().text);
		Assert.False(widget.transform.Find("selectButton").GetComponent<UIButton>().isEnabled);
		Assert.False(widget.transform.Find("redLeader/redLeaderOn").gameObject.activeSelf);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void TwoPlayersWhoGoBackChooseAgainFromEnabledLeaders()
	{
		MenuScene.Managers();
		SelectCharacterEventListener select = SelectCharacter(UnlockedDescDialog());
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		setting.setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_VERSUS);
		setting.setPlayerTwoIsComputer(false);
		EngineHost.RunFor(1f);
		SelectCharacterWidget one = select.transform.parent.Find("twoPlayerWidget/p1SelectCharacterWidget").GetComponent<SelectCharacterWidget>();
		SelectCharacterWidget two = select.transform.parent.Find("twoPlayerWidget/p2SelectCharacterWidget").GetComponent<SelectCharacterWidget>();
		string[] leaders = { "redLeader/redLeaderOn", "redLeader/redLeaderOff", "yellowLeader/yellowLeaderOn", "yellowLeader/yellowLeaderOff" };
		// Once player one takes red, all four of player two's leader buttons are disabled.
		one.onRedLeaderOffClicked();
		one.onSelectButtonClicked();
		Assert.All(leaders, leader => Assert.False(two.transform.Find(leader).GetComponent<UIButton>().isEnabled));

		// Going back to game settings and reopening the panel must enable every leader on both
		// widgets again.
		select.onLeaveThisMenu(select.gameSettingMenuPanel);
		EngineHost.RunFor(1f);
		Assert.True(select.gameSettingMenuPanel.activeSelf);
		select.selectCharacterPanel.SetActive(true);
		EngineHost.RunFor(1f);
		foreach (SelectCharacterWidget widget in new[] { one, two })
			Assert.All(leaders, leader => Assert.True(widget.transform.Find(leader).GetComponent<UIButton>().isEnabled));

		// Player two now takes red and player one yellow, so the factions swap from the first
		// pick: player one PROTESTER and player two GOVERNMENT.
		two.onRedLeaderOffClicked();
		two.onSelectButtonClicked();
		one.onYellowLeaderOffClicked();
		one.onSelectButtonClicked();
		Assert.Equal(MobFaction.PROTESTER, setting.getPlayerOneMobFaction());
		Assert.Equal(MobFaction.GOVERNMENT, setting.getPlayerTwoMobFaction());
		Assert.Equal("loading", EngineHost.loadedScene);
		Assert.Empty(EngineHost.errors);
	}

	/// <summary>One player's loading widget, as the loading scene holds it.</summary>
	static GameObject LoadingWidget(string name, GameObject parent)
	{
		GameObject widget = Make(name, parent);
		AddAt<UISlider>(widget, "loadingFrame");
		AddAt<UILabel>(widget, "loadingText", "gameTip");
		// Both sides get yellow and red heads plus labels for time, pawn count and header.
		foreach (string side in new[] { "leftPlayer/", "rightPlayer/" })
		{
			MakePath(widget, side + "yellowHead");
			MakePath(widget, side + "redHead");
			AddAt<UILabel>(widget, side + "timeIconLabel", side + "pawnIconLabel", side + "headerSprite/headerLabel");
		}
		AddAt<TweenAlpha>(widget, "blinkLoadDoneSprite/loadDoneLabel");
		widget.transform.Find("blinkLoadDoneSprite").gameObject.SetActive(false);
		return widget;
	}

	[Fact]
	public void TheLoadingScreenShowsTheMatchAndHoldsTheGameUntilAKey()
	{
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		// The final campaign level is set at NOON, with the government as player one.
		PresetSettings.loadCampaign(setting, PresetSettings.maxCampaignLevel);
		setting.setCampaignLevel(PresetSettings.maxCampaignLevel);
		setting.setGameTimeMode(GameTimeMode.NOON);
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		MenuScene.Managers();
		GameObject screen = Make("loadingPanel");
		AddAt<UILabel>(screen, "stageTextFrame/stageLabel");
		screen.transform.Find("stageTextFrame").gameObject.SetActive(false);
		LoadingEventListener loading = Make("loadingEventListener", screen).AddComponent<LoadingEventListener>();
		loading.playerOneLoadingWidget = LoadingWidget("playerOneLoadingWidget", screen);
		loading.playerTwoLoadingWidget = LoadingWidget("playerTwoLoadingWidget", screen);
		// One frame fills the screen: the stage label, only player one's widget, a red head on the
		// left for the government and a yellow one on the right, day for NOON, ten pawns each, and
		// player against com.
		EngineHost.RunFrame();

		GameObject left = loading.playerOneLoadingWidget;
		Assert.Equal("Campaign: finalStage", screen.transform.Find("stageTextFrame/stageLabel").GetComponent<UILabel>().text);
		Assert.False(loading.playerTwoLoadingWidget.activeSelf);
		Assert.True(left.transform.Find("leftPlayer/redHead").gameObject.activeSelf);
		Assert.True(left.transform.Find("rightPlayer/yellowHead").gameObject.activeSelf);
		Assert.Equal("day", left.transform.Find("leftPlayer/timeIconLabel").GetComponent<UILabel>().text);
		Assert.Equal("x 10", left.transform.Find("leftPlayer/pawnIconLabel").GetComponent<UILabel>().text);
		Assert.Equal("x 10", left.transform.Find("rightPlayer/pawnIconLabel").GetComponent<UILabel>().text);
		Assert.Equal("player", left.transform.Find("leftPlayer/headerSprite/headerLabel").GetComponent<UILabel>().text);
		Assert.Equal("com", left.transform.Find("rightPlayer/headerSprite/headerLabel").GetComponent<UILabel>().text);

		// Finishing the animation marks loading as done with the slider full, but no scene loads
		// until a key is pressed. Escape then loads gamePlay.
		loading.onDonePlayAnimation();
		EngineHost.RunFrames(5);
		Assert.Equal("loadDone", left.transform.Find("loadingText").GetComponent<UILabel>().text);
		Assert.Equal(1f, left.transform.Find("loadingFrame").GetComponent<UISlider>().value);
		Assert.Null(EngineHost.loadedScene);

		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.RunFrames(2);
		Assert.Equal("gamePlay", EngineHost.loadedScene);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void NavigationScreensOpenTheScreensTheyName()
	{
		MenuScene.Managers();
		GameObject mainMenu = Make("mainMenu");
		mainMenu.SetActive(false);
		GameObject credit = MenuScene.Panel("credit");
		CreditEventListener creditListener = Make("creditEventListener", credit).AddComponent<CreditEventListener>();
		creditListener.creditPanel = credit;
		creditListener.mainMenuPanel = mainMenu;
		// The credit text scrolls inside the credit panel, and after one second it must have moved
		// above y 90.
		AutoMoveScrollView scroll = Make("creditText", credit).AddComponent<AutoMoveScrollView>();
		scroll.scrollView = credit.GetComponent<UIPanel>();
		QuitConfirmEventListener quit = Make("quitConfirmEventListener").AddComponent<QuitConfirmEventListener>();
		quit.quitConfirmDialog = Make("quitConfirmDialog");
		quit.quitConfirmDialog.AddComponent<Animation>();
		EngineHost.RunFor(1f);
		Assert.True(scroll.transform.localPosition.y > 90f);
		Assert.False(quit.quitConfirmDialog.activeSelf);

		// A single Escape release closes the credits back to the main menu and also opens the quit
		// dialog. A second release closes the dialog.
		EngineHost.KeyUp(KeyCode.Escape);
		EngineHost.RunFor(1f);
		Assert.False(credit.activeSelf);
		Assert.True(mainMenu.activeSelf);
		Assert.True(quit.quitConfirmDialog.activeSelf);
		EngineHost.KeyUp(KeyCode.Escape);
		EngineHost.RunFrames(2);
		Assert.False(quit.quitConfirmDialog.activeSelf);
		// Confirming the quit sets EngineHost.quitRequested.
		quit.onConfirmQuitOkButtonClicked();
		Assert.True(EngineHost.quitRequested);

		GameObject help = MenuScene.Panel("helpMenu");
		HelpMenuEventListener helpListener = Fill(Make("helpMenuEventListener", help).AddComponent<HelpMenuEventListener>());
		helpListener.helpMenuPanel = help;
		// The selection panel that Fill created is hidden, so its opening can be seen.
		helpListener.selectCharactePanel.SetActive(false);
		PlayTutorialConfirmEventListener confirm = Make("playTutorialConfirmEventListener", help).AddComponent<PlayTutorialConfirmEventListener>();
		confirm.helpMenuEventListener = helpListener;
		confirm.playTutorialConfirmDialog = Make("playTutorialConfirmDialog", help);
		confirm.playTutorialConfirmDialog.AddComponent<Animation>();
		confirm.playTutorialConfirmDialog.SetActive(false);
		// Tutorial data is loaded with ttrOn at 0, so the tutorial starts switched off.
		PlayerPrefs.SetInt("ttrOn", 0);
		TutorialManager.loadTutorialData();
		EngineHost.RunFor(0.5f);

		helpListener.onShowConfirmPlayTutorialDialog(confirm.playTutorialConfirmDialog);
		// Confirming the tutorial stores ttrOn as 1, hides the dialog and the help panel, opens
		// character selection and sets versus mode.
		confirm.onConfirmPlayTutorialOkButtonClicked();
		EngineHost.RunFor(1f);
		Assert.False(confirm.playTutorialConfirmDialog.activeSelf);
		Assert.True(TutorialManager.isEnableTutorial());
		Assert.Equal(1, PlayerPrefs.GetInt("ttrOn"));
		Assert.False(help.activeSelf);
		Assert.True(helpListener.selectCharactePanel.activeSelf);
		Assert.Equal(GamePlayMode.GAME_PLAY_MODE_VERSUS, GameManager.getSingleton().getGameSetting().getGamePlayMode());
		Assert.Empty(EngineHost.errors);
	}
}
