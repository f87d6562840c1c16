/*
 * Drives one faction leader's hit points, its hit and death animations, and its three limited
 * special abilities, which share one turn cooldown. Update reads the GameManager state each frame.
 * At ENDTURN it re-enables the collider and advances the cooldown, and during PLAY_REPLAY it
 * repeats the last recorded hit after the bullet animation delay. Trigger collisions call onHit,
 * which subtracts Bullet.hitPoint only in the live motion or ability states and then starts the
 * die or hit animation. MobLeaderEvent relays each animation's end back so GamePlay can count
 * finished animations. In time-attack and survival modes, a hit that brings hp to zero also spawns
 * a floating bonus label.
 */
using UnityEngine;
using System.Collections.Generic;

public class MobLeader : MonoBehaviour {

    /// <summary>
    /// The ability most recently passed to setCurrentAbilityType; it starts as the enum's default
    /// value.
    /// </summary>
    ABILITYTYPE currentAbilityType = new ABILITYTYPE();
    /// <summary>
    /// Per-type limits checked against the use counts below.
    /// </summary>
    private int maxUseBombCount = 1;
    private int maxUseVeriticalDestroyCount = 1;
    private int maxUseHorizontalDestroyCount = 1;
    /// <summary>
    /// Uses spent per type; addRandomSpecialAbility lowers one of them to hand a used type back,
    /// and resetSkill clears all three.
    /// </summary>
    private int useBombCount = 0;
    private int useVeriticalDestroyCount = 0;
    private int useHorizontalDestroyCount = 0;
    private Vector3 abilityEffectPoint = new Vector3();
    private int hp;
    private int defaultHp;
    private Animator animator;
    private GAMESTATE lastGameState;
    /// <summary>
    /// Counts own-turn ends since the last ability; abilities become usable again when it equals
    /// the cooldown setting plus one.
    /// </summary>
    private int currentCooldownTurnCount = 0;
    /// <summary>
    /// True from an ability's use until the cooldown count reaches the setting plus one; ENDTURN
    /// advances the count only while this is set.
    /// </summary>
    private bool isActivateCooldown = false;

    /// <summary>
    /// The floating bonus label cloned by createOnhitEffect; it is destroyed after its move, or
    /// when the time-attack timer runs out.
    /// </summary>
    private GameObject onHitEffect = null;
    /// <summary>
    /// Set by createOnhitEffect; hitAnimateEffectUpdate turns it into a play request and starts the
    /// move in the same call.
    /// </summary>
    private bool isInitialOnHitEffectAnimate = false;
    private bool isPlayOnHitEffectAnimate = false;
    /// <summary>
    /// Seconds left on the bonus label's move; reaching zero is when time attack gets its extra
    /// time.
    /// </summary>
    private float hitEffectAnimateTime = 0.0f;


    public GameObject normalStage;
    public GameObject loseStage;

    void Start()
    {
        animator = gameObject.GetComponentInChildren<Animator>();
        // Starting at the setting plus one makes the cooldown count as already reset, so abilities
        // are usable from the first turn.
        currentCooldownTurnCount = GameManager.getSingleton().getGameSetting().getCooldownAbilityTurnCount() + 1;
        // hp comes from player one's setting when this leader's faction is player one's, otherwise
        // from player two's; defaultHp keeps it as the cap for addHP and respawn.
        if (getFaction() == GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction())
        {
            hp = GameManager.getSingleton().getGameSetting().getPlayerOneLeaderHitPoint();
        }
        else
        {
            hp = GameManager.getSingleton().getGameSetting().getPlayerTwoLeaderHitPoint();
        }
        defaultHp = hp;
        setActiveNormalStage();
        
    }

