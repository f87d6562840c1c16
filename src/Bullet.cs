/*
 * Moves the projectile through each turn. Every frame it reads the committed game state. On
 * entering the motion phase it builds a legacy animation clip from GamePlay's route, shows the
 * sprite of the faction whose turn it is, and plays the clip. The clip's events call
 * addEffectMoveAnimate near the start and endMoveAnimate at the end, where hits are reported and
 * the next state or replay is queued. During motion and replay it samples its world position into
 * a static two-point window that getBulletDirection reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Bullet : MonoBehaviour {
    private GAMESTATE lastGameState;
    public GameObject bulletLightSprite;
    public GameObject bulletLightSprite2;
    private GameObject sprite;
    public GameObject yellowSprite;
    public GameObject redSprite;
    public GameObject yellowEffect;
    public GameObject redEffect;

    public ParticleSystem redParticleSystem;
    public ParticleSystem yellowParticleSystem;

    /// <summary>
    /// Shared by every Bullet instance and cleared by the first Update that acts on them. A reset
    /// raised inside the state switch takes effect at the start of the next Update, because the
    /// reset check runs before the switch.
    /// </summary>
    static bool isResetPos = false;
    static bool isActivateSkipReplayButton = false;
    Vector3 defaultPos = Vector3.zero;
    string animName = "bullet_move";

    public static int hitPoint = 1;
    /// <summary>
    /// fadeTime below 1 means a fade is running. With fadeSpeed 1.2 a full fade lasts about 1 / 1.2
    /// ≈ 0.83 seconds. targetAlpha keeps its default 0 here, so fades end fully transparent.
    /// </summary>
    float fadeTime = 1f;
    float fadeSpeed = 1.2f;
    float defaultAlpha;
    float targetAlpha;

    static List<Vector3> listPointBulletRoute = new List<Vector3>();
    static float rangeLastPoint = 0.1f;
    // Use this for initialization
    void Start() {
        defaultPos = transform.localPosition;
        // Yellow's starting alpha serves as the resting alpha for both sprites.
        defaultAlpha = yellowSprite.GetComponent<Renderer>().material.color.a;
        if (GameManager.getSingleton().getGameSetting().getGameTimeMode() == GameTimeMode.GAME_TIME_MODE_TURN) {
            bulletLightSprite.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update() {
        fadeUpdate();
        if (isActivateSkipReplayButton) {
            stopAnimateBullet();
            isActivateSkipReplayButton = false;
        }

        if (isResetPos) {
            gameObject.transform.localPosition = defaultPos;
            isResetPos = false;
        }

        // State changes only commit in GameStateChanger's LateUpdate, so all Updates in a frame
        // see one value. Because lastGameState is written after the switch, is_change_phase is
        // true only on a new state's first frame.
        GAMESTATE gameState = GameManager.getSingleton().getGameState();
        bool is_change_phase = gameState != lastGameState;

        switch (gameState) {
            case GAMESTATE.PLAY_ANIMATE_MOTION:
                if (is_change_phase) {
                    gameObject.GetComponent<Collider2D>().enabled = true;
                    if (GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER) {
                        NGUITools.SetActive(yellowSprite, true);
                        NGUITools.SetActive(redSprite, false);
                        sprite = yellowSprite;
                    } else {
                        NGUITools.SetActive(yellowSprite, false);
                        NGUITools.SetActive(redSprite, true);
                        sprite = redSprite;
                    }
                    NGUITools.SetActive(redEffect, false);
                    NGUITools.SetActive(yellowEffect, false);

                    isResetPos = true;
                    playAnimateMoveBullet(gameObject);
                    clearListBulletRoute();
                }
                addBulletPointRoute(gameObject.transform.position);
                break;
            case GAMESTATE.PLAY_REPLAY:
                if (is_change_phase) {
                    // Only a bullet replay moves the camera here and replays the clip left by the
                    // last motion phase. Other replay types only disable the collider and queue
                    // the reset.
                    gameObject.GetComponent<Collider2D>().enabled = false;
                    isResetPos = true;
                    if (GamePlay.getCurrentReplayType() == REPLAYTYPE.BULLET) {
                        MoveCameraUtility.changeTarget(gameObject.transform);
                        playReplayMoveBullet();

                        clearListBulletRoute();
                    }
                }
                addBulletPointRoute(gameObject.transform.position);
                break;
            case GAMESTATE.ENDTURN:
                // Leaving a turn cancels any pending skip and queues the snap back.
                if (is_change_phase) {
                    isActivateSkipReplayButton = false;
                    isResetPos = true;
                }
                break;
        }

        lastGameState = gameState;

        MobFaction mobFaction = GamePlay.getCurrentMobFactionTurn();

        // On player one's turn bulletLightSprite2 shows while bulletLightSprite sits above y = 0.
        // On the other side's turn it shows at or below 0, so y exactly 0 counts as below.
        if (GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction() == mobFaction) {
            if (bulletLightSprite.transform.position.y > 0) {
                bulletLightSprite2.SetActive(true);
            } else {
                bulletLightSprite2.SetActive(false);
            }
        } else {
            if (bulletLightSprite.transform.position.y > 0) {
                bulletLightSprite2.SetActive(false);
            } else {
                bulletLightSprite2.SetActive(true);
            }
        }


    }
    /// <summary>
    /// Called by name from the clip's event at 0.05 seconds, so renaming this method or
    /// endMoveAnimate breaks the events.
    /// </summary>
    public void addEffectMoveAnimate() {
        setEnableEffect(true);
    }
    /// <summary>
    /// Runs from the clip's final event. In the motion phase it credits the attacking mob with the
    /// other faction's dead for this turn, then picks what follows. Enemy hits reaching
    /// getMaxComboHitReplay (2 by default) mark a bullet replay. Zero hits go through the combo tag
    /// state either to a throw replay, when a leader is dead outside time attack and survival, or
    /// else to end of turn. Some hits below the threshold queue nothing here.
    /// </summary>
    public void endMoveAnimate() {
        setEnableEffect(false);
        fadeOut();

        GAMESTATE gameState = GameManager.getSingleton().getGameState();
        if (gameState == GAMESTATE.PLAY_ANIMATE_MOTION) {
            if (GamePlay.getHitCountInTurn() > 0) {
                if (GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER) {
                    GamePlay.getMob(MobFaction.PROTESTER).onDestroyEnemy(GamePlay.getDieMobEachTurnCount(MobFaction.GOVERNMENT));
                } else {
                    GamePlay.getMob(MobFaction.GOVERNMENT).onDestroyEnemy(GamePlay.getDieMobEachTurnCount(MobFaction.PROTESTER));
                }
            }

            if (GamePlay.getHitEnemyCountInTurn() >= GameManager.getSingleton().getGameSetting().getMaxComboHitReplay()) {
                GamePlay.setReplayType(REPLAYTYPE.BULLET);
            } else if (GamePlay.getHitCountInTurn() == 0) {
                if ((GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
                    && (GameManager.getSingleton().getGameSetting().getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_SURVIVAL)) {
                    if ((GamePlay.getMob(MobFaction.GOVERNMENT).getMobLeader().isDead()) || (GamePlay.getMob(MobFaction.PROTESTER).getMobLeader().isDead())) {
                        GamePlay.setReplayType(REPLAYTYPE.BULLET);
                        MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY);
                        GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                    } else {
                        MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                        GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                    }

                } else {
                    MainGameUi.setNextGameStateAfterPlayComboTag(GAMESTATE.ENDTURN);
                    GameManager.getSingleton().setGameState(GAMESTATE.PLAY_COMBO_TAG);
                }
            }


        }
        GamePlay.setIsPlayingBulletAnimate(false);
    }
    /// <summary>
    /// Replays the clip playAnimateMoveBullet left under animName. stopFadeOut calls resetAlpha,
    /// which reads sprite, so a motion phase must already have set it.
    /// </summary>
    void playReplayMoveBullet() {
        stopFadeOut();
        GamePlay.setIsPlayingBulletAnimate(true);
        GetComponent<Animation>().Play(animName);
    }
    void playAnimateMoveBullet(GameObject obj) {
        resetAlpha();
        float animateTime = GamePlay.getAnimateTime();
        List<Vector3> listRoute = GamePlay.getBulletRoute();
        // Each route point gets an equal share of the time: animateTime 2 over 10 points gives 0.2
        // seconds per step.
        float moveTime = animateTime / (listRoute.Count);
        AnimationClip clip = AnimationUtility.moveObjectOnRoute(obj, listRoute, moveTime, animName);
        clip.legacy = true;

        AnimationEvent eventYellow = new AnimationEvent();
        eventYellow.functionName = "addEffectMoveAnimate";
        eventYellow.time = 0.05f;
        eventYellow.messageOptions = SendMessageOptions.RequireReceiver;
        clip.AddEvent(eventYellow);

        AnimationEvent eventRed = new AnimationEvent();
        eventRed.functionName = "endMoveAnimate";
        eventRed.time = animateTime;
        eventRed.messageOptions = SendMessageOptions.RequireReceiver;
        clip.AddEvent(eventRed);
        // Removing the old clip first lets the new route replace it under the same name.
        if (GetComponent<Animation>()[animName] != null) {
            GetComponent<Animation>().RemoveClip(animName);
        }
        GetComponent<Animation>().AddClip(clip, animName);
        GamePlay.setIsPlayingBulletAnimate(true);
        GetComponent<Animation>().Play(animName);
    }
    /// <summary>
    /// Disabling touches only the current faction's effect and clears its particles; the other
    /// effect is left as it was.
    /// </summary>
    void setEnableEffect(bool enable) {
        if (enable) {
            if (GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER) {
                NGUITools.SetActive(yellowEffect, true);
                NGUITools.SetActive(redEffect, false);
            } else {
                NGUITools.SetActive(yellowEffect, false);
                NGUITools.SetActive(redEffect, true);
            }
        } else {
            if (GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER) {
                NGUITools.SetActive(yellowEffect, false);
                yellowParticleSystem.Clear();
            } else {
                NGUITools.SetActive(redEffect, false);
                redParticleSystem.Clear();
            }
        }
    }
    void OnTriggerEnter2D(Collider2D coll) {
    }

    void resetAlpha() {
        Color tempColor = sprite.GetComponent<Renderer>().material.color;
        tempColor.a = defaultAlpha;
        sprite.GetComponent<Renderer>().material.color = tempColor;
        fadeTime = 1;
    }
    public void fadeOut() {
        fadeTime = 0f;
    }

    public void stopFadeOut() {

        fadeTime = 1;

        resetAlpha();
    }

    void fadeUpdate() {
        // Alpha is lerped from fadeTime before it advances by deltaTime × 1.2, which is about 0.02
        // per frame at 60 frames per second. Once past 1 the effects hide and the fade stops. In
        // time attack and survival the bullet is also queued to snap back.
        if (fadeTime < 1) {
            Color tempColor = sprite.GetComponent<Renderer>().material.color;
            tempColor.a = Mathf.Lerp(defaultAlpha, targetAlpha, fadeTime);
            sprite.GetComponent<Renderer>().material.color = tempColor;
            fadeTime += Time.deltaTime * fadeSpeed;

            if (fadeTime > 1) {
                NGUITools.SetActive(redEffect, false);
                NGUITools.SetActive(yellowEffect, false);
                fadeTime = 1;
                if ((GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
                    || (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL)) {
                    isResetPos = true;
                }
            }
        }
    }
    public void clearListBulletRoute() {
        listPointBulletRoute.Clear();
    }
    /// <summary>
    /// Exact duplicates are skipped and the first two distinct points are kept as they come. After
    /// that a point is added only if it is more than 0.1 from the newest, and the oldest is
    /// dropped. E.g. with [a, b], a point 0.05 from b is ignored and one 0.15 away gives [b, it].
    /// </summary>
    public void addBulletPointRoute(Vector3 pos) {
        if (listPointBulletRoute.Contains(pos)) {
            return;
        }

        if (listPointBulletRoute.Count <= 1) {
            listPointBulletRoute.Add(pos);
            return;
        }
        //add if already move far that rangeLastPoint;
        if (Vector3.Distance(pos, listPointBulletRoute[1]) > rangeLastPoint) {
            listPointBulletRoute.RemoveAt(0);
            listPointBulletRoute.Add(pos);
        }
    }
    /// <summary>
    /// Returns the newest point minus the latest earlier point more than 0.1 away, unnormalized, or
    /// zero if there is none. An empty list makes the first index -1 and the lookup throws.
    /// </summary>
    public static Vector3 getBulletDirection() {
        Vector3 thisPoint = listPointBulletRoute[listPointBulletRoute.Count - 1];
        for (int i = listPointBulletRoute.Count - 2; i >= 0; i--) {
            if (Vector3.Distance(listPointBulletRoute[i], thisPoint) > rangeLastPoint) {
                return thisPoint - listPointBulletRoute[i];
            }
        }
        return Vector3.zero;
    }
    /// <summary>
    /// Acts only if a clip named animName was added: it jumps that clip to its end and snaps to the
    /// start position.
    /// </summary>
    private void stopAnimateBullet() {
        GamePlay.setIsPlayingBulletAnimate(false);
        if (GetComponent<Animation>()[animName] != null) {
            GetComponent<Animation>()[animName].time = GetComponent<Animation>()[animName].length;
            gameObject.transform.localPosition = defaultPos;
        }
    }
    /// <summary>
    /// Only raises the shared flag; the next Bullet Update calls stopAnimateBullet and clears it.
    /// </summary>
    public static void resetPosition() {
        isActivateSkipReplayButton = true;
    }
    public static void autoRepawn() {
    }
}
