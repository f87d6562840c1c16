/*
 * Runs the character-select screen. It fades in on the second frame after enabling, shows either
 * the single-player or the two-player widget, and collects faction picks from the widgets through
 * onSelectButtonClicked. A single player's pick also gives player two the opposite faction and
 * starts the match at once. With two human players each confirmation is recorded and passed to the
 * other player's widget, and the scene changes only once both have confirmed. Leaving fades the
 * panel out and then activates the next menu, which is chosen by game mode when heading back.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectCharacterEventListener: MonoBehaviour {

	public GameObject selectCharacterPanel;
	public GameObject gameSettingMenuPanel;
	public GameObject mainMenuPanel;

	private bool playerOneConfirm;
	private bool playerTwoConfirm;
	
	private GameObject nextMenu;
	private GameSetting gameSetting;
	private GameManager gameMgr;
	private int enableFlag;
	private bool twoPlayer;
	private bool showUnlockedDialog;
	
	// Use this for initialization
	void Start () {
		gameMgr = GameManager.getSingleton();
		gameSetting = gameMgr.getGameSetting();
	}
	
	// Update is called once per frame
	void Update () {
		if (enableFlag == 2)
			onEnterThisMenu();
		
		if (enableFlag < 3)
			enableFlag++;

		// Escape is ignored while the unlock dialog is open, since that dialog closes itself on
		// Escape, and it is also ignored while the tutorial is on.
		if(!showUnlockedDialog && Input.GetKeyUp(KeyCode.Escape) && !TutorialManager.isEnableTutorial()){
			onLeaveThisMenu(gameSettingMenuPanel);
		}
	}
	
	void OnEnable() {
		enableFlag = 1;
		// Each visit waits for its own confirmations.
		playerOneConfirm = false;
		playerTwoConfirm = false;
		UIPanel uiPanel = selectCharacterPanel.GetComponent<UIPanel>();
		uiPanel.alpha = 0f;
	}

	
	void onEnterThisMenu() {
		TweenAlpha tweenAlpha = selectCharacterPanel.GetComponent<TweenAlpha>();
		tweenAlpha.PlayForward();
		tweenAlpha.SetOnFinished(onFinishedFadeIn);
		
		twoPlayer = !gameSetting.isPlayerTwoComputer();
		if (twoPlayer) {
			transform.parent.Find("singlePlayerWidget").gameObject.SetActive(false);
			transform.parent.Find("twoPlayerWidget").gameObject.SetActive(true);
		} else {
			transform.parent.Find("singlePlayerWidget").gameObject.SetActive(true);
			transform.parent.Find("twoPlayerWidget").gameObject.SetActive(false);
		}
		
		// disable back button if in tutorial mode
		if (TutorialManager.isEnableTutorial()) {
			transform.parent.Find("singlePlayerWidget/backButton").gameObject.GetComponent<UIButton>().isEnabled = false;
		}
	}
	
	public void onLeaveThisMenu(GameObject nextMenu) {
		this.nextMenu = nextMenu;
		
		// Going back toward a menu whose name contains "gameSetting" is redirected by mode. Versus
		// returns to gameSettingMenuPanel and every other mode goes to mainMenuPanel, so pressing
		// back in campaign mode lands on the main menu.
		if (nextMenu.name.Contains("gameSetting")) {
			if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_VERSUS) {
				this.nextMenu = gameSettingMenuPanel;
			} else {
				this.nextMenu = mainMenuPanel;
			}
		}
		
		TweenAlpha tweenAlpha = selectCharacterPanel.GetComponent<TweenAlpha>();
		tweenAlpha.PlayReverse();
		tweenAlpha.SetOnFinished(onFinishedFadeOut);
	}
	
	void onFinishedFadeIn() {}
	
	void onFinishedFadeOut() {
		selectCharacterPanel.SetActive(false);
		enableFlag = 0;
		nextMenu.SetActive(true);
	}
	
	void checkForChangeScene() {
		// With a human player two, the scene waits for both confirmations, and the first
		// confirmation only records its pick.
		if (!gameSetting.isPlayerTwoComputer()) {
			if (playerOneConfirm && playerTwoConfirm) {
				changeToLoadingScene();
			}
		} else {
			// Against the computer, preset settings for the chosen mode are loaded before the
			// scene change. Modes without a case here, such as versus, go straight to the loading
			// scene.
			switch (gameSetting.getGamePlayMode()) {
			case GamePlayMode.GAME_PLAY_MODE_CAMPAIGN:
				gameMgr.loadCampaignLevel(gameSetting.getPlayerOneMobFaction());
				PresetSettings.loadCampaign(gameSetting, gameSetting.getCampaignLevel());
				break;
			case GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS:
				gameMgr.loadCampaignPlusLevel(gameSetting.getPlayerOneMobFaction());
				PresetSettings.loadCampaignPlus(gameSetting, gameSetting.getCampaignPlusLevel());
				break;
			case GamePlayMode.GAME_PLAY_MODE_SURVIVAL:
				PresetSettings.loadSurvival(gameSetting, 0);
				break;
			case GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK:
				PresetSettings.loadTimeAttack(gameSetting);
				break;
			}
			
			changeToLoadingScene();
		}
	}
	
	private void changeToLoadingScene() {
		SceneManager.LoadScene("loading");
	}
	
	public void onSelectButtonClicked(bool playerOne, MobFaction selectedFaction) {
		if (twoPlayer) {
			if (playerOne) {
				playerOneConfirm = true;
				gameSetting.setPlayerOneMobFaction(selectedFaction);
				// Player one's pick goes to player two's widget, which then locks its own leaders
				// and preselects the opposite faction.
				transform.parent.Find("twoPlayerWidget/p2SelectCharacterWidget").GetComponent<SelectCharacterWidget>().setSelectedCharacter(selectedFaction);
			} else {
				playerTwoConfirm = true;
				gameSetting.setPlayerTwoMobFaction(selectedFaction);
				transform.parent.Find("twoPlayerWidget/p1SelectCharacterWidget").GetComponent<SelectCharacterWidget>().setSelectedCharacter(selectedFaction);
			}
		} else {
			gameSetting.setPlayerOneMobFaction(selectedFaction);
			// With one player, player two always gets the other faction: GOVERNMENT gives
			// PROTESTER, and anything else gives GOVERNMENT.
			if (selectedFaction == MobFaction.GOVERNMENT) {
				gameSetting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
			} else {
				gameSetting.setPlayerTwoMobFaction(MobFaction.GOVERNMENT);
			}
		}
		checkForChangeScene();
	}
	
	public void onShowUnlockedDialog() {
		showUnlockedDialog = true;
	}
	
	public void onHideUnlockedDialog() {
		showUnlockedDialog = false;
	}
}
