/*
 * Drives one board pawn through the game's turn states. Each Update reads the global game state,
 * resizes or re-triggers its circle collider when the state changes, starts its throw animation
 * when it is the current attacker, and moves it back into place for replays. Hits arrive through
 * OnTriggerEnter2D, which filters colliders by object name and faction and calls die; die turns
 * the pawn, sets a short rebound target, switches the animator to dying and spawns effects and a
 * sound. Animation events forwarded from a child call endTrowAnimate, onEndDieAnimate, fadeOut and
 * playReboundEffect, which advance the game state, remove the pawn's board point and fade its
 * sprite.
 */
using UnityEngine;

public class MobMember : MonoBehaviour 
{
	
	/// <summary>
	/// Sorting orders for the child renderer: shown while alive or replayed, dieLayer while dying,
	/// hideLayer once the death animation ends.
	/// </summary>
	int showLayer = 2;
	int hideLayer = -1;
	int dieLayer = 1;
	float reboundRange = 0.2f;
	Vector3 reboundTargetPoint = new Vector3();
	Vector3 reboundStartPoint = new Vector3();
	Vector3 defaultPosition = new Vector3();
	public MobFaction faction;
	float defaultCollider = 0.08f;
	/// <summary>
	/// Starts at the enum's default value, so the first Update compares against that value when
	/// deciding whether the state just changed.
	/// </summary>
	GAMESTATE lastGameState = new GAMESTATE();
	
	/// <summary>
	/// Fade progress from 0 to 1; values below 1 mean a fade is running, and fadeSpeed 1.2 makes a
	/// full fade last about 0.83 seconds.
	/// </summary>
	float fadeTime = 1f;
	float fadeSpeed = 1.2f;
	
	bool isDestroy = false;
	Animator animator;
	float debugScore = 0f;
	
	/// <summary>
	/// Rotation applied on hit, kept so resetTranformForReplay can rotate back by the same amount.
	/// </summary>
	float oldRotateOnhitDegree = 0f;
	float reboundAtTime = 0f;
	float colliderTouchStateSize = 0f;
	CircleCollider2D circleCollider;
	public GameObject sprite;
	
	/// <summary>
	/// targetAlpha is only read in this class, so it keeps its default 0 and fades run from the
	/// sprite's starting alpha toward transparent.
	/// </summary>
	float defaultAlpha;
	float targetAlpha;
	GameObject onHitEffect;
	Renderer childRenderer;
	/// <summary>
	/// Set when a hit effect is created; Update turns it into isPlayOnHitEffectAnimate and consumes
	/// that in the same call, so the effect starts from Update rather than inside the collision
	/// callback.
	/// </summary>
	bool isInitialOnHitEffectAnimate;
	bool isPlayOnHitEffectAnimate;
	/// <summary>
	/// Countdown for the flying hit effect; when it reaches zero, Update credits the kill.
	/// </summary>
	float hitEffectAnimateTime = 0f;
	bool isAlreadyResetForReplay = false;
	bool isAlreadyInitialDefaultPos = false;
	float normalHitEffectAnimateTime = 0.5f;
	
	Vector3 lastContactPoint = new Vector3();
	/// <summary>
	/// Seconds until a replayed death; set on a live hit to the bullet animation time and counted
	/// down only during PLAY_REPLAY.
	/// </summary>
	float lastTimeHit = 0f;

	// Use this for initialization
	void Start () 
	{
		animator = this.gameObject.GetComponentInChildren<Animator>();
		childRenderer = this.gameObject.GetComponentInChildren<Renderer>();
		defaultAlpha = sprite.GetComponent<Renderer>().material.color.a;
		circleCollider = this.gameObject.GetComponent<CircleCollider2D>();
		colliderTouchStateSize = BoardData.getChessSize();
		// Taken again on the first WAIT_PLAYER_TO_ATTACK, and used both as the replay reset point
		// and as the board key passed to removeChessPoint.
		defaultPosition = transform.position;
	}
	
