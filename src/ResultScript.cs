/*
 * Runs the post-match result screen. Awake reads the winner, mode and factions from the
 * GameManager singleton, decides whether a campaign has just been completed, and queues the modes
 * to announce as unlocked. Start lays out one panel (campaign, or versus against the computer) or
 * two facing panels (two-player versus), each with win or lose art, sounds and buttons. Update
 * then works through the queued dialogs one at a time, then the rate-us dialog, and hides
 * particles while a dialog is up. It loads the chosen scene once an interstitial ad has closed or
 * been skipped. Button handlers set nextScene and call showAds, and callbacks from the ad and
 * feed-share managers set adClosed and alreadySharedFacebook.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ResultScript : MonoBehaviour {
	 
	public GameObject playerOnePanel;
	public GameObject playerTwoPanel;
	public float singlePlayerWidgetPosY = 400.0f;
	public float twoPlayerWidgetPosY;
	public GameObject fbShareButton;
	public RateUsEventListener rateUsDialog;
	public GameObject loadingSprite;
	/// <summary>
	/// Stays empty until a button handler picks a destination, and Update only loads a scene once
	/// this differs from string.Empty.
	/// </summary>
	private string nextScene = string.Empty;
	private MobFaction winFaction;
	private bool alreadySharedFacebook;
	/// <summary>
	/// Set true by the ad-closed callback, or straight away by showAds when no ad will be shown;
	/// together with nextScene it triggers the scene load.
	/// </summary>
	private bool adClosed;
	private MobFaction player1Faction;
	private MobFaction player2Faction;
	private bool singlePlayer;
	private GamePlayMode gamePlayMode;
	private GameSetting gameSetting;
	private GameManager gameMgr;
	private HallOfFameData hallOfFameData;
	/// <summary>
	/// Queue of modes to announce: Update shows the head entry and onHideUnlockedModeDialog removes
	/// it.
	/// </summary>
	private List<GamePlayMode> unlockedModeList;
	private FacebookManager facebookMgr;
	/// <summary>
	/// True while an unlocked-mode dialog is open, so Update does not reopen it every frame.
	/// </summary>
	private bool showUnlockedDialog;
	/// <summary>
	/// True only when player one won the final level of either campaign; it drives the extra
	/// "particle" object on player one's panel.
	/// </summary>
	private bool endCampaign;
	private SoundManager soundMgr;
	/// <summary>
	/// Remembered after the hall-of-fame flag is cleared, so the campaign share message can still
	/// mention the unlock.
	/// </summary>
	private bool justWinCampaignMode;
	private bool willShowRateUsDialog;

    void Awake(){
		// Resets the time scale so this screen's tweens and animations run at normal speed
		// whatever the match scene left it at.
		Time.timeScale = 1;
		gameMgr = GameManager.getSingleton();
		gameSetting = gameMgr.getGameSetting();
		unlockedModeList = new List<GamePlayMode>();
		GameResult gameResult = GameManager.getSingleton().getGameResult();
		GameStatistic statistic = gameResult.getWinnerStatistic();
		winFaction = statistic.getMobFaction();
		gamePlayMode = gameSetting.getGamePlayMode();
		singlePlayer = gameSetting.isPlayerTwoComputer();
		player1Faction = gameSetting.getPlayerOneMobFaction();
		player2Faction = gameSetting.getPlayerTwoMobFaction();
		// Example: in CAMPAIGN at level maxCampaignLevel with winFaction equal to player1Faction,
		// endCampaign becomes true. Losing the final level, or winning any earlier level, leaves
		// it false.
		if ((gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN && gameSetting.getCampaignLevel() == PresetSettings.maxCampaignLevel)
				|| (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS && gameSetting.getCampaignPlusLevel() == PresetSettings.maxCampaignPlusLevel))
		{
			if (player1Faction == winFaction)
			{
				endCampaign = true;
			}
		}
		hallOfFameData = GameManager.getSingleton().getHallOfFameData();
		// The flag is consumed here and cleared at once, so the unlock dialogs and the rate-us
		// prompt appear on only one result screen. The three modes are queued in this order and
		// shown in it.
		if (hallOfFameData.isJustWinCampaignMode())
		{
			justWinCampaignMode = true;
			hallOfFameData.clearJustWinCampaignMode();

			unlockedModeList.Add(GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS);
			unlockedModeList.Add(GamePlayMode.GAME_PLAY_MODE_SURVIVAL);
			unlockedModeList.Add(GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK);
			// The rate-us prompt is queued behind the unlock dialogs unless the player has opted
			// out for good.
			if (!hallOfFameData.isNeverRate()) 
			{
				willShowRateUsDialog = true;
			}


		}
	}

	// Use this for initialization
	void Start () {
		soundMgr = SoundManager.getSingleton ();
		soundMgr.stopAllSoundEffects ();
		soundMgr.stopBackgroundMusic ();
		// The ad-closed callback is registered before any button can reach showAds, so that
		// adClosed can be set when an ad finishes.
		AdsManager.getSingleton ().setOnCurrentInterstiitialAdClosed (onAdClosed);
		this.adClosed = false;
		if (player1Faction == MobFaction.PROTESTER) {
			this.transform.parent.Find ("backgroundTexture").localRotation = Quaternion.Euler(0.0f,0.0f,180.0f);
		} else {
			this.transform.parent.Find ("backgroundTexture").localRotation = Quaternion.Euler(0.0f,0.0f,0.0f);
		}
		// Single-panel layout: both campaign modes, and versus when player two is the computer.
		// Player two's panel stays hidden.
		if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN || gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS 
			|| (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_VERSUS && singlePlayer)) {
			playerOnePanel.SetActive (true);
			playerTwoPanel.SetActive (false);
			setupAnimationSprite (playerOnePanel, player1Faction, winFaction);
			setupResultContent (playerOnePanel, player1Faction, winFaction, singlePlayerWidgetPosY, singlePlayer);
			GameObject endButton = playerOnePanel.transform.Find ("endButton").gameObject;
			GameObject nextButton = playerOnePanel.transform.Find ("nextButton").gameObject;
			GameObject rematchButton = playerOnePanel.transform.Find ("rematchButton").gameObject;
			if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN || gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS) {
				fbShareButton.SetActive (true);
				fbShareButton.transform.localPosition = new Vector3 (fbShareButton.transform.localPosition.x, -600.0f, fbShareButton.transform.localPosition.y);
				if (endCampaign) {
					playerOnePanel.transform.Find ("particle").gameObject.SetActive (true);
				}
			} else {
				fbShareButton.SetActive (false);	
			}
			
			
			endButton.SetActive (true);
			endButton.transform.localPosition = new Vector3 (endButton.transform.localPosition.x, -700.0f, endButton.transform.localPosition.y);
			// Button choice for player one's panel. A winner gets a next button only while levels
			// remain (for example, CAMPAIGN below maxCampaignLevel shows it at y -800), and a
			// versus winner gets a rematch labelled "PlayAgain" instead. A loser always gets
			// "Rematch" and no next button.
			if (winFaction == player1Faction) {
				if ((gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN && gameSetting.getCampaignLevel () >= PresetSettings.maxCampaignLevel)
				  || (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS && gameSetting.getCampaignPlusLevel () >= PresetSettings.maxCampaignPlusLevel)
				  || (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_VERSUS)) {
					nextButton.SetActive (false);	
				} else {
					nextButton.SetActive (true);	
					nextButton.transform.localPosition = new Vector3 (nextButton.transform.localPosition.x, -800.0f, nextButton.transform.localPosition.y);
				}
				if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_VERSUS) {
					rematchButton.SetActive (true);
					playerOnePanel.transform.Find ("rematchButton/rematchLabel").gameObject.GetComponent<UILabel> ().text = Localization.Get ("PlayAgain");
					rematchButton.transform.localPosition = new Vector3 (rematchButton.transform.localPosition.x, -800.0f, rematchButton.transform.localPosition.y);
				} else {
					rematchButton.SetActive (false);	
				}
			} else {
				rematchButton.SetActive (true);
				playerOnePanel.transform.Find ("rematchButton/rematchLabel").gameObject.GetComponent<UILabel> ().text = Localization.Get ("Rematch");
				rematchButton.transform.localPosition = new Vector3 (rematchButton.transform.localPosition.x, -800.0f, rematchButton.transform.localPosition.y);
				nextButton.SetActive (false);
			}
		} else if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_VERSUS && !singlePlayer) {
			playerOnePanel.SetActive (true);
			playerTwoPanel.SetActive (true);
			setupAnimationSprite (playerOnePanel, player1Faction, winFaction);
			setupResultContent (playerOnePanel, player1Faction, winFaction, twoPlayerWidgetPosY, singlePlayer);
			setupAnimationSprite (playerTwoPanel, player2Faction, winFaction);
			setupResultContent (playerTwoPanel, player2Faction, winFaction, twoPlayerWidgetPosY, singlePlayer);
			if (player1Faction == winFaction) {
				playerOnePanel.transform.Find ("endButton").gameObject.SetActive (false);
				playerOnePanel.transform.Find ("rematchButton").gameObject.SetActive (false);
				playerTwoPanel.transform.Find ("endButton").gameObject.SetActive (false);
				playerTwoPanel.transform.Find ("rematchButton").gameObject.SetActive (false);
				playerOnePanel.GetComponent<UIPanel> ().depth = 5;
				playerTwoPanel.GetComponent<UIPanel> ().depth = 3;
				playerOnePanel.GetComponent<TweenPosition> ().PlayForward ();	
				if (player2Faction == MobFaction.GOVERNMENT) {
					playerTwoPanel.transform.Find ("redLeaderFlag").gameObject.GetComponent<TweenPosition> ().PlayForward ();
					
				} else {
					playerTwoPanel.transform.Find ("yellowLeaderFlag").gameObject.GetComponent<TweenPosition> ().PlayForward ();
				}
			} else {
				playerOnePanel.transform.Find ("endButton").gameObject.SetActive (false);
				playerOnePanel.transform.Find ("rematchButton").gameObject.SetActive (false);
				playerTwoPanel.transform.Find ("endButton").gameObject.SetActive (false);
				playerTwoPanel.transform.Find ("rematchButton").gameObject.SetActive (false);
				playerOnePanel.GetComponent<UIPanel> ().depth = 3;
				playerTwoPanel.GetComponent<UIPanel> ().depth = 5;
				playerTwoPanel.GetComponent<TweenPosition> ().PlayForward ();
				if (player1Faction == MobFaction.GOVERNMENT) {
					playerOnePanel.transform.Find ("redLeaderFlag").gameObject.GetComponent<TweenPosition> ().PlayForward ();
				} else {
					playerOnePanel.transform.Find ("yellowLeaderFlag").gameObject.GetComponent<TweenPosition> ().PlayForward ();
				}
			}

		}
		// Registers the share-result callback that Update reads through alreadySharedFacebook.
		facebookMgr = FacebookManager.getSingleton ();
		facebookMgr.setOnDoneShareMessageToFeed (new OnDoneShareMessageToFeed (onDoneShareMessageToFeed));
		TutorialManager.setEnableTutorial (false);
		
	}

	/// <summary>
	/// GOVERNMENT uses the red flag and every other faction the yellow one. animationSprite is
	/// assigned only in the lose branches, so the position and scale tweens play only for a losing
	/// panel in two-player mode.
	/// </summary>
	public void setupAnimationSprite(GameObject playerWidget, MobFaction playerFaction, MobFaction winFaction) {

		Transform animationSprite = null; 
		if (playerFaction == MobFaction.GOVERNMENT) {
			if (winFaction == playerFaction) {
				playerWidget.transform.Find("redLeaderFlag/winLeaderAnimSprite").gameObject.SetActive(true);
				playerWidget.transform.Find("redLeaderFlag/loseLeaderAnimSprite").gameObject.SetActive(false);
			} else {
				playerWidget.transform.Find("redLeaderFlag/winLeaderAnimSprite").gameObject.SetActive(false);
				animationSprite = playerWidget.transform.Find ("redLeaderFlag/loseLeaderAnimSprite");
				animationSprite.gameObject.SetActive(true); 
			}
		} else {
			if (winFaction == playerFaction) {
				playerWidget.transform.Find("yellowLeaderFlag/winLeaderAnimSprite").gameObject.SetActive(true);
				playerWidget.transform.Find("yellowLeaderFlag/loseLeaderAnimSprite").gameObject.SetActive(false);
			} else {
				playerWidget.transform.Find("yellowLeaderFlag/winLeaderAnimSprite").gameObject.SetActive(false);
				animationSprite = playerWidget.transform.Find ("yellowLeaderFlag/loseLeaderAnimSprite");
				animationSprite.gameObject.SetActive(true);
			}
		}
		if (animationSprite != null && winFaction != playerFaction && !singlePlayer) {
			animationSprite.gameObject.GetComponent<TweenPosition>().PlayForward();
            animationSprite.gameObject.GetComponent<TweenScale>().PlayForward();
		}
	}

	/// <summary>
	/// Loads a frame set from Resources, chosen by faction and outcome, into the faction's
	/// leaderAnimationSprite. The first frame becomes the static sprite and the whole array becomes
	/// the animation frames. The loser tweens in two-player mode follow the same rule as in
	/// setupAnimationSprite.
	/// </summary>
	public void loadAnimationSprite(GameObject playerWidget, MobFaction playerFaction, MobFaction winFaction) {
		Sprite[] sprites = null;
		if (playerFaction == MobFaction.GOVERNMENT) {
			if (winFaction == playerFaction) {
				sprites =Resources.LoadAll <Sprite> ("textures/sd/result/redAnimationWin");
			} else {
				sprites =Resources.LoadAll <Sprite> ("textures/sd/result/redAnimationLose");
			}
		} else {
			if (winFaction == playerFaction) {
				sprites =Resources.LoadAll <Sprite> ("textures/sd/result/yellowAnimationWin");
			} else {
				sprites =Resources.LoadAll <Sprite> ("textures/sd/result/yellowAnimationLose");
			}
		}
		if (sprites != null) {
			Transform animationSprite;
			if (playerFaction == MobFaction.GOVERNMENT) {
				animationSprite = playerWidget.transform.Find("redLeaderFlag/leaderAnimationSprite");
			} else {
				animationSprite = playerWidget.transform.Find("yellowLeaderFlag/leaderAnimationSprite");
			}
			UI2DSprite twoDSprite = animationSprite.gameObject.GetComponent<UI2DSprite> ();
			twoDSprite.sprite2D = sprites [0];
			UI2DSpriteAnimation animation = animationSprite.GetComponent<UI2DSpriteAnimation> ();
			animation.frames = sprites;
			
			if (winFaction != playerFaction && !singlePlayer) {
				animationSprite.gameObject.GetComponent<TweenPosition> ().PlayForward ();
				animationSprite.gameObject.GetComponent<TweenScale> ().PlayForward ();
			}
		}
	}

	public void setupResultContent(GameObject playerWidget, MobFaction playerFaction, MobFaction winFaction, float widgetPosY, bool singlePlayer) {
		playerOnePanel.transform.localPosition = new Vector3 (playerOnePanel.transform.localPosition.x, widgetPosY, playerOnePanel.transform.localPosition.z);
		// Win branch: the win banner language follows Localization.language, so only "Thai"
		// selects the Th sprite. The victory music starts 4 seconds after the victory effect, and
		// the faction's laugh and flag particles are switched on. In two-player mode this runs
		// once per panel, so both the win sounds and the lose sounds play.
		if (winFaction == playerFaction) {
			if (Localization.language == "Thai") {
				playerWidget.transform.Find ("winSpriteTh").gameObject.SetActive (true);
				playerWidget.transform.Find ("winSpriteEn").gameObject.SetActive (false);
			} else {
				playerWidget.transform.Find ("winSpriteTh").gameObject.SetActive (false);
				playerWidget.transform.Find ("winSpriteEn").gameObject.SetActive (true);
			}
			playerWidget.transform.Find ("loseSprite").gameObject.SetActive (false);
			playerWidget.transform.Find ("logoBackground").gameObject.SetActive (true);
			soundMgr.playDelayedBackgroundMusic("03 BgmVictory", 4.0f);
			soundMgr.playSoundEffect("43 SfxVictory");
				if (playerFaction == MobFaction.GOVERNMENT) {
					soundMgr.playSoundEffect("39 SfxRedLaugh", true);
					playerWidget.transform.Find ("redLeaderFlag/redLeftParticle").gameObject.SetActive (true);
					playerWidget.transform.Find ("redLeaderFlag/redRightParticle").gameObject.SetActive (true);
				} else {
					soundMgr.playSoundEffect("40 SfxYellowLaugh", true);
					playerWidget.transform.Find ("yellowLeaderFlag/yellowLeftParticle").gameObject.SetActive (true);
					playerWidget.transform.Find ("yellowLeaderFlag/yellowRightParticle").gameObject.SetActive (true);
				}
		} else {
			// Lose branch: it also hides the wood dialog frame and background behind the result.
			playerWidget.transform.Find ("winSpriteTh").gameObject.SetActive (false);
			playerWidget.transform.Find ("winSpriteEn").gameObject.SetActive (false);
			playerWidget.transform.Find ("loseSprite").gameObject.SetActive (true);
			playerWidget.transform.Find ("logoBackground").gameObject.SetActive (false);
			if (playerFaction == MobFaction.GOVERNMENT) {
				soundMgr.playSoundEffect("41 SfxRedCry", true);
			} else {
				soundMgr.playSoundEffect("42 SfxYellowCry", true);
			}
			playerWidget.transform.Find ("topWoodDialogSprite").gameObject.SetActive (false);
			playerWidget.transform.Find ("backgroundSprite").gameObject.SetActive (false);
			playerWidget.transform.Find ("bottomWoodDialogSprite").gameObject.SetActive (false);
		}
		// Only the faction's own flag stays visible, which is why later lookups of the red or
		// yellow children follow the same faction test.
		if (playerFaction == MobFaction.GOVERNMENT) {
			playerWidget.transform.Find ("redLeaderFlag").gameObject.SetActive (true);
			playerWidget.transform.Find ("yellowLeaderFlag").gameObject.SetActive (false);
		} else {
			playerWidget.transform.Find ("redLeaderFlag").gameObject.SetActive (false);
			playerWidget.transform.Find ("yellowLeaderFlag").gameObject.SetActive (true);
		}
	}
	// Update is called once per frame
	void Update () {
		// Re-evaluated every frame so the share button disappears once the callback reports
		// success. A failed share leaves alreadySharedFacebook false and the button visible.
		if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN || gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS) {
			if (player1Faction == winFaction) {
				if (!alreadySharedFacebook) {
					fbShareButton.SetActive (true);
				} else {
					fbShareButton.SetActive (false);
				}
			} else {
				fbShareButton.SetActive (false);
				
			}
		}
		// Only one dialog is open at a time. Closing one clears showUnlockedDialog and drops the
		// head, so the next frame opens the next one. With three queued modes, three dialogs
		// appear in turn.
		if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN && unlockedModeList.Count > 0 && !showUnlockedDialog)
		{
			showUnlockedModeDialog (unlockedModeList [0]);
		}
		// The rate-us dialog waits until the unlock queue is empty, and the flag is cleared so it
		// opens only once.
		if (willShowRateUsDialog && unlockedModeList.Count <= 0) {
			rateUsDialog.showRateUsDialog ();
			willShowRateUsDialog = false;
			enableAllParticle(false);
		}
		// Once no dialog is pending or showing, particles are switched back on every frame.
		if (!willShowRateUsDialog && !rateUsDialog.isShow() && unlockedModeList.Count <= 0) {
			enableAllParticle(true);
		}
		// Assets are released before loading so the next scene starts without this screen's unused
		// resources still held.
		if (adClosed && nextScene != string.Empty) {
			Resources.UnloadUnusedAssets();
			SceneManager.LoadScene(nextScene);
		}
		// The Escape key behaves like the end button and goes to the main menu.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			onEndButtonClicked();		
		}
	}

	/// <summary>
	/// Finds the dialog under this object's parent, tells its listener which mode to present, then
	/// activates it and hides the particles behind it.
	/// </summary>
	public void showUnlockedModeDialog(GamePlayMode unlockedMode) {
		UnlockedModeEventListener unlockedModeEventListener = this.transform.parent.Find ("unlockedModeDialog/unlockedModeEventListener").gameObject.GetComponent<UnlockedModeEventListener> ();
		unlockedModeEventListener.setUnlockedMode (unlockedMode);
		this.transform.parent.Find ("unlockedModeDialog").gameObject.SetActive (true);
		this.showUnlockedDialog = true;
		enableAllParticle(false);
	}

	public void onHideUnlockedModeDialog() {
		this.showUnlockedDialog = false;
		// The count check keeps RemoveAt from throwing when the queue is already empty.
		if (unlockedModeList.Count > 0) {
			unlockedModeList.RemoveAt(0);
		}
		enableAllParticle(true);
	}

	/// <summary>
	/// Mirrors what setupResultContent and Start switched on: the campaign-end burst, the winner's
	/// flag particles on player one's panel, and on player two's panel only in two-player versus
	/// when player two won.
	/// </summary>
	private void enableAllParticle(bool value) {

		if (endCampaign) {
			playerOnePanel.transform.Find ("particle").gameObject.SetActive (value);
		}
		if (player1Faction == winFaction) {
			if (player1Faction == MobFaction.GOVERNMENT) {
				playerOnePanel.transform.Find ("redLeaderFlag/redLeftParticle").gameObject.SetActive (value);
				playerOnePanel.transform.Find ("redLeaderFlag/redRightParticle").gameObject.SetActive (value);
			} else {
				playerOnePanel.transform.Find ("yellowLeaderFlag/yellowLeftParticle").gameObject.SetActive (value);
				playerOnePanel.transform.Find ("yellowLeaderFlag/yellowRightParticle").gameObject.SetActive (value);
			}
		}
		if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_VERSUS && !singlePlayer && player2Faction == winFaction) {
			if (player2Faction == MobFaction.GOVERNMENT) {
				playerTwoPanel.transform.Find ("redLeaderFlag/redLeftParticle").gameObject.SetActive (value);
				playerTwoPanel.transform.Find ("redLeaderFlag/redRightParticle").gameObject.SetActive (value);
			} else {
				playerTwoPanel.transform.Find ("yellowLeaderFlag/yellowLeftParticle").gameObject.SetActive (value);
				playerTwoPanel.transform.Find ("yellowLeaderFlag/yellowRightParticle").gameObject.SetActive (value);
			}
		}
	}

	public void onDonePlayAnimation() {
		
		// Only two-player versus waits for the animation. The end button goes on the winner's
		// panel at y -600 and the rematch button on the loser's panel at y -460, so each player
		// acts from their own side.
		if (!singlePlayer) {
			if (player1Faction == winFaction) {
				Transform endButton = playerOnePanel.transform.Find ("endButton");
				endButton.gameObject.SetActive (true);
				endButton.localPosition = new Vector3 (0.0f, -600.0f, 0.0f);
				
				Transform rematchButton = playerTwoPanel.transform.Find ("rematchButton");
				rematchButton.gameObject.SetActive (true);
				rematchButton.localPosition = new Vector3 (0.0f, -460.0f, 0.0f);
			} else {
				Transform rematchButton = playerOnePanel.transform.Find ("rematchButton");
				rematchButton.gameObject.SetActive (true);
				rematchButton.localPosition = new Vector3 (0.0f, -460.0f, 0.0f);
				
				Transform endButton = playerTwoPanel.transform.Find ("endButton");
				endButton.gameObject.SetActive (true);
				endButton.localPosition = new Vector3 (0.0f, -600.0f, 0.0f);
			}
		}
	}
	
	public void onRematchButtonClicked() {
		// Goes to the loading scene without changing the game setting.
		this.nextScene = "loading";
		soundMgr.stopAllSoundEffects();
		showAds();
	}
	
	public void onEndButtonClicked() {
		this.nextScene = "mainMenu";
		// Tells the main menu which menu to open first when it loads.
		MainMenuManager.setFirstActiveMenu("mainMenu");
		soundMgr.stopAllSoundEffects();
		showAds();
	}
	
	public void onNextButtonClicked() {
		this.nextScene = "loading";
		soundMgr.stopAllSoundEffects();
		// For the campaign modes, the level is read after the gameMgr call, so PresetSettings is
		// given whatever level that call leaves in the setting. Survival restarts at 0. Versus
		// falls through with no setting change.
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
		showAds();
	}
	
	/// <summary>
	/// The loading sprite replaces both panels at once. adClosed is set immediately when no-ads has
	/// been bought or no interstitial is ready. Otherwise the scene change waits for onAdClosed,
	/// including when an ad is already showing.
	/// </summary>
	private void showAds() {
		loadingSprite.SetActive(true);
		playerOnePanel.SetActive(false);
		playerTwoPanel.SetActive(false);
		if (!InAppPurchase.getSingleton ().isAlreadyBuyNoAds ()) {
			AdsManager adsMgr = AdsManager.getSingleton();
			if (!adsMgr.isInterstitialAdShowing()) {
				if (adsMgr.isInterstitialAdReady()) {
					adsMgr.showInterstitialAd();
				} else {
					this.adClosed = true;
				}
			}
		} else {
			this.adClosed = true;
		}
	}
	
	private void onAdClosed () {
		this.adClosed = true;
	}

	/// <summary>
	/// Only a successful share hides the button, through the check in Update.
	/// </summary>
	private void onDoneShareMessageToFeed(bool success) {
		this.alreadySharedFacebook = success;
	}

	/// <summary>
	/// The message is built from localized pieces. Example: a CAMPAIGN win on level 3 below the
	/// maximum gives shareCpDetail01 + stage + " 3", then shareCpUnlock if justWinCampaignMode,
	/// then shareCpDetail03. Campaign plus has no unlock part, and other modes send nothing.
	/// </summary>
	public void onFbShareButtonClicked() {
		string message = string.Empty;
		if (this.gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN) {
			message = Localization.Get("shareCpDetail01");
			if (gameSetting.getCampaignLevel() == PresetSettings.maxCampaignLevel)
			{
				message += Localization.Get("finalStage");
			}
			else
			{
				message += Localization.Get("stage") +" "+ gameSetting.getCampaignLevel();
			}
			if (justWinCampaignMode)
			{
				message += Localization.Get("shareCpUnlock");
			}
			message += Localization.Get("shareCpDetail03");
			facebookMgr.shareMessageToFeed(Localization.Get("shareCpTitle"), Localization.Get("imAngryMobs"), message);
		} else if (this.gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS) {
			message = Localization.Get("shareCppDetail01");
			if (gameSetting.getCampaignPlusLevel() == PresetSettings.maxCampaignPlusLevel)
			{
				message += Localization.Get("finalStage");
			}
			else
			{
				message += Localization.Get("stage") +" "+ gameSetting.getCampaignPlusLevel();
			}
			message += Localization.Get("shareCppDetail02");
			facebookMgr.shareMessageToFeed(Localization.Get("shareCppTitle"), Localization.Get("imAngryMobs"), message);
		}
	}
}