    /// <summary>
    /// Seconds until the last recorded hit is replayed during PLAY_REPLAY; each hit sets it from
    /// the bullet animation time, and it is cleared when a new attack turn starts.
    /// </summary>
    private float lastTimeHit = 0.0f;
    /// <summary>
    /// Lets ENDTURN advance the cooldown at most once between two WAIT_PLAYER_TO_ATTACK states.
    /// </summary>
    private bool isAlreadyGenerateCoolDown = false;
    void Update()
    {

        // When the time-attack clock has run out, any floating bonus label still shown is removed.
        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
        {
            if (GameManager.getSingleton().getTimeAttackTimer() <= 0.0f)
            {
                if (onHitEffect != null)
                {
                    Destroy (onHitEffect);
                }
            }
        }
        hitAnimateEffectUpdate();
        GAMESTATE gameState = GameManager.getSingleton().getGameState();
        // Most cases act only on the first frame of a new state, found by comparing with the state
        // saved at the end of the previous Update.
        bool isStateChange = (gameState != lastGameState);
        switch (gameState)
        {
            case GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY:
            {
                if (isStateChange && GamePlay.getCurrentMobFactionTurn() == getFaction())
                {
                    // The ability animation plays only for the leader whose faction is taking the
                    // turn, and it is cleared again at ENDTURN.
                    animator.SetBool("useAbility", true);
                }
                break;
            }
            case GAMESTATE.INITIAL:
            {
                break;
            }
            case GAMESTATE.WAIT_PLAYER_TO_ATTACK:
            {
                if (isStateChange)
                {
                    lastTimeHit = 0.0f;
                    isAlreadyGenerateCoolDown = false;
                }
                break;
            }
            case GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY:
            {
                    // Keeps the death flag off for every frame of this state, ahead of the replay.
                    animator.SetBool("die", false);
                    break;
            }
            case GAMESTATE.PLAY_REPLAY:
            {
                if (isStateChange)
                {
                    // With the collider off, no new triggers fire during the replay; the hit is
                    // replayed from lastTimeHit instead. A leader at exactly zero hp is put back
                    // to its living look so the replayed hit can run the death animation again.
                    gameObject.GetComponent<CircleCollider2D>().enabled = false;
                    if (hp == 0)
                    {
                        animator.SetBool("die", false);
                        setActiveNormalStage();
                    }
                }
                // Counts down the delay recorded by the live hit; at zero onHit runs again and,
                // seeing PLAY_REPLAY, only plays sound, animation and effects without changing hp
                // or counts. Only one pending hit is kept, so several hits in one turn replay
                // once.
                if (lastTimeHit > 0.0f)
                {
                    lastTimeHit = lastTimeHit - Time.deltaTime;
                    if (lastTimeHit <= 0.0f)
                    {
                        lastTimeHit = 0.0f;
                        onHit();
                    }
                }
                break;
            }
            case GAMESTATE.ENDTURN:
            {
                if (isStateChange)
                {
                    // Collisions are turned back on for the next turn, and the ability animation
                    // flag is cleared.
                    gameObject.GetComponent<CircleCollider2D>().enabled = true;
                    animator.SetBool("useAbility", false);

					// Example with a cooldown setting of 2: an ability sets the count to 0 and
					// each own-turn end adds 1, so after three own-turn ends, counting the turn of
					// use, the count is 3 and the cooldown ends.
					if (isActivateCooldown && GamePlay.getCurrentMobFactionTurn() == getFaction())
					{
						if (!isAlreadyGenerateCoolDown)
						{
							currentCooldownTurnCount++;
							isAlreadyGenerateCoolDown = true;
						}
						if (currentCooldownTurnCount == (GameManager.getSingleton().getGameSetting().getCooldownAbilityTurnCount() + 1))
						{
							isActivateCooldown = false;
						}
					}
                }
                break;
            }
        }
        lastGameState = gameState;
    }

    public void setCurrentAbilityType(ABILITYTYPE type)
    {
        // Any call starts the shared cooldown from zero; only the three listed types also spend a
        // use.
        isActivateCooldown = true;
        currentCooldownTurnCount = 0;
        switch (type)
        {
            case ABILITYTYPE.BOMB:
            {
                useBombCount++;
                break;
            }
            case ABILITYTYPE.VERTICAL_DESTROY:
            {
                useVeriticalDestroyCount++;
                break;
            }
            case ABILITYTYPE.HORIZONTAL_DESTROY:
            {
                useHorizontalDestroyCount++;
                break;
            }
        }
        currentAbilityType = type;
    }

