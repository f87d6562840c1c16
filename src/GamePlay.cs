/*
 * Runs one match of a two-faction board game as a per-frame state machine. Update reads the
 * current GAMESTATE from the GameManager singleton and compares it with the state seen on the last
 * frame, so each state can run entry work once and per-frame work after that. Many transitions are
 * made by calling setGameState from inside these handlers, or from other classes through the
 * static methods here. The two Mob objects, the attacking faction, the drawn bullet route, the
 * wind and the per-turn hit and death counters are static, so other components read and update
 * them between frames. A turn goes from waiting for an attack, through dragging a route, applying
 * wind and playing the shot, to combo tags and optional replays. endTurnProcess then starts the
 * next turn, asks survival player one to place a new piece, or ends the match with a GameResult.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------------------
// GamePlay class
// Description : Game main process
//--------------------------------------------------------------------
public class GamePlay : MonoBehaviour
{

    /// <summary>
    /// Static copy of the state seen on the previous frame. Update compares against it so each case
    /// can limit its entry work to the first frame after a change, and being static it keeps its
    /// value across instances of this component.
    /// </summary>
    public static GAMESTATE lastGameState = GAMESTATE.NONE;
    /// <summary>
    /// Both mobs are created anew in initial() when INITIAL is entered. getMob maps a faction to
    /// one of them, and any faction other than PROTESTER, NONE included, maps to governmentMob.
    /// </summary>
    static Mob protestMob = null;
    static Mob governmentMob = null;
    /// <summary>
    /// Time and position of the previous finger sample. updateBulletRouteList uses them to cap how
    /// fast the drawn route may advance, at maxFingerSpeed world units per second.
    /// </summary>
    float lastFingerTime;
    float maxFingerSpeed = 30f;

    /// <summary>
    /// Drawn route of the current shot in world positions, seeded with the attacker's position.
    /// captureRoute appends points to it, addWindFactorToRoute replaces it with a wind-shifted
    /// copy, and other classes read it through getBulletRoute.
    /// </summary>
    static List<Vector3> bulletRoute = new List<Vector3>();
    /// <summary>
    /// Time stamp for each route point, rebuilt from dragTime by addWindFactorToRoute.
    /// </summary>
    static List<float> bulletRoutePointTimeList = new List<float>();
    /// <summary>
    /// A drag counts for at most this many seconds: dragTime is clamped to it, and the same value
    /// is handed to GameManager's drag timer.
    /// </summary>
    static float maxDragTime = 0.3f;
    /// <summary>
    /// Multiplier from drag time to animation time. A full 0.3 second drag gives getAnimateTime()
    /// 0.3 × 4 = 1.2 seconds.
    /// </summary>
    public static float animateTimeDelayRatio = 4.0f;
    static float dragTime = 0;
    /// <summary>
    /// Attacker for the current turn. setAttackMob also resets the attack type to NORMAL, so a
    /// special attack type has to be set after it.
    /// </summary>
    public static GameObject currentAttackerMob = null;
    /// <summary>
    /// Spacing, in world units, between the interpolated points of a human-drawn route.
    /// </summary>
    static float rangeEachPointOnRoute = 0.1f;
    /// <summary>
    /// Zero here means there is no previous sample, so the speed cap is skipped for that sample.
    /// </summary>
    Vector3 lastFingerPosition = Vector3.zero;
    /// <summary>
    /// Starts as NONE. It is set for the first turn in FIND_FIRST_TOUCH, and changeTurn switches it
    /// outside time attack.
    /// </summary>
    static MobFaction currentAttackFaction = MobFaction.NONE;
    static Wind wind = new Wind();

    public GameObject spotLightSprite;
    public GameObject spotLightSprite2;
    public UIAtlas referenceAlphaAtlas;
    public UIAtlas referenceOpaqueAtlas;
    public bool loadHD;
    /// <summary>
    /// Remaining lockout seconds for each side during the first-turn choice. A side can claim the
    /// first turn only once its value has counted down to zero.
    /// </summary>
    private float findFirstActiveTimeRed;
    private float findFirstActiveTimeYellow;
    public GameObject compass;
    public GameObject windLabelOne;
    public GameObject windLabelTwo;
    public GameObject windLabelThree;
    /// <summary>
    /// Wind label rotation captured in Start. resetWindLabelRotate restores it to undo the 180
    /// degree flip made on player two's turn.
    /// </summary>
    public Quaternion defaultWindRotate;
    public UILabel debugLog;

    static REPLAYTYPE currentReplayType = REPLAYTYPE.NONE;

    /// <summary>
    /// When false, the drawn route is used without wind drift.
    /// </summary>
    private bool isEnableWindEffect = true;
    /// <summary>
    /// Last mob hit, read through getLastHitMob and cleared when a replay ends.
    /// </summary>
    static GameObject lastHitMob;
    /// <summary>
    /// hitCountInTurn is compared with endPlayAnimateCount to tell when every hit animation of the
    /// shot has finished. hitEnemyCountInTurn drives the success, combo and replay rules. Both are
    /// reset on entering WAIT_PLAYER_TO_ATTACK.
    /// </summary>
    static int hitCountInTurn = 0;
    static int hitEnemyCountInTurn = 0;
    /// <summary>
    /// Members killed during the current turn, keyed by GameObject name. A name is counted once,
    /// and the members are removed from their mobs only when the next turn begins.
    /// </summary>
    static Dictionary<string, MobFaction> dieMobEachTurnList = new Dictionary<string, MobFaction>();
    /// <summary>
    /// Number of hit animations reported finished through addEndPlayAnimateCount. It is cleared at
    /// turn end and when PLAY_REPLAY starts, so the replayed hits can be counted again.
    /// </summary>
    static int endPlayAnimateCount = 0;
    static ATTACKTYPE currentAttactType = ATTACKTYPE.NONE;
    // time mode
    static float playTimeCaptureTimeAttackMode = 0.0f;
    /// <summary>
    /// Set by timeAttackModeTimeOut. WAIT_PLAYER_TO_ATTACK then moves to ENDTURN, and
    /// endTurnProcess ends the game instead of starting a new turn.
    /// </summary>
    static bool isTimeOutTimeAttackMode = false;
    /// <summary>
    /// Whether each faction's horizontal or vertical destroy effect, or the bomb effect, has
    /// finished playing. They are set through setPlaySpecialAbilityAnimate and read by
    /// isEndSpecialAbilityEffect to hold back replay and turn-end transitions.
    /// </summary>
    static bool governerVerticalAbilityEnd = true;
    static bool governerHorizontalAbilityEnd = true;
    static bool protestVerticalAbilityEnd = true;
    static bool protestHorizontalAbilityEnd = true;
    static bool bombEnd = true;

    /// <summary>
    /// Set by quitGameNotEndGame and acted on at the top of Update; only Start clears it.
    /// </summary>
    static bool quitGame = false;

    /// <summary>
    /// Last finger sample handed to captureRoute. Interpolation starts from here rather than from
    /// the last stored route point.
    /// </summary>
    Vector3 lastCapturePos = Vector3.zero;

    /// <summary>
    /// Spotlight positions at the bottom and top of the board. setFocusSpotLightPoint pairs the
    /// bottom one with no rotation and the top one with a 180 degree turn around z.
    /// </summary>
    Vector3 downPointSpotLight = new Vector3( 0.0f, -0.95f,  0.0f );
	Vector3 upPointSpotLight = new Vector3( 0.0f, 0.95f, 0.0f );

    /// <summary>
    /// Seconds before a CPU attack starts, passed to GameManager when a CPU turn begins.
    /// </summary>
    float aiProcessAttackTimeDelay = 1.0f;

    /// <summary>
    /// Length of the lockout started by a tap during the first-turn countdown.
    /// </summary>
    float maxFindFirstDelayRed = 0.5f;
    float maxFindFirstDelayYellow = 0.5f;

    void swapTexture()
    {
    }

    /// <summary>
    /// Entry work of the INITIAL state. Fresh Mob objects for both factions replace any left from a
    /// previous match, then the wind is rolled and the HP label refreshed, so every later state
    /// finds the new mobs.
    /// </summary>
    void initial()
    {
        protestMob = new Mob(MobFaction.PROTESTER);
        governmentMob = new Mob(MobFaction.GOVERNMENT);

        initialWind();
        
        MainGameUi.updateHPLabel();
    }

    // Use this for initialization
    void Start()
    {
        if (!TutorialManager.isEnableTutorial())
        {
            NGUITools.SetActive (GameObject.Find("tutorialPanel").gameObject, false);
        }

        swapTexture(); 

        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN)
        {
        }
        else if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS) 
        {
        }
        else if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) 
        {
        }
        else if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) 
        {
            // Time attack loads its preset into the game setting before the timer length is read,
            // so the timer starts at the preset's time. The accumulated play time is reset for the
            // new match.
            PresetSettings.loadTimeAttack(GameManager.getSingleton().getGameSetting());
            playTimeCaptureTimeAttackMode = 0;
            GameManager.getSingleton().setTimeAttackTimer( GameManager.getSingleton().getGameSetting().getTimeAttackTime() );
        }
            
        // These values are static and would otherwise carry over from a previous match. The time
        // scale is reset because replays slow it down.
        isTimeOutTimeAttackMode = false;
        Time.timeScale = 1;
        SoundManager.getSingleton().playBackgroundMusic("02 BgmWars");
        // Update runs initial() on the first frame where this state differs from lastGameState.
        GameManager.getSingleton().clearGameState();
        GameManager.getSingleton().setGameState(GAMESTATE.INITIAL);
        GameManager.getSingleton().getGameSetting().setSelectPointMode(SelectPointMode.SELECT);
        UiUtility.setCamera(GameObject.Find("mainCamera").GetComponent<Camera>(),NGUITools.FindCameraForLayer(0));

        // The spotlight starts off; only night mode turns it on, in INITIAL and at each attack
        // turn.
        spotLightSprite.SetActive(false);

        quitGame = false;

        AdsManager adsManager = AdsManager.getSingleton();
        adsManager.requestInterstitialAd();

        // Captured before the first initialWind, which runs from Update once INITIAL is entered
        // and compares the labels against this rotation.
        defaultWindRotate = windLabelOne.transform.localRotation;

        GameManager.getSingleton().stopChangeStateTimer();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (TutorialManager.isEnableTutorial())
        {
            updateColorTutorialCompass();
        }

        // The quit is processed before the state is read, so the switch below then sees ENDGAME,
        // which has no case here.
        if (quitGame)
        {
            quitGameNotEndGameProcess();
        }

        // Timers are advanced before the state is read, so any state change they make is handled
        // in this same frame.
        GameManager.getSingleton().updateTimeManager();

        GAMESTATE gameState = GameManager.getSingleton().getGameState();
        if (gameState != lastGameState)
        {
            debugLog.text = gameState.ToString();
        }
        // True only on the first frame after a state change. A state set inside a case is seen as
        // new on the next frame.
        bool newState = gameState != lastGameState;
        lastGameState = gameState;

        GameSetting gameSetting = GameManager.getSingleton().getGameSetting();

        switch (gameState)
        {

            // Runs every frame while in INITIAL, and only initial() is limited to entry. Ability
            // cards are disabled for players not allowed to use them. Night mode turns on the
            // spotlights, aims them and dims the ambient light.
            case GAMESTATE.INITIAL:
                {
                    if (newState)
                    {
                        initial();
                    }

                    if (!gameSetting.isPlayerOneCanUseAbilityCard())
                    {
                        getMob(gameSetting.getPlayerOneMobFaction()).disableAbilityCard();
                    }
                    if (!gameSetting.isPlayerTwoCanUseAbilityCard())
                    {
                        getMob(gameSetting.getPlayerTwoMobFaction()).disableAbilityCard();
                    }

                    if(GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT)
                    {
                        setEnableSportLight(true);
                        setFocusSpotLightPoint();
                        setBoardEnable(false);
                    }
                }
                break;

            // On entry, the placement timer starts unless the tutorial is on, and CPU mobs are
            // placed at once; human mobs are placed in onTimeSelectMobPoint. Time attack skips
            // placement: player one's members are placed directly and the state advances.
            case GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT:
                {
  
                    if (newState)
                    {
                        if(GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT)
                        {
                            setFocusSpotLightPoint();
                        }

                       
                        if (!TutorialManager.isEnableTutorial())
                        {
                            GameManager.getSingleton().startSelectMobPoint( GameManager.getSingleton().getGameSetting().getPlacePawnTimer() );
                        }
                        if (protestMob.isCPU())
                        {
                            protestMob.initialMobMember();
                        }
                        if (governmentMob.isCPU())
                        {
                            governmentMob.initialMobMember();
                        }

                        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
                        {
                            getMob(gameSetting.getPlayerOneMobFaction()).initialMobMember();
                          
                            GameManager.getSingleton().stopSelectMobPointTimer();
                            GameManager.getSingleton().processToNextGameState();
                        }
                    }
                }
                break;
     
            // Survival and time attack skip the instruction; other modes show it for 2.5 seconds
            // through the state timer.
            case GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION:
                {
                    if (newState)
                    {
                        if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL || gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
                        {   
                            GameManager.getSingleton().processToNextGameState();
                        }
                        else
                        {
                            GameManager.getSingleton().startChangeStateTimer(2.5f);
                        }
                    }
                    
                }
                break;

            // Taps are handled every frame by findFirstActiveMobOnEvent to set lockouts. The
            // countdown lasts 1.0 second in survival and time attack and 3.0 seconds otherwise.
            case GAMESTATE.FIND_FIRST_ACTIVE_MOB_COUNT_DOWN:
                {
                    findFirstActiveMobOnEvent();
                    if (newState)
                    {
                        if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL || gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
                        {  
                            GameManager.getSingleton().startChangeStateTimer(1.0f);
                        }
                        else
                        {
                            GameManager.getSingleton().startChangeStateTimer(3.0f);
                        }
                    }
                    
                }
                break;

            // Survival and time attack give the first turn to player one straight away. In other
            // modes against a computer outside the tutorial, the CPU mob's
            // updateAiProcessChangeToPlayFirst can claim the first turn, and the protester mob is
            // checked before the government mob. A human claim comes from a tap handled in
            // findFirstActiveMobOnEvent.
            case GAMESTATE.FIND_FIRST_TOUCH:
                {
                    findFirstActiveMobOnEvent();
                    if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL || gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
                    {      
                        if (newState)
                        {
                            currentAttackFaction = gameSetting.getPlayerOneMobFaction();   
                            if (currentAttackFaction == MobFaction.PROTESTER)
                            {
                                SoundManager.getSingleton().playSoundEffect("19 SfxYellowTurn");
                            }
                            else
                            {
                                SoundManager.getSingleton().playSoundEffect("18 SfxRedTurn");
                            }
                            GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
                        }
                    }
                    else
                    {
                        if (gameSetting.isPlayerTwoComputer() && !TutorialManager.isEnableTutorial())
                        {
                            // AI random who play first
                            if (protestMob.isCPU())
                            {
                                if (protestMob.updateAiProcessChangeToPlayFirst())
                                {
                                    currentAttackFaction = MobFaction.PROTESTER;
                                    SoundManager.getSingleton().playSoundEffect("19 SfxYellowTurn");
                                    GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
                                }
                            }
                            else if (governmentMob.isCPU())
                            {
                                if (governmentMob.updateAiProcessChangeToPlayFirst())
                                {
                                    currentAttackFaction = MobFaction.GOVERNMENT;
                                    SoundManager.getSingleton().playSoundEffect("18 SfxRedTurn");
                                    GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
                                }
                            }
                        }
                    }
                
                }
                break;

            // Entered from newTurn in survival and time attack. On player two's turn with fewer
            // members than configured, new members are spawned and a 1.0 second AI delay starts,
            // and completeRespawn later moves to WAIT_PLAYER_TO_ATTACK. Otherwise the state moves
            // on at once.
            case GAMESTATE.RESPAWN_MODE:
                {                  
                    if (newState)
                    {
                        if (currentAttackFaction == gameSetting.getPlayerTwoMobFaction())
                        {                        
                            if ( getMob(gameSetting.getPlayerTwoMobFaction()).getMobMemberCount() < gameSetting.getNumberOfPlayerTwoMobMember() )
                            {
                                respawnCPUChess();
                                TimeManager.getSingleton().startAiProcessRespawnDelayTimer(1.0f);
                            }
                            else
                            {
                                GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
                            }

                        }
                        else
                        {
                            GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
                        }                        
                    }
                }
                break;

            // In time attack, player two never attacks: its turn goes straight to ENDTURN.
            // Otherwise entry resets the attacker and the hit counters, and for a CPU turn outside
            // the tutorial it starts the AI attack delay.
            case GAMESTATE.WAIT_PLAYER_TO_ATTACK:
                
                if (newState)
                {
                    if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK && currentAttackFaction == gameSetting.getPlayerTwoMobFaction())
                    {
                        GameManager.getSingleton().setGameState(GAMESTATE.ENDTURN);
                        setAttackMob(null);
                        resetHitCountInTurn();
                    }
                    else
                    {
                        if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT)
                        {
                            setEnableSportLight(true);
                            setFocusSpotLightPoint();
                            setBoardEnable(false);
                        }
                        // setAttackMob(null) also resets the attack type to NORMAL for the new
                        // turn.
                        setAttackMob(null);
                        resetHitCountInTurn();

                        if (currentAttackFaction == MobFaction.PROTESTER)
                        {
                            if (protestMob.isCPU() && !TutorialManager.isEnableTutorial())
                            {
                                GameManager.getSingleton().startAiProcessAttackDelay(aiProcessAttackTimeDelay);
                            }
                        }
                        else
                        {
                            if (governmentMob.isCPU() && !TutorialManager.isEnableTutorial())
                            {
                                GameManager.getSingleton().startAiProcessAttackDelay(aiProcessAttackTimeDelay);
                            }
                        }
                    }
                }

                // Checked every frame, so a time-out while waiting ends the turn, and
                // endTurnProcess then ends the game.
                if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK && isTimeOutTimeAttackMode)
                {
                    GameManager.getSingleton().setGameState(GAMESTATE.ENDTURN);
                }
                    
                break;

            // Restarts the animation clock read through getPlayBulletAnimateTime.
            case GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT:
                {
                    if (newState)
                    {
                        playBulletAnimateTime = 0;
                    }
                    
                }

                break;

            // On entry the bullet is fired, the drag clock restarts, and the route is seeded with
            // the attacker's position.
            case GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK:
                {

                    if (newState)
                    {
                        getMob(getCurrentMobFactionTurn()).shotBullet();
                        dragTime = 0.0f;
                        bulletRoute.Clear();
                        bulletRoute.Add(currentAttackerMob.transform.localPosition);
                        // The first finger sample is spaced from the shooter, not from an old drag.
                        lastCapturePos = currentAttackerMob.transform.localPosition;
                        GameManager.getSingleton().capturePlayerDragAttackTime(maxDragTime);
                    }

                

                    // dragTime stops at getMaxDragTime, so a longer drag still counts as 0.3
                    // seconds in addWindFactorToRoute and getAnimateTime.
                    dragTime += Time.deltaTime;
                    if (dragTime > getMaxDragTime())
                    {
                        dragTime = getMaxDragTime();
                    }

                    Mob attackFaction = getMob(getCurrentMobFactionTurn());

                    // A human drag ends on touch end or mouse button up. A CPU drag ends when
                    // aiGetBulletRoute returns zero inside updateBulletRouteList.
                    if (!attackFaction.isCPU())
                    {
                        if (Input.touchCount > 0)
                        {
                            if (Input.GetTouch(0).phase == TouchPhase.Ended)
                            {
                                GameManager.getSingleton().stopPlayerDragAttackTime();
                                GameManager.getSingleton().setGameState(GAMESTATE.INITIAL_ANIMATE_MOTION);
                            }
                        }

                        if (Input.GetMouseButtonUp(0))
                        {
                            GameManager.getSingleton().stopPlayerDragAttackTime();
                            GameManager.getSingleton().setGameState(GAMESTATE.INITIAL_ANIMATE_MOTION);
                        }
                    }



                    // The route is still sampled on the frame the release is seen, so the release
                    // point becomes part of the route.
                    updateBulletRouteList();

                }
                break;

            // Wind is applied once, on entry, after the drag has fixed dragTime and the route.
            case GAMESTATE.INITIAL_ANIMATE_MOTION:
                {
                    if (newState)
                    {
                        playBulletAnimateTime = 0.0f;
                        if (isEnableWindEffect)
                        {
                            addWindFactorToRoute();
                        }
                        GameManager.getSingleton().processToNextGameState();
                    }
                    
                }
                break;

            // The replay check runs only while no bullet animation is playing; the clock advances
            // either way.
            case GAMESTATE.PLAY_ANIMATE_MOTION:
                {
                    if (!isPlayingBulletAnimate)
                    {
                        checkChangeStateToReplay();
                    }
                 
                    playBulletAnimateTime += Time.deltaTime;
                }
                break;

            // The special ability fires on entry and the check runs every frame.
            // isEndSpecialAbilityEffect inside the check holds transitions until the effect ends.
            case GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY:
                {   if (newState)
                    {
                        getMob(getCurrentMobFactionTurn()).shotBullet();
                    }
                    checkChangeStateToReplay();

                    playBulletAnimateTime += Time.deltaTime;
                }
                break;


            // Survival skips the bullet replay. Other modes slow time to the replay speed, and
            // LateUpdate moves the camera.
            case GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY:
                {

                    if (newState)
                    {
                        if(gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL)
                        {
                            GameManager.getSingleton().processToNextGameState();
                        }
                        else
                        {
                            Time.timeScale = GameManager.getSingleton().getGameSetting().getSlowMotionReplaySpeed();
                        }
                
                    }
                }
                break;

            // Clearing the finished-animation count lets the replayed hits be counted again before
            // checkChangeStateToReplay ends the replay.
            case GAMESTATE.PLAY_REPLAY:
                {
                    if (newState)
                    {
                        clearEndPlayAnimateCount();

                        if(gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL)
                        {
                            GameManager.getSingleton().processToNextGameState();
                        }
                        else
                        {
                            Time.timeScale = GameManager.getSingleton().getGameSetting().getSlowMotionReplaySpeed();
                        }
                    }

                    if (!isPlayingBulletAnimate)
                    {
                        checkChangeStateToReplay();
                    }
                    
                }
                break;

            // Runs from the second frame in the state onward; endReplayProcess moves to ENDTURN,
            // so it runs once.
            case GAMESTATE.END_REPLAY:
                {
                    if (!newState)
                    {
                        endReplayProcess();
                    }
                   
                }
                break;

            case GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL:
                {
                }
                break;

            // Runs from the second frame in the state onward. Every path through endTurnProcess
            // sets another state, so it runs once per turn end.
            case GAMESTATE.ENDTURN:
                {
                    if (!newState)
                    {
                        clearEndPlayAnimateCount();
                        endTurnProcess();
                    }                 

                }
                break;

        }
    }

    /// <summary>
    /// Replay camera movement runs in LateUpdate, after this frame's Update work.
    /// </summary>
    void LateUpdate()
    {
        switch(GameManager.getSingleton().getGameState())
        {
            case GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY:
                MoveCameraUtility.moveCameraUpdate();
                break;
            case GAMESTATE.PLAY_REPLAY:
                MoveCameraUtility.moveCameraUpdate();
                break;
        }
    }

    /// <summary>
    /// Decides what follows a finished shot and any replay: it applies end-of-turn mode rules, then
    /// ends the match, asks survival player one for a new piece, or starts the next turn. The miss
    /// penalty reads this turn's hitCountInTurn, which is reset only on entering
    /// WAIT_PLAYER_TO_ATTACK, and the time-out check comes before the board checks.
    /// </summary>
    void endTurnProcess()
    {

        GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
        // In survival, player two's mob may reset its skills at the end of each turn.
        if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL)
        {
            Mob playerTwo = getMob(gameSetting.getPlayerTwoMobFaction());
            playerTwo.checkResetSkillForSurvivalMode();
        }

        // In time attack, a player-one shot that hit nothing adds the configured miss time to the
        // timer; a turn that ended by time-out is excluded.
        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK &&
            currentAttackFaction == GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction() && hitCountInTurn == 0 && !isTimeOutTimeAttackMode)
        {
            GameManager.getSingleton().addTimeAttactTimer(GameManager.getSingleton().getGameSetting().getPlayerAttackMissTimeCount());
        }

        

        // The route is cleared so the next drag starts from an empty list.
        bulletRoute.Clear();

        // After a time-out, the game ends whatever the board shows.
        if (isTimeOutTimeAttackMode)
        {
            endGameProcess();
            return;
        }

        // Some faction has lost its leader or all its members.
        if (protestMob.isAllMemberDead() || protestMob.isMobLeaderDead() ||
            governmentMob.isAllMemberDead() || governmentMob.isMobLeaderDead())
        {
          

            if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL ||
                GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
            {

                // In survival and time attack, a dead player-two leader is respawned instead of
                // ending the match, and a random special ability is added to the attacking side's
                // mob. Either result of that call leads to the ability card animation.
                if (getMob(GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction()).isMobLeaderDead())
                {
                    getMob(GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction()).respawnMobLeader();

                    // In survival, player one's dead leader still ends the match, even when the same
                    // shot killed player two's leader; with that leader respawned, player one loses.
                    if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL &&
                        getMob(GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction()).isMobLeaderDead())
                    {
                        if (!isResapawnState())
                        {
                            endGameProcess();
                        }
                    }
                    else if(getMob(getCurrentMobFactionTurn()).addRandomSpecialAbility() == ABILITYTYPE.NONE)
                    {
                        GameManager.getSingleton().setGameState(GAMESTATE.GOT_NEW_ABILITY_CARD_ANIMATE_SURVIVAL);
                    }
                    else
                    {
                        GameManager.getSingleton().setGameState(GAMESTATE.GOT_NEW_ABILITY_CARD_ANIMATE_SURVIVAL);
                    }
                }
                else
                {
                    // Otherwise player one has lost. Time attack carries on with a new turn, while
                    // survival ends the match unless a new piece is due.
                    if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
                    {
                        newTurn();
                    }
                    else if (!isResapawnState())
                    {
                        endGameProcess();
                    }
                }
            }
            else
            {
                // Other modes end as soon as a leader or a whole side is gone.
                endGameProcess();
            }
        }
        else if (!isResapawnState())
        {
            newTurn();               
        }
    }

    /// <summary>
    /// Used as a guard before ending the match or continuing, but it has side effects. In survival
    /// on player one's turn, it recomputes player one's score and reloads the survival preset for
    /// that score. If a new piece is due, it clears that flag and moves to
    /// SELECT_NEW_CHESS_POINT_SURVIVAL, returning true. Otherwise it returns false and leaves the
    /// state alone.
    /// </summary>
    bool isResapawnState()
    {
        GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
        if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL)
        {  
            if (getCurrentMobFactionTurn() == gameSetting.getPlayerOneMobFaction())
            {    
                Mob player = getMob(getCurrentMobFactionTurn());
                player.calculateScore();
                PresetSettings.loadSurvival(gameSetting, player.getScore() );
                if(player.isNeedRespawnNewChess())
                {
                    getMob(getCurrentMobFactionTurn()).setNeedRespawnNewChess(false);
                    GameManager.getSingleton().setGameState(GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL);
                    return true;         
                }
            }                    
        }

        return false;     
    }

    /// <summary>
    /// Members that died this turn are removed now, after the shot and any replay have finished.
    /// The statistics credit the side that just attacked, so they are recorded before changeTurn.
    /// One or more enemy hits counts as a success hit, and two or more also add a combo of that
    /// size; for example, 3 hits adds 3 to the combo count.
    /// </summary>
    void newTurn()
    {
        clearMobDieInLastTurn();

        if (getHitEnemyCountInTurn() > 0)
        {
            getMob(getCurrentMobFactionTurn()).addSuccessHitCount();
        }

        if (getHitEnemyCountInTurn() >= 2)
        {
            getMob(getCurrentMobFactionTurn()).addCombosCount(getHitEnemyCountInTurn());
        }

        // changeTurn runs before initialWind because the wind labels are flipped according to
        // whose turn it now is.
        changeTurn();
        initialWind();
        

        // Survival and time attack pass through RESPAWN_MODE so player two's mob can be refilled
        // first.
        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL
            || GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
        {
            GameManager.getSingleton().setGameState(GAMESTATE.RESPAWN_MODE);
        }
        else
        {                        
            GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
        }
    }

    /// <summary>
    /// Outside time attack the turn alternates, and any faction other than GOVERNMENT, NONE
    /// included, passes the turn to GOVERNMENT. Time attack keeps the same faction and spawns new
    /// members for player two instead.
    /// </summary>
    void changeTurn()
    {

        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
        {
            if (currentAttackFaction == MobFaction.GOVERNMENT)
            {
                currentAttackFaction = MobFaction.PROTESTER;
                SoundManager.getSingleton().playSoundEffect("19 SfxYellowTurn");
            }
            else
            {
                currentAttackFaction = MobFaction.GOVERNMENT;
                SoundManager.getSingleton().playSoundEffect("18 SfxRedTurn");
            }
        }
        else
        {
            respawnCPUChess();
        }
    }

    public static GameObject getCurrentAttackerMob()
    {
        return currentAttackerMob;
    }

    /// <summary>
    /// Every new attacker starts as a NORMAL attack. setCurrentAbilityType or setCurrentAttackType
    /// must come after this call to mark a special attack.
    /// </summary>
    public static void setAttackMob(GameObject mob)
    {
        currentAttackerMob = mob;
        currentAttactType = ATTACKTYPE.NORMAL;
    }

    public static ATTACKTYPE getcurrentAttackType()
    {
        return currentAttactType;
    }

    /// <summary>
    /// Converts this frame's first touch, or the mouse when there is no touch, to a world point on
    /// the main camera. For a CPU attacker, the point comes from aiGetBulletRoute instead.
    /// </summary>
    void updateBulletRouteList()
    {
        Vector3 fingerPosition;

        if (Input.touchCount > 0)
        {
            Vector3 temp = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            fingerPosition = UiUtility.getScreenPointToWorldPoint(temp, CAMERATYPE.MAIN);
        }
        else
        {
            fingerPosition = UiUtility.getScreenPointToWorldPoint(Input.mousePosition, CAMERATYPE.MAIN);
        }

        Mob attackMobFaction = getMob(getCurrentMobFactionTurn());
        if (attackMobFaction.isCPU())
        {
            fingerPosition = attackMobFaction.aiGetBulletRoute();
        }

        // A zero point ends the drag and moves on to INITIAL_ANIMATE_MOTION, as a release does.
        if (fingerPosition != Vector3.zero)
        {
            if (lastFingerPosition != Vector3.zero)
            {
                Vector3 dir = fingerPosition - lastFingerPosition;
                float dist = dir.magnitude;
                dir.Normalize();
                float delta = Time.time - lastFingerTime;
                float speed = dist / delta;

                // The point is pulled back along the movement so the route advances at most
                // maxFingerSpeed per second. Example: a 1.0 unit move in 0.02 seconds is 50 units
                // per second, so the point becomes the previous one plus 30 × 0.02 = 0.6 units in
                // the same direction.
                if (speed > maxFingerSpeed)
                {
                    fingerPosition = lastFingerPosition + dir * maxFingerSpeed * delta;
                }
            }

            lastFingerPosition = fingerPosition;
            lastFingerTime = Time.time;

            captureRoute(fingerPosition);
        }
        else
        {
            GameManager.getSingleton().stopPlayerDragAttackTime();
            GameManager.getSingleton().setGameState(GAMESTATE.INITIAL_ANIMATE_MOTION);
        }
    }

    public static List<Vector3> getBulletRoute()
    {
        return bulletRoute;
    }

    public static List<float> getBulletRouteTimeEachPoint()
    {
        return bulletRoutePointTimeList;
    }

    /// <summary>
    /// A human route gets points spaced rangeEachPointOnRoute apart, interpolated between the
    /// previous finger sample and pos. A sample closer than that to the last route point adds
    /// nothing but still becomes the new lastCapturePos. CPU points are stored as given, and every
    /// stored point gets a scout marker from MainGameUi.
    /// </summary>
    public void captureRoute(Vector3 pos)
    {
            
        if (!getMob(getCurrentMobFactionTurn()).isCPU())
        {
            if (bulletRoute.Count == 0)
            {
                
                bulletRoute.Add(pos);
                MainGameUi.createScoutPoint(pos);
                
            }
            else
            {
                Vector3 distance = pos - bulletRoute[bulletRoute.Count - 1];

                if (distance.magnitude < rangeEachPointOnRoute)
                {
                }
                else
                {                    
                    // Interpolation treats the last route point, lastCapturePos and pos as lying
                    // on one line, and places points at whole multiples of the spacing from the
                    // last route point. Example: last point at 0, lastCapturePos at 0.05 and pos
                    // at 0.35 give three points. Their fractions along 0.05→0.35 are 0.05/0.3,
                    // 0.15/0.3 and 0.25/0.3, which land at 0.1, 0.2 and 0.3.
                    int interpolateCount = (int)(distance.magnitude / rangeEachPointOnRoute);

                    Vector3 lastCaptureDistance = lastCapturePos - bulletRoute[bulletRoute.Count - 1];
                    
                        for (int n = 1; n <= interpolateCount; n++)
                        {
                            
                            float value =  rangeEachPointOnRoute * n - lastCaptureDistance.magnitude ;
                            float normailValue = value / (distance.magnitude - lastCaptureDistance.magnitude);
                            
                            Vector3 newPos = Vector3.Lerp(lastCapturePos, pos, normailValue);
                            
                            bulletRoute.Add(newPos);
                            MainGameUi.createScoutPoint(newPos);
                        }
                }
            }

            lastCapturePos = pos;
        }
        else
        {
              
            bulletRoute.Add(pos);
           
            MainGameUi.createScoutPoint(pos);
        }
    }

    public static MobFaction getCurrentMobFactionTurn()
    {
        return currentAttackFaction;
    }

    /// <summary>
    /// Spreads dragTime evenly over the route points as time stamps, then shifts each point along
    /// the wind direction by 0.5 × force × t², the distance a constant acceleration covers in time
    /// t. The time list begins with an extra 0, so point n uses n × dragTime / count and the first
    /// point stays put. Example: 0.3 seconds over 3 points gives 0, 0.1 and 0.2; with force 2, the
    /// last point moves 0.5 × 2 × 0.04 = 0.04 along the wind. Z becomes 0.
    /// </summary>
    public void addWindFactorToRoute()
    {

        bulletRoutePointTimeList.Clear();

        float delyPerPoint = dragTime / bulletRoute.Count;
        float delayAccumulate = delyPerPoint;

        bulletRoutePointTimeList.Add(0.0f);
        foreach (Vector3 v in bulletRoute)
        {
            bulletRoutePointTimeList.Add(delayAccumulate);

            delayAccumulate += delyPerPoint;
        }

        Vector2 windVector = wind.getDirection();
        float windForce = wind.getForce();

        int n = 0;
        List<Vector3> newBulletRoute = new List<Vector3>();
        List<float> newBulletRouteTimeEachPoint = new List<float>();

        foreach (Vector3 v in bulletRoute)
        {
            float s = 0;
            if (bulletRoutePointTimeList[n] != 0.0f)
            {
                s = 0.5f * windForce * Mathf.Pow(bulletRoutePointTimeList[n], 2);


            }

            float sx = windVector.x * s;
            float sy = windVector.y * s;
            newBulletRoute.Add(new Vector3(v.x + sx, v.y + sy, 0));
            newBulletRouteTimeEachPoint.Add(bulletRoutePointTimeList[n] * s);
            n++;
        }

        // The field now points at a new list, so a caller holding the list from getBulletRoute
        // must fetch it again to see the shifted route.
        bulletRoute = newBulletRoute;
    }

    /// <summary>
    /// Rolls a new wind and turns the compass by the change in direction. It resets the wind
    /// labels, turns them 180 degrees on player two's turn in a two-human game, and passes the new
    /// force to MainGameUi.changeTurn.
    /// </summary>
    void initialWind()
    {

        Vector2 lastWindDirection = wind.getDirection();
        

        wind.initialWind();

        Vector2 currentWindDirection = wind.getDirection();

        // The compass is rotated relatively: the previous direction's angle from GameUtility minus
        // 90 is undone before the new one is applied. With a zero previous direction, there is
        // nothing to undo.
        if (lastWindDirection != Vector2.zero)
        {
            float radDegreeRoteFormLast = GameUtility.getAngleFromZeroPointVector(lastWindDirection) - 90.0f;
            compass.transform.Rotate(0,0,-radDegreeRoteFormLast);
        }
        
        float radDegreeRote = GameUtility.getAngleFromZeroPointVector(currentWindDirection) - 90.0f;
        compass.transform.Rotate(0, 0, radDegreeRote);

        // Labels go back to the Start rotation first, so the 180 degree flips do not stack from
        // turn to turn.
        if (windLabelOne.transform.rotation != defaultWindRotate)
        {
            resetWindLabelRotate();
        }

        if (!GameManager.getSingleton().getGameSetting().isPlayerTwoComputer())
        {
            if (getCurrentMobFactionTurn() == GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction())
            {
                // NONE is excluded from the flip.
                if (getCurrentMobFactionTurn() != MobFaction.NONE)
                {
                    setWindLabelRotate(180);
                }
            }
        }

        MainGameUi.changeTurn(wind.getCurrentWindForce());

    }

    void resetWindLabelRotate()
    {
        windLabelOne.transform.rotation = defaultWindRotate;
        windLabelTwo.transform.rotation = defaultWindRotate;
        windLabelThree.transform.rotation = defaultWindRotate;
    }

    /// <summary>
    /// Runs every frame while the tutorial is on. In two tutorial steps the wind labels are
    /// darkened to 40 of 255 per colour channel; otherwise they are white.
    /// </summary>
    void updateColorTutorialCompass()
    {
        Color32 color = new Color32(255,255,255,255);
        if (TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_CLICK_STAGE || TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_SELECT_ABILITY )
        {
            color = new Color32(40,40,40,255);
        }

        windLabelOne.GetComponent<UILabel>().color = color;
        windLabelTwo.GetComponent<UILabel>().color = color;
        windLabelThree.GetComponent<UILabel>().color = color;
    }

    void setWindLabelRotate(float degree)
    {   
        windLabelOne.transform.Rotate(0,0,degree);
        windLabelTwo.transform.Rotate(0,0,degree);
        windLabelThree.transform.Rotate(0,0,degree);
    }

    /// <summary>
    /// Builds the GameResult and saves campaign progress, then moves to ENDGAME. Members are
    /// cleared first, and the winner is chosen afterwards from the mobs' dead-leader and all-dead
    /// tests.
    /// </summary>
    void endGameProcess()
    {

        if(GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.NIGHT)
            {
                setFocusSpotLightPoint();
            }
        clearAllMob();
        dieMobEachTurnList.Clear();
        GameResult gameResult = new GameResult();

        MobFaction winner= MobFaction.NONE;
        
        // Protester is checked first, so if both sides lost in the same shot, the government wins.
        // The winning side gets a leader-killed statistic only when the loser's leader died, not
        // when all its members died.
        if (protestMob.isAllMemberDead() || protestMob.isMobLeaderDead() )
        {
            if (protestMob.isMobLeaderDead())
            {
                governmentMob.addLeaderKilledStatistic();
            }            
           
            gameResult.setWinnerStatistic(governmentMob.getStatistic());
            gameResult.setLoserStatistic(protestMob.getStatistic());

            winner = MobFaction.GOVERNMENT;
        }
        else if (governmentMob.isAllMemberDead() || governmentMob.isMobLeaderDead())
        {
            if (governmentMob.isMobLeaderDead())
            {
                protestMob.addLeaderKilledStatistic();
            }        
            gameResult.setWinnerStatistic(protestMob.getStatistic());
            gameResult.setLoserStatistic(governmentMob.getStatistic());

            winner = MobFaction.PROTESTER;
        }

        // Time attack reports player two as winner and player one as loser, replacing the
        // statistics set above.
        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
        {
            gameResult.setPlayTime(playTimeCaptureTimeAttackMode);

            gameResult.setWinnerStatistic(getMob(GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction()).getStatistic());
            gameResult.setLoserStatistic(getMob(GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction()).getStatistic());
        }

        // Play time is taken from the time-attack accumulator in every mode.
        gameResult.setPlayTime(playTimeCaptureTimeAttackMode);
        GameManager.getSingleton().setGameResult(gameResult);

        // When neither side has lost, as after a time-out, winner stays NONE and isWin is false
        // unless player one's faction is NONE.
        bool isWin = winner == GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction();

        // The campaign level advances only on a win: level 4 saves 5 after a win and 4 after a
        // loss.
        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN)
        {   
            int nextLevel = GameManager.getSingleton().getGameSetting().getCampaignLevel() + (isWin ? 1 : 0);
            GameManager.getSingleton().saveCampaignLevel(nextLevel, GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction());
        }
        else if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS)
        {
            int nextLevel = GameManager.getSingleton().getGameSetting().getCampaignPlusLevel() + (isWin ? 1 : 0);
            GameManager.getSingleton().saveCampaignPlusLevel(nextLevel, GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction());
        }
        wind.clearDirection();
        GameManager.getSingleton().setGameState(GAMESTATE.ENDGAME);

    }

    void clearAllMob()
    {
        protestMob.clearAllMobMember();
        governmentMob.clearAllMobMember();
    }

    /// <summary>
    /// Restores normal speed, the camera position and the camera size after a slowed replay, then
    /// moves to ENDTURN.
    /// </summary>
    void endReplayProcess()
    {

        clearLastHitMob();

        Time.timeScale = 1.0f;

        Camera mainCamera = UiUtility.getMainCamera();
        mainCamera.transform.position = new Vector3(0, 0, 0);
        MoveCameraUtility.resetCameraOrthographicSize();
        
        GameManager.getSingleton().setGameState(GAMESTATE.ENDTURN);
    }

    public static float getMaxDragTime()
    {
        return maxDragTime;
    }

    public static float getDragTime()
    {
        return dragTime;
    }

    public static float getAnimateTime()
    {
        return dragTime * animateTimeDelayRatio;
    }

    public static float getAnimateTimeDelayRatio()
    {
        return animateTimeDelayRatio;
    }

    public static Mob getMob(MobFaction faction)
    {
        if (faction == MobFaction.PROTESTER)
        {
            return protestMob;
        }
        else
        {
            return governmentMob;
        }
    }

    /// <summary>
    /// Places human players' members (CPU mobs were placed on entering the selection state), stops
    /// the placement timer and moves on to the first-turn instruction.
    /// </summary>
    public static void onTimeSelectMobPoint()
    {
        if (!protestMob.isCPU())
        {
            protestMob.initialMobMember();
        }
        if (!governmentMob.isCPU())
        {
            governmentMob.initialMobMember();
        }

        GameManager.getSingleton().stopSelectMobPointTimer();
        GameManager.getSingleton().setGameState(GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION);
    }

    /// <summary>
    /// Lockouts count down and are clamped at zero, and only a zero lockout lets a side claim the
    /// first turn. During the countdown, a press in a side's area starts a 0.5 second lockout for
    /// that side; during FIND_FIRST_TOUCH, a press in an unlocked area claims the turn. Example: a
    /// press in the protester area 0.2 seconds before the countdown ends leaves 0.3 seconds in
    /// which protester presses are ignored.
    /// </summary>
    void findFirstActiveMobOnEvent()
    {
        if (findFirstActiveTimeRed > 0.0f)
        {
            findFirstActiveTimeRed -= Time.deltaTime;
            if (findFirstActiveTimeRed < 0.0f)
            {
                findFirstActiveTimeRed = 0.0f;
            }
        }

        if (findFirstActiveTimeYellow > 0.0f)
        {
            findFirstActiveTimeYellow -= Time.deltaTime;
            if (findFirstActiveTimeYellow < 0.0f)
            {
                findFirstActiveTimeYellow = 0.0f;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mouseDownpoint = UiUtility.getScreenPointToWorldPoint(Input.mousePosition, CAMERATYPE.MAIN);

            if (GameManager.getSingleton().getGameState() == GAMESTATE.FIND_FIRST_ACTIVE_MOB_COUNT_DOWN)
            {
                // The government area is tested first, so a point inside both areas locks only the
                // government side.
                if (BoardData.isInEnableArea(mouseDownpoint, MobFaction.GOVERNMENT))
                {
                    findFirstActiveTimeRed = maxFindFirstDelayRed;
                }
                else if (BoardData.isInEnableArea(mouseDownpoint, MobFaction.PROTESTER))
                {
                    findFirstActiveTimeYellow = maxFindFirstDelayYellow;
                }
            }
            else if (GameManager.getSingleton().getGameState() == GAMESTATE.FIND_FIRST_TOUCH)
            {
                if (BoardData.isInEnableArea(mouseDownpoint, MobFaction.PROTESTER))
                {
                    if (findFirstActiveTimeYellow == 0.0f)
                    {
                        currentAttackFaction = MobFaction.PROTESTER;

                        // Against a computer, the first turn goes to player one whichever area was
                        // pressed.
                        if (GameManager.getSingleton().getGameSetting().isPlayerTwoComputer())
                        {
                            currentAttackFaction = GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction();
                        }

                        GameManager.getSingleton().processToNextGameState();

                        SoundManager.getSingleton().playSoundEffect("05 SfxButton");
                    }
                }
                else if (BoardData.isInEnableArea(mouseDownpoint, MobFaction.GOVERNMENT))
                {
                    if (findFirstActiveTimeRed == 0.0f)
                    {
                        currentAttackFaction = MobFaction.GOVERNMENT;

                        if (GameManager.getSingleton().getGameSetting().isPlayerTwoComputer())
                        {
                            currentAttackFaction = GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction();
                        }

                        GameManager.getSingleton().processToNextGameState();


                        SoundManager.getSingleton().playSoundEffect("05 SfxButton");
                    }
                }

                if (currentAttackFaction == MobFaction.PROTESTER)
                {
                    SoundManager.getSingleton().playSoundEffect("19 SfxYellowTurn");
                }
                else
                {
                    SoundManager.getSingleton().playSoundEffect("18 SfxRedTurn");
                }
                
            }


        }


    }

    /// <summary>
    /// Maps the ability to the matching attack type and stores it on the attacking mob. A type
    /// other than these three leaves the attack type unchanged.
    /// </summary>
    public static void setCurrentAbilityType(ABILITYTYPE type)
    {
        if (type == ABILITYTYPE.BOMB)
        {
            currentAttactType = ATTACKTYPE.BOMB;
        }
        else if (type == ABILITYTYPE.HORIZONTAL_DESTROY)
        {
            currentAttactType = ATTACKTYPE.HORIZONTAL;
        }
        else if (type == ABILITYTYPE.VERTICAL_DESTROY)
        {
            currentAttactType = ATTACKTYPE.VERTICAL;
        }

        if (currentAttackFaction == MobFaction.PROTESTER)
        {
            protestMob.setCurrentSpecialAbility(type);
        }
        else
        {
            governmentMob.setCurrentSpecialAbility(type);
        }
    }

    public static ABILITYTYPE getCurrentAbilityType()
    {
        if (currentAttackFaction == MobFaction.PROTESTER)
        {
            return protestMob.getCurrentSpecialAbility();
        }
        else
        {
            return governmentMob.getCurrentSpecialAbility();
        }
    }

    public static void setReplayType(REPLAYTYPE replay)
    {
        currentReplayType = replay;
    }

    public static REPLAYTYPE getCurrentReplayType()
    {
        return currentReplayType;
    }

    public static int getHitCountInTurn()
    {
        return hitCountInTurn;
    }

    public static void addHitCountInTurn()
    {
        hitCountInTurn += 1;
    }

    /// <summary>
    /// The combo tag is updated only in PLAY_ANIMATE_MOTION or PLAY_EFFECT_SPECIAL_ABILITY, while
    /// the count grows in any state this is called from.
    /// </summary>
    public static void addHitEnemyCountInTurn()
    {
        GAMESTATE gameState = GameManager.getSingleton().getGameState();
        if (gameState == GAMESTATE.PLAY_ANIMATE_MOTION || gameState == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY)
        {
            MainGameUi.setUpdateComboTag();
        }
        hitEnemyCountInTurn += 1;
    }

    public static int getHitEnemyCountInTurn()
    {
        return hitEnemyCountInTurn;
    }

    public void resetHitCountInTurn()
    {
        hitCountInTurn = 0;
        hitEnemyCountInTurn = 0;
    }

    /// <summary>
    /// Keyed by GameObject name, so a member reported more than once in a turn adds one die count.
    /// A faction other than GOVERNMENT or PROTESTER is recorded without any die count.
    /// </summary>
    public static void addDieMobEachTurnList(GameObject mob, MobFaction faction)
    {
        if (!dieMobEachTurnList.ContainsKey(mob.name))
        {

            dieMobEachTurnList.Add(mob.name, faction);
            if (faction == MobFaction.GOVERNMENT)
            {
                governmentMob.addMobDieCount();
            }
            else if (faction == MobFaction.PROTESTER)
            {
                protestMob.addMobDieCount();
            }
        }
    }

    public static int getDieMobEachTurnCount(MobFaction faction)
    {
        int count = 0;
        foreach (string entry in dieMobEachTurnList.Keys)
        {
            if (dieMobEachTurnList[entry] == faction)
            {
                ++count;
            }
        }
        return count;
    }

    /// <summary>
    /// Each dead name is removed from both mobs, because the stored faction is not consulted here.
    /// </summary>
    void clearMobDieInLastTurn()
    {
        foreach (string entry in dieMobEachTurnList.Keys)
        {
            protestMob.removeMobMember(entry);
            governmentMob.removeMobMember(entry);
        }
        dieMobEachTurnList.Clear();
    }

    /// <summary>
    /// Compares the attacking faction with player one's. Any other faction, NONE included, is
    /// treated as player two.
    /// </summary>
    public static bool isCurrentPlayerCPU()
    {
        GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
        if (gameSetting.getPlayerOneMobFaction() == currentAttackFaction)
        {
            if (gameSetting.isPlayerOneComputer())
            {
                return true;
            }
        }
        else
        {
            if (gameSetting.isPlayerTwoComputer())
            {
                return true;
            }
        }

        return false;
    }

    public static Wind getWind()
    {
        return wind;
    }

    void setEnableSportLight(bool enabled)
    {
        spotLightSprite.SetActive(enabled);
        spotLightSprite2.SetActive(enabled);
    }

    /// <summary>
    /// Does nothing unless the first spotlight is active. During mob placement and at game end,
    /// both spotlights show: the first at the top turned 180 degrees, the second at the bottom
    /// unrotated. Otherwise only the first stays, on the attacking side. With the board rotated,
    /// government is at the top and protester at the bottom; without rotation it is the reverse.
    /// NONE leaves it in place.
    /// </summary>
    void setFocusSpotLightPoint()
    {

        if (spotLightSprite.activeSelf)
        {
            if (GameManager.getSingleton().getGameState() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT || 
                GameManager.getSingleton().getGameState() == GAMESTATE.ENDGAME )
            {
                spotLightSprite.transform.position = upPointSpotLight;
                spotLightSprite.transform.rotation = new Quaternion(0.0f,0.0f,1.0f,0);
                
                spotLightSprite2.transform.position = downPointSpotLight;
                spotLightSprite2.transform.rotation = new Quaternion(0.0f,0.0f,0f,1);
                
                spotLightSprite.SetActive(true);
                spotLightSprite2.SetActive(true);                
            }
            else
            {
                spotLightSprite2.SetActive(false);
                if (GameManager.getSingleton().getGameSetting().isRotateBGBoard())
                {
                    if (currentAttackFaction == MobFaction.GOVERNMENT)
                    {
                        spotLightSprite.transform.position = upPointSpotLight;
                        spotLightSprite.transform.rotation = new Quaternion(0.0f,0.0f,1.0f,0);
                    }
                    else if (currentAttackFaction == MobFaction.PROTESTER)
                    {
                        spotLightSprite.transform.position = downPointSpotLight;
                        spotLightSprite.transform.rotation = new Quaternion(0.0f,0.0f,0f,1);
                    }

                }
                else
                {
                    if (currentAttackFaction == MobFaction.GOVERNMENT)
                    {
                        spotLightSprite.transform.position = downPointSpotLight;
                        spotLightSprite.transform.rotation = new Quaternion(0.0f,0.0f,0f,1);
                    }
                    else if (currentAttackFaction == MobFaction.PROTESTER)
                    {
                        spotLightSprite.transform.position = upPointSpotLight;
                        spotLightSprite.transform.rotation = new Quaternion(0.0f,0.0f,1.0f,0);
                    }
                }


            }
        }
    }

    /// <summary>
    /// Ambient light is white when the board is shown and 25 percent grey when it is dimmed for
    /// night mode.
    /// </summary>
    void setBoardEnable(bool show)
    {
        if (show)
        {
            RenderSettings.ambientLight = Color.white;
        }
        else
        {
            RenderSettings.ambientLight = new Color(0.25f,0.25f,0.25f,1);
        }
    }

    //-------------------------  AI ---------------------------

    public static void aiProcessAttack()
    {
        // The attacking side's mob decides whether to attack or use a special ability; any faction
        // other than PROTESTER is handled by the government mob.
        if (currentAttackFaction == MobFaction.PROTESTER)
        {
            protestMob.aiAttackOrUseSpecialAbility();
        }
        else
        {
            governmentMob.aiAttackOrUseSpecialAbility();
        }
    }

    /// <summary>
    /// Each call marks one hit animation finished; checkChangeStateToReplay waits until the count
    /// reaches hitCountInTurn.
    /// </summary>
    public static void addEndPlayAnimateCount()
    {
        endPlayAnimateCount += 1;
    }

    public static void clearEndPlayAnimateCount()
    {
        endPlayAnimateCount = 0;
    }

    public static void setCurrentAttackType(ATTACKTYPE type)
    {
        currentAttactType = type;
    }

    /// <summary>
    /// Acts only once the shot has at least one hit and every hit animation has finished; otherwise
    /// it changes nothing. Moves out of live play go through PLAY_COMBO_TAG, and MainGameUi is told
    /// which state to take after the tag. Most non-normal attacks wait for
    /// isEndSpecialAbilityEffect before moving on. It returns true in every case.
    /// </summary>
    public bool checkChangeStateToReplay()
    {
        if (hitCountInTurn > 0 && endPlayAnimateCount >= hitCountInTurn)
        {
            // Fewer enemy hits than the combo replay threshold: a replay follows only a shot that
            // kills a leader or wipes out a side, and normal shots in survival or time attack skip
            // it.
            if (hitEnemyCountInTurn < GameManager.getSingleton().getGameSetting().getMaxComboHitReplay())
            {
                // A leader died. Inside a replay, the replay ends. In live play, a normal shot
                // gets a bullet replay except in survival and time attack, which go to the turn
                // end, and a special attack replays once its effect has ended.
                if (protestMob.isMobLeaderDead() || governmentMob.isMobLeaderDead())
                {
                    if (GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_REPLAY)
                    {
                        if (currentAttactType == ATTACKTYPE.NORMAL)
                        {
                            GameManager.getSingleton().setGameState(GAMESTATE.END_REPLAY);
                        }
                        else
                        {
                            if (isEndSpecialAbilityEffect())
                            {
                                GameManager.getSingleton().setGameState(GAMESTATE.END_REPLAY);
                            }
                        }
                    }
                    else
                    {
                        if (currentAttactType == ATTACKTYPE.NORMAL)
                        {
                            if (GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK && 
                                GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_SURVIVAL)
                            {
                                setReplayType(REPLAYTYPE.BULLET);
                                MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY);
                                GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                            }
                            else
                            {
                                MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                                GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                                // Cleared wherever the turn ends without a replay; a replay clears
                                // it on entering PLAY_REPLAY instead.
                                clearEndPlayAnimateCount();
                            }

                        }
                        else
                        {
                            if (isEndSpecialAbilityEffect())
                            {
                                if (GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_REPLAY)
                                {
                                    GameManager.getSingleton().setGameState(GAMESTATE.ENDTURN);
                                }
                                else
                                {
                                    MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.PLAY_REPLAY);
                                    GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                                }
                            }
                        }      
                    }           
                }
                else
                {
                    // No leader died. Survival and time attack end the turn, with horizontal and
                    // vertical attacks waiting for their effect. Other modes replay a shot that
                    // wiped out a side and otherwise end the turn.
                    GamePlayMode gamePlayMode = GameManager.getSingleton().getGameSetting().getGamePlayMode();

                    if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_SURVIVAL ||
                        gamePlayMode == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
                    {
                        if (currentAttactType == ATTACKTYPE.NORMAL || currentAttactType == ATTACKTYPE.BOMB)
                        {
                            MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                            GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                            clearEndPlayAnimateCount();
                        }
                        else if (currentAttactType != ATTACKTYPE.NORMAL)
                        {
                            if (isEndSpecialAbilityEffect())
                            {
                                MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                                GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                                clearEndPlayAnimateCount();
                            }
                        }           
                    }
                    else
                    {
                        if (protestMob.isAllMemberDead() || governmentMob.isAllMemberDead())
                        {                     
                            if (GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
                            {

                                if (currentAttactType == ATTACKTYPE.NORMAL)
                                {
                                    setReplayType(REPLAYTYPE.BULLET);
                                    MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY);
                                    GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                                }
                                else
                                {
                                    MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.PLAY_REPLAY);
                                    GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                                }
                            }
                            else
                            {
                                MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                                GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                                clearEndPlayAnimateCount();
                            }
                        }
                        else
                        {
                            MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                            GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                            clearEndPlayAnimateCount();
                        }
                    }
                }
            }
            else
            {
                
                // At or above the threshold, the combo earns a replay. A normal shot replays the
                // bullet except in survival, and a horizontal or vertical attack replays once its
                // effect ends; a bomb changes nothing here. Inside a replay, the replay ends.
                if (GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
                {
                    if (currentAttactType == ATTACKTYPE.NORMAL)
                    {
                        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL)
                        {
                            MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                            GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                            clearEndPlayAnimateCount();
                        }
                        else
                        {
                            MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY);
                            GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                        }
                    }
                    else if (currentAttactType != ATTACKTYPE.BOMB)
                    {                     
                        if (isEndSpecialAbilityEffect())
                        {
                            MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.PLAY_REPLAY);
                            GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                        }
                    }
                }
                else
                {
                    if (currentAttactType == ATTACKTYPE.NORMAL)
                    {
                        GameManager.getSingleton().setGameState(GAMESTATE.END_REPLAY);
                    }
                    else
                    {
                        if (isEndSpecialAbilityEffect())
                        {
                            GameManager.getSingleton().setGameState(GAMESTATE.END_REPLAY);
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Horizontal and vertical attacks read the attacking faction's flag, and any faction other
    /// than GOVERNMENT uses the protester flags. Every other attack type, NORMAL included, reads
    /// bombEnd.
    /// </summary>
    bool isEndSpecialAbilityEffect()
    {
        if (currentAttactType == ATTACKTYPE.HORIZONTAL)
        {
            if (getCurrentMobFactionTurn() == MobFaction.GOVERNMENT)
            {
                return governerHorizontalAbilityEnd;
            }
            else
            {
                return protestHorizontalAbilityEnd;
            }

        }
        else if (currentAttactType == ATTACKTYPE.VERTICAL)
        {
            if (getCurrentMobFactionTurn() == MobFaction.GOVERNMENT)
            {
                return governerVerticalAbilityEnd;
            }
            else
            {
                return protestVerticalAbilityEnd;
            }
        }

        return bombEnd;
    }

    /// <summary>
    /// Records whether an effect has ended. Ability types other than the two destroy lines all set
    /// bombEnd, and factions other than GOVERNMENT set the protester flags.
    /// </summary>
    public static void setPlaySpecialAbilityAnimate(bool isEnd, ABILITYTYPE abilityType, MobFaction faction)
    {
        if (abilityType == ABILITYTYPE.HORIZONTAL_DESTROY)
        {
            if (faction == MobFaction.GOVERNMENT)
            {
                governerHorizontalAbilityEnd = isEnd;
            }
            else
            {
                protestHorizontalAbilityEnd = isEnd;
            }
        }
        else if (abilityType == ABILITYTYPE.VERTICAL_DESTROY)
        {
            if (faction == MobFaction.GOVERNMENT)
            {
                governerVerticalAbilityEnd = isEnd;
            }
            else
            {
                protestVerticalAbilityEnd = isEnd;
            }
        }
        else
        {
            bombEnd = isEnd;
        }
    }

    /// <summary>
    /// Ends a replay at once. Members marked to be destroyed are removed from both mobs. For a
    /// normal shot, the bullet is reset, and during the bullet replay the thrower's animation is
    /// stopped. Then the finished-animation count is zeroed and END_REPLAY entered.
    /// </summary>
    public void skipReplayButton()
    {
        // Names are collected in a separate loop before removal, so removeMobMember never runs
        // inside the enumeration of getMobMemberList.
        List<string> list = new List<string>();
        foreach (GameObject mob in protestMob.getMobMemberList())
        {
            MobMember mobMember = mob.GetComponent<MobMember>();
            if (mobMember.isWillDestroy())
            {
                list.Add(mobMember.name);
            }
        }

        foreach (string name in list)
        {
            protestMob.removeMobMember(name);
        }

        list.Clear();
        foreach (GameObject mob in governmentMob.getMobMemberList())
        {
            MobMember mobMember = mob.GetComponent<MobMember>();
            if (mobMember.isWillDestroy())
            {
                list.Add(mobMember.name);
            }
        }

        foreach (string name in list)
        {
            governmentMob.removeMobMember(name);
        }

        if (currentAttactType == ATTACKTYPE.NORMAL)
        {
            Bullet.resetPosition();

            if (GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY)
            {
                MobMember bulletThrower = getCurrentAttackerMob().GetComponent<MobMember>();
                bulletThrower.stopTrowAnimate();
            }
        }

        endPlayAnimateCount = 0;
        GameManager.getSingleton().setGameState(GAMESTATE.END_REPLAY);
    }

    /// <summary>
    /// Spawns members for player two's mob without checking whether it is a CPU; RESPAWN_MODE and
    /// time attack's changeTurn both call it.
    /// </summary>
    void respawnCPUChess()
    {
        getMob(GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction()).respawnMobMemberForSurvival();
    }

    /// <summary>
    /// Ends RESPAWN_MODE by moving to WAIT_PLAYER_TO_ATTACK.
    /// </summary>
    public static void completeRespawn()
    {
        GameManager.getSingleton().setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
    }

    //---------------------  TIME ATTACK
    public static void timeAttackModeTimeOut()
    {
        // Shows the time-up state and raises the flag that WAIT_PLAYER_TO_ATTACK and
        // endTurnProcess check in order to end the game.
        GameManager.getSingleton().setGameState(GAMESTATE.SHOW_TIMES_UP);
        isTimeOutTimeAttackMode = true;
    }

    public static void addPlayTimeTimeAttackMode(float time)
    {
        // Adds to the play time reported in GameResult; the total is reset only when a time attack
        // match starts.
        playTimeCaptureTimeAttackMode += time;
    }

    //-------------------------
    public static void quitGameNotEndGame()
    {
        // Only raises the flag; Update writes the result on a later frame.
        quitGame = true;
    }

    /// <summary>
    /// Records a match left before its end as a win for player two and a loss for player one. It
    /// clears the board, the dead list and the wind direction, then moves to ENDGAME.
    /// </summary>
    void quitGameNotEndGameProcess()
    {
        GameResult gameResult = new GameResult();

      
        gameResult.setWinnerStatistic(getMob(GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction()).getStatistic());
        gameResult.setLoserStatistic(getMob(GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction()).getStatistic());
        clearAllMob();
        dieMobEachTurnList.Clear();
        wind.clearDirection();
        gameResult.setPlayTime(playTimeCaptureTimeAttackMode);
        GameManager.getSingleton().setGameResult(gameResult);
        
        GameManager.getSingleton().setGameState(GAMESTATE.ENDGAME);
        
    }

    public static bool isQuitGame()
    {
        return quitGame;
    }

    public static void setLastHitMob(GameObject hitMob)
    {
        
        lastHitMob = hitMob;
    }

    public static GameObject getLastHitMob()
    {
        return lastHitMob;
    }

    void clearLastHitMob()
    {
        lastHitMob = null;
    }

    /// <summary>
    /// True when any leader or whole side is gone, the same test endTurnProcess uses.
    /// </summary>
    public static bool isEndGame()
    {
        if (protestMob.isMobLeaderDead() || 
            governmentMob.isMobLeaderDead() || 
            protestMob.isAllMemberDead() || 
            governmentMob.isAllMemberDead())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Set through setIsPlayingBulletAnimate; while it is true, PLAY_ANIMATE_MOTION and PLAY_REPLAY
    /// skip the check for the next state.
    /// </summary>
    static bool isPlayingBulletAnimate = false;

    public static void setIsPlayingBulletAnimate(bool isAnimate)
    {
        isPlayingBulletAnimate = isAnimate;
    }

    /// <summary>
    /// Seconds since the shot's animation started. It is reset on entering
    /// SELECT_EFFECT_SPECIAL_ABILITY_POINT or INITIAL_ANIMATE_MOTION and advanced in the play
    /// states.
    /// </summary>
    static float playBulletAnimateTime = 0.0f;

    public static float getPlayBulletAnimateTime()
    {
        return playBulletAnimateTime;
    }
}