	void Update () 
	{
		// Once the time-attack clock runs out, any flying hit effect is removed; with the timer at
		// zero the expiry branch below adds no time.
		if(GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
		{
			if(GameManager.getSingleton().getTimeAttackTimer() <= 0f && onHitEffect != null)
				Destroy(onHitEffect);
		}
		
		if(TutorialManager.isEnableTutorial())
		{
			// During these tutorial steps the sprite is pushed back to order -12, otherwise it
			// uses -4; the comparison avoids rewriting an unchanged value every frame.
			if(TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_CLICK_STAGE 
			|| TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_SELECT_ABILITY
			|| TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_FIRE_ABILITY
			|| TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_SHOW_WIND_EXPLANATION)
			{
				if(sprite.GetComponent<Renderer>().sortingOrder != -12)		
						sprite.GetComponent<Renderer>().sortingOrder = -12;
			}
			else
			{
				if(sprite.GetComponent<Renderer>().sortingOrder != -4)		
						sprite.GetComponent<Renderer>().sortingOrder = -4;
			}
		}
		else
		{
			if(sprite.GetComponent<Renderer>().sortingOrder != -4)		
						sprite.GetComponent<Renderer>().sortingOrder = -4;
		}
		
		// Expires together with the flying effect destroyed in playOnHitAnimateEffect, so the kill
		// is counted when the effect arrives.
		if(hitEffectAnimateTime > 0f)
		{
			hitEffectAnimateTime -= Time.deltaTime;
			
			if(hitEffectAnimateTime <= 0f)
			{
				hitEffectAnimateTime = 0f;
				
				if(GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
				{
					if(GameManager.getSingleton().getTimeAttackTimer() > 0f)
					{
						GameManager.getSingleton().addTimeAttactTimer(GameManager.getSingleton().getGameSetting().getMobDieGotTimeCount());
						// The kill is credited to the opposing side: a PROTESTER pawn adds to
						// GOVERNMENT's count and any other faction adds to PROTESTER's.
						MobFaction mobFaction = MobFaction.PROTESTER;
						
						if(faction == MobFaction.PROTESTER)
							mobFaction = MobFaction.GOVERNMENT;
						
						GamePlay.getMob(mobFaction).getStatistic().addPawnKilled(1);
					}
				}
				else if(GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL)
				{
					MobFaction mobFaction = MobFaction.PROTESTER;
						
					if(faction == MobFaction.PROTESTER)
						mobFaction = MobFaction.GOVERNMENT;
						
					GamePlay.getMob(mobFaction).getStatistic().addPawnKilled(1);
				}
			}
		}
		
		if(isInitialOnHitEffectAnimate)
		{
			isInitialOnHitEffectAnimate = false;
			isPlayOnHitEffectAnimate = true;
		}
		
		if(isPlayOnHitEffectAnimate)
		{
			isPlayOnHitEffectAnimate = false;
			playOnHitAnimateEffect();
		}
		
		GAMESTATE gameState = GameManager.getSingleton().getGameState();
		// Only the transitions below use this, so each setup runs once per state entry rather than
		// every frame.
		bool gameStateChangeThisFrame = gameState != lastGameState;
		
		switch(gameState)
		{
			case GAMESTATE.INITIAL:
				break;
			case GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT:
				if(gameStateChangeThisFrame)
				{
					// A solid collider sized to a board square makes the pawn easy to tap while
					// points are being chosen.
					circleCollider.isTrigger = false;
					setColliderSize(colliderTouchStateSize);
				}
				break;
			case GAMESTATE.FIND_FIRST_TOUCH:
				if(gameStateChangeThisFrame)
				{
					circleCollider.isTrigger = true;
					setColliderSize(defaultCollider);
				}
				break;
			case GAMESTATE.RESPAWN_MODE:
				if(gameStateChangeThisFrame)
				{
					setColliderSize(colliderTouchStateSize);
					circleCollider.isTrigger = false;
				}
				break;
			case GAMESTATE.WAIT_PLAYER_TO_ATTACK:
				// This branch runs every frame: the active faction's pawns keep the touch-sized
				// collider so they can be clicked, while the rest shrink to the small trigger used
				// for hits.
				if(!isAlreadyInitialDefaultPos)
				{
					isAlreadyInitialDefaultPos = true;
					defaultPosition = transform.position;
				}
					
				if(circleCollider.isTrigger == false)
				{
					circleCollider.isTrigger = true;
					setColliderSize(defaultCollider);
				}
				
				if(GamePlay.getCurrentMobFactionTurn() == this.faction)
				{
					setColliderSize(colliderTouchStateSize);
				}
				break;
			case GAMESTATE.PLAY_TROW_BULLET_ANIMATE:
				if(gameStateChangeThisFrame)
				{
					if(GamePlay.getCurrentMobFactionTurn() == this.faction)
					{
						setColliderSize(defaultCollider);
					}
					
					// Pawns are matched by GameObject name, so two pawns sharing a name would both
					// throw.
					if(GamePlay.getCurrentAttackerMob().name == this.gameObject.name )
					{
						trowItem();
					}
				}
				break;
			case GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY:
				if(gameStateChangeThisFrame)
				{
					// Pawns killed in the live turn are revived, turned back and returned to
					// defaultPosition before the replay throw starts.
					if(isDestroy)
					{
						animator.SetBool("die",false);
						childRenderer.sortingOrder = this.showLayer;
						resetTranformForReplay();
					}
				}
				
				if(GamePlay.getCurrentAttackerMob().name == this.gameObject.name && gameStateChangeThisFrame)
				{
					MoveCameraUtility.initial(this.gameObject.transform);
					trowItem();
				}
				
				break;
			case GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY:
				if(isWillDestroy())
				{
					updateReboundPosition();
				}
				break;
			case GAMESTATE.PLAY_ANIMATE_MOTION:
				if(isWillDestroy())
				{
					updateReboundPosition();
				}
				break;
			case GAMESTATE.PLAY_REPLAY:
				if(gameStateChangeThisFrame)
				{
					if(isDestroy)
					{
						animator.SetBool("die",false);
						resetAlpha();
						childRenderer.sortingOrder = this.showLayer;
						resetTranformForReplay();
					}
				}
				
				if(isWillDestroy())
				{
					updateReboundPosition();
				}
				
				// Replays a death that was triggered by a live hit, after the same delay, unless a
				// replayed collision already killed the pawn.
				if(lastTimeHit > 0f)
				{
					lastTimeHit -= Time.deltaTime;
					
					if(lastTimeHit <= 0f)
					{
						lastTimeHit = 0f;
						die(lastContactPoint);
						onHitNormalEffect();
					}
				}
				break;
			case GAMESTATE.ENDTURN:
				if(gameStateChangeThisFrame)
				{
					// Re-enables the collider that onHitNormalEffect disabled, so the pawn can be
					// hit again next turn.
					gameObject.GetComponent<Collider2D>().enabled = true;
				}
				break;
		}
		
		lastGameState = gameState;
		fadeUpdate();
	}
	
	void OnMouseDown()
	{
		// Clicks are ignored during the tutorial's click-stage step.
		if(TutorialManager.isEnableTutorial() && TutorialManager.getTutorialState() == TutorialState.TUTORIAL_STATE_CLICK_STAGE)
		{
		
		}
		else
		{
			switch(GameManager.getSingleton().getGameState())
			{
				case GAMESTATE.INITIAL:
				break;
				case GAMESTATE.WAIT_PLAYER_TO_ATTACK:
					// Only a human player's own pawn can be chosen as attacker; choosing one moves
					// the game into dragging.
					if(GamePlay.getCurrentMobFactionTurn() == this.faction 
					&& GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).isCPU() == false)
					{
						GamePlay.setAttackMob(this.gameObject);
						GameManager.getSingleton().setGameState(GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK);
					}
				break;
				case GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK:
				break;
				case GAMESTATE.PLAY_ANIMATE_MOTION:
				break;
			}
		}
	}
	
	void OnTriggerEnter2D (Collider2D coll)
	{
		if(GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_ANIMATE_MOTION
		|| GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY
		|| GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_REPLAY)
		{
			// Outside replays a dead pawn ignores further hits; in a replay, pawns that died in
			// the live turn still react.
			if(!isDestroy || GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_REPLAY)
			{
				// The attacker ignores its own bullet. purpleWater and governmentHeroFlying kill
				// only non-government pawns, while sonicBoom and protestHeroRunning kill only
				// non-protester pawns.
				if (coll.gameObject.name == "bullet")
				{
					if(this.gameObject != GamePlay.getCurrentAttackerMob())
					{
						if(GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
							GamePlay.setLastHitMob(this.gameObject);
						
						lastTimeHit = GamePlay.getPlayBulletAnimateTime();
						die(coll.transform.position);
						onHitNormalEffect();
					}
				} 
				else if(coll.gameObject.name == "explosionRigidBody") 
				{
					// Explosions kill without recording the last hit, scheduling a replay death or
					// spawning the normal hit effect.
					die(coll.transform.position);
				} 
				else if(coll.gameObject.name == "purpleWater" && faction != MobFaction.GOVERNMENT) 
				{
					if(GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
						GamePlay.setLastHitMob(this.gameObject);
						
					lastTimeHit = GamePlay.getPlayBulletAnimateTime();
					die(coll.transform.position);
					onHitNormalEffect();
				}
				else if(coll.gameObject.name == "governmentHeroFlying" && faction != MobFaction.GOVERNMENT) 
				{
					if(GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
						GamePlay.setLastHitMob(this.gameObject);
						
					lastTimeHit = GamePlay.getPlayBulletAnimateTime();
					die(coll.transform.position);
					onHitNormalEffect();
				}
				else if(coll.gameObject.name == "sonicBoom" && faction != MobFaction.PROTESTER) 
				{
					if(GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
						GamePlay.setLastHitMob(this.gameObject);
						
					lastTimeHit = GamePlay.getPlayBulletAnimateTime();
					die(coll.transform.position);
					onHitNormalEffect();
				}
				else if(coll.gameObject.name == "protestHeroRunning" && faction != MobFaction.PROTESTER) 
				{
					if(GameManager.getSingleton().getGameState() != GAMESTATE.PLAY_REPLAY)
						GamePlay.setLastHitMob(this.gameObject);
						
					lastTimeHit = GamePlay.getPlayBulletAnimateTime();
					die(coll.transform.position);
					onHitNormalEffect();
				}
				
				// Outside replays, isDestroy here can only have been set by this collision, since
				// dead pawns were filtered out above; it counts the hit, the enemy hit when the
				// pawn is not on the active side, and the death for this turn.
				if(GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_ANIMATE_MOTION
				|| GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY)
				{
					if(isDestroy) 
					{
						if(GamePlay.getCurrentMobFactionTurn() != this.faction)
						{
							GamePlay.addHitEnemyCountInTurn();
						}
						GamePlay.addHitCountInTurn();
						GamePlay.addDieMobEachTurnList(this.gameObject,faction);
					}
				}
			}
		}
	}
	
	void die(Vector3 contactPoint)
	{
		lastContactPoint = contactPoint;
		// A death in the replay is its replayed death, so no delayed one is left to follow.
		if(GameManager.getSingleton().getGameState() == GAMESTATE.PLAY_REPLAY)
			lastTimeHit = 0f;
		
		// The steps after this need no state check: the pawn turns away from the contact point,
		// drops to the dying layer and starts the die animation, effect and sound.
		VibrationManager.getSingleton().vibrate(0.5f);
			
		reboundFromAttack(contactPoint);
		isDestroy = true;
		childRenderer.sortingOrder = dieLayer;
		animator.SetBool("die",true);
		createOnhitEffect();
		playHitSound();
		
	}
	
	public void onEndDieAnimate()
	{
		// Called by the death animation's end event; after hiding, the pawn's square at
		// defaultPosition is freed on the board.
		childRenderer.sortingOrder = hideLayer;
		animator.SetBool("die",false);
		
		GamePlay.addEndPlayAnimateCount();
		BoardData.removeChessPoint(faction,defaultPosition);
	}
	
	public bool isWillDestroy()
	{
		return isDestroy;
	}
	
	public void setDebugScore(float score)
	{
		debugScore = score;
	}
	
	public float getDebugScore()
	{
		return debugScore;
	}
	
	void trowItem()
	{
		animator.SetBool("trow",true);
	}
	
	public void endTrowAnimate()
	{
		animator.SetBool("trow",false);
		
		// Time attack skips the usual sequence and goes straight to the motion state.
		if(GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
		{
			GameManager.getSingleton().setGameState(GAMESTATE.PLAY_ANIMATE_MOTION);		
		}
		else
		{
			GameManager.getSingleton().processToNextGameState();
		}
		
	}
	
	void reboundFromAttack(Vector3 reboundPoint)
	{
		// point - pawn
		Vector3 reboundDirection = reboundPoint - this.transform.position; 
		
		// Only normal attacks add the bullet's path; other attack types push the pawn straight
		// away from the contact point.
		ATTACKTYPE attackType = GamePlay.getcurrentAttackType();
		
		if(attackType == ATTACKTYPE.NORMAL)
		{
			Vector3 attackDirection = Bullet.getBulletDirection();
			
			if(attackDirection == Vector3.zero)
				attackDirection = this.transform.position - GamePlay.getCurrentAttackerMob().transform.position;
			
			// Example: a bullet moving along +x hits at 0.08 to the pawn's left, giving
			// (-0.08,0,0) minus (1,0,0), which is (-1.08,0,0); the target then lies 0.216 along
			// +x, the bullet's direction.
			reboundDirection -= attackDirection.normalized;
			
		}
		
		float dirAngle = GameUtility.getAngleFromZeroPointVector(reboundDirection);
		
		// A unit quaternion with z equal to 1 is a 180-degree turn about z, so the facing offset
		// is subtracted instead of added.
		if(this.transform.localRotation.z == 1f)
		{
			dirAngle -= 90f;
			this.gameObject.transform.Rotate(new Vector3(0f,0f,dirAngle));
		}
		else
		{
			dirAngle += 90f;
			this.gameObject.transform.Rotate(new Vector3(0f,0f,dirAngle));
		}
		
		oldRotateOnhitDegree = dirAngle;
		// Subtracting moves the pawn away from the contact point, scaled by reboundRange.
		reboundTargetPoint = this.transform.position - reboundDirection*reboundRange;
		
		reboundStartPoint = this.transform.position;
	}
	
	void updateReboundPosition()
	{
		// A zero target means no rebound is pending; Vector3.Lerp clamps its factor, so the pawn
		// reaches the target after one second and stays there.
		if(reboundTargetPoint != Vector3.zero)
		{
			reboundAtTime += Time.deltaTime;
			this.gameObject.transform.position = Vector3.Lerp(reboundStartPoint,reboundTargetPoint,reboundAtTime);
		}
	}
	
	void resetTranformForReplay()
	{
		// The flag keeps the rotation from being undone twice when both replay states reset the
		// pawn.
		if(!isAlreadyResetForReplay)
		{
			isAlreadyResetForReplay = true;
			this.transform.Rotate(new Vector3(0f,0f,-oldRotateOnhitDegree));
			oldRotateOnhitDegree = 0f;
			this.transform.position = defaultPosition;
			reboundAtTime = 0f;
			reboundTargetPoint = Vector3.zero;
			resetAlpha();
		}
	}
	
	void resetAlpha()
	{
		Color color = sprite.GetComponent<Renderer>().material.color;
		color.a = defaultAlpha;
		sprite.GetComponent<Renderer>().material.color = color;
		
		fadeTime = 1f;
	}
	
	public void fadeOut()
	{
		fadeTime = 0f;
	}
	
	void fadeUpdate()
	{
		// Alpha is written before the step, so each frame shows the previous progress value.
		if(fadeTime < 1f)
		{
			Color color = sprite.GetComponent<Renderer>().material.color;
			color.a = Mathf.Lerp(defaultAlpha, targetAlpha, fadeTime);
			sprite.GetComponent<Renderer>().material.color = color;
			
			fadeTime += Time.deltaTime * fadeSpeed;
			
			if(fadeTime > 1f)
				fadeTime = 1f;
		}
	}
	
	void setColliderSize(float size)
	{
		// Writes the radius only when it changes.
		if(size != circleCollider.radius)
			circleCollider.radius = size;
	}
	
	public void stopTrowAnimate()
	{
		animator.SetBool("trow",false);
	}
	
	void createOnhitEffect()
	{
		GameObject parent = null;
		GameObject effect = null;
		
		switch(GameManager.getSingleton().getGameSetting().getGamePlayMode())
		{
			case GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK:
				// In time attack every hit spawns a clone of the scene's template effect under the
				// mode's panel.
				parent = GameObject.Find("timeAttackModePanel").gameObject;
				effect = Instantiate(GameObject.Find("onHitTimeAttackEffect").gameObject);
			break;
			
			case GamePlayMode.GAME_PLAY_MODE_SURVIVAL:
				// In survival only pawns outside player one's faction get the effect.
				if(faction != GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction())
				{
					parent = GameObject.Find("survivalModePanel").gameObject;
					effect = Instantiate(GameObject.Find("onHitSurvivalEffect").gameObject);
				}
			break;
		}
		
		// With no matching mode or faction nothing is created and no kill timer is scheduled.
		if(parent != null)
		{
			effect.name = this.name + "effect";
			onHitEffect = effect;
			effect.transform.parent = parent.transform;
			effect.transform.localScale = Vector3.one;
			
			isInitialOnHitEffectAnimate = true;
		}
	}
	
	void playOnHitAnimateEffect()
	{
		onHitEffect.transform.position = this.transform.position;
		// The clone starts at the pawn's world position, then a generated clip moves it in the
		// panel's local space to the fixed point below.
		onHitEffect.layer = 9;
		
		string animationName = onHitEffect.name + "onHitEffectMove";
		
		//set Animation
		float time = 1.09f; 
		Vector3 fromPoint = onHitEffect.transform.localPosition; 
		Vector3 toPoint = new Vector3(194f,580f,0f); 
		AnimationUtility.moveObjectToPoint(onHitEffect,fromPoint,toPoint,animationName,time);
		
		onHitEffect.GetComponent<Animation>().Play(animationName);
		Destroy(onHitEffect,time);
		
		// Starts the countdown that Update uses to credit the kill.
		hitEffectAnimateTime = time;
	}
	
	void onHitNormalEffect()
	{
		// Stops further trigger hits until ENDTURN turns the collider back on.
		this.gameObject.GetComponent<Collider2D>().enabled = false; 
		GameObject effect = Instantiate(GameObject.Find("normalHitEffect").gameObject);
		effect.name = this.name + "normalhitEffect";
		effect.transform.position = this.gameObject.transform.position;
		Destroy(effect,normalHitEffectAnimateTime);
	}
	
	public void playReboundEffect()
	{
		onReboundEffect();
	}
	
	void onReboundEffect()
	{
		GameObject effect = Instantiate(GameObject.Find("mobReboundEffect").gameObject);
		effect.name = this.name + "mobReboundEffect";
		effect.transform.position = this.gameObject.transform.position;
		Destroy(effect,normalHitEffectAnimateTime);
	}
	
	void playHitSound()
	{
		// The switch maps values 1 through 4 to the four hit clips.
		int randomSeed = GameUtility.getRandomIntValue(4,1);
		string clipName = string.Empty;
		
		switch(randomSeed)
		{
			case 1:
				clipName = "21 SfxWasHit1";
				break;
			case 2:
				clipName = "22 SfxWasHit2";
				break;
			case 3:
				clipName = "23 SfxWasHit3";
				break;
			case 4:
				clipName = "24 SfxWasHit4";
				break;
		}
		
		SoundManager.getSingleton().playSoundEffect(clipName);
	}
	
}
