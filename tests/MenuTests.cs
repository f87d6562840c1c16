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

	static void Managers()
	{
		MenuScene.Managers();
	}

	[Fact]
	public void SettingsTrayShowsEachToggleInTurnAndTheChoicesLastToTheNextStart()
	{
		Managers();
		GameObject tray = MakePath(MenuScene.Panel("logoMenu"), "SettingsUiWidget");
		ClickProbe gear = tray.transform.Find("gearOnButton").gameObject.AddComponent<ClickProbe>();
		OptionMenuEventListener options = tray.GetComponentInChildren<OptionMenuEventListener>();
		EngineHost.RunFrame();
		Assert.False(options.vibrationOffButton.activeSelf);

		options.onShowOptions();
		EngineHost.RunFor(0.15f);
		Assert.True(options.thaiLanguageButton.activeSelf);
		Assert.False(options.vibrationOffButton.activeSelf);
		EngineHost.RunFor(0.3f);
		Assert.True(options.vibrationOffButton.activeSelf);
		Assert.True(options.bgmOffButton.activeSelf);
		Assert.True(options.sfxOffButton.activeSelf);

		options.onVibrationOffButtonClicked();
		options.onBgmOffButtonClicked();
		options.onSfxOffButtonClicked();
		options.onThaiButtonClicked();
		Assert.Equal("Thai", Localization.language);
		Assert.Equal(0f, NGUITools.soundVolume);

		options.onLeaveThisMenu();
		Assert.Equal(1, gear.clicks);
		EngineHost.RunFor(0.5f);
		Assert.False(options.sfxOffButton.activeSelf);
		Assert.False(options.englishLanguageButton.activeSelf);

		Restart();
		Managers();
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
			widget.playerOne = !path.EndsWith("p2SelectCharacterWidget");
			AddAt<UIButton>(widget.gameObject, "selectButton", "redLeader/redLeaderOn", "redLeader/redLeaderOff", "yellowLeader/yellowLeaderOn", "yellowLeader/yellowLeaderOff");
			foreach (string leader in new[] { "redLeader/redLeaderOn", "redLeader/redLeaderOff", "yellowLeader/yellowLeaderOn", "yellowLeader/yellowLeaderOff" })
				foreach (string icon in new[] { "/selectedIconTH", "/selectedIconEN" }) MakePath(widget.gameObject, leader + icon);
		}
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
		dialog.SetActive(false);
		return dialog;
	}

	[Fact]
	public void ChoosingACampaignMatchLoadsTheSavedLevelsPresetAndAsksForTheLoadingScene()
	{
		PlayerPrefs.SetInt("redcplv", 3);
		Managers();
		MainMenuEventListener menu = MainMenu();
		SelectCharacterEventListener select = SelectCharacter(UnlockedDescDialog());
		select.selectCharacterPanel.SetActive(false);
		EngineHost.RunFor(1f);

		menu.onPlayButtonClicked();
		EngineHost.RunFor(1f);
		menu.onLeaveThisMenu(select.selectCharacterPanel, menu.campaignButton);
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		Assert.Equal(GamePlayMode.GAME_PLAY_MODE_CAMPAIGN, setting.getGamePlayMode());
		Assert.True(setting.isPlayerTwoComputer());

		EngineHost.RunFor(1.5f);
		Assert.Empty(EngineHost.errors);
		Assert.False(menu.mainMenuPanel.activeSelf);
		SelectCharacterWidget widget = select.transform.parent.Find("singlePlayerWidget/p1SelectCharacterWidget").GetComponent<SelectCharacterWidget>();
		Assert.True(widget.gameObject.activeInHierarchy);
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
		Managers();
		GameObject panel = MenuScene.Panel("gameSettingMenu");
		GameSettingMenuEventListener settings = Make("gameSettingMenuEventListener", panel).AddComponent<GameSettingMenuEventListener>();
		settings.gameSettingMenuPanel = panel;
		settings.mainMenuPanel = Make("mainMenu");
		AddAt<UIToggle>(panel, "playerOrCom/vsComputerButton", "playerOrCom/vsPlayerButton", "dayOrNight/dayButton", "dayOrNight/nightButton");
		UICenterOnChild grid = AddAt<UICenterOnChild>(panel, "pawnCount/pawnCountScroll/pawnCountScrollGrid");
		foreach (string n in new[] { "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen" })
			Make(n + "Button", grid.gameObject);
		EngineHost.RunFrames(3);
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		Assert.True(panel.transform.Find("playerOrCom/vsComputerButton").GetComponent<UIToggle>().value);
		Assert.Equal(setting.getNumberOfPlayerOneMobMember() + "", GameUtility.convertNumberStringToInt(grid.centeredObject.name.Replace("Button", "")) + "");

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
}
