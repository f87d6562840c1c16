/*
 * Shows a loading screen for the "gamePlay" scene with one or two player widgets, and activates
 * the scene only after a key press once loading has reached 0.9. Start reads match settings from
 * the game manager's GameSetting into fields, picks a random localized tip, and fills the widgets;
 * when player two is a computer, only player one's widget is shown, centered, with a stage title
 * above it. Loading begins when onDonePlayAnimation is called; until then async is null and Update
 * does nothing. Update then copies async.progress into the loading labels and sliders.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingEventListener : MonoBehaviour {
	
	public GameObject playerOneLoadingWidget;
	public GameObject playerTwoLoadingWidget;
	
	private AsyncOperation async;
	
	private float progress;
	
	private UISlider playerOneLoadingBar;
	private UILabel playerOneLoadingTextLabel;
	
	private UISlider playerTwoLoadingBar;
	private UILabel playerTwoLoadingTextLabel;
	
	private GameSetting gameSetting;
	
	private GameTimeMode gameTimeMode;
	private int playerOneMobMember;
	private int playerTwoMobMember;
	
	private MobFaction playerOneMobFaction;
	private MobFaction playerTwoMobFaction;
	
	private bool playerOneIsComputer;
	private bool playerTwoIsComputer;
	
	private GamePlayMode gamePlayMode;
	
	private bool loadCompleted;

	private bool loading;
	
	// Use this for initialization
	void Awake () {
		// Time.timeScale is global, so this resets time to normal speed for this scene and those
		// after it.
		Time.timeScale = 1;
		loading = false;
	}
	
	void Start () {
		// Makes the "load done" switch in Update happen once.
		loadCompleted = false;
		
		SoundManager soundManager = SoundManager.getSingleton();
		soundManager.stopBackgroundMusic();
		soundManager.stopAllSoundEffects();
		// The hit sound is delayed by 0.8 seconds after all other audio is stopped.
		soundManager.playDelayedSoundEffect("29 SfxStageWasHit", 0.8f);
		
		gameSetting = GameManager.getSingleton().getGameSetting();
		
		gameTimeMode = gameSetting.getGameTimeMode();
		playerOneMobMember = gameSetting.getNumberOfPlayerOneMobMember();
		playerTwoMobMember = gameSetting.getNumberOfPlayerTwoMobMember();
		
		playerOneMobFaction = gameSetting.getPlayerOneMobFaction();
		playerTwoMobFaction = gameSetting.getPlayerTwoMobFaction();
		
		playerOneIsComputer = gameSetting.isPlayerOneComputer();
		playerTwoIsComputer = gameSetting.isPlayerTwoComputer();
		
		gamePlayMode = gameSetting.getGamePlayMode();

		int selectedHelp = GameUtility.randomInclusiveMinExclusiveMax(1, 20);
		// The number is zero-padded to two digits, so 7 gives the key "help07"; both widgets share
		// the same tip.
		string gameTipText = Localization.Get("help"+selectedHelp.ToString("D2"));

		// Against a computer player two, player two's widget and its slider and label fields stay
		// unset, which is why Update null-checks them.
		if (playerTwoIsComputer) {
			playerOneLoadingWidget.transform.localPosition = new Vector3(0f,0f,0f);
			playerTwoLoadingWidget.SetActive(false);

			setupPlayerOneDetail(gameTipText);

			// Stays empty if the play mode matches none of the branches below.
			string stageName = string.Empty;

			if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN) {
				// Reaching the maximum level shows the final-stage title; otherwise the level
				// number is appended, e.g. level 3 gives the localized "Campaign: stage 3".
				if (gameSetting.getCampaignLevel() == PresetSettings.maxCampaignLevel) {
					stageName = Localization.Get("Campaign") + ": "+ Localization.Get("finalStage");
				} else {
					stageName = Localization.Get("Campaign")+": "+Localization.Get("stage")+" "+gameSetting.getCampaignLevel();							
				}

			} else if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS) {
				if (gameSetting.getCampaignPlusLevel() == PresetSettings.maxCampaignPlusLevel) {
					stageName = Localization.Get("Campaign+")+ ": "+ Localization.Get("finalStage");
				} else {
					stageName = Localization.Get("Campaign+")+ ": "+Localization.Get("stage")+" "+gameSetting.getCampaignPlusLevel();
				}

			} else if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
				stageName = Localization.Get("Survival");
			} else if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
				stageName = Localization.Get("TimeAttack");
			} else if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_VERSUS) {
				stageName = Localization.Get("Versus");
			}

			// The stage frame is a sibling found through this object's parent, so the parent must
			// have that child.
			transform.parent.Find("stageTextFrame").gameObject.SetActive(true);

			transform.parent.Find("stageTextFrame/stageLabel").gameObject.GetComponent<UILabel>().text = stageName;
			
		} else {
			// In this branch both widgets keep their own slider and label references for Update.
			setupPlayerOneDetail(gameTipText);
			setupPlayerTwoDetail(gameTipText);

			playerTwoLoadingBar = playerTwoLoadingWidget.transform.Find("loadingFrame").gameObject.GetComponent<UISlider>();
			playerTwoLoadingTextLabel = playerTwoLoadingWidget.transform.Find("loadingText").gameObject.GetComponent<UILabel>();
			
			UILabel tipLabel = playerTwoLoadingWidget.transform.Find("gameTip").gameObject.GetComponent<UILabel>();
			tipLabel.text = gameTipText;
		}
		
	}

	private void setupPlayerTwoDetail (string gameTipText) {
		playerTwoLoadingBar = playerTwoLoadingWidget.transform.Find("loadingFrame").gameObject.GetComponent<UISlider>();
		playerTwoLoadingTextLabel = playerTwoLoadingWidget.transform.Find("loadingText").gameObject.GetComponent<UILabel>();
		
		UILabel tipLabel = playerTwoLoadingWidget.transform.Find("gameTip").gameObject.GetComponent<UILabel>();
		tipLabel.text = gameTipText;

		fillPlayerDetail(playerTwoLoadingWidget);
	}
	
	private void setupPlayerOneDetail (string gameTipText) {
		playerOneLoadingBar = playerOneLoadingWidget.transform.Find("loadingFrame").gameObject.GetComponent<UISlider>();
		playerOneLoadingTextLabel = playerOneLoadingWidget.transform.Find("loadingText").gameObject.GetComponent<UILabel>();
		
		UILabel tipLabel = playerOneLoadingWidget.transform.Find("gameTip").gameObject.GetComponent<UILabel>();
		tipLabel.text = gameTipText;

		fillPlayerDetail(playerOneLoadingWidget);
	}

	/// <summary>
	/// Fills one widget with both players' details, so the left side always shows player one and
	/// the right side player two. A GOVERNMENT faction shows the red head and any other faction the
	/// yellow one; DAY labels both sides "day" and any other time mode "night"; a mob count of 5
	/// shows "x 5"; computer players are headed "com", others "player".
	/// </summary>
	private void fillPlayerDetail (GameObject playerLoadingWidget) {
		if (playerOneMobFaction == MobFaction.GOVERNMENT) {
			
			playerLoadingWidget.transform.Find("leftPlayer/yellowHead").gameObject.SetActive(false);
			playerLoadingWidget.transform.Find("leftPlayer/redHead").gameObject.SetActive(true);
			
		} else {
			
			playerLoadingWidget.transform.Find("leftPlayer/yellowHead").gameObject.SetActive(true);
			playerLoadingWidget.transform.Find("leftPlayer/redHead").gameObject.SetActive(false);
			
		}
		
		if (playerTwoMobFaction == MobFaction.GOVERNMENT) {
			
			playerLoadingWidget.transform.Find("rightPlayer/yellowHead").gameObject.SetActive(false);
			playerLoadingWidget.transform.Find("rightPlayer/redHead").gameObject.SetActive(true);
			
		} else {
			
			playerLoadingWidget.transform.Find("rightPlayer/yellowHead").gameObject.SetActive(true);
			playerLoadingWidget.transform.Find("rightPlayer/redHead").gameObject.SetActive(false);
			
		}
		
		if (gameTimeMode == GameTimeMode.DAY) {
			
			playerLoadingWidget.transform.Find("leftPlayer/timeIconLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("day");
			playerLoadingWidget.transform.Find("rightPlayer/timeIconLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("day");
			
		} else {
			
			playerLoadingWidget.transform.Find("leftPlayer/timeIconLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("night");
			playerLoadingWidget.transform.Find("rightPlayer/timeIconLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("night");
			
		}
		
		playerLoadingWidget.transform.Find("leftPlayer/pawnIconLabel").gameObject.GetComponent<UILabel>().text = "x "+playerOneMobMember;
		playerLoadingWidget.transform.Find("rightPlayer/pawnIconLabel").gameObject.GetComponent<UILabel>().text = "x "+playerTwoMobMember;
		
		if (playerOneIsComputer) {
			playerLoadingWidget.transform.Find("leftPlayer/headerSprite/headerLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("com");
		} else {
			playerLoadingWidget.transform.Find("leftPlayer/headerSprite/headerLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("player");
		}
		
		if (playerTwoIsComputer) {
			playerLoadingWidget.transform.Find("rightPlayer/headerSprite/headerLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("com");
		} else {
			playerLoadingWidget.transform.Find("rightPlayer/headerSprite/headerLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("player");
		}
	}

	// Update is called once per frame
	void Update () {
		if (async != null) {
			
			progress = async.progress;

			// Unity's AsyncOperation.progress stops at 0.9 while allowSceneActivation is false, so
			// 0.9 counts as loaded.
			if (progress >= 0.9f) {
				
				if (!loadCompleted) {
					loadCompleted = true;

					playerOneLoadingTextLabel.text = Localization.Get("loadDone");
					
					if (playerTwoLoadingTextLabel != null) {
						playerTwoLoadingTextLabel.text = Localization.Get("loadDone");
					}
					
					playerOneLoadingWidget.transform.Find("blinkLoadDoneSprite").gameObject.SetActive(true);
					playerOneLoadingWidget.transform.Find("blinkLoadDoneSprite/loadDoneLabel").gameObject.GetComponent<TweenAlpha>().PlayForward();
					
					// Player two's widget is inactive against a computer, so its blink sprite is
					// only shown otherwise.
					if (!playerTwoIsComputer) {
						playerTwoLoadingWidget.transform.Find("blinkLoadDoneSprite").gameObject.SetActive(true);
						playerTwoLoadingWidget.transform.Find("blinkLoadDoneSprite/loadDoneLabel").gameObject.GetComponent<TweenAlpha>().PlayForward();
					}
				}
				
				// Forced to 1 so the bars fill completely instead of stopping at 0.9.
				progress = 1.0f;
				
				// Any key press lets the already loaded scene activate.
				if (Input.anyKeyDown) {
					async.allowSceneActivation = true;
				}
				
			} else {
				
				// The "P" format multiplies by 100, so 0.45 shows as roughly "45.00 %", with
				// spacing and decimal mark depending on culture.
				playerOneLoadingTextLabel.text = Localization.Get("loading") + progress.ToString("P");
				
				if (playerTwoLoadingTextLabel != null) {
					playerTwoLoadingTextLabel.text = Localization.Get("loading") + progress.ToString("P");
				}
				
			}
			
			if (playerOneLoadingBar != null) {
				playerOneLoadingBar.value = progress;
			}
			
			if (playerTwoLoadingBar != null) {
				playerTwoLoadingBar.value = progress;
			}
		}
	}

	void OnEnable () {
	}

	public void onDonePlayAnimation () {
		// Repeated calls do not start a second load.
		if (!loading) {
			async = SceneManager.LoadSceneAsync("gamePlay");
			// Held back so the loading screen stays until the player presses a key in Update.
			async.allowSceneActivation = false;
			loading = true;
		}
	}
}
