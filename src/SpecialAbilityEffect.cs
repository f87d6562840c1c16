/*
 * Drives one special-ability effect object (a bomb, vertical destroy or horizontal destroy), whose
 * type and faction are read from the GameObject's name. An Animator plays the effect, and
 * animation events relayed by SpecialAbilityEffectEvent call onStartAnimation and OnEndAnimate.
 * Update watches the GameManager state: on entering the replay state it plays the replay, or
 * queues it while an animation is still running. OnEndAnimate parks the object off-screen, keeps
 * its last position for replays, and uses the turn's hit count to pick the replay type and the
 * next game state. While the effect moves, a trail cloned from a scene object follows moveEffect.
 */
using UnityEngine;

public class SpecialAbilityEffect : MonoBehaviour {
    private Animator animator;
    /// <summary>
    /// Holds the state seen on the previous frame, so Update can tell when a state has just been
    /// entered.
    /// </summary>
    private GAMESTATE lastGameState;
    public GameObject targetForCameraReplay;
    public GameObject moveEffect;
    public ParticleSystem moveParticle;
    /// <summary>
    /// Holds the cloned trail; a new clone is made only while this is null.
    /// </summary>
    private GameObject moveTrail;
    /// <summary>
    /// Holds where the animation ended before the object was parked. Vector3.zero means nothing was
    /// recorded, so an effect that ended exactly at the origin is not moved back.
    /// </summary>
    private Vector3 lastPosition = new Vector3();
    /// <summary>
    /// playAnimate sets this to true and stopAnimate sets it to false; while it is true, Update
    /// queues replays.
    /// </summary>
    private bool isPlayingAnimate;
    /// <summary>
    /// REPLAYTYPE.NONE means no replay is queued.
    /// </summary>
    private REPLAYTYPE nextReplayType;
    // Use this for initialization
    void Start()
    {
        animator = gameObject.GetComponentInChildren<Animator>();
		// Sets "play" to 0 and hides the move effect, so the effect starts idle.
		stopAnimate ();
    }

    // Update is called once per frame
    void Update()
    {
        GAMESTATE currentState = GameManager.getSingleton().getGameState();
        // This is true only on the first frame after the state changes.
        bool isEnterState = currentState != lastGameState;
        if (currentState == GAMESTATE.PLAY_COMBO_TAG)
        {
            if (isEnterState && gameObject.name != "explosion" && GamePlay.isEndGame())
            {
                stopAnimate();
            }
        }
        else if (currentState == GAMESTATE.PLAY_REPLAY)
        {
            if (isEnterState)
            {
                setEnableMoveEffect(false);
                // A replay cannot start over an animation still playing, so it is queued and
                // started once that animation has stopped.
                if (isPlayingAnimate) {
                    nextReplayType = GamePlay.getCurrentReplayType();
                }
                else {
                    playReplay(GamePlay.getCurrentReplayType());
                }
            }
            else if (nextReplayType != REPLAYTYPE.NONE && !isPlayingAnimate)
            {
                playReplay(nextReplayType);
                nextReplayType = REPLAYTYPE.NONE;
            }
        }
        lastGameState = currentState;
    }

    public void setPositionTrail()
    {
    }

    /// <summary>
    /// Offsets the trail 0.2 toward the board centre on the axis the effect travels. A vertical
    /// effect at y = 1.5 gives y = 1.3, at y = -1.5 gives -1.3, and at y = 0 gives 0.2. Horizontal
    /// effects shift x the same way, bombs get no offset, and z is always -0.5.
    /// </summary>
    private Vector3 getTrailPosition()
    {
        float xValue = moveEffect.transform.position.x;
        float yValue = moveEffect.transform.position.y;

        float delta = 0.2f;
        if (gameObject.name == "government_verticalDestroy" || gameObject.name == "protester_verticalDestroy") {
            if (moveEffect.transform.position.y > 0f) {
                yValue -= delta;
            }
            else {
                yValue += delta;
            }
        }
        else if (gameObject.name == "government_HorizontalDestroy" || gameObject.name == "protester_HorizontalDestroy") {
            if (moveEffect.transform.position.x > 0f) {
                xValue -= delta;
            }
            else {
                xValue += delta;
            }
        }
        
        return new Vector3(xValue, yValue, -0.5f);
    }

