/*
 * Drives the match HUD by polling the GameManager state each frame and switching NGUI widgets,
 * effects and labels to match it. Update does per-frame and per-state polling, then
 * updateGameState runs one-shot entry actions when the state differs from lastGameState, and
 * several of those actions advance the state themselves. Other code reaches this component through
 * static flags that Update consumes and through public callbacks fired by buttons and animations.
 * Start caches default positions and effect transforms that later methods reuse. At match end a
 * result scene is chosen and loaded once any interstitial ad has closed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MainGameUi : MonoBehaviour {

	/// <summary>
	/// Last state recorded by updateGameState. Comparing against it gives each state a one-frame
	/// entry branch. Update reads it before updateGameState overwrites it, so both switches see the
	/// same change on the same frame.
	/// </summary>
	private GAMESTATE lastGameState;

	/// <summary>
	/// Static request flag, so any code can ask for the tint reset without holding this component;
	/// Update clears it and restores both border tints to white.
	/// </summary>
	private static bool resetTint = false;
	public UILabel activeFactionMobLabel;

	public GameObject activeTurnBorder;
	public UISprite activeTurnBorderRed;
	public UISprite activeTurnBorderYellow;

	public UILabel countDownLabel;
	public GameObject countDownLabelBg;
	public UILabel countDownLabelVersus;
	public GameObject countDownLabelVersusBg;

	public GameObject prepareLabel;
	public GameObject prepareLabelVersus;

	public GameObject background;
	public GameObject LoadingSprite;
	public GameObject common;

	public GameObject compassBg;
	public GameObject windForceLevelOne;
	public GameObject windForceLevelTwo;
	public GameObject windForceLevelThree;

	public UISprite skipButton;
	/// <summary>
	/// Cached in initialDefaultPositionUI. setEnableSkipReplayButton either restores it or negates
	/// its y when the replay belongs to the upper player.
	/// </summary>
	private Vector3 defaulSkipButtonPos;

	public GameObject replayText;
	private Vector3 defaultReplayTextPos;

	public UISprite downSideAutoSpawnButton;
	public UISprite upSideAutoSpawnButton;

	private Vector3 defaultdownSideAutoSpawnButtonPosition;
	private Vector3 defaultUpSideAutoSpawnButtonPosition;
	/// <summary>
	/// Off-screen parking spot for the auto-spawn buttons. They are moved here and their sprites
	/// disabled rather than the objects being deactivated.
	/// </summary>
	private Vector3 hidePos = new Vector3(0f,4f,0f);

	/// <summary>
	/// Template cloned by the static createScoutPoint. It is looked up by name in
	/// initialDefaultPositionUI, so scout points can only be created after this component has
	/// started.
	/// </summary>
	public static GameObject scoutPoint;

	public GameObject explosionEffect;
	public GameObject purpleWaterEffect;
	/// <summary>
	/// Filled in initialSpecialAbilityEffect from each effect's camera target; updateSpotLightPoint
	/// follows these transforms while an ability or replay plays.
	/// </summary>
	private Transform purpleWaterMoveTranform;
	public GameObject govermentHeroFlyingEffect;
	private Transform govermentHeroFlyingMoveTranform;
	public GameObject sonicBoomEffect;
	private Transform sonicBoomMoveTranform;
	public GameObject protesterHeroRunningEffect;
	private Transform protesterHeroRunningMoveTranform;

	public GameObject specialAbilityLightSprite;
	public GameObject bombLightSprite;
	public GameObject bulletLightSprite;
	public GameObject specialAbilityLightSprite2;

	/// <summary>
	/// Shared count-down value. updateGameState sets it from the place-pawn timer or to 3, and
	/// endAnimateCountDown lowers it by one per call until it reaches 0. The local of the same name
	/// in setEnableMobCountPanel hides this field and never changes it.
	/// </summary>
	private int countDown;

	public GameObject yingluck;
	public GameObject suthep;

	/// <summary>
	/// Survival handshake. It is cleared when the HP-plus animation starts, set by
	/// onEndAnimateGotHp, then cleared again by updateGameState as it shows the new-ability banner,
	/// so the banner appears once per turn.
	/// </summary>
	public bool isEndHPPlus = true;

	/// <summary>
	/// Pawns placed in the current placement phase. It is reset to 0 once every pawn is set or the
	/// survival respawn quota is met, and it is subtracted from the quota shown on the mob count
	/// panel.
	/// </summary>
	private int currentRespawnCount;

	public GameObject timeAttackTimerLabel;
	public GameObject killedCountCommonLabel;
	public GameObject onHitTimeAttackModeEffect;
	public GameObject killedCountSurvivalLabel;

	public GameObject defaultPanel;
	public GameObject specialAbilityCutscenePanel;
	/// <summary>
	/// Runtime clone of the cutscene panel, mirrored for the upper player in two-human versus. It
	/// is created on each cutscene show and destroyed on each hide.
	/// </summary>
	private GameObject specialAbilityCutscenePanelVersus;
	public GameObject governmentCharAbilityCutscene;
	public GameObject protestCharAbilityCutscene;
	public GameObject redAbilityTagCutscene;
	public GameObject yellowAbilityTagCutscene;
	private UILabel redAbilityTagLabel;
	private UILabel yellowAbilityTagLabel;

	/// <summary>
	/// Cutscene length read from the game setting. Update counts showSpecialAbilityCutsceneTimer up
	/// to this value before it hides the cutscene and moves to PLAY_EFFECT_SPECIAL_ABILITY.
	/// </summary>
	private float maxTimeShowAbilityCutscene;
	private float showSpecialAbilityCutsceneTimer;
	public GameObject bombCardCutScene;
	public GameObject verticalCardCutScene;
	public GameObject horizontalCardCutScene;
	public GameObject particle1;
	public GameObject particle2;
	public GameObject particle3;
	public GameObject particle4;

	public GameObject gotNewSpecialAbilityLabel;
	public UILabel gotNewSpecialAbilityText;
	public GameObject areaAbilityIcon;
	public GameObject horizontalAbilityIcon;
	public GameObject verticalAbilityIcon;

	public GameObject gotBonusPawnPanel;
	public GameObject yellowBonusPawn;
	public GameObject redBonusPawn;
	public GameObject fullMob;
	public UILabel bonusPawnText;
	public bool isShowBonusPawn = false;
	/// <summary>
	/// While false, Update ignores placement clicks in the survival respawn state;
	/// onDownSideAutoSpawnTagHide sets it back once the bonus-pawn banner has finished.
	/// </summary>
	public bool isBonusPawnAnimateEnd = true;

	public GameObject mobCountPanel;
	public UILabel downMobCountText;
	public UILabel upMobCountText;
	public GameObject redIconDownMobCount;
	public GameObject yellowIconDownMobCount;
	public GameObject redIconUpMobCount;
	public GameObject yellowIconUpMobCount;

	/// <summary>
	/// Static request flag set by updateMobCountFlag. Update consumes it only in the two placement
	/// states, where it refreshes the mob count panel.
	/// </summary>
	private static bool updateMobCountPanelFlag = false;

	public GameObject upFindFirstStrikeAlert;
	public GameObject downFindFirstStrikeAlert;
	public GameObject firstStrikeAlert;

	public GameObject quitConfirmDialogPanel;
	private Animator quitConfirmDialogAnimator;
	/// <summary>
	/// Zero means no close animation is running. A positive value starts a timer that Update
	/// advances until it reaches playCloseQuitDialogTimeOut and then hides the dialog. Starting at
	/// 0.1 with a 0.5 timeout leaves about 0.4 s for the close animation.
	/// </summary>
	private float playCloseQuitDialogAnimatTime = 0f;
	private float playCloseQuitDialogTimeOut = 0.5f;
	public GameObject redCharacterQuitDialog;
	public GameObject yellowCharacterQuitDialog;

	public GameObject selectSpecialAbilityWidget;
	public GameObject disableAreaAbilityCard;
	public GameObject disableVerticalAbilityCard;
	public GameObject disableHorizontalAbilityCard;
	public GameObject bombAbilityButton;
	public GameObject VerticalDestroyButton;
	public GameObject horizontalDestroyButton;
	public GameObject VerticalDestroyTutorialBg;
	public GameObject horizontalDestroyTutorialBg;

	public GameObject downCooldownlabel;
	public GameObject upCooldownlabel;
	public UILabel downCooldownText;
	public UILabel upCooldownText;

	public GameObject downPlacePawnInstruction;
	public GameObject upPlacePawnInstruction;

	public GameObject leafParticle;
	
	/// <summary>
	/// Static, so the placed scout points are shared by every instance and outlive a scene load
	/// until clearScoutPointList destroys them.
	/// </summary>
	private static List<GameObject> scoutPointList = new List<GameObject>();
	/// <summary>
	/// Wind force stored by changeTurn. It reaches the screen only on the next setVelocityLabel
	/// call.
	/// </summary>
	private static WindForce windVelocityText = WindForce.WIND_FORCE_ZERO;

	public UILabel upHpLabel;
	public UILabel downHpLabel;
	/// <summary>
	/// Set by updateHPLabel; Update clears it and rewrites both leader HP labels.
	/// </summary>
	public static bool isNeedUpdateHpLabel = false;

	public GameObject comboPanel;
	public GameObject comboLabel;
	public GameObject comboPic;
	public GameObject comboPicTh;
	public UILabel comboText;
	public UILabel comboTextTh;
	public GameObject missPic;
	public GameObject missPicTh;
	/// <summary>
	/// Read from comboLabel in initialDefaultPositionUI and used for both the combo tag and the
	/// miss tag. The upper player's copy keeps the same x with y negated.
	/// </summary>
	private Vector3 defaultComboPanelPosition;
	private bool isAlreadyShowComboTag = false;
	/// <summary>
	/// Static target state set by setNextGameStateAfterPlayComboTag. The combo/miss step moves to
	/// it when it finishes.
	/// </summary>
	private static GAMESTATE nextGameState;
	private static bool updateCombo = false;

	public GameObject selectAbilityPointPanel;
	private Vector3 defaultSelectAbilityPonitPanel;

	public GameObject upStageButton;
	public GameObject downStageButton;

	public GameObject mobLeaderHPPlus;
	public GameObject mobLeaderHPPlusIcon;
	public GameObject mobLeaderHPFull;
	public UILabel mobLeaderHPText;

	public GameObject fogPanel;
	public GameObject fog1;
	public GameObject fog2;
	private List<GameObject> fogList = new List<GameObject>();
	/// <summary>
	/// One random start value per fog object, kept in the same order as fogList. An entry becomes
	/// 100 once its fog animation has been triggered.
	/// </summary>
	private List<float> fogTimeAnimateList = new List<float>();
	/// <summary>
	/// Fog start clock. initialFog sets it to maxFogAnimateTime, Update lowers it every night frame
	/// while it is non-zero, and updateStartAnimateFog sets it to zero once every fog has started.
	/// </summary>
	private float fogAnimateTime = 0f;
	private float maxFogAnimateTime = 2f;
	/// <summary>
	/// Set by createFog and consumed later in the same WAIT_PLAYER_TO_ATTACK pass, which then
	/// places the fogs and fades the panel in.
	/// </summary>
	private bool isNeedInitialFog = false;

	public GameObject timesUpPanel;

	public GameObject survivalPanel;

	public GameObject timeAttackPanel;

	/// <summary>
	/// Stays true until the first shot or ability cutscene starts. It controls the compass and the
	/// first-strike tag on the opening turn.
	/// </summary>
	private bool isFirstTurnInGame = true;
	/// <summary>
	/// Limits the first-strike tag to one mirror per instance, because the flip is applied relative
	/// to the tag's current transform and a second flip would undo the first.
	/// </summary>
	private bool isFirstStrikeTagFlipped = false;
	/// <summary>
	/// Gates the scene load in Update. Only the versus quit path sets it false, just before showing
	/// an ad; onAdClosed, or showAds when no ad will appear, sets it true again.
	/// </summary>
	private bool adClosed = true;
	/// <summary>
	/// Empty until ENDGAME picks a destination; Update loads the scene once adClosed is also true.
	/// </summary>
	private string nextScene = string.Empty;

	private void Awake() {
	}

	// Use this for initialization
	void Start () {
     
		// Must run before any setEnableActiveBorder(true), which places the border using Y
		// positions derived from this default.
		MaingameUiUtility.setActiveBorderDefaultPosY(activeTurnBorder.transform.position.y);
		setEnableActiveBorder(false);

		lastGameState = GAMESTATE.NONE;
		


		// On a rotated board the background turns 180 degrees and the two leader objects swap
		// places, so each leader still sits on its faction's side.
		if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
			background.transform.Rotate(0f,0f,180f);
			flipMobLeaderPosition();
		}

		// Daytime needs no spotlight sprites; they are only switched on at night in
		// updateGameState.
		if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.DAY) {
			specialAbilityLightSprite.SetActive(false);
			bombLightSprite.SetActive(false);
		}

		// Has to run before any ability state, because updateSpotLightPoint reads the transforms
		// cached here.
		initialSpecialAbilityEffect();

		initialDefaultPositionUI();

		

		// Registers onAdClosed so the versus quit path can wait for the interstitial to close
		// before the next scene loads.
		AdsManager.getSingleton().setOnCurrentInterstiitialAdClosed(new OnCurrentInterstitialAdClosed(onAdClosed));
		adClosed = true;
	}

	private void initialDefaultPositionUI() {
		LoadingSprite.SetActive(false);
		common.SetActive(true);

		if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.DAY) {
			NGUITools.SetActive(fogPanel,false);
		}

		// Cached before the panel is repositioned or hidden; setEnableSelectAbilityPointPanel
		// always places the panel from this value.
		defaultSelectAbilityPonitPanel = selectAbilityPointPanel.transform.position;
		
		setEnableSelectAbilityPointPanel(false);

		setActiveCompass(false);

		setVelocityLabel();

		setEnableSkipReplayButton(false);

		// Reading the positions after the hide call is fine, because
		// setEnableSkipReplayButton(false) only deactivates the objects and does not move them.
		defaulSkipButtonPos = skipButton.transform.position;
		defaultReplayTextPos = replayText.transform.position;

		// Must be cached before the two hide calls below, which move both buttons to hidePos.
		defaultdownSideAutoSpawnButtonPosition = downSideAutoSpawnButton.transform.position;
		defaultUpSideAutoSpawnButtonPosition = upSideAutoSpawnButton.transform.position;

		setEnableDownSideAutoSpawnButton(false);
		setEnableUpSideAutoSpawnButton(false);
		setMobLeaderHpPlusAnimate(false);
		setGotNewSpecialAbility(false);
		setTimeAttackTimerLabel(false,0f);
		// The killed-count label is shown only in survival and time attack, starting at 0.
		if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL || GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
			setKilledCountLabel(true,0f);
		}else {
			setKilledCountLabel(false,0f);
		}

		if (GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
			NGUITools.SetActive(survivalPanel,false);
		}

		if (GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
			NGUITools.SetActive(timeAttackPanel,false);
		}

		
		// GameObject.Find only finds active objects, so the template has to be active in the scene
		// at this point; the result fills the static field that createScoutPoint clones.
		scoutPoint = GameObject.Find("scoutPoint").gameObject;
		initialCutSceneSpecialAbility();
		setEnableGotBonusPawn(false);
		setEnableMobCountPanel(false);
		setEnableFindFirstStrikeAlert(false);

		setEnableFirstStrikeTag(false);
		// The animator is fetched before the dialog is hidden, because
		// setEnableQuitConfirmDialog(false) reads it.
		quitConfirmDialogAnimator = quitConfirmDialogPanel.GetComponent<Animator>();
		setEnableQuitConfirmDialog(false);

		disableCooldownLabel();

		maxTimeShowAbilityCutscene = GameManager.getSingleton().getGameSetting().getPlaySpecialAbilityCutSceneTime();

		// In two-human versus the count-down and prepare labels come in pairs: one set below
		// centre for the lower player and one above for the upper player, each background
		// following its label. In every other mode the count-down is simply hidden.
		if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_VERSUS && !GameManager.getSingleton().getGameSetting().isPlayerTwoComputer()) {
			countDownLabel.transform.position = new Vector3(0,	-	1f);
			countDownLabelBg.transform.position = countDownLabel.gameObject.transform.position;
			countDownLabelVersus.transform.position = new Vector3(0,1);
			countDownLabelVersusBg.transform.position = countDownLabelVersus.gameObject.transform.position;
			prepareLabel.gameObject.transform.position = new Vector3(0,-0.8f);
			prepareLabelVersus.gameObject.transform.position = new Vector3(0,0.8f);
		}else {
			setCountDownLabel(false,string.Empty);
		}

		setPrepareLabel(false);

		// Against the computer, the upper cooldown label is turned 180 degrees and mirrored across
		// x = 0, and the lower mob count text and icons are turned 180 degrees.
		if (GameManager.getSingleton().getGameSetting().isPlayerTwoComputer()) {
			upCooldownlabel.transform.Rotate(0,0,180f);
			upCooldownlabel.transform.position = new Vector3(-upCooldownlabel.transform.position.x,upCooldownlabel.transform.position.y);
			downMobCountText.transform.Rotate(0,0,180f);
			yellowIconDownMobCount.transform.Rotate(0,0,180f);
			redIconDownMobCount.transform.Rotate(0,0,180f);
		}

		setEnablePlacePawnInstruction(false);

		//hide leaf for default
		leafParticle.GetComponent<leafParticleController>().setDirection(LeafDirection.LEAF_DIR_NONE);
		leafParticle.GetComponent<leafParticleController>().setSpeed(LeafSpeed.LEAF_SPEED_ZERO);

		// The miss and combo tags both reuse this position; the upper player's copy negates its y.
		defaultComboPanelPosition = comboLabel.transform.position;
		setEnableMissTag(false);

		updateComboTag(false);

		setEnableSpecialAbilityMenu(false);

		setEnableTimesUpPanel(false);
	}

	// Update is called once per frame
	void Update () {
		//use to reset tint to defualt when it's not a tutorial
		if (resetTint) {
			resetTint = false;
			resetTintActiveTurnBorder();
		}

		// The fog clock only runs at night and only while non-zero. While the fog panel is
		// inactive, updateStartAnimateFog is skipped but the clock keeps falling.
		if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT && fogAnimateTime != 0f) {
			fogAnimateTime -= Time.deltaTime;
			if (fogPanel.activeSelf) {
				updateStartAnimateFog();
			}
		}

		// Flag set by setUpdateComboTag; the combo tag is refreshed here on the main loop rather
		// than in the caller.
		if (updateCombo) {
			updateCombo = false;
			updateComboTag(true);
		}

		if (isNeedUpdateHpLabel) {
			isNeedUpdateHpLabel = false;
			updateHpLabel();
		}

		// Escape or a dialog button sets this to 0.1, which starts the close timer.
		if (playCloseQuitDialogAnimatTime > 0) {
			playCloseQuitDialogAnimatTime += Time.deltaTime;
			if (playCloseQuitDialogAnimatTime >= playCloseQuitDialogTimeOut) {
				playCloseQuitDialogAnimatTime = 0;
				setEnableQuitConfirmDialog(false);
			}
		}

		// In time attack the timer label is refreshed every frame. In survival the killed label
		// follows player one's score whenever that mob exists.
		if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
			setTimeAttackTimerLabel(true,GameManager.getSingleton().getTimeAttackTimer());
		}else if(GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
			Mob mob = GamePlay.getMob(GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction());
			if (mob != null) {
				setKilledCountLabel(true,mob.getUpdateScore());
			}
		}
		

		// Computed before updateGameState updates lastGameState, so on a state's first frame both
		// this switch and updateGameState see the change.
		GAMESTATE currentGameState = GameManager.getSingleton().getGameState();
		bool isGameStateChange = currentGameState != lastGameState;
		switch (currentGameState) {
			// During an ability effect or a replay, the spotlight follows the moving effect every
			// frame.
			case GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY:
				updateSpotLightPoint();
				break;
			case GAMESTATE.PLAY_REPLAY:
				updateSpotLightPoint();
				break;
			// Placement phase: apply any pending mob-count refresh, then handle a click.
			case GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT:
				if (updateMobCountPanelFlag) {
					updateMobCountPanelFlag = false;
					setEnableMobCountPanel(true);
				}
				selectPlayerPointOnEvent();
				break;
			case GAMESTATE.PLAY_CUTSCENE:
                // On the cutscene's first frame only the night fog panel is hidden. The timer,
                // which updateGameState resets to 0 in that same frame, runs on later frames. For
                // example, with a cutscene time of 2 at 60 fps, about 120 frames pass before the
                // cutscene closes.
                if (isGameStateChange) {
				    if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT) {
					    NGUITools.SetActive(fogPanel,false);
				    }
                }else {
                    if (showSpecialAbilityCutsceneTimer < maxTimeShowAbilityCutscene) {
                        showSpecialAbilityCutsceneTimer += Time.deltaTime;
                    }else {
                        showSpecialAbilityCutsceneTimer = maxTimeShowAbilityCutscene;
                        setEnableCutSceneSpecialAbility(false);
                        // updateGameState runs after this switch, so the
                        // PLAY_EFFECT_SPECIAL_ABILITY entry branch fires in this same frame.
                        GameManager.getSingleton().setGameState(GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY);
                    }
                }
				break;
			case GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL:
				if (updateMobCountPanelFlag) {
					updateMobCountPanelFlag = false;
					setEnableMobCountPanel(true);
				}

				// Placement clicks in the survival respawn state are accepted only after the
				// bonus-pawn banner has finished.
				if (isBonusPawnAnimateEnd) {
					selectPlayerPointOnEvent();
				}
				break;
			case GAMESTATE.PLAY_COMBO_TAG:
				// Waits until endPlayComboTag reports that the miss tag has finished, then moves
				// to the state chosen by setNextGameStateAfterPlayComboTag.
				if (isAlreadyShowComboTag) {
					isAlreadyShowComboTag = false;
					GameManager.getSingleton().setGameState(nextGameState);
				}
				break;
			case GAMESTATE.ENDTURN:
				// At end of turn in time attack, the killed count is refreshed from player one's
				// score.
				if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
					Mob mob = GamePlay.getMob(GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction());
					setKilledCountLabel(true,mob.getUpdateScore());
				}
				break;
		}

		// Must follow the switch above so that both see the same isGameStateChange on a state's
		// first frame.
		updateGameState();

		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Escape toggles the quit dialog. If it is open, the close animation is requested and
			// the close timer started; if it is closed, the dialog opens.
			if (NGUITools.GetActive(quitConfirmDialogPanel)) {
				quitConfirmDialogAnimator.SetBool("close",true);
				playCloseQuitDialogAnimatTime = 0.1f;
			}else {
				setEnableQuitConfirmDialog(true);
			}

		}

		// Both conditions must hold: ENDGAME has chosen a destination and no ad is pending.
		// LoadScene is called on each such frame until the new scene replaces this one.
		if (adClosed && nextScene != string.Empty) {
			SceneManager.LoadScene(nextScene);
		}
	}

	/// <summary>
	/// Runs the one-shot entry work for the current state and records that state in lastGameState.
	/// Most branches act only on a state's first frame. INITIAL, SELECT_SPECIAL_ABLITY, the fog
	/// step of WAIT_PLAYER_TO_ATTACK and the survival branch of the ability-card state also run on
	/// later frames.
	/// </summary>
	private void updateGameState() {
		GAMESTATE currentGameState = GameManager.getSingleton().getGameState();
		bool isGameStateChange = currentGameState != lastGameState;
		lastGameState 	= currentGameState;

		switch(currentGameState) {
			case GAMESTATE.INITIAL:
				if (isGameStateChange) {
					// Every ability card is turned back on at the start of a match.
					enableSpecialAbility();
				}

				// In both select modes the state leaves INITIAL only once GamePlay has also
				// recorded INITIAL. Auto mode skips manual placement and goes straight to the
				// first-active-mob instruction.
				if (GameManager.getSingleton().getGameSetting().getSelectPointMode() == SelectPointMode.AUTO) {
					//compute mob choose point help other screen render correctly
					if (GamePlay.lastGameState == GAMESTATE.INITIAL) {
						GameManager.getSingleton().setGameState(GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION);
					}
				}else {
					if (GamePlay.lastGameState == GAMESTATE.INITIAL) {
						GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT);
					}
				}
				
				break;
			case GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT:
				// Time attack shows no manual placement UI. In a tutorial, the count-down and the
				// lower auto-spawn button stay hidden until selectPlayerPointOnEvent handles the
				// first placement.
				if (isGameStateChange && GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
					countDown = GameManager.getSingleton().getGameSetting().getPlacePawnTimer();
					setEnablePlacePawnInstruction(true);
					// The upper auto-spawn button is offered only when player two is human.
					if (!GameManager.getSingleton().getGameSetting().isPlayerTwoComputer()) {
						setEnableUpSideAutoSpawnButton(true);
					}
					
					if (!TutorialManager.isEnableTutorial()) {
						setCountDownLabel(true,countDown.ToString());
						//only enable auto spawn button in local player
						setEnableDownSideAutoSpawnButton(true);
					}

					setEnableMobCountPanel(true);
				}
				break;
			case GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION:
				if (isGameStateChange) {
					// Placement is over: the prepare label appears, and the placement
					// instructions, buttons and count panel are hidden.
					setPrepareLabel(true);
					setEnablePlacePawnInstruction(false);
					setEnableUpSideAutoSpawnButton(false);
					setEnableDownSideAutoSpawnButton(false);
					setEnableMobCountPanel(false);
				}
				break;

			case GAMESTATE.FIND_FIRST_ACTIVE_MOB_COUNT_DOWN:
				if (isGameStateChange) {
					setPrepareLabel(false);
					setEnablePlacePawnInstruction(false);
					setEnableMobCountPanel(false);
					// Campaign and versus modes show a 3-2-1 count-down driven by
					// endAnimateCountDown. Survival and time attack skip it and only hide the
					// auto-spawn buttons.
					if (GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_SURVIVAL && GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
						countDown = 3;
						setCountDownLabel(true,countDown.ToString());
					}else {
						setEnableUpSideAutoSpawnButton(false);	
						setEnableDownSideAutoSpawnButton(false);					
					}
				}
				break;
			case GAMESTATE.FIND_FIRST_TOUCH:
				if (isGameStateChange) {
					// Both first-strike alerts appear, or only the lower one against the computer;
					// they are hidden again when the attack turn starts.
					setEnableFindFirstStrikeAlert(true);
				}
				break;
			case GAMESTATE.WAIT_PLAYER_TO_ATTACK:
				if (isGameStateChange) {
					// Survival can reach the attack turn with a count-down still shown, so it is
					// hidden here.
					if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
						setCountDownLabel(false,string.Empty);
					}

					setEnableStageButton(true);

					// Cooldown labels are refreshed at each turn start; a visible label also
					// blocks that side's stage button in onStatgeButtonClick.
					setUpdateCooldownLabel();
					// Only on the opening turn do the compass and first-strike tag appear;
					// isFirstTurnInGame is cleared once the first shot or cutscene starts.
					if (isFirstTurnInGame) {
						setActiveCompass(true);
						setEnableFirstStrikeTag(true);

					}

					setEnableMobCountPanel(false);
					setEnableFindFirstStrikeAlert(false);
					if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
						setEnableGotBonusPawn(false);
					}

					// In time attack the border and wind display are left untouched on player
					// two's turns; every other turn shows the border and refreshes the wind.
					if ((GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) && (GamePlay.getCurrentMobFactionTurn() == GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction())) {
					}else {
						setEnableActiveBorder(true);
						setVelocityLabel();
					}
					

					// At night, fog is rebuilt each turn. createFog sets isNeedInitialFog, so the
					// block below places the fog and fades it in during this same frame.
					if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT) {
						createFog();
					}
				}

				if (isNeedInitialFog) {
					isNeedInitialFog = false;
					initialFog();
					setEnableFog(true);
				}
				
				break;	
			case GAMESTATE.SELECT_SPECIAL_ABLITY:
				// While the ability menu is open, every frame checks for a mouse release outside
				// it.
				onMouseDownWaitPlayerAttack();
				break;
			case GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT:
				if (isGameStateChange) {
					// Choosing a target point: the prompt appears and the border and stage buttons
					// are hidden.
					setEnableSelectAbilityPointPanel(true);
					setEnableActiveBorder(false);
					setEnableStageButton(false);
				}
				break;
			case GAMESTATE.PLAY_ANIMATE_MOTION:
				if (isGameStateChange) {

					// The first shot ends the opening turn's first-strike tag.
					if (isFirstTurnInGame) {
						isFirstTurnInGame = false;
						setEnableFirstStrikeTag(false);
					}

					if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT) {
						bulletLightSprite.SetActive(true);
					}
				}
				break;
			case GAMESTATE.PLAY_CUTSCENE:
				if (isGameStateChange) {
					setEnableStageButton(false);
					setEnableSelectAbilityPointPanel(false);
					setEnableActiveBorder(false);
					

					if (isFirstTurnInGame) {
						isFirstTurnInGame = false;
						setEnableFirstStrikeTag(false);
					}

					// Cutscene entry: the sound and panel start and the timer is reset; Update
					// then advances the timer.
					SoundManager.getSingleton().playSoundEffect("32 SfxAbilityCutScene");

					setEnableCutSceneSpecialAbility(true);
					showSpecialAbilityCutsceneTimer = 0f;

					// The time-attack timer is paused here and again on effect entry. It resumes
					// at ENDTURN or when the new-ability banner ends.
					if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
						GameManager.getSingleton().pauseTimeAttackTimer();
					}
				}
				break;
			case GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY:
			if (isGameStateChange) {

					if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
						GameManager.getSingleton().pauseTimeAttackTimer();
					}

					// The night light and the effect are chosen by ability type; any type other
					// than the three listed shows nothing.
					ABILITYTYPE abilityType = GamePlay.getCurrentAbilityType();
					if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT) {
						if (abilityType == ABILITYTYPE.BOMB) {
							bombLightSprite.SetActive(true);
						}else if(abilityType == ABILITYTYPE.HORIZONTAL_DESTROY || abilityType == ABILITYTYPE.VERTICAL_DESTROY) {
							specialAbilityLightSprite.SetActive(true);
						}
					}

					if (abilityType == ABILITYTYPE.BOMB) {
						playExplosionEffect();
					}else if(abilityType == ABILITYTYPE.VERTICAL_DESTROY) {
						verticalDestroyEffect();
					}else if(abilityType == ABILITYTYPE.HORIZONTAL_DESTROY) {
						horizontalDestroyEffect();
					}	
					
					setEnableActiveBorder(false);

				}
				break;

			case GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK:
				if (isGameStateChange) {
					setEnableActiveBorder(false);
				}
				break;
			case GAMESTATE.PLAY_TROW_BULLET_ANIMATE:
				// The throw has started: stage buttons hide, this turn's scout points are
				// destroyed and night fog fades out.
				if (isGameStateChange) {
					setEnableStageButton(false);
					clearScoutPointList();
					if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT) {
						setEnableFog(false);
					}
				}
				break;
			case GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY:
				if (isGameStateChange) {
					// Replay: cooldown labels are hidden and the skip button is shown, oriented
					// for the player whose turn it is.
					disableCooldownLabel();
					setEnableSkipReplayButton(true);
				}
				break;
			case GAMESTATE.PLAY_COMBO_TAG:
				if (isGameStateChange) {
					// setEnableMissTag either shows the miss tag or moves straight on to
					// nextGameState.
					setEnableMissTag(true);
				}
				break;
			case GAMESTATE.PLAY_REPLAY:
				if (isGameStateChange) {
					disableCooldownLabel();
					setEnableSkipReplayButton(true);
				}
				break;
			case GAMESTATE.END_REPLAY:
				if (isGameStateChange) {
					setEnableSkipReplayButton(false);
				}
				break;

			case GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL:
				if (isGameStateChange) {
					// Survival respawn entry. The placement instruction appears only when the
					// current mob is below player one's member count. The bonus panel always
					// appears, and placement clicks stay blocked until its banner finishes.
					GameSetting gameSetting = GameManager.getSingleton().getGameSetting();

					if (GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobMemberCount() == gameSetting.getNumberOfPlayerOneMobMember()) {
					}else {
						setEnablePlacePawnInstruction(true);

					}

					

					setEnableGotBonusPawn(true);
					isShowBonusPawn = true;
					isBonusPawnAnimateEnd = false;
					
				}
				break;

				case GAMESTATE.GOT_NEW_ABILITY_CARD_ANIMATE_SURVIVAL:
				if (isGameStateChange) {
					// Time attack pauses its timer and shows the new-ability banner at once.
					// Survival plays the HP-plus animation first; the else branch below waits for
					// onEndAnimateGotHp to set isEndHPPlus and then shows the banner once.
					if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
						GameManager.getSingleton().pauseTimeAttackTimer();
						setGotNewSpecialAbility(true);
					}else if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
						setMobLeaderHpPlusAnimate(true);					
						isEndHPPlus = false;
					}
				}else {
					if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
						if (isEndHPPlus) {
							isEndHPPlus = false;
							setGotNewSpecialAbility(true);
						}
					}
				}
				break;

			case GAMESTATE.SHOW_TIMES_UP:
				if (isGameStateChange) {
					// Time is up: the border and first-strike tag hide and the times-up panel
					// fades in; endShowTimesUp then ends the turn.
					setEnableActiveBorder(false);
					setEnableFirstStrikeTag(false);
					setEnableTimesUpPanel(true);
				}
			break;

			case GAMESTATE.ENDTURN:
			if (isGameStateChange) {
					// Turn-end entry: the time-attack timer resumes, cooldowns refresh, the
					// placement instruction hides and the night ability light is turned off.
					if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
						GameManager.getSingleton().playTimeAttackTimer();

					}

					setUpdateCooldownLabel();

					//disable place pawn instruction
					setEnablePlacePawnInstruction(false);
					if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT) {
						closeSpecialAbilityLight();
					}
				}
				break;
			case GAMESTATE.ENDGAME:
				if (isGameStateChange) {
					// The time-out sound is stopped once the match ends in time attack.
					if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
						SoundManager.getSingleton().stopSoundEffect("15 SfxTimeOut");
					}

					GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
					// Campaign modes go to "result". Versus goes to "result" unless the match was
					// quit, in which case it returns to the main menu after an ad. Every other
					// mode goes to "scoreResult".
					if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN || gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS) {
						nextScene = "result";
					}else if(gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_VERSUS) {
						if (GamePlay.isQuitGame()) {
							nextScene = "mainMenu";
							MainMenuManager.setFirstActiveMenu("mainMenu");
							// adClosed is set false before showAds so Update cannot load the menu
							// while an ad may still open; showAds sets it back to true at once
							// when no ad will be shown.
							adClosed = false;
							showAds();
						}else {
							nextScene = "result";
						}
					}else {
						nextScene = "scoreResult";
					}
				}

				break;

		}
	}

	/// <summary>
	/// Turns off the same night light that updateGameState turned on, chosen again by the current
	/// ability type.
	/// </summary>
	private void closeSpecialAbilityLight() {
		ABILITYTYPE abilityType = GamePlay.getCurrentAbilityType();
		if (abilityType == ABILITYTYPE.BOMB) {
			bombLightSprite.SetActive(false);
		}else if(abilityType == ABILITYTYPE.HORIZONTAL_DESTROY || abilityType == ABILITYTYPE.VERTICAL_DESTROY) {
			specialAbilityLightSprite.SetActive(false);
		}
	}

	/// <summary>
	/// Keeps the spotlight on the running ability effect. A vertical ability follows the
	/// protester's sonic boom or the government's purple water, and a horizontal one follows the
	/// matching hero. z is pinned to -0.7, and any other ability type leaves the light where it is.
	/// </summary>
	private void updateSpotLightPoint() {
		ABILITYTYPE currentMobAbilityType = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().getCurrentAbilityType();
		MobFaction mobFaction = GamePlay.getCurrentMobFactionTurn();

		if (currentMobAbilityType == ABILITYTYPE.VERTICAL_DESTROY) {
			if (mobFaction == MobFaction.PROTESTER) {
				specialAbilityLightSprite.transform.position = sonicBoomMoveTranform.position;
			}else {
				specialAbilityLightSprite.transform.position = purpleWaterMoveTranform.position;
			}
			specialAbilityLightSprite.transform.position = new Vector3(specialAbilityLightSprite.transform.position.x,specialAbilityLightSprite.transform.position.y,-0.7f);

			// The second light is on while the first sits above y = 0 for player one's abilities,
			// and while it sits at or below y = 0 for player two's.
			if (GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction() == mobFaction) {
				if (specialAbilityLightSprite.transform.position.y > 0) {
					specialAbilityLightSprite2.SetActive(true);
				}else {
					specialAbilityLightSprite2.SetActive(false);
				}
			}else {
				if (specialAbilityLightSprite.transform.position.y > 0) {
					specialAbilityLightSprite2.SetActive(false);
				}else {
					specialAbilityLightSprite2.SetActive(true);
				}
			}
			
		}else if(currentMobAbilityType == ABILITYTYPE.HORIZONTAL_DESTROY){
			if (mobFaction == MobFaction.PROTESTER) {
				specialAbilityLightSprite.transform.position = protesterHeroRunningMoveTranform.position;
			}else {
				specialAbilityLightSprite.transform.position = govermentHeroFlyingMoveTranform.position;
			}
			specialAbilityLightSprite.transform.position = new Vector3(specialAbilityLightSprite.transform.position.x,specialAbilityLightSprite.transform.position.y,-0.7f);
		}
	}

	/// <summary>
	/// Stores the new wind for the next setVelocityLabel call; nothing on screen changes yet.
	/// </summary>
	public static void changeTurn(WindForce newWindVelocity) {
		windVelocityText = newWindVelocity;
	}

	/// <summary>
	/// Shows one wind indicator and sets leaf speed and direction from the stored force and
	/// GamePlay's wind vector. Example: NORMAL with direction (-1, 1) lights the level-two
	/// indicator, gives normal leaf speed and a north-west direction. Any unlisted force hides all
	/// three indicators and stops the leaves.
	/// </summary>
	private void setVelocityLabel() {
		NGUITools.SetActive(windForceLevelOne,false);
		NGUITools.SetActive(windForceLevelTwo,false);
		NGUITools.SetActive(windForceLevelThree,false);
		LeafSpeed leafSpeed;
		switch (windVelocityText) {
			case WindForce.WIND_FORCE_SLOW:
				NGUITools.SetActive(windForceLevelOne,true);
				leafSpeed = LeafSpeed.LEAF_SPEED_SLOW;
				break;
			case WindForce.WIND_FORCE_NORMAL:
				NGUITools.SetActive(windForceLevelTwo,true);
				leafSpeed = LeafSpeed.LEAF_SPEED_NORMAL;
				break;
			case WindForce.WIND_FORCE_FAST:
				NGUITools.SetActive(windForceLevelThree,true);
				leafSpeed = LeafSpeed.LEAF_SPEED_FAST;
				break;	
			default :
				leafSpeed = LeafSpeed.LEAF_SPEED_ZERO;
				break;
		}
		leafParticle.GetComponent<leafParticleController>().setSpeed(leafSpeed);
		
		LeafDirection leafDirection;
		Vector2 windDirection = GamePlay.getWind().getDirection();
		// Exact float comparisons: for x, 1 means east, 0 means no east-west part and anything
		// else means west; y maps the same way to north, none and south. So (0, 0) gives no
		// direction, and (1, -0.5) gives south-east.
		if (windDirection.x == 1f) {
			if (windDirection.y == 1f) {
				leafDirection = LeafDirection.LEAF_DIR_NORTH_EAST;
			}else if(windDirection.y == 0f) {
				leafDirection = LeafDirection.LEAF_DIR_EAST;
			}else {
				leafDirection = LeafDirection.LEAF_DIR_SOUTH_EAST;
			}
		}else if(windDirection.x == 0f) {
			if (windDirection.y == 1f) {
				leafDirection = LeafDirection.LEAF_DIR_NORTH;
			}else if(windDirection.y == 0f) {
				leafDirection = LeafDirection.LEAF_DIR_NONE;
			}else {
				leafDirection = LeafDirection.LEAF_DIR_SOUTH;
			}
		}else {
			if (windDirection.y == 1f) {
				leafDirection = LeafDirection.LEAF_DIR_NORTH_WEST;
			}else if(windDirection.y == 0f) {
				leafDirection = LeafDirection.LEAF_DIR_WEST;
			}else {
				leafDirection = LeafDirection.LEAF_DIR_SOUTH_WEST;
			}
		}
		
		leafParticle.GetComponent<leafParticleController>().setDirection(leafDirection);
	}

	public void OnNewGameButtonClick() {
		GameManager.getSingleton().setGameState(GAMESTATE.INITIAL);
	}

	/// <summary>
	/// Static entry point; the actual tint reset happens in Update on the next frame.
	/// </summary>
	public static void setResetTintActiveTurnBorder() {
		resetTint = true;
	}

	private void resetTintActiveTurnBorder() {
		Color32 defaultTint = new Color32(255,255,255,255);
		activeTurnBorderYellow.color = defaultTint;
		activeTurnBorderRed.color = defaultTint;
	}

	//used for enable or disable active border when it's waiting player to attack
	private void setEnableActiveBorder(bool enable) {
		// In the listed tutorial steps the border is greyed to (40, 40, 40). Outside tutorials it
		// is reset to white when its blue channel is not 1, which undoes any earlier greying.
		if (enable) {
			if (TutorialManager.isEnableTutorial()) {
				if (TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_SHOW_WIND_EXPLANATION ||
					TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_CLICK_STAGE ||
				    TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_SELECT_ABILITY ||
				    TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_SHOW_ATTACK_ANIMATION
				    ) {

					Color32 disableHeaderControl = new Color32(40,40,40,255);
					activeTurnBorderYellow.color = disableHeaderControl;
					activeTurnBorderRed.color = disableHeaderControl;
				}
			}else {
				//fix rotate bug by set the color to default.
				if (activeTurnBorderYellow.color.b != 1f) {
					resetTintActiveTurnBorder();
				}
				
			}

			// A protester turn places the border at the upper Y with no rotation on a normal
			// board, or at the lower Y turned 180 degrees (quaternion (0, 0, 1, 0)) on a rotated
			// board. A government turn uses the opposite placement.
			if (GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER) {

				if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
					activeTurnBorder.transform.rotation = new Quaternion(0, 0f,1f,0);
					activeTurnBorder.transform.position = new Vector3(MaingameUiUtility.getActiveBorderPosX(),
					                                                  	MaingameUiUtility.getActiveBorderDownPosY(),
					                                                    	0);
				}else {
					activeTurnBorder.transform.rotation = new Quaternion(0, 0f,0f,0);
					activeTurnBorder.transform.position = new Vector3(MaingameUiUtility.getActiveBorderPosX(),
					                                                  	MaingameUiUtility.getActiveBorderUpPosY(),
					                                                    	0);
				}

				
				NGUITools.SetActive(activeTurnBorderYellow.gameObject,true);
				NGUITools.SetActive(activeTurnBorderRed.gameObject,false);
			}else {
				
				if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
					activeTurnBorder.transform.rotation = new Quaternion(0, 0f,0f,0);
					activeTurnBorder.transform.position = new Vector3(MaingameUiUtility.getActiveBorderPosX(),
					                                                  MaingameUiUtility.getActiveBorderUpPosY(),
					                                                  0);
				}else {
					activeTurnBorder.transform.rotation = new Quaternion(0, 0f,1f,0);
					activeTurnBorder.transform.position = new Vector3(MaingameUiUtility.getActiveBorderPosX(),
					                                                  	MaingameUiUtility.getActiveBorderDownPosY(),
					                                                    	0);
				}


				NGUITools.SetActive(activeTurnBorderRed.gameObject,true);
				NGUITools.SetActive(activeTurnBorderYellow.gameObject,false);
			}
			NGUITools.SetActive(activeTurnBorder,true);
		}else {
			
			NGUITools.SetActive(activeTurnBorder,false);
			
			
		}
	}

	/// <summary>
	/// Each call restores the label's scale to 2, lowers countDown by one and shows it. Starting
	/// from 3, successive calls show 2, then 1, then hide the label at 0.
	/// </summary>
	public void endAnimateCountDown() {
		countDownLabel.transform.localScale = new Vector3(2,2,2);
		countDown--;
		countDownLabel.text = countDown.ToString();
		if (countDown == 0) {
			setCountDownLabel(false,string.Empty);
		}
	}

	/// <summary>
	/// Label backgrounds appear only during FIND_FIRST_ACTIVE_MOB_COUNT_DOWN, not during placement.
	/// The second, upper label stays off except in two-human versus.
	/// </summary>
	private void setCountDownLabel(bool enable, string text) {
		if (enable) {

			countDownLabel.text = text;
			UiUtility.enableLabelTweens(countDownLabel);

			countDownLabelVersus.enabled = true;
			countDownLabel.enabled = true;
			if (GameManager.getSingleton().getGameState() == GAMESTATE.FIND_FIRST_ACTIVE_MOB_COUNT_DOWN) {
				NGUITools.SetActive(countDownLabelBg,true);
				NGUITools.SetActive(countDownLabelVersusBg,true);
			}else {
				NGUITools.SetActive(countDownLabelBg,false);
				NGUITools.SetActive(countDownLabelVersusBg,false);
			}

			if (GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_VERSUS || GameManager.getSingleton().getGameSetting().isPlayerTwoComputer()) {
				countDownLabelVersus.enabled = false;
				NGUITools.SetActive(countDownLabelVersusBg,false);
				
			}
		}else {
			UiUtility.pauseLabelTweens(countDownLabel);
			countDownLabelVersus.enabled = false;
			countDownLabel.enabled = false;
			NGUITools.SetActive(countDownLabelBg,false);
			NGUITools.SetActive(countDownLabelVersusBg,false);
		}
	}

	/// <summary>
	/// Like the count-down, the upper prepare label appears only in two-human versus.
	/// </summary>
	private void setPrepareLabel(bool enable) {
		if (enable) {
			NGUITools.SetActive(prepareLabelVersus,true);
			NGUITools.SetActive(prepareLabel,true);
			if (GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_VERSUS || GameManager.getSingleton().getGameSetting().isPlayerTwoComputer()) {
				NGUITools.SetActive(prepareLabelVersus,false);
			}
		}else {
			NGUITools.SetActive(prepareLabelVersus,false);
			NGUITools.SetActive(prepareLabel,false);
		}
	}

	/// <summary>
	/// On a mouse press the point is converted to world space. A pawn is added to whichever
	/// faction's enabled area contains the point, as long as that faction is below its configured
	/// member count. After every press, even one outside both areas, the matching completion check
	/// runs.
	/// </summary>
	private void selectPlayerPointOnEvent() {

		
		if(Input.GetMouseButtonDown(0)) {

			Vector3 mousePoint = UiUtility.getScreenPointToWorldPoint(Input.mousePosition,CAMERATYPE.MAIN);

			if (BoardData.isInEnableArea(mousePoint,MobFaction.PROTESTER)) {
				int mobRespawnCount = GameManager.getSingleton().getGameSetting().getNumberOfMobMember(MobFaction.PROTESTER);
				if (GamePlay.getMob(MobFaction.PROTESTER).getMobMemberCount() < mobRespawnCount) {
					SoundManager.getSingleton().playSoundEffect("13 SfxSetPiece");
					GamePlay.getMob(MobFaction.PROTESTER).addMobMember(mousePoint);
					currentRespawnCount++;

					// In a tutorial each placement hides the instruction, restarts the placement
					// timer and shows the count-down and lower auto-spawn button that
					// updateGameState withheld.
					if (TutorialManager.isEnableTutorial()) {
						TutorialManager.hideTutorialInstruction();

						GameManager.getSingleton().startSelectMobPoint(GameManager.getSingleton().getGameSetting().getPlacePawnTimer());
						setCountDownLabel(true,countDown.ToString());
						setEnableDownSideAutoSpawnButton(true);
					}

					// In the survival respawn state the count panel is refreshed so the remaining
					// quota drops with each pawn placed.
					if (GameManager.getSingleton().getGameState() == GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL) {
						setEnableMobCountPanel(true);
					}
				}
			}else if (BoardData.isInEnableArea(mousePoint,MobFaction.GOVERNMENT)) {
				int govermentMobRespawnCount = GameManager.getSingleton().getGameSetting().getNumberOfMobMember(MobFaction.GOVERNMENT);
				if (GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberCount() < govermentMobRespawnCount) {
					SoundManager.getSingleton().playSoundEffect("13 SfxSetPiece");
					GamePlay.getMob(MobFaction.GOVERNMENT).addMobMember(mousePoint);
					currentRespawnCount++;
					if (TutorialManager.isEnableTutorial()) {
						TutorialManager.hideTutorialInstruction();

						GameManager.getSingleton().startSelectMobPoint(GameManager.getSingleton().getGameSetting().getPlacePawnTimer());
						setCountDownLabel(true,countDown.ToString());
						setEnableDownSideAutoSpawnButton(true);
					}

					if (GameManager.getSingleton().getGameState() == GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL) {
						setEnableMobCountPanel(true);
					}
				}
			}

			// Survival respawn ends on its quota; initial placement waits until both sides are
			// full.
			if (GameManager.getSingleton().getGameState() == GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL) {
				checkIsAlreadySelectAllRespawn();
			}else {
				checkIsAllPlayerSelectedAllChessPoint();
			}
			
		}
	}

	/// <summary>
	/// Toggles the ability menu and moves between WAIT_PLAYER_TO_ATTACK and SELECT_SPECIAL_ABLITY
	/// to match.
	/// </summary>
	private void drawSelectAbility() {
		if (NGUITools.GetActive(selectSpecialAbilityWidget)) {
			setEnableSpecialAbilityMenu(false);
			GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
		}else {
			setEnableSpecialAbilityMenu(true);
			GameManager.getSingleton().setGameState(GAMESTATE.SELECT_SPECIAL_ABLITY);
		}
	}

	/// <summary>
	/// An unrecognised type string leaves the current ability type unchanged but still closes the
	/// menu and moves to point selection.
	/// </summary>
	public void selectSpecialAbility(string type) {
		if(type == "bombAblity") {
			GamePlay.setCurrentAbilityType(ABILITYTYPE.BOMB);
		}else if(type == "horizontalDestroy") {

			GamePlay.setCurrentAbilityType(ABILITYTYPE.HORIZONTAL_DESTROY);
		}else if(type == "verticalDestroy") {

			GamePlay.setCurrentAbilityType(ABILITYTYPE.VERTICAL_DESTROY);
		}

		setEnableSpecialAbilityMenu(false);
		GameManager.getSingleton().setGameState(GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT);
	}

	//enable or disable special ability bottom sheet
	private void setEnableSpecialAbilityMenu(bool active) {
		
		// In a tutorial only the CLICK_STAGE step sets up the cards: the bomb card is live and the
		// other two are covered by tutorial backgrounds. Other tutorial steps show the widget as
		// it was left.
		if (active) {
			//only enable tutorial button in tutorial menu
			if (TutorialManager.isEnableTutorial()) {
				if (TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_CLICK_STAGE) {
					//roll back to default state for prevent it do nothing
					NGUITools.SetActive(bombAbilityButton,true);
					NGUITools.SetActive(disableAreaAbilityCard,false);
					NGUITools.SetActive(horizontalDestroyButton,false);
					NGUITools.SetActive(disableHorizontalAbilityCard,false);
					NGUITools.SetActive(VerticalDestroyButton,false);
					NGUITools.SetActive(disableVerticalAbilityCard,false);

					NGUITools.SetActive(VerticalDestroyTutorialBg,true);
					NGUITools.SetActive(horizontalDestroyTutorialBg,true);
				}
					
			}else {
				NGUITools.SetActive(VerticalDestroyTutorialBg,false);
				NGUITools.SetActive(horizontalDestroyTutorialBg,false);
				//set position based on currenct ui orientation
				if (GamePlay.getCurrentMobFactionTurn() == GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction()) {
					selectSpecialAbilityWidget.transform.position = new Vector3(0,1.1f,0);
					selectSpecialAbilityWidget.transform.rotation = new Quaternion(0,0,1f,0);
				}else {
					selectSpecialAbilityWidget.transform.position = new Vector3(0,-1.1f,0);
					selectSpecialAbilityWidget.transform.rotation = new Quaternion(0,0,0,0);
				}

				Mob currentMob = null;
				if(GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER) {
					currentMob = GamePlay.getMob(MobFaction.PROTESTER);
				}else {
					currentMob = GamePlay.getMob(MobFaction.GOVERNMENT);
				}

				// Each card is swapped for its disabled version once the current leader has used
				// up that ability.
				MobLeader mobLeader = currentMob.getMobLeader();
				if (mobLeader.isAlreadyUseAllBomb()) {
					NGUITools.SetActive(bombAbilityButton,false);
					NGUITools.SetActive(disableAreaAbilityCard,true);
				}else {
					NGUITools.SetActive(bombAbilityButton,true);
					NGUITools.SetActive(disableAreaAbilityCard,false);
				}

				if (mobLeader.isAlreadyUseAllHorizontalDestroy()) {
					NGUITools.SetActive(horizontalDestroyButton,false);
					NGUITools.SetActive(disableHorizontalAbilityCard,true);
				}else {
					NGUITools.SetActive(horizontalDestroyButton,true);
					NGUITools.SetActive(disableHorizontalAbilityCard,false);
				}

				if (mobLeader.isAlreadyUseAllVeriticalDestroy()) {
					NGUITools.SetActive(VerticalDestroyButton,false);
					NGUITools.SetActive(disableVerticalAbilityCard,true);
				}else {
					NGUITools.SetActive(VerticalDestroyButton,true);
					NGUITools.SetActive(disableVerticalAbilityCard,false);
				}
				
			}
			
			NGUITools.SetActive(selectSpecialAbilityWidget,true);

		}else {
			NGUITools.SetActive(selectSpecialAbilityWidget,false);
		}
	}

	public void onStatgeButtonClick(string buttonType) {
		// Outside tutorials any click is handled; inside a tutorial only the CLICK_STAGE step
		// reacts.
		if (!TutorialManager.isEnableTutorial() || TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_CLICK_STAGE) {

			if (isFirstTurnInGame) {
				setEnableFirstStrikeTag(false);
			}

			GAMESTATE currentState = GameManager.getSingleton().getGameState();
			// The button must belong to the side whose turn it is and must not be covered by its
			// cooldown label. On a normal board the protester uses the upper button and the
			// government the lower; a rotated board swaps them. The upper button is ignored when
			// player two is the computer.
			if (currentState == GAMESTATE.WAIT_PLAYER_TO_ATTACK || currentState == GAMESTATE.SELECT_SPECIAL_ABLITY) {
				if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
					if (GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER) {
						if (buttonType == "downMobStageButton" && !NGUITools.GetActive(downCooldownlabel)) {
							SoundManager.getSingleton().playSoundEffect("05 SfxButton");
							drawSelectAbility();
						}
						
					}else {
						if (buttonType == "upMobStageButton" && !GameManager.getSingleton().getGameSetting().isPlayerTwoComputer() && !NGUITools.GetActive(upCooldownlabel))	{
							SoundManager.getSingleton().playSoundEffect("05 SfxButton");
							drawSelectAbility();
						}
						
					}
				}else {
					if (GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER) {
						if (buttonType == "upMobStageButton" && !GameManager.getSingleton().getGameSetting().isPlayerTwoComputer() && !NGUITools.GetActive(upCooldownlabel))	{
							SoundManager.getSingleton().playSoundEffect("05 SfxButton");
							drawSelectAbility();
						}
						
					}else {
						if (buttonType == "downMobStageButton" && !NGUITools.GetActive(downCooldownlabel))	{
							SoundManager.getSingleton().playSoundEffect("05 SfxButton");
							drawSelectAbility();
						}
						
					}
				}
			}else if(currentState == GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT) {
				selectAbilityEffectPoint();
			}
		}
	}

	/// <summary>
	/// Caches each effect's camera-target transform for updateSpotLightPoint. On a rotated board
	/// each effect is turned 180 degrees so it travels the other way, and the purple water starts
	/// hidden until verticalDestroyEffect shows it.
	/// </summary>
	private void initialSpecialAbilityEffect() {
		purpleWaterMoveTranform = purpleWaterEffect.GetComponent<SpecialAbilityEffect>().targetForCameraReplay.transform;
		govermentHeroFlyingMoveTranform = govermentHeroFlyingEffect.GetComponent<SpecialAbilityEffect>().targetForCameraReplay.transform;
		sonicBoomMoveTranform = sonicBoomEffect.GetComponent<SpecialAbilityEffect>().targetForCameraReplay.transform;
		protesterHeroRunningMoveTranform = protesterHeroRunningEffect.GetComponent<SpecialAbilityEffect>().targetForCameraReplay.transform;
		if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
			purpleWaterEffect.transform.Rotate(0,0,180);
			govermentHeroFlyingEffect.transform.Rotate(0,0,180);
			sonicBoomEffect.transform.Rotate(0,0,180);
			protesterHeroRunningEffect.transform.Rotate(0,0,180);
		}
		NGUITools.SetActive(purpleWaterEffect,false);
	}

	/// <summary>
	/// The explosion plays at the current leader's chosen point, and the sound depends on the
	/// faction.
	/// </summary>
	private void playExplosionEffect() {
		Vector3 effectPoint = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().getAbilityEffectPoint();
		explosionEffect.transform.position = effectPoint;
		explosionEffect.GetComponent<SpecialAbilityEffect>().playAnimate();
		GamePlay.setPlaySpecialAbilityAnimate(false,ABILITYTYPE.BOMB,MobFaction.NONE);
		if (GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT) {
			SoundManager.getSingleton().playSoundEffect("33 SfxRedBomb");
		}else {
			SoundManager.getSingleton().playSoundEffect("34 SfxYellowBomb");
		}
	}

	/// <summary>
	/// A vertical strike keeps the x of the chosen point and starts at a fixed y per faction: y =
	/// -1 for the government's purple water and y = 2.8 for the protester's sonic boom. A rotated
	/// board negates that y; for example, the government on a rotated board starts at (x, 1).
	/// </summary>
	private void verticalDestroyEffect() {
		Vector3 effectPoint = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().getAbilityEffectPoint();

		if (GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT) {
			
			NGUITools.SetActive(purpleWaterEffect,true);
			
			float effectY = 1f;
			Vector3 effectPosition = new Vector3(0f,-effectY);
			effectPosition.x = effectPoint.x;
			if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
				effectPosition.y = effectY;
			}

			purpleWaterEffect.transform.position = effectPosition;
			purpleWaterEffect.GetComponent<SpecialAbilityEffect>().playAnimate();
			GamePlay.setPlaySpecialAbilityAnimate(false,ABILITYTYPE.VERTICAL_DESTROY,MobFaction.GOVERNMENT);
			SoundManager.getSingleton().playDelayedSoundEffect("37 SfxRedHorizontal",0.9f);
		}else {

			float effectY = 2.8f;
			Vector3 effectPosition = new Vector3(0f,effectY);
			effectPosition.x = effectPoint.x;
			if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
				effectPosition.y = -effectY;
			}

			sonicBoomEffect.transform.position = effectPosition;
			sonicBoomEffect.GetComponent<SpecialAbilityEffect>().playAnimate();
			GamePlay.setPlaySpecialAbilityAnimate(false,ABILITYTYPE.VERTICAL_DESTROY,MobFaction.PROTESTER);
			SoundManager.getSingleton().playSoundEffect("38 SfxYellowHorizontal",true);
		}
	}

	/// <summary>
	/// A horizontal strike keeps the y of the chosen point and starts at a fixed x per faction: 1.7
	/// for the government hero and -2 for the protester hero. A rotated board negates that x; for
	/// example, the protester on a rotated board starts at (2, y).
	/// </summary>
	private void horizontalDestroyEffect() {
		Vector3 effectPoint = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().getAbilityEffectPoint();

		if (GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT) {
			float effectY = 1.7f;
			Vector3 effectPosition = new Vector3(effectY,0f);
			effectPosition.y = effectPoint.y;
			if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
				effectPosition.x = -effectY;
			}

			govermentHeroFlyingEffect.transform.position = effectPosition;
			govermentHeroFlyingEffect.GetComponent<SpecialAbilityEffect>().playAnimate();
			GamePlay.setPlaySpecialAbilityAnimate(false,ABILITYTYPE.HORIZONTAL_DESTROY,MobFaction.GOVERNMENT);
			SoundManager.getSingleton().playDelayedSoundEffect("37 SfxRedHorizontal",0.3f);
		}else {

			float effectY = -2f;
			Vector3 effectPosition = new Vector3(effectY,0f);
			effectPosition.y = effectPoint.y;
			if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
				effectPosition.x = -effectY;
			}

			protesterHeroRunningEffect.transform.position = effectPosition;
			protesterHeroRunningEffect.GetComponent<SpecialAbilityEffect>().playAnimate();
			GamePlay.setPlaySpecialAbilityAnimate(false,ABILITYTYPE.HORIZONTAL_DESTROY,MobFaction.PROTESTER);
			SoundManager.getSingleton().playSoundEffect("38 SfxYellowHorizontal",true);
		}
	}

	public void setActiveCompass(bool enable) {
		if (enable) {

			NGUITools.SetActive(compassBg,true);
		}else {
			NGUITools.SetActive(compassBg,false);
		}
	}

	//enable or disable skip and replay text in bottom right of game
	private void setEnableSkipReplayButton(bool enable) {
		if (enable) {


			// When the replay belongs to the upper side and player two is human, the button and
			// text are turned 180 degrees unless they already are. A rotation w of 1 means no
			// rotation yet. The button is then mirrored in y and the text in both x and y.
			if (BoardData.isUpside(GamePlay.getCurrentMobFactionTurn()) && !(GameManager.getSingleton().getGameSetting().isPlayerTwoComputer())) {
				//already filp one time.
				if (skipButton.transform.rotation.w == 1f) {
					skipButton.transform.Rotate(0,0,180f);
					replayText.transform.Rotate(0,0,180f);
				}
				skipButton.transform.position = new Vector3(defaulSkipButtonPos.x,defaulSkipButtonPos.y * -1f,0f);
				replayText.transform.position = new Vector3(defaultReplayTextPos.x * -1f,defaultReplayTextPos.y * -1f,0f);
				NGUITools.SetActive(replayText,true);
				NGUITools.SetActive(skipButton.gameObject,true);
			}else {
				//set back to default
				if (skipButton.transform.rotation.w != 1f) {
					skipButton.transform.Rotate(0,0,-180f);
					replayText.transform.Rotate(0,0,-180f);
				}
				
				skipButton.transform.position = defaulSkipButtonPos;
				replayText.transform.position = defaultReplayTextPos;
				NGUITools.SetActive(replayText,true);
				NGUITools.SetActive(skipButton.gameObject,true);
			}
		}else {
			NGUITools.SetActive(replayText,false);
			NGUITools.SetActive(skipButton.gameObject,false);
		}
	}

	/// <summary>
	/// Turns every ability card back on; used at match start before any ability has been spent.
	/// </summary>
	private void enableSpecialAbility() {
		NGUITools.SetActive(bombAbilityButton,true);
		NGUITools.SetActive(disableAreaAbilityCard,false);
		NGUITools.SetActive(horizontalDestroyButton,true);
		NGUITools.SetActive(disableHorizontalAbilityCard,false);
		NGUITools.SetActive(VerticalDestroyButton,true);
		NGUITools.SetActive(disableVerticalAbilityCard,false);
	}

	
	public void debugButton() {
		// Forces the drag-attack state directly, bypassing the normal turn flow.
		GameManager
			.getSingleton().setGameState(GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK);
	}

	/// <summary>
	/// Clones the template under the object named scoutPanel. Setting the parent keeps the clone's
	/// world transform, so its local scale is then copied from the template before the world
	/// position is set. The clone goes into the static list until the next throw clears it.
	/// </summary>
	public static void createScoutPoint(Vector3 position) {
		GameObject point = Instantiate(scoutPoint);
		point.transform.parent = GameObject.Find("scoutPanel").transform;
		point.transform.localScale = scoutPoint.transform.localScale;
		point.transform.position = position;
		scoutPointList.Add(point);
	}

	public void clearScoutPointList() {
		// Each point is destroyed after a 0.1 s delay, but the list is emptied at once, so later
		// calls never see those points again.
		foreach (GameObject point in scoutPointList) {
			Destroy(point,0.1f);
		}
		scoutPointList.Clear();
	}

	private void flipMobLeaderPosition() {
		// Swaps the world positions of the two leader objects and turns each one 180 degrees;
		// Start calls it only on a rotated board.
		Vector3 tempYingluckPosition = yingluck.transform.position;

		yingluck.transform.position = suthep.transform.position;
		suthep.transform.position = tempYingluckPosition;

		yingluck.transform.Rotate(0,0,180f);
		suthep.transform.Rotate(0,0,180f);
	}

	/// <summary>
	/// First hides the instruction of any side that is already full. When both sides match their
	/// configured counts, the placement timer stops, the count-down hides and the state moves to
	/// FIND_FIRST_ACTIVE_MOB_INSTRUCTION.
	/// </summary>
	private void checkIsAllPlayerSelectedAllChessPoint() {
		checkIsPlayerSelectAllChessPoint(MobFaction.PROTESTER);
		checkIsPlayerSelectAllChessPoint(MobFaction.GOVERNMENT);
		GameSetting gameSetting = GameManager.getSingleton().getGameSetting();

		if ((GamePlay.getMob(gameSetting.getPlayerOneMobFaction()).getMobMemberCount() == gameSetting.getNumberOfPlayerOneMobMember()) && GamePlay.getMob(gameSetting.getPlayerTwoMobFaction()).getMobMemberCount() == gameSetting.getNumberOfPlayerTwoMobMember()) {
			currentRespawnCount = 0;
			GameManager.getSingleton().stopSelectMobPointTimer();
			setCountDownLabel(false,string.Empty);
			GameManager.getSingleton().setGameState(GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION);
		}
	}

	private void checkIsPlayerSelectAllChessPoint(MobFaction faction) {
		GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
		// Player one's instruction is the lower one and player two's the upper, whatever the board
		// rotation.
		if (gameSetting.getPlayerOneMobFaction() == faction) {
			if (GamePlay.getMob(gameSetting.getPlayerOneMobFaction()).getMobMemberCount() == gameSetting.getNumberOfPlayerOneMobMember()) {
				NGUITools.SetActive(downPlacePawnInstruction,false);
			}
		}else {
			if (GamePlay.getMob(gameSetting.getPlayerTwoMobFaction()).getMobMemberCount() == gameSetting.getNumberOfPlayerTwoMobMember()) {
				NGUITools.SetActive(upPlacePawnInstruction,false);
			}
		}
	}

	/// <summary>
	/// Ends the survival respawn turn either when player one's mob is full or when this phase has
	/// placed exactly the reward count. For example, with a reward of 2 the turn ends after the
	/// second pawn, or after the first if that fills the mob.
	/// </summary>
	private void checkIsAlreadySelectAllRespawn() {
		GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
		//survival mode
		if ((GamePlay.getMob(gameSetting.getPlayerOneMobFaction()).getMobMemberCount() == gameSetting.getNumberOfPlayerOneMobMember()) || currentRespawnCount == gameSetting.getRespawnRewardChessCount()) {
			currentRespawnCount = 0;
			setEnableDownSideAutoSpawnButton(false);
			GameManager.getSingleton().setGameState(GAMESTATE.ENDTURN);
		}
	}

	/// <summary>
	/// Disabling moves the button to hidePos, disables its sprite and sets HideAndDontSave on its
	/// object; enabling restores the cached position and clears the flag.
	/// </summary>
	private void setEnableDownSideAutoSpawnButton(bool enable) {
		if (enable) {
			downSideAutoSpawnButton.transform.position = defaultdownSideAutoSpawnButtonPosition;
			downSideAutoSpawnButton.enabled = true;
			downSideAutoSpawnButton.gameObject.hideFlags = HideFlags.None;
		}else {
			downSideAutoSpawnButton.transform.position = hidePos;
			downSideAutoSpawnButton.enabled = false;
			downSideAutoSpawnButton.gameObject.hideFlags = HideFlags.HideAndDontSave;
		}
	}

	private void setEnableUpSideAutoSpawnButton(bool enable) {
		if (enable) {
			upSideAutoSpawnButton.transform.position = defaultUpSideAutoSpawnButtonPosition;
			upSideAutoSpawnButton.enabled = true;
		}else {
			upSideAutoSpawnButton.transform.position = hidePos;
			upSideAutoSpawnButton.enabled = false;
		}
	}

	/// <summary>
	/// The lower side is the protester on a rotated board and the government otherwise; its whole
	/// mob is auto-placed. Only outside the survival respawn state does the all-placed check run.
	/// </summary>
	public void OnClickDownSideAutoSpawnButton() {
		if (GameManager.getSingleton().getGameState() == GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL) {
			if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
				GamePlay.getMob(MobFaction.PROTESTER).initialMobMember();
			}else {
				GamePlay.getMob(MobFaction.GOVERNMENT).initialMobMember();
			}
			setEnableDownSideAutoSpawnButton(false);
		}else {
			
			if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
				GamePlay.getMob(MobFaction.PROTESTER).initialMobMember();
			}else {
				GamePlay.getMob(MobFaction.GOVERNMENT).initialMobMember();
			}
			setEnableDownSideAutoSpawnButton(false);
			checkIsAllPlayerSelectedAllChessPoint();
		}
	}

	public void OnClickUpSideAutoSpawnButton() {


		// The upper side is the government on a rotated board and the protester otherwise; after
		// auto-placing it, the all-placed check may end the phase.
		if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
			GamePlay.getMob(MobFaction.GOVERNMENT).initialMobMember();
		}else {
			GamePlay.getMob(MobFaction.PROTESTER).initialMobMember();
		}


		setEnableUpSideAutoSpawnButton(false);

		checkIsAllPlayerSelectedAllChessPoint();

		
	}

	/// <summary>
	/// Full HP is judged against player one's leader hit points, whichever faction's turn it is.
	/// Showing the panel restarts every alpha tween on it from the beginning.
	/// </summary>
	private void setMobLeaderHpPlusAnimate(bool enable) {
		if (enable) {

			if (GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().getHP() == GameManager.getSingleton().getGameSetting().getPlayerOneLeaderHitPoint()) {
				NGUITools.SetActive(mobLeaderHPFull,true);
				NGUITools.SetActive(mobLeaderHPPlusIcon,false);
				mobLeaderHPText.text = Localization.Get("fullHP");
			}else {
				NGUITools.SetActive(mobLeaderHPFull,false);
				NGUITools.SetActive(mobLeaderHPPlusIcon,true);
				mobLeaderHPText.text = Localization.Get("addHp");
			}

			TweenAlpha[] tweens = mobLeaderHPPlus.GetComponents<TweenAlpha>();
			foreach (TweenAlpha tween in tweens) {
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			NGUITools.SetActive(mobLeaderHPPlus,true);
		}else {
			NGUITools.SetActive(mobLeaderHPPlus,false);
		}
	}

	/// <summary>
	/// The icon and text follow the last ability the current mob received. NONE shows the "ability
	/// full" text with no icon.
	/// </summary>
	private void setGotNewSpecialAbility(bool enable) {
		if (enable) {
			NGUITools.SetActive(areaAbilityIcon,false);
			NGUITools.SetActive(horizontalAbilityIcon,false);
			NGUITools.SetActive(verticalAbilityIcon,false);
			string abilityText = string.Empty;
			switch (GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getLastGotAbility()) {
				case ABILITYTYPE.BOMB:
					abilityText = Localization.Get("AreaAbility") + "!";
					NGUITools.SetActive(areaAbilityIcon,true);
					break;
				case ABILITYTYPE.HORIZONTAL_DESTROY:
					abilityText = Localization.Get("HorizontalAbility") + "!";
					NGUITools.SetActive(horizontalAbilityIcon,true);
					break;
				case ABILITYTYPE.VERTICAL_DESTROY:
					abilityText = Localization.Get("VerticalAbility") + "!";
					NGUITools.SetActive(verticalAbilityIcon,true);
					break;	
				case ABILITYTYPE.NONE:
					abilityText = Localization.Get("abilityFull") + "!";	
					break;
			}

			gotNewSpecialAbilityText.text = abilityText;

			TweenAlpha[] tweens = gotNewSpecialAbilityLabel.GetComponents<TweenAlpha>();
			foreach (TweenAlpha tween in tweens) {
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			NGUITools.SetActive(gotNewSpecialAbilityLabel,true);
		}else {
			NGUITools.SetActive(gotNewSpecialAbilityLabel,false);
		}
	}

	/// <summary>
	/// The time-attack timer is resumed here in every mode, and the turn ends.
	/// </summary>
	public void onEndAnimateGotNewSpacialAbility() {
		setGotNewSpecialAbility(false);
		GameManager.getSingleton().playTimeAttackTimer();
		GameManager.getSingleton().setGameState(GAMESTATE.ENDTURN);
	}

	/// <summary>
	/// Negative times show as 0, and the "0" format rounds to a whole number: 12.6 shows as 13.
	/// </summary>
	private void setTimeAttackTimerLabel(bool enable,float time) {
		if (time < 0f) {
			time = 0f;
		}
		if (enable) {
			NGUITools.SetActive(timeAttackTimerLabel,true);
			timeAttackTimerLabel.GetComponentInChildren<UILabel>().text = time.ToString("0");
		}else {
			NGUITools.SetActive(timeAttackTimerLabel,false);
		}
	}

	/// <summary>
	/// Survival uses its own label and time attack uses the common one. When hiding in any other
	/// mode, both are turned off.
	/// </summary>
	private void setKilledCountLabel(bool enable,float value) {
		if (enable) {

			if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
				NGUITools.SetActive(killedCountSurvivalLabel,true);
				killedCountSurvivalLabel.GetComponentInChildren<UILabel>().text = value.ToString("0");
				NGUITools.SetActive(killedCountCommonLabel,false);
			}else if(GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
				NGUITools.SetActive(killedCountCommonLabel,true);
				killedCountCommonLabel.GetComponentInChildren<UILabel>().text = value.ToString("0");
				NGUITools.SetActive(killedCountSurvivalLabel,false);
			}

		}else {

			if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
				NGUITools.SetActive(killedCountSurvivalLabel,false);
			}else if(GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
				NGUITools.SetActive(killedCountCommonLabel,false);
			}else {
				NGUITools.SetActive(killedCountSurvivalLabel,false);
				NGUITools.SetActive(killedCountCommonLabel,false);
			}
		}
	}

	/// <summary>
	/// Caches the two tag labels and hides the cutscene. In two-human versus the lower panel is
	/// moved to y = -0.9 to leave room for the mirrored copy.
	/// </summary>
	public void initialCutSceneSpecialAbility() {
		redAbilityTagLabel = redAbilityTagCutscene.GetComponentInChildren<UILabel>();
		yellowAbilityTagLabel = yellowAbilityTagCutscene.GetComponentInChildren<UILabel>();
		setEnableCutSceneSpecialAbility(false);
		showSpecialAbilityCutsceneTimer = maxTimeShowAbilityCutscene;
		if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_VERSUS && !GameManager.getSingleton().getGameSetting().isPlayerTwoComputer()) {
			specialAbilityCutscenePanel.transform.position = new Vector3(0f,-0.9f);
		}
	}

	/// <summary>
	/// The card and tag text come from the current attack type, and the government or protester
	/// character and tag from the current faction. In two-human versus a fresh clone, turned 180
	/// degrees, is placed at y = 0.9 for the upper player each time the cutscene is shown.
	/// </summary>
	public void setEnableCutSceneSpecialAbility(bool enable) {
		if (enable) {
			string abilityTag = string.Empty;

			NGUITools.SetActive(bombCardCutScene,false);
			NGUITools.SetActive(verticalCardCutScene,false);
			NGUITools.SetActive(horizontalCardCutScene,false);

			if (GamePlay.getcurrentAttackType() == ATTACKTYPE.BOMB) {
				abilityTag = Localization.Get("AreaAbility");
				NGUITools.SetActive(bombCardCutScene,true);
			}else if(GamePlay.getcurrentAttackType() == ATTACKTYPE.HORIZONTAL) {
				abilityTag = Localization.Get("HorizontalAbility");
				NGUITools.SetActive(horizontalCardCutScene,true);
			}else if(GamePlay.getcurrentAttackType() == ATTACKTYPE.VERTICAL) {
				abilityTag = Localization.Get("VerticalAbility");
				NGUITools.SetActive(verticalCardCutScene,true);
			}
			if (GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT) {
				NGUITools.SetActive(governmentCharAbilityCutscene,true);
				NGUITools.SetActive(protestCharAbilityCutscene,false);

				NGUITools.SetActive(redAbilityTagCutscene,true);
				NGUITools.SetActive(yellowAbilityTagCutscene,false);

				redAbilityTagLabel.text = abilityTag;
			}else {
				NGUITools.SetActive(governmentCharAbilityCutscene,false);
				NGUITools.SetActive(protestCharAbilityCutscene,true);

				NGUITools.SetActive(redAbilityTagCutscene,false);
				NGUITools.SetActive(yellowAbilityTagCutscene,true);

				yellowAbilityTagLabel.text = abilityTag;
			}
			if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_VERSUS && !GameManager.getSingleton().getGameSetting().isPlayerTwoComputer()) {
				specialAbilityCutscenePanelVersus = Instantiate(specialAbilityCutscenePanel);
				specialAbilityCutscenePanelVersus.transform.parent = defaultPanel.transform;
				specialAbilityCutscenePanelVersus.transform.localScale = new Vector3(1f,1f,1f);
				specialAbilityCutscenePanelVersus.transform.Rotate(0f,0f,180f);
				specialAbilityCutscenePanelVersus.transform.position = new Vector3(0f,0.9f);
				NGUITools.SetActive(specialAbilityCutscenePanelVersus,true);
			}
			NGUITools.SetActive(specialAbilityCutscenePanel,true);
		}else {
			resetParticleAbilityCutScene();

			// In any versus game, hiding also destroys the clone and clears the field, so every
			// show builds a new one.
			if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_VERSUS) {
				NGUITools.SetActive(specialAbilityCutscenePanelVersus,false);
				Destroy(specialAbilityCutscenePanelVersus);
				specialAbilityCutscenePanelVersus = null;
			}
			NGUITools.SetActive(specialAbilityCutscenePanel,false);
		}
	}

	/// <summary>
	/// The government gets the red bonus pawn and the protester the yellow one. If the current mob
	/// already has player one's member count, the "full" art and text replace them.
	/// </summary>
	private void setEnableGotBonusPawn(bool enable) {
		if (enable) {

			if (GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT) {
				NGUITools.SetActive(redBonusPawn,true);
				NGUITools.SetActive(yellowBonusPawn,false);
				NGUITools.SetActive(fullMob,false);
			}else {
				NGUITools.SetActive(redBonusPawn,false);
				NGUITools.SetActive(yellowBonusPawn,true);
				NGUITools.SetActive(fullMob,false);
			}

			bonusPawnText.text = Localization.Get("addPawn");


			GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
			if (GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobMemberCount() == gameSetting.getNumberOfPlayerOneMobMember()) {
				NGUITools.SetActive(redBonusPawn,false);
				NGUITools.SetActive(yellowBonusPawn,false);
				NGUITools.SetActive(fullMob,true);
				bonusPawnText.text = Localization.Get("fullPawn");
			}

			TweenAlpha[] tweens = gotBonusPawnPanel.GetComponents<TweenAlpha>();
			foreach (TweenAlpha tween in tweens) {
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			NGUITools.SetActive(gotBonusPawnPanel,true);
		}else {
			NGUITools.SetActive(gotBonusPawnPanel,false);
		}
	}

	/// <summary>
	/// Fills the counts for the upper and lower texts. The protester is upper on a rotated board
	/// and lower otherwise, and the icons are coloured to match.
	/// </summary>
	private void setEnableMobCountPanel(bool enable) {
		if (enable) {
				Mob protesterMob = GamePlay.getMob(MobFaction.PROTESTER);
				Mob govermentMob = GamePlay.getMob(MobFaction.GOVERNMENT);
				GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
			if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {

				if (GameManager.getSingleton().getGameState() == GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL) {
					int countDown = 0;
					// Survival quota: 1 when the mob holds exactly 14, the reward count when it is
					// otherwise below player one's member count, and 0 when full;
					// currentRespawnCount is then subtracted and the result floored at 0. For
					// example, with a reward of 3, 10 members and 1 pawn placed this phase, the
					// panel shows 2.
					if (protesterMob.getMobMemberCount() == 14) {
						countDown = 1;
					}else 
					if(protesterMob.getMobMemberCount() != gameSetting.getNumberOfPlayerOneMobMember()) {
						countDown = gameSetting.getRespawnRewardChessCount();
					}
					countDown -= currentRespawnCount;
					if (countDown < 0) {
						countDown = 0;
					}
					upMobCountText.text = countDown.ToString();
					downMobCountText.text = "0";
					
					NGUITools.SetActive(redIconDownMobCount,true);
					NGUITools.SetActive(yellowIconDownMobCount,false);
					NGUITools.SetActive(redIconUpMobCount,false);
					NGUITools.SetActive(yellowIconUpMobCount,true);
				}else {
					// Before the match starts, each side shows its configured count minus the
					// members already placed.
					downMobCountText.text = (gameSetting.getNumberOfPlayerTwoMobMember() - govermentMob.getMobMemberCount()).ToString();
					upMobCountText.text = (gameSetting.getNumberOfPlayerOneMobMember() - protesterMob.getMobMemberCount()).ToString();
					
					NGUITools.SetActive(redIconDownMobCount,true);
					NGUITools.SetActive(yellowIconDownMobCount,false);
					NGUITools.SetActive(redIconUpMobCount,false);
					NGUITools.SetActive(yellowIconUpMobCount,true);
				}

				
			}else {
				if (GameManager.getSingleton().getGameState() == GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL) {
					int countDown = 0;
					if (govermentMob.getMobMemberCount() == 14) {
						countDown = 1;
					}else 
					if(govermentMob.getMobMemberCount() != gameSetting.getNumberOfPlayerOneMobMember()) {
						countDown = gameSetting.getRespawnRewardChessCount();
					}
					countDown -= currentRespawnCount;
					if (countDown < 0) {
						countDown = 0;
					}
					// On a normal board only the upper count text is written in the survival
					// respawn state.
					upMobCountText.text = countDown.ToString();
					
					NGUITools.SetActive(redIconDownMobCount,false);
					NGUITools.SetActive(yellowIconDownMobCount,true);
					NGUITools.SetActive(redIconUpMobCount,true);
					NGUITools.SetActive(yellowIconUpMobCount,false);
				}else {
					upMobCountText.text = (gameSetting.getNumberOfPlayerOneMobMember() - govermentMob.getMobMemberCount()).ToString();
					downMobCountText.text = (gameSetting.getNumberOfPlayerTwoMobMember() - protesterMob.getMobMemberCount()).ToString();
					
					NGUITools.SetActive(redIconDownMobCount,false);
					NGUITools.SetActive(yellowIconDownMobCount,true);
					NGUITools.SetActive(redIconUpMobCount,true);
					NGUITools.SetActive(yellowIconUpMobCount,false);
				}
			}

			NGUITools.SetActive(mobCountPanel,true);
		}else {
			NGUITools.SetActive(mobCountPanel,false);
		}
	}

	/// <summary>
	/// Static request; Update applies it on the next frame of a placement state.
	/// </summary>
	public static void updateMobCountFlag() {
		updateMobCountPanelFlag = true;
	}

	public void setEnableFindFirstStrikeAlert(bool enable) {
		if (enable) {
			// The upper alert is shown only when player two is human; hiding always clears both.
			if (!(GameManager.getSingleton().getGameSetting().isPlayerTwoComputer())) {
				NGUITools.SetActive(upFindFirstStrikeAlert,true);
			}
			
			NGUITools.SetActive(downFindFirstStrikeAlert,true);
		}else {
			NGUITools.SetActive(upFindFirstStrikeAlert,false);
			NGUITools.SetActive(downFindFirstStrikeAlert,false);
		}
	}

	public void setEnableFirstStrikeTag(bool enable) {
		if (enable) {
			// The tag is moved only when player two opens the game.
			if(GamePlay.getCurrentMobFactionTurn() == GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction() && !isFirstStrikeTagFlipped) {
				// For player two the tag is mirrored across y=0 and rotated, once per game.
				firstStrikeAlert.transform.position = new Vector3(firstStrikeAlert.transform.position.x,firstStrikeAlert.transform.position.y * -1f,0f);
				firstStrikeAlert.transform.Rotate(0f,0f,180f);
				isFirstStrikeTagFlipped = true;
			}
			NGUITools.SetActive(firstStrikeAlert,true);
		}else {
			NGUITools.SetActive(firstStrikeAlert,false);
		}
	}

	public void setEnableQuitConfirmDialog(bool enable) {

		if (enable) {
			// The dialog character matches player one's faction: yellow for the protester, red
			// otherwise.
			if(GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction() == MobFaction.PROTESTER) {
				NGUITools.SetActive(redCharacterQuitDialog,false);
				NGUITools.SetActive(yellowCharacterQuitDialog,true);
			}else {
				NGUITools.SetActive(redCharacterQuitDialog,true);
				NGUITools.SetActive(yellowCharacterQuitDialog,false);
			}

			//enable backgroundPanel and poppanel
			NGUITools.SetActive(quitConfirmDialogPanel,true);
		}else {
			// Clears the close trigger so the next opening does not start in the closing
			// animation; only an active and enabled animator is touched.
			if (quitConfirmDialogAnimator.isActiveAndEnabled) {
				quitConfirmDialogAnimator.SetBool("close",false);
			}
			//disable backgroundPanel and poppanel
			NGUITools.SetActive(quitConfirmDialogPanel,false);
		}
	}

	public void onClickCloseQuitDialog() {
		// Starts the close animation; Update hides the panel about 0.4 s later.
		quitConfirmDialogAnimator.SetBool("close",true);
		playCloseQuitDialogAnimatTime = 0.1f;
	}

	public void OnClickYesQuitConfirmButton() {
		// Besides closing the dialog, stops the music, turns tutorials off and asks GamePlay to
		// quit; the ENDGAME branch then sees isQuitGame and returns to the main menu.
		onClickCloseQuitDialog();
		SoundManager.getSingleton().stopBackgroundMusic();
		TutorialManager.setEnableTutorial(false);
		GamePlay.quitGameNotEndGame();
	}

	public void OnClickNoQuitConfirmButton() {
		onClickCloseQuitDialog();
	}

	/// <summary>
	/// Player one's cooldown goes on the lower label and player two's on the upper. With no ability
	/// left, the label stays visible with empty text, which still blocks the stage button. The
	/// ability is ready, and the label hidden, when the leader's count equals the cooldown plus 1;
	/// otherwise the label shows cooldown - count + 1. For example, with a cooldown of 3 and a
	/// count of 1 it shows 3, and at a count of 4 it hides.
	/// </summary>
	public void setUpdateCooldownLabel() {
		GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
		Mob mob = GamePlay.getMob(gameSetting.getPlayerOneMobFaction());
		Mob mob2 = GamePlay.getMob(gameSetting.getPlayerTwoMobFaction());
		if (!mob.isAbilityRemain()) {
			//disable clockdown text
			
			downCooldownText.text = string.Empty;
			NGUITools.SetActive(downCooldownlabel,true);
		}else {
			if (mob.getMobLeader().getCurrentCoolDownTurnCount() == (gameSetting.getCooldownAbilityTurnCount() + 1)) { 
				NGUITools.SetActive(downCooldownlabel,false);
			}else {
				downCooldownText.text = (gameSetting.getCooldownAbilityTurnCount() - mob.getMobLeader().getCurrentCoolDownTurnCount() + 1).ToString();
				NGUITools.SetActive(downCooldownlabel,true);
			}
			
		}

		if (!mob2.isAbilityRemain()) {
			//disable clockdown text
			
			upCooldownText.text = string.Empty;
			NGUITools.SetActive(upCooldownlabel,true);
		}else {
			if (mob2.getMobLeader().getCurrentCoolDownTurnCount() == (gameSetting.getCooldownAbilityTurnCount() + 1)) { 
				NGUITools.SetActive(upCooldownlabel,false);
			}else {
				upCooldownText.text = (gameSetting.getCooldownAbilityTurnCount() - mob2.getMobLeader().getCurrentCoolDownTurnCount() + 1).ToString();
				NGUITools.SetActive(upCooldownlabel,true);
			}
		}
	}

	/// <summary>
	/// Hides both cooldown labels during replays; setUpdateCooldownLabel shows them again at the
	/// next turn start or turn end.
	/// </summary>
	private void disableCooldownLabel() {
		NGUITools.SetActive(downCooldownlabel,false);
		NGUITools.SetActive(upCooldownlabel,false);
	}

	/// <summary>
	/// When the current mob already has player one's member count, its respawn is cancelled and the
	/// turn ends. Otherwise placement clicks are unblocked and the lower auto-spawn button appears.
	/// </summary>
	public void onDownSideAutoSpawnTagHide() {
		GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
		if (GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobMemberCount() == gameSetting.getNumberOfPlayerOneMobMember()) {
			GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).setNeedRespawnNewChess(false);
			GameManager.getSingleton().setGameState(GAMESTATE.ENDTURN);
		}else {
			isBonusPawnAnimateEnd = true;	
			setEnableDownSideAutoSpawnButton(true);
		}
		

		
	}

	/// <summary>
	/// Adds one HP only while the leader is below player one's leader hit points; for example 4 of
	/// 5 becomes 5, and 5 stays 5. Setting isEndHPPlus lets updateGameState show the new-ability
	/// banner next.
	/// </summary>
	public void onEndAnimateGotHp() {
		if (GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().getHP() < GameManager.getSingleton().getGameSetting().getPlayerOneLeaderHitPoint()) {
			GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().addHP(1);
		}
		isEndHPPlus = true;
	}

	/// <summary>
	/// The upper instruction appears only when player two is human; hiding always clears both.
	/// </summary>
	private void setEnablePlacePawnInstruction(bool enable) {
		if (enable) {
			NGUITools.SetActive(downPlacePawnInstruction,true);
			
			if (!GameManager.getSingleton().getGameSetting().isPlayerTwoComputer()) {
				NGUITools.SetActive(upPlacePawnInstruction,true);
			}
			
		}else {
			NGUITools.SetActive(downPlacePawnInstruction,false);
			NGUITools.SetActive(upPlacePawnInstruction,false);
		}
	}

	/// <summary>
	/// Covers the screen with the loading sprite. An interstitial is shown only when no-ads has not
	/// been bought, no ad is already showing and one is ready. If no ad will show, adClosed is set
	/// so Update loads the menu straight away; an ad already showing leaves adClosed false until
	/// onAdClosed runs.
	/// </summary>
	private void showAds() { 
		quitConfirmDialogPanel.SetActive(false);
		common.SetActive(false);
		LoadingSprite.SetActive(true);


		if (!InAppPurchase.getSingleton().isAlreadyBuyNoAds()) {
			AdsManager adsManager = AdsManager.getSingleton();
			if (!adsManager.isInterstitialAdShowing()) {
				if (adsManager.isInterstitialAdReady()) {
					adsManager.showInterstitialAd();
				}else {
					adClosed = true; 
				}
			}
		}else {
			adClosed = true; 
		}
	}

	/// <summary>
	/// Callback registered in Start; it releases the pending scene load in Update.
	/// </summary>
	private void onAdClosed() {
		adClosed = true;
	}

	/// <summary>
	/// A rotated board puts the government's HP on the upper label; a normal board puts the
	/// protester's there.
	/// </summary>
	private void updateHpLabel() {
		if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
			upHpLabel.text = GamePlay.getMob(MobFaction.GOVERNMENT).getMobLeader().getHP().ToString();
			downHpLabel.text = GamePlay.getMob(MobFaction.PROTESTER).getMobLeader().getHP().ToString();
		}else {
			upHpLabel.text = GamePlay.getMob(MobFaction.PROTESTER).getMobLeader().getHP().ToString();
			downHpLabel.text = GamePlay.getMob(MobFaction.GOVERNMENT).getMobLeader().getHP().ToString();
		}
	}

	public static void updateHPLabel() {
		isNeedUpdateHpLabel = true;
	}

	/// <summary>
	/// Shown only when more than one enemy was hit this turn. The first show restarts the fade,
	/// positions the panel for the shooter and picks English or Thai art; later calls only update
	/// the "x" count text. The panel is mirrored for player two only when that player is human;
	/// against the computer it keeps its last position.
	/// </summary>
	private void updateComboTag(bool enable) {
		if (enable) {
			if (GamePlay.getHitEnemyCountInTurn() > 1) {
				if (!NGUITools.GetActive(comboPanel)) {
					GameSetting gameSetting = GameManager.getSingleton().getGameSetting();

					TweenAlpha[] tweens = comboPanel.GetComponents<TweenAlpha>();
					foreach (TweenAlpha tween in tweens) {
						tween.ResetToBeginning();
						tween.PlayForward();
					}

					if (gameSetting.getPlayerOneMobFaction() == GamePlay.getCurrentMobFactionTurn()) {
						comboPanel.transform.position = defaultComboPanelPosition;
						comboPanel.transform.rotation = new Quaternion(0,0,0,0);
					}else {
						if (!gameSetting.isPlayerTwoComputer()) {
							comboPanel.transform.position = new Vector3(defaultComboPanelPosition.x,-defaultComboPanelPosition.y);
							comboPanel.transform.rotation = new Quaternion(0,0,1f,0);
						}
					}
					

					if (Localization.language == "English") {
						NGUITools.SetActive(comboPic,true);
						NGUITools.SetActive(comboPicTh,false);
						NGUITools.SetActive(missPic,false);
					}else {
						NGUITools.SetActive(comboPicTh,true);
						NGUITools.SetActive(missPicTh,false);
						NGUITools.SetActive(comboPic,false);
					}
					NGUITools.SetActive(comboPanel,true);
				}

				if (Localization.language == "English") {
					comboText.text = "x" + GamePlay.getHitEnemyCountInTurn().ToString(); 
				}else {
					comboTextTh.text = "x" + GamePlay.getHitEnemyCountInTurn().ToString(); 
				}


			}
		}else {
			NGUITools.SetActive(comboPanel,false);
		}
	}

	/// <summary>
	/// When the shot hit nothing, the miss art is shown and Update waits for endPlayComboTag. Any
	/// hit skips the tag: the combo tag is hidden and the state moves straight to nextGameState.
	/// </summary>
	private void setEnableMissTag(bool enable) {
		if (enable) {
			if (GamePlay.getHitEnemyCountInTurn() == 0) {
				if (Localization.language == "English") {
					NGUITools.SetActive(comboPic,false);
					NGUITools.SetActive(missPic,true);
					NGUITools.SetActive(missPicTh,false);
				}else {
					NGUITools.SetActive(comboPicTh,false);
					NGUITools.SetActive(missPicTh,true);
					NGUITools.SetActive(missPic,false);
					
				}

				GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
				TweenAlpha[] tweens = comboLabel.GetComponents<TweenAlpha>();
				foreach (TweenAlpha tween in tweens) {
					tween.ResetToBeginning();
					tween.PlayForward();
				}



				if (gameSetting.getPlayerOneMobFaction() == GamePlay.getCurrentMobFactionTurn()) {
					comboLabel.transform.position = defaultComboPanelPosition;
					comboLabel.transform.rotation = new Quaternion(0,0,0,0);
					NGUITools.SetActive(comboLabel,true);
				}else {
					//disable combo text in computer mode
					if (!gameSetting.isPlayerTwoComputer()) {
						// Mirrored in y and turned 180 degrees for a human player two.
						comboLabel.transform.position = new Vector3(defaultComboPanelPosition.x,-defaultComboPanelPosition.y);
						comboLabel.transform.rotation = new Quaternion(0,0,1f,0);
					}
					NGUITools.SetActive(comboLabel,true);
				}
			}else {
				NGUITools.SetActive(comboLabel,false);
				updateComboTag(false);
				GameManager.getSingleton().setGameState(nextGameState);
			}
			
		}else {
			NGUITools.SetActive(comboLabel,false);
		}
	}

	/// <summary>
	/// Animation callback; Update sees the flag in PLAY_COMBO_TAG and moves on to nextGameState.
	/// </summary>
	public void endPlayComboTag() {
		isAlreadyShowComboTag = true;
	}

	/// <summary>
	/// Must be set before PLAY_COMBO_TAG starts, since both the miss-tag branch and Update read it.
	/// </summary>
	public static void setNextGameStateAfterPlayComboTag(GAMESTATE gameState) {
		nextGameState = gameState;
	}

	private void onMouseDownWaitPlayerAttack() {
		// Acts on mouse release, not press. A release outside the card area closes the menu and
		// returns to WAIT_PLAYER_TO_ATTACK, except during the tutorial's SELECT_ABILITY step.
		if(Input.GetMouseButtonUp(0)) {	

			Vector3 mousePoint 		= UiUtility.getScreenPointToWorldPoint(Input.mousePosition,CAMERATYPE.MAIN);

			if (NGUITools.GetActive(selectSpecialAbilityWidget)) {
				bool isInArea = BoardData.isInSpecialCardArea(mousePoint);
				if (!isInArea) {
					if (!TutorialManager.isEnableTutorial() || (TutorialManager.isEnableTutorial() && TutorialManager.getTutorialState() != TutorialState.TUTORIAL_STATE_SELECT_ABILITY)) {
						NGUITools.SetActive(selectSpecialAbilityWidget,false);
						GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
					}
					
				}
			}
		}
	}

	/// <summary>
	/// Placed at its cached default for player one; for player two it sits at x = 0 with the
	/// default y negated. It is placed before enable is applied, so hiding also moves it.
	/// </summary>
	private void setEnableSelectAbilityPointPanel(bool enable) {
		GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
		if (GamePlay.getCurrentMobFactionTurn() == gameSetting.getPlayerOneMobFaction()) {
			selectAbilityPointPanel.transform.position = defaultSelectAbilityPonitPanel;
		}else {
			selectAbilityPointPanel.transform.position = new Vector3(0f,-defaultSelectAbilityPonitPanel.y);
		}
		NGUITools.SetActive(selectAbilityPointPanel,enable);
	}

	/// <summary>
	/// Only plays the cancel sound; no state changes.
	/// </summary>
	public void selectEmptyArea() {
		SoundManager.getSingleton().playSoundEffect("09 SfxCancel");
	}

	/// <summary>
	/// The target must lie in the opposing faction's enabled area; then the point is stored and the
	/// cutscene starts. A point anywhere else does nothing and leaves point selection open.
	/// </summary>
	public void selectAbilityEffectPoint() {
		//check invalid area
		Vector3 mousePoint 		= UiUtility.getScreenPointToWorldPoint(Input.mousePosition,CAMERATYPE.MAIN);
		
		MobFaction faction = GamePlay.getCurrentMobFactionTurn();
		if(faction == MobFaction.PROTESTER) {
			if (BoardData.isInEnableArea(mousePoint,MobFaction.GOVERNMENT)) {
				GamePlay.getMob(MobFaction.PROTESTER).setSpecialAbilityPoint(mousePoint);
				GameManager.getSingleton().setGameState(GAMESTATE.PLAY_CUTSCENE);
			}
		}else {
			if (BoardData.isInEnableArea(mousePoint,MobFaction.PROTESTER)) {
				GamePlay.getMob(MobFaction.GOVERNMENT).setSpecialAbilityPoint(mousePoint);
				GameManager.getSingleton().setGameState(GAMESTATE.PLAY_CUTSCENE);
			}
		}
	}

	/// <summary>
	/// Both stage buttons are always shown or hidden together; which one reacts is decided in
	/// onStatgeButtonClick.
	/// </summary>
	private void setEnableStageButton(bool enable) {
		NGUITools.SetActive(downStageButton,enable);
		NGUITools.SetActive(upStageButton,enable);
	}

	public static void setUpdateComboTag() {
		updateCombo = true;
	}

	private void createFog() {
		// Fog left from an earlier turn is destroyed when more than one object remains, before a
		// new set is built.
		if (fogList.Count > 1) {
			clearFog();
		}

		GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
		int fogCount = gameSetting.getFogCount();
		for (int i = 0;i < fogCount; i++) {
			GameObject fog = null;
			// Each fog picks one of two prefabs at random and gets a random start value bounded by
			// maxFogAnimateTime and 0.
			int fogStyle = GameUtility.getRandomIntValue(1,0);
			if (fogStyle == 1) {
				fog = Instantiate(fog1);
			}else {
				fog = Instantiate(fog2);
			}
			fog.name = "fog" + i;
			fog.transform.parent = fogPanel.transform;
			fogTimeAnimateList.Add(GameUtility.getRandomFloatValue(maxFogAnimateTime,0f));
			fogList.Add(fog);
		}
		isNeedInitialFog = true;
	}

	/// <summary>
	/// Spreads the fog over seven horizontal bands across the current player's half: from 0.4 up to
	/// the maximum height for player one, and from minus the maximum height up to -0.5 for player
	/// two. Each band holds fogList.Count / 7 fogs, using integer division. For example, 15 fogs
	/// give 2 per band, so 14 are placed and one keeps its spawn position. The clock is then set to
	/// start the staggered animation.
	/// </summary>
	private void initialFog() {
		//start @ down mob
		GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
		float startWidth = -BoardData.getMaxWidthFogPos();
		float endWidth  = BoardData.getMaxWidthFogPos();
		float startYRange = 0f;
		float endYRange = 0f;

		

		if (gameSetting.getPlayerOneMobFaction() == GamePlay.getCurrentMobFactionTurn()) {
			startYRange = 0.4f;
			endYRange = BoardData.getMaxHeightFogPos();
		}else {
			startYRange = -BoardData.getMaxHeightFogPos();
			endYRange = -0.5f;
		}


		int fogDepth = 7;
		float spacingHeight = (endYRange - startYRange)/fogDepth;

		int fogEachRowCount = fogList.Count/fogDepth;

		endYRange = startYRange + spacingHeight;

		int fogCount = 0;
		for (int i = 0; i < fogDepth; i++) {
			for (int j = 0; j < fogEachRowCount; j++) {
				GameObject fog = fogList[fogCount];


				fog.transform.localScale = new Vector3(1,1,1);
				Vector3 fogPos = new Vector3(GameUtility.getRandomFloatValue(endWidth,startWidth),GameUtility.getRandomFloatValue(endYRange,startYRange),0);
				fog.transform.position = fogPos;
				fogCount++;
			}
			startYRange += spacingHeight;
			endYRange   += spacingHeight;
		}

		fogAnimateTime = maxFogAnimateTime;
	}

	private void clearFog() {
		foreach (GameObject fog in fogList) {
			Destroy(fog);
		}
		fogList.Clear();
		fogTimeAnimateList.Clear();
	}

	/// <summary>
	/// The panel carries at least two alpha tweens: the first fades it in after the panel is
	/// activated, and the second fades it out. Fading out leaves the panel active until endFadeFog
	/// deactivates it.
	/// </summary>
	private void setEnableFog(bool enable) {
		//state forward
		TweenAlpha[] tweens = fogPanel.GetComponents<TweenAlpha>();
		if (enable) {
			tweens[0].ResetToBeginning();
			NGUITools.SetActive(fogPanel,true);
			tweens[0].PlayForward();
		}else {
			tweens[1].ResetToBeginning();
			tweens[1].PlayForward();
		}
	}

	public void updateStartAnimateFog() {
		// Indexed, as the loop marks entries of the list it walks.
		for (int count = 0; count < fogTimeAnimateList.Count; count++) {
			float time = fogTimeAnimateList[count];
			if (time < (1f - fogAnimateTime)) {
				fogList[count].GetComponentInChildren<Animator>().SetBool("play",true);
				fogTimeAnimateList[count] = 100f;
			}
		}

		bool isNeedAnimate = false;
		foreach (float time in fogTimeAnimateList) {
			if (time != 100f) {
				isNeedAnimate = true;
			}
		}

		if (!isNeedAnimate) {
			fogAnimateTime = 0f;
		}
	}

	/// <summary>
	/// Callback for the end of the fade-out; deactivating the panel also stops
	/// updateStartAnimateFog.
	/// </summary>
	public void endFadeFog() {
		NGUITools.SetActive(fogPanel,false);
	}

	/// <summary>
	/// Showing the panel restarts all its alpha tweens from the beginning; hiding only deactivates
	/// it.
	/// </summary>
	public void setEnableTimesUpPanel(bool enable) {
		if (enable) {
			TweenAlpha[] tweens = timesUpPanel.GetComponents<TweenAlpha>();
			foreach (TweenAlpha tween in tweens) {
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			NGUITools.SetActive(timesUpPanel,true);
		}else {
			NGUITools.SetActive(timesUpPanel,false);
		}
	}

	/// <summary>
	/// Closes the panel and ends the turn.
	/// </summary>
	public void endShowTimesUp() {
		setEnableTimesUpPanel(false);
		GameManager.getSingleton().setGameState(GAMESTATE.ENDTURN);
	}

	/// <summary>
	/// Rewinds the four cutscene particle tweens so the next cutscene starts them from the
	/// beginning.
	/// </summary>
	private void resetParticleAbilityCutScene() {
		particle1.GetComponent<TweenPosition>().ResetToBeginning();
		particle2.GetComponent<TweenPosition>().ResetToBeginning();
		particle3.GetComponent<TweenPosition>().ResetToBeginning();
		particle4.GetComponent<TweenPosition>().ResetToBeginning();
	}
}