    public ABILITYTYPE getCurrentAbilityType()
    {
        return currentAbilityType;
    }

    public void setAbilityEffectPoint(Vector3 pos)
    {
        abilityEffectPoint = pos;
    }

    public Vector3 getAbilityEffectPoint()
    {
        return abilityEffectPoint;
    }

    /// <summary>
    /// True while at least one type still has uses under its limit; the cooldown is not considered
    /// here.
    /// </summary>
    public bool isAbilityRemain()
    {
        if (useBombCount < maxUseBombCount)
        {
            return true;
        }
        if (useVeriticalDestroyCount < maxUseVeriticalDestroyCount)
        {
            return true;
        }
        if (useHorizontalDestroyCount < maxUseHorizontalDestroyCount)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each of these three checks reports its type as used up while the cooldown is running, and
    /// otherwise only when its uses have reached the limit.
    /// </summary>
    public bool isAlreadyUseAllBomb()
    {       
		if (!isAlreadyResetCooldown())
		{
			return true;
		}
		else
		{
			return (useBombCount >= maxUseBombCount);
		}
    }

    public bool isAlreadyUseAllVeriticalDestroy()
    {
		if (!isAlreadyResetCooldown())
		{
			return true;
		}
		else
		{
			return (useVeriticalDestroyCount >= maxUseVeriticalDestroyCount);
		}
    }

    public bool isAlreadyUseAllHorizontalDestroy()
    {
		if (!isAlreadyResetCooldown())
		{
			return true;
		}
		else
		{
			return (useHorizontalDestroyCount >= maxUseHorizontalDestroyCount);
		}
    }

	/// <summary>
	/// True only when the count equals the setting plus one exactly, which is both the starting
	/// value and the point where ENDTURN stops advancing it.
	/// </summary>
	private bool isAlreadyResetCooldown()
	{
		if (currentCooldownTurnCount == (GameManager.getSingleton().getGameSetting().getCooldownAbilityTurnCount() + 1))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    /// <summary>
    /// Which collider names hurt this leader depends on the special-ability-hit-leader setting.
    /// With it off, only an object named bullet counts. With it on, bullet and explosion hits count
    /// for both leaders, purpleWater and governmentHeroFlying skip the government leader, and
    /// sonicBoom and protestHeroRunning skip the protester leader.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (GameManager.getSingleton().getGameSetting().isSpecialAbilityHitLeader())
        {
            if ((coll.gameObject.name == "bullet"))
            {
				if (GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
				{
	                GamePlay.setLastHitMob(gameObject);
				}
                lastTimeHit = GamePlay.getPlayBulletAnimateTime();
                onHit();
            }
            else if ((coll.gameObject.name == "explosionRigidBody"))
            {
                // Explosion hits do not register this leader as the last mob hit.
                lastTimeHit = GamePlay.getPlayBulletAnimateTime();
                onHit();
            }
            else if ((coll.gameObject.name == "purpleWater") && (getFaction() != MobFaction.GOVERNMENT))
            {
				if (GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
				{
                	GamePlay.setLastHitMob(gameObject);
				}
                lastTimeHit = GamePlay.getPlayBulletAnimateTime();
                onHit();
            }
            else if ((coll.gameObject.name == "governmentHeroFlying") && (getFaction() != MobFaction.GOVERNMENT))
            {
				if (GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
				{
                	GamePlay.setLastHitMob(gameObject);
				}
                lastTimeHit = GamePlay.getPlayBulletAnimateTime();
                onHit();
            }
            else if ((coll.gameObject.name == "sonicBoom") && (getFaction() != MobFaction.PROTESTER))
            {
				if (GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
				{
                	GamePlay.setLastHitMob(gameObject);
				}
                lastTimeHit = GamePlay.getPlayBulletAnimateTime();
                onHit();
            }
            else if ((coll.gameObject.name == "protestHeroRunning") && (getFaction() != MobFaction.PROTESTER))
            {
				if (GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
				{
                	GamePlay.setLastHitMob(gameObject);
				}
                lastTimeHit = GamePlay.getPlayBulletAnimateTime();
                onHit();
            }
        }
        else
        {
            if ((coll.gameObject.name == "bullet"))
            {
                lastTimeHit = GamePlay.getPlayBulletAnimateTime();
                onHit();
            }
        }
    }


        private void onHit()
        {
		// A hit during the other faction's turn counts as an enemy hit, and every non-replay hit
		// also counts toward the turn's total.
		if (getFaction() != GamePlay.getCurrentMobFactionTurn())
		{
			if (GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
			{
				GamePlay.addHitEnemyCountInTurn();
			}
		}

		VibrationManager.getSingleton().vibrate(0.5f);
        if (GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
        {		
			GamePlay.addHitCountInTurn();
			// Damage applies only during the motion and special-ability states. In time attack, a
			// leader hit during its own faction's turn loses no hp; in other modes it does.
			if (GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_ANIMATE_MOTION
				|| GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY)
			{
				if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
				{
					if (GamePlay.getCurrentMobFactionTurn() != getFaction())
					{
						hp = hp - Bullet.hitPoint;
						MainGameUi.updateHPLabel();
					}
				}
				else
				{
		            hp = hp - Bullet.hitPoint;
		            MainGameUi.updateHPLabel();
				}
			}
        }

        // The death animation plays on the hit that takes hp to exactly zero. A later hit in the
        // same turn takes hp below zero and plays the hit animation, whose end the turn counts.
        if (hp == 0)
        {
            animator.SetBool("die", true);
            playDieSoundEffect();
			// In time-attack and survival modes, the killing hit also spawns the bonus label.
			if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
			{
				createOnhitEffect();
			}
			else if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL)
			{
				createOnhitEffect();
			}
        }
        else
        {
            playHitSoundEffect();
            animator.SetBool("hit", true);
        }
			// The short spark effect plays on every hit, live or replayed, whether or not it
			// kills.
			playOnHitNormalEffect();
    }
    /// <summary>
    /// Called through MobLeaderEvent when the hit animation ends; GamePlay is told one more
    /// animation has finished.
    /// </summary>
    public void OnEndHitAnimate()
    {
        animator.SetBool("hit", false);
        GamePlay.addEndPlayAnimateCount();
    }

    /// <summary>
    /// The swap to the lose stage waits for the death animation's end; respawn, or a replay
    /// starting at zero hp, undoes it.
    /// </summary>
    public void OnEndDieAnimate()
    {
        setActiveLoseStage();
        playStageCrashSoundEffect();
        GamePlay.addEndPlayAnimateCount();
    }

    /// <summary>
    /// Faction comes from the object name alone: one specific name is the protester leader, and any
    /// other name is government.
    /// </summary>
    private MobFaction getFaction()
    {
        if (gameObject.name == "suthep")
        {
            return MobFaction.PROTESTER;
        }
        return MobFaction.GOVERNMENT;
    }

    private void playHitSoundEffect()
    {
        if (getFaction() == MobFaction.PROTESTER)
        {
            SoundManager.getSingleton().playSoundEffect("27 SfxYellowWasHitInjure");
        }
        else if (getFaction() == MobFaction.GOVERNMENT)
        {
            SoundManager.getSingleton().playSoundEffect("25 SfxRedWasHitInjure");
        }

    }

    private void playDieSoundEffect()
    {
        if (getFaction() == MobFaction.PROTESTER)
        {
            SoundManager.getSingleton().playSoundEffect("28 SfxYellowWasHitDie");
        }
        else if (getFaction() == MobFaction.GOVERNMENT)
        {
            SoundManager.getSingleton().playSoundEffect("26 SfxRedWasHitDie");
        }
    }

    private void playStageCrashSoundEffect()
    {
        SoundManager.getSingleton().playSoundEffect("30 SfxStageCollapse");
    }

    /// <summary>
    /// Clears the use counts but not the cooldown, so the isAlreadyUseAll checks still wait for the
    /// cooldown to reset.
    /// </summary>
    public void resetSkill()
    {
        useBombCount = 0;
        useVeriticalDestroyCount = 0;
        useHorizontalDestroyCount = 0;
    }

    /// <summary>
    /// hp can go below zero after extra hits in a turn, so dead means zero or less.
    /// </summary>
    public bool isDead()
    {
        if (hp <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Restores full hp, the living stage and the death flag, but leaves the ability counts and
    /// cooldown as they are.
    /// </summary>
    public void respawn()
    {
        setActiveNormalStage();
        animator.SetBool("die", false);
        hp = defaultHp;
        MainGameUi.updateHPLabel();
    }

    private void playAnimateUseSpecialAbility()
    {

    }

    /// <summary>
    /// With all limits at zero, isAbilityRemain returns false and every isAlreadyUseAll check
    /// returns true.
    /// </summary>
    public void disableAbilityCard()
    {
        maxUseBombCount = 0;
        maxUseVeriticalDestroyCount = 0;
        maxUseHorizontalDestroyCount = 0;
    }

    /// <summary>
    /// Adds hp but never above the starting value; for example, with defaultHp 3 and hp 2, adding 5
    /// gives 3.
    /// </summary>
    public void addHP(int addedHp)
    {
        hp += addedHp;
        if (hp > defaultHp)
        {
            hp = defaultHp;
        }
        MainGameUi.updateHPLabel();
    }

    public int getHP()
    {
        return hp;
    }

    /// <summary>
    /// Gives back one spent ability: types whose uses reached their limit are listed, the random
    /// helper's result is used as a 1-based index, and that type's count drops by one. Example:
    /// with only the bomb used (1 of 1), the list is [BOMB], result stays 1, and useBombCount
    /// returns to 0. Returns NONE when nothing is spent.
    /// </summary>
    public ABILITYTYPE addRandomSpecialAbility()
    {
        List<ABILITYTYPE> availabes = new List<ABILITYTYPE>();
        if (useBombCount >= maxUseBombCount)
        {
            availabes.Add(ABILITYTYPE.BOMB);
        }
        if (useVeriticalDestroyCount >= maxUseVeriticalDestroyCount)
        {
            availabes.Add(ABILITYTYPE.VERTICAL_DESTROY);
        }
        if (useHorizontalDestroyCount >= maxUseHorizontalDestroyCount)
        {
            availabes.Add(ABILITYTYPE.HORIZONTAL_DESTROY);
        }
        if (availabes.Count > 0)
        {
            int result = 1;
            if (availabes.Count > 1)
            {
                result = GameUtility.getRandomIntValue(availabes.Count, 1);
            }
            switch (availabes[result-1])
            {
                case ABILITYTYPE.BOMB:
                {
                    useBombCount--;
                    break;
                }
                case ABILITYTYPE.HORIZONTAL_DESTROY:
                {
                    useHorizontalDestroyCount--;
                    break;
                }
                case ABILITYTYPE.VERTICAL_DESTROY:
                {
                    useVeriticalDestroyCount--;
                    break;
                }
            }
            return availabes[result - 1];
        }
        return ABILITYTYPE.NONE;
    }

    /// <summary>
    /// Resets the counts only when every type sits exactly at its limit; if any one is still below,
    /// nothing changes.
    /// </summary>
    public void refillSpecialAbility()
    {
        if ((useBombCount == maxUseBombCount)
            && (useVeriticalDestroyCount == maxUseVeriticalDestroyCount)
            && (useHorizontalDestroyCount == maxUseHorizontalDestroyCount))
        {
            resetSkill();
        }
    }

	/// <summary>
	/// Clones a template found by name in the scene, labels it and parents it to the mode's panel.
	/// A survival leader of player one's faction gets none, and neither does any other mode; then
	/// screenUi stays null and nothing is kept.
	/// </summary>
	private void createOnhitEffect()
	{
		GameObject screenUi = null;
		GameObject newEffect = null;
		switch (GameManager.getSingleton().getGameSetting().getGamePlayMode())
		{
			case GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK:
			{
				screenUi = GameObject.Find ("timeAttackModePanel").gameObject;
				newEffect = GameObject.Instantiate(GameObject.Find("onHitTimeAttackEffect").gameObject);
				UILabel text = newEffect.GetComponentInChildren<UILabel>();
				text.text = "+5";
			}
			break;
			case GamePlayMode.GAME_PLAY_MODE_SURVIVAL:
			{
				if (getFaction() != GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction())
				{
	                screenUi = GameObject.Find ("survivalModePanel").gameObject;
					newEffect = GameObject.Instantiate(GameObject.Find("onHitSurvivalEffect").gameObject);
	                UILabel text = newEffect.GetComponentInChildren<UILabel>();
	                text.text = "+5";
				}
			}
			break;
		}
		if (screenUi != null)
		{
			newEffect.name = gameObject.name + "effect";
			onHitEffect = newEffect;
			// Assigning parent keeps the world scale, so the local scale is set back to one
			// afterwards.
			newEffect.transform.parent = screenUi.transform;
			newEffect.transform.localScale = Vector3.one;
			isInitialOnHitEffectAnimate = true;
		}
	}

	/// <summary>
	/// Places the label at the leader's world position and moves it from there to a fixed local
	/// point over 1.09 seconds. The same time schedules its destruction and the countdown that
	/// grants time-attack time.
	/// </summary>
	private void playOnHitAnimateEffect()
	{
		onHitEffect.transform.position = transform.position;
		onHitEffect.layer = 9;
        float time = 1.09f;
        string animationName = onHitEffect.name + "onHitEffectMove";

        Vector3 fromPoint = onHitEffect.transform.localPosition;
		Vector3 toPoint = new Vector3 (194,580,0);

        AnimationUtility.moveObjectToPoint(onHitEffect, fromPoint, toPoint, animationName, time);

        onHitEffect.GetComponent<Animation>().Play (animationName);
        Destroy (onHitEffect, time);
        hitEffectAnimateTime = time;
	}

	/// <summary>
	/// Runs each Update. When the label's countdown ends in time attack with time still left, the
	/// timer grows by the leader-die setting. A new label is started in the same call, after the
	/// countdown step, so its countdown begins on the next frame.
	/// </summary>
	private void hitAnimateEffectUpdate()
	{
        if (hitEffectAnimateTime > 0.0f)
        {
            hitEffectAnimateTime = hitEffectAnimateTime - Time.deltaTime;
            if (hitEffectAnimateTime <= 0.0f)
            {
            	hitEffectAnimateTime = 0.0f;
				if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
				{
					if (GameManager.getSingleton().getTimeAttackTimer() > 0.0f)
					{
						GameManager.getSingleton().addTimeAttactTimer (GameManager.getSingleton().getGameSetting().getMobLeaderDieGotTimeCount());
					}
				}
            }
        }
		if (isInitialOnHitEffectAnimate)
		{
			isInitialOnHitEffectAnimate = false;
			isPlayOnHitEffectAnimate = true;
		}
		if (isPlayOnHitEffectAnimate)
		{
			isPlayOnHitEffectAnimate = false;
			playOnHitAnimateEffect();
		}

	}

	public GameObject getGameObject()
	{
		return gameObject;
	}

	public int getCurrentCoolDownTurnCount()
	{
		return currentCooldownTurnCount;
	}

	private void playOnHitNormalEffect()
	{

		// Clones the scene's template on each hit and removes the copy after
		// normalHitEffectAnimateTime seconds.
		GameObject newEffect = GameObject.Instantiate(GameObject.Find("normalHitEffect").gameObject);
		
		newEffect.name = gameObject.name + "normalhitEffect";
		newEffect.transform.position = gameObject.transform.position;
		Destroy(newEffect, normalHitEffectAnimateTime);
		
	}

	private float normalHitEffectAnimateTime = 0.5f;

	/// <summary>
	/// normalStage and loseStage are always shown opposite each other.
	/// </summary>
	private void setActiveNormalStage()
	{
		NGUITools.SetActive(normalStage, true);
		NGUITools.SetActive(loseStage, false);

	}

	private void setActiveLoseStage()
	{
		NGUITools.SetActive(normalStage, false);
		NGUITools.SetActive(loseStage, true);
	}
}