    public void setEnableMoveEffect(bool enable)
    {
        if (enable) {
            moveParticle.Clear();
            // When a trail already exists, enabling only clears the particles and does not
            // reactivate moveEffect.
            if (moveTrail == null) {
                string trailName = string.Empty;
                // Factions other than GOVERNMENT, including NONE for bombs, take the second
                // branch. In both board rotations, government and the other factions therefore get
                // different trail objects.
                if (this.getFaction() == MobFaction.GOVERNMENT) {
                    if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
                        trailName = "jetTrailEffect";
                    }
                    else {
                        trailName = "jetTrailEffect2";
                    }
                }
                else {
                    if (GameManager.getSingleton().getGameSetting().isRotateBGBoard()) {
                        trailName = "jetTrailEffect2";
                    }
                    else {
                        trailName = "jetTrailEffect";
                    }
                }

                // The clone copies a scene object found by name and is parented to moveEffect, so
                // it follows the moving effect.
                moveTrail = GameObject.Instantiate(GameObject.Find(trailName).gameObject, getTrailPosition(), moveEffect.transform.rotation) as GameObject;
                moveTrail.transform.parent = moveEffect.transform;
                TrailRenderer trailRenderer = moveTrail.GetComponent<TrailRenderer>();
                trailRenderer.time = 1.5f;
                trailRenderer.autodestruct = true;
                NGUITools.SetActive(moveEffect, true);
            }
        }
        else {
            GameObject.DestroyObject(moveTrail);
            NGUITools.SetActive(moveEffect, false);
        }
    }

    /// <summary>
    /// Runs only during the special-ability or replay state. If this object's type matches the
    /// current-turn leader's ability, it records the replay type. During a replay it also aims the
    /// camera, at this object for a bomb and at targetForCameraReplay for line effects.
    /// </summary>
    public void onStartAnimation()
    {
        if (GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY || GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_REPLAY) {
            setEnableMoveEffect(true);
            ABILITYTYPE abilityType = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().getCurrentAbilityType();
            if (getType() == abilityType) {
				switch (abilityType) {
				    case ABILITYTYPE.BOMB: {
						if (GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_REPLAY) {
							MoveCameraUtility.initial(gameObject.transform);
						}
						GamePlay.setReplayType(REPLAYTYPE.BOMB);
						break;
				    }
				    case ABILITYTYPE.VERTICAL_DESTROY: {
						if (GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_REPLAY) {
							MoveCameraUtility.initial(targetForCameraReplay.transform);
						}
						GamePlay.setReplayType(REPLAYTYPE.VERTICAL_DESTROY);
						break;
				    }
				    case ABILITYTYPE.HORIZONTAL_DESTROY: {
						if (GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_REPLAY) {
							MoveCameraUtility.initial(targetForCameraReplay.transform);
						}
						GamePlay.setReplayType(REPLAYTYPE.HORIZONTAL_DESTROY);
						break;
				    }
				}
            }
        }
    }

    //Event function
    public void OnEndAnimate()
    {
        if (this.getFaction() == MobFaction.PROTESTER) {
            SoundManager.getSingleton().stopSoundEffect("38 SfxYellowHorizontal");
        }
        setEnableMoveEffect(false);
        lastPosition = this.gameObject.transform.position;
        stopAnimate();
        GamePlay.setPlaySpecialAbilityAnimate(true, getType(), getFaction());
        this.gameObject.transform.position = new Vector3(-100f, 0f, 0f);

        GAMESTATE currentState = GameManager.getSingleton().getGameState();
        int count = GamePlay.getHitEnemyCountInTurn();
        if (currentState == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY) {
            if (count > 0) {
                if (GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER) {
                    // The faction whose turn it is receives the other faction's count of mobs that
                    // died this turn.
                    GamePlay.getMob(MobFaction.PROTESTER).onDestroyEnemy(GamePlay.getDieMobEachTurnCount(MobFaction.GOVERNMENT));
                }
                else {
                    GamePlay.getMob(MobFaction.GOVERNMENT).onDestroyEnemy(GamePlay.getDieMobEachTurnCount(MobFaction.PROTESTER));
                }
            }

            // With max 3, a count of 3 or more chooses a replay, but only a bomb switches straight
            // to the combo tag with a replay to follow. A count of 1 or 2 with no leader dead and
            // no side wiped out matches no branch and changes no state here.
            if (count >= GameManager.getSingleton().getGameSetting().getMaxComboHitReplay()) {
                ABILITYTYPE currentType = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().getCurrentAbilityType();
                switch (currentType) {
                    case ABILITYTYPE.BOMB: {
                        MoveCameraUtility.initial(gameObject.transform);
                        GamePlay.setReplayType(REPLAYTYPE.BOMB);

                        if (GamePlay.getHitEnemyCountInTurn() >= GameManager.getSingleton().getGameSetting().getMaxComboHitReplay()) {
                            MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.PLAY_REPLAY);
                            GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                        }

                        break;
                    }
                    case ABILITYTYPE.VERTICAL_DESTROY: {
                        GamePlay.setReplayType(REPLAYTYPE.VERTICAL_DESTROY);
                        break;
                    }
                    case ABILITYTYPE.HORIZONTAL_DESTROY: {
                        GamePlay.setReplayType(REPLAYTYPE.HORIZONTAL_DESTROY);
                        break;
                    }
                }
            }
            else if (GamePlay.getMob(MobFaction.GOVERNMENT).isMobLeaderDead() || GamePlay.getMob(MobFaction.PROTESTER).isMobLeaderDead()||
                GamePlay.getMob(MobFaction.GOVERNMENT).isAllMemberDead() || GamePlay.getMob(MobFaction.PROTESTER).isAllMemberDead()) {
                ABILITYTYPE currentType = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader().getCurrentAbilityType();
                switch (currentType) {
                case ABILITYTYPE.BOMB: {
                    MoveCameraUtility.initial(gameObject.transform);
                    GamePlay.setReplayType(REPLAYTYPE.BOMB);
                        break;
                    }
                    case ABILITYTYPE.VERTICAL_DESTROY: {
                        GamePlay.setReplayType(REPLAYTYPE.VERTICAL_DESTROY);
                        break;
                    }
                    case ABILITYTYPE.HORIZONTAL_DESTROY: {
                        GamePlay.setReplayType(REPLAYTYPE.HORIZONTAL_DESTROY);
                        break;
                    }
                }
                // Outside survival and time attack, this only sets the replay to follow the combo
                // tag and does not switch state. Survival and time attack end the turn after the
                // combo tag and switch at once.
                if (GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_SURVIVAL && GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
                    MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.PLAY_REPLAY);
                }
                else {
                    MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                    GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG); 
                }
            }
            else if (count == 0) {
                MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG); 
            }
        }
    }

    /// <summary>
    /// Moves the object to (-4, -2, 0) instead of parking it. It leaves isPlayingAnimate unchanged,
    /// so a queued replay still waits for stopAnimate.
    /// </summary>
    public void skipAnimate()
    {
        setEnableMoveEffect(false);
        this.gameObject.transform.position = new Vector3(-4f, -2f, 0f);
        if (this.animator.isActiveAndEnabled) this.animator.SetInteger("play", 0);
    }

    //private functions
    private ABILITYTYPE getType()
    {
        if (gameObject.name == "protester_HorizontalDestroy" || gameObject.name == "government_HorizontalDestroy")
        {
            return ABILITYTYPE.HORIZONTAL_DESTROY;
        }
        else if (gameObject.name == "government_verticalDestroy" || gameObject.name == "protester_verticalDestroy")
        {
            return ABILITYTYPE.VERTICAL_DESTROY;
        }

        return ABILITYTYPE.BOMB;
    }

    /// <summary>
    /// Bomb objects and any other names give NONE.
    /// </summary>
    private MobFaction getFaction() {
        if (gameObject.name == "protester_HorizontalDestroy" || gameObject.name == "protester_verticalDestroy") {
            return MobFaction.PROTESTER;
        }
        else if (gameObject.name == "government_verticalDestroy" || gameObject.name == "government_HorizontalDestroy") {
            return MobFaction.GOVERNMENT;
        }

        return MobFaction.NONE;
    }

    public void playAnimate()
    {
        isPlayingAnimate = true;
        animator.SetInteger("play", 1);
    }

    /// <summary>
    /// Stops the looping protester sound, since only protester line replays start it with the true
    /// flag.
    /// </summary>
    public void stopAnimate()
    {
        if (this.getFaction() == MobFaction.PROTESTER) {
            SoundManager.getSingleton().stopSoundEffect("38 SfxYellowHorizontal");
        }
        setEnableMoveEffect(false);
        isPlayingAnimate = false;
        animator.SetInteger("play", 0);
    }

    /// <summary>
    /// The bomb replay acts only on "explosion", and line replays act only on the object of the
    /// current turn's faction and matching type. Each one restores lastPosition if set, starts the
    /// animation and reports the start to GamePlay with false.
    /// </summary>
    private void playReplay(REPLAYTYPE replayType)
    {
        if (replayType == REPLAYTYPE.BOMB) {
            if (gameObject.name == "explosion")
            {
                if (lastPosition != Vector3.zero)
                {
                    gameObject.transform.position = lastPosition;
                }
                playAnimate();
                GamePlay.setPlaySpecialAbilityAnimate(false, getType(), getFaction());

                // The bomb sound follows the turn's faction, because the explosion object itself
                // has faction NONE.
                if (GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT) {
                    SoundManager.getSingleton().playSoundEffect("33 SfxRedBomb");
                }
                else {
                    SoundManager.getSingleton().playSoundEffect("34 SfxYellowBomb");
                }
            }
        }
        else if (replayType == REPLAYTYPE.VERTICAL_DESTROY) {
            if (GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT)
            {
                if (gameObject.name == "government_verticalDestroy")
                {
                    if (lastPosition != Vector3.zero)
                    {
                        gameObject.transform.position = lastPosition;
                    }
                    playAnimate();
                    GamePlay.setPlaySpecialAbilityAnimate(false, getType(), getFaction());
                    // The government vertical sound is delayed 0.9 seconds, and the horizontal one
                    // 0.3 seconds.
                    SoundManager.getSingleton().playDelayedSoundEffect("37 SfxRedHorizontal", 0.9f);
                }
            }
            else {
                if (gameObject.name == "protester_verticalDestroy")
                {
                    if (lastPosition != Vector3.zero)
                    {
                        gameObject.transform.position = lastPosition;
                    }
                    playAnimate();
                    GamePlay.setPlaySpecialAbilityAnimate(false, getType(), getFaction());

                    SoundManager.getSingleton().playSoundEffect("38 SfxYellowHorizontal", true);
                }
            }
        }
        else if (replayType == REPLAYTYPE.HORIZONTAL_DESTROY) {
            if (GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT)
            {
                if (gameObject.name == "government_HorizontalDestroy")
                {
                    if (lastPosition != Vector3.zero)
                    {
                        gameObject.transform.position = lastPosition;
                    }
                    playAnimate();
                    GamePlay.setPlaySpecialAbilityAnimate(false, getType(), getFaction());
                    SoundManager.getSingleton().playDelayedSoundEffect("37 SfxRedHorizontal", 0.3f);
                }
            }
            else {
                if (gameObject.name == "protester_HorizontalDestroy")
                {
                    if (lastPosition != Vector3.zero)
                    {
                        gameObject.transform.position = lastPosition;
                    }
                    playAnimate();
                    GamePlay.setPlaySpecialAbilityAnimate(false, getType(), getFaction());

                    SoundManager.getSingleton().playSoundEffect("38 SfxYellowHorizontal", true);
                }
            }
        }
    }
}
