/*
 * Holds the game's shared data behind one instance: settings, result, board data, hall-of-fame
 * records and the current game state. State changes happen in two stages. setGameState only queues
 * a state, and doChangeGameState, run from GameStateChanger's LateUpdate, commits it, so every
 * Update in a frame reads the same state. Timer methods forward to TimeManager's instance. The
 * campaign methods move per-faction levels between the hall-of-fame statistics and the settings.
 */
using UnityEngine;

public class GameManager {

    static GameManager gameManager = new GameManager();

    static GameSetting gameSetting = new GameSetting();
    static GameResult gameResult = new GameResult();

    /// <summary>
    /// gameState is the committed value getGameState returns; toBeChangedGameState is the queued
    /// one.
    /// </summary>
    static GAMESTATE gameState = GAMESTATE.INITIAL;
    static GAMESTATE toBeChangedGameState = GAMESTATE.INITIAL;

    static BoardData boardData = new BoardData();

    /// <summary>
    /// Unlike the static fields, this starts null and is created only by getHallOfFameData.
    /// </summary>
    private HallOfFameData hallOfFameData;

    public GameManager(){
	}


	public void updateTimeManager(){
		TimeManager.getSingleton ().Update ();
	}
	public float getBulletPointCaptureTime(){
		return TimeManager.getBulletPointCaptureTime ();
	}
	public void stopPlayerDragAttackTime(){
		TimeManager.getSingleton ().stopPlayerDragAttackTimer ();
	}
	public void capturePlayerDragAttackTime(float time){
		TimeManager.getSingleton ().startPlayerDragAttackTimer (time);
	}
	public void stopSelectMobPointTimer(){
		TimeManager.getSingleton ().stopSelectMobPointTimer ();
	}
	public void startSelectMobPoint(float time){
		TimeManager.getSingleton ().startSelectMobPointTimer (time);
	}
	/// <summary>
	/// Stops the drag-attack timer, then advances one state. The exception is a drag-attack phase
	/// that belongs to a computer-controlled mob, where nothing advances here.
	/// </summary>
	public void OnTimeChangeGameState(){
		stopPlayerDragAttackTime ();
        if (getSingleton().getGameState() ==GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK &&
            GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).isCPU()){

        }else{
            processToNextGameState ();
        }
	}

    public BoardData getBoardData() {
        return boardData;
    }

    public void processToNextGameState(){

        // Relies on GAMESTATE values being declared in play order. It steps from the committed
        // state, not the queued one, so two calls in one frame both queue the same next state;
        // e.g. from state 4 both queue 5.
        setGameState((GAMESTATE)((int)gameState+1) );
	}
	public void clearGameState(){
		// Written at once, without waiting for doChangeGameState. The queued phase is cleared too,
		// so the next doChangeGameState does not bring the old phase back.
		gameState = GAMESTATE.NONE;
		toBeChangedGameState = GAMESTATE.NONE;
	}
    /// <summary>
    /// Takes effect only at the next doChangeGameState, and a later call in the same frame
    /// overwrites the earlier request.
    /// </summary>
    public void setGameState(GAMESTATE state){
        toBeChangedGameState = state;
    }
    public void doChangeGameState() {

        if (gameState != toBeChangedGameState) {
            gameState = toBeChangedGameState;
        }
    }
    public GAMESTATE getGameState(){
		return gameState;
	}
	public static GameManager getSingleton(){
        if (gameManager == null) {
            gameManager = new GameManager();
        }
		return gameManager;
	}
	public GameSetting getGameSetting(){
        if (gameSetting == null) { 
            gameSetting = new GameSetting();
        }
		return gameSetting;
	}
	public GameResult getGameResult(){
        if (gameResult == null) {
            gameResult = new GameResult();
        }
            return gameResult;
    }

    public void setGameResult(GameResult resultGame){
        gameResult = resultGame;
    }

    public HallOfFameData getHallOfFameData() {
        if ( hallOfFameData == null) {
            hallOfFameData = new HallOfFameData();
        }
        return hallOfFameData;
    }

    public void stopChangeStateTimer(){
		TimeManager.getSingleton ().stopChangeStateTimer ();
	}
	public void startChangeStateTimer(float captureTime){
		TimeManager.getSingleton ().startChangeStateTimer(captureTime);
	}

	public void startAiProcessAttackDelay(float captureTime){
		TimeManager.getSingleton ().startAiProcessAttackDelayTimer(captureTime);
	}

	public void startAiProcessRespawnDelay(float captureTime){
		TimeManager.getSingleton ().startAiProcessRespawnDelayTimer(captureTime);
	}

	public void setTimeAttackTimer(float time){
		TimeManager.getSingleton ().setTimeAttackTimer(time);
	}
	public void addTimeAttactTimer(float captureTime){
		TimeManager.getSingleton ().addTimeAttactTimer(captureTime);
	}
	public float getTimeAttackTimer(){
		return TimeManager.getSingleton ().getTimeAttactTimer();
	}
	public void pauseTimeAttackTimer(){
		TimeManager.getSingleton ().pauseTimeAttackTimer ();
	}
	public void playTimeAttackTimer(){
		TimeManager.getSingleton ().playTimeAttackTimer ();
	}

	public void startTutorialExplainTimer(float captureTime){
		TimeManager.getSingleton ().startTutorialExplainTimer (captureTime);
	}

    /// <summary>
    /// Reads hallOfFameData directly, so getHallOfFameData must have run first to create it.
    /// GOVERNMENT maps to the red leader's statistics and any other faction to the yellow one's.
    /// Levels at or below 1 become 1. A level above the maximum wraps to 1 and marks the campaign
    /// won; e.g. with a maximum of 10, passing 11 stores 1 and sets the win flag.
    /// </summary>
    public void saveCampaignLevel(int level , MobFaction mobFaction) {
        UsedCharacterStatistic usedStatistic;
        if (mobFaction == MobFaction.GOVERNMENT) {
            usedStatistic = this.hallOfFameData.getRedLeaderUsedStatistic();
        } else {
            usedStatistic = this.hallOfFameData.getYellowLeaderUsedStatistic();
        }
        if (level <= 1) {
            level = 1;
        }
        if (level > PresetSettings.maxCampaignLevel) {
            level = 1;
            usedStatistic.setWinCampaignMode(true);
        }
        usedStatistic.setCampaignLevel(level);
        hallOfFameData.saveData();
    }
    public void loadCampaignLevel(MobFaction mobFaction) {
        UsedCharacterStatistic usedStatistic;
        if (mobFaction == MobFaction.GOVERNMENT) {
            usedStatistic = this.hallOfFameData.getRedLeaderUsedStatistic();
        } else {
            usedStatistic = this.hallOfFameData.getYellowLeaderUsedStatistic();
        }
        // Copies the saved level into the settings' single campaignLevel field.
        gameSetting.setCampaignLevel(usedStatistic.getCampaignLevel());
    }

    /// <summary>
    /// Same clamping and wrap as saveCampaignLevel, against the campaign-plus maximum and with its
    /// own win flag.
    /// </summary>
    public void saveCampaignPlusLevel(int level, MobFaction mobFaction) {
        UsedCharacterStatistic usedStatistic;
        if (mobFaction == MobFaction.GOVERNMENT) {
            usedStatistic = this.hallOfFameData.getRedLeaderUsedStatistic();
        } else {
            usedStatistic = this.hallOfFameData.getYellowLeaderUsedStatistic();
        }
        if (level <= 1) {
            level = 1;
        }
        if (level > PresetSettings.maxCampaignPlusLevel) {
            level = 1;
            usedStatistic.setWinCampaignPlusMode(true);
        }
        usedStatistic.setCampaignPlusLevel(level);
        hallOfFameData.saveData();
    }
    public void loadCampaignPlusLevel(MobFaction mobFaction) {
        UsedCharacterStatistic usedStatistic;
        if (mobFaction == MobFaction.GOVERNMENT) {
            usedStatistic = this.hallOfFameData.getRedLeaderUsedStatistic();
        } else {
            usedStatistic = this.hallOfFameData.getYellowLeaderUsedStatistic();
        }
        // Writes through setCampaignLevel. GameSetting's plain and plus accessors share one field,
        // so this also replaces the plain campaign level.
        gameSetting.setCampaignLevel(usedStatistic.getCampaignPlusLevel());
    }
}
