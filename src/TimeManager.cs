/*
 * Holds the gameplay countdowns and calls into GameManager, GamePlay, SoundManager and
 * TutorialManager when they run out. It is not a MonoBehaviour, so its Update runs only when some
 * caller invokes it, normally once per frame. Each countdown treats zero as idle. A start method
 * sets a positive value, Update subtracts Time.deltaTime, and the first Update that finds the
 * value below zero fires its callback. The time-attack countdown also plays warning and time-out
 * sounds and runs only in time-attack mode.
 */
using UnityEngine;

public class TimeManager{

	public TimeManager(){}
	
	private float changeStateTimer = 0f;  
	private float playerDragAttackTimer = 0f;
	
	/// <summary>
	/// Created eagerly, so getSingleton returns this one shared instance.
	/// </summary>
	private static TimeManager timeManager = new TimeManager();
	
	public void Update () 
	{
		// With a 0.5 s timer and 0.3 s frames, the value goes to 0.2, then -0.1, and the callback
		// fires on the third Update before the value is reset to 0. A timer set to exactly 0 never
		// fires.
		if(changeStateTimer > 0)
		{
			changeStateTimer -= Time.deltaTime;
		}
		else if(changeStateTimer < 0)
		{
			GameManager.getSingleton().OnTimeChangeGameState();
			changeStateTimer = 0;
		}
		
		if(playerDragAttackTimer > 0)
		{
			playerDragAttackTimer -= Time.deltaTime;
		}
		else if(playerDragAttackTimer < 0)
		{
			GameManager.getSingleton().OnTimeChangeGameState();
		}
		
		//reserve for percent bullet capture
		if(isCapturebulletPoint)
		{
			bulletPointCaptureTime += Time.deltaTime;
		}
		
		if(selectPointTimer > 0)
		{
			selectPointTimer -= Time.deltaTime;
		}
		else if(selectPointTimer < 0)
		{
			GamePlay.onTimeSelectMobPoint();
		}
		
		if(aiProcessDelay > 0)
		{
			aiProcessDelay -= Time.deltaTime;
		}
		else if(aiProcessDelay < 0)
		{
			aiProcessDelay = 0f;
			GamePlay.aiProcessAttack();	
		}
		
		if(aiProcessRespawnDelay > 0)
		{
			aiProcessRespawnDelay -= Time.deltaTime;
		}
		else if(aiProcessRespawnDelay < 0)
		{
			aiProcessRespawnDelay = 0f;
			GamePlay.completeRespawn();
		}
		
		if(tutorialTimerWindState > 0f)
		{
			tutorialTimerWindState -= Time.deltaTime;
		}
		else if(tutorialTimerWindState < 0f)
		{
			tutorialTimerWindState = 0f;
			onTimeTutorialExplainTimer();
		}
		
		// The mode is read every frame, so this countdown and its sounds stay frozen while another
		// mode is active.
		if(GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
		{
			if(timeAttackTimer > 0)
			{
				// Pausing only stops the countdown; the sound checks below still run.
				if(!isPauseTimeAttackTimmer)
				{
					timeAttackTimer -= Time.deltaTime;
				}
	
				// With 1 to 10 seconds left, the looping warning starts once and any time-out
				// sound stops, for example after time is added back. Below 1 second the time-out
				// sound plays once. At 10 or more, or at exactly 1, both sounds stop and the flags
				// reset so they can play again.
				if(timeAttackTimer < 10 && timeAttackTimer > 1)
				{
					if(!isAlreadyPlayWarningSound)
					{
						isAlreadyPlayWarningSound = true;
						SoundManager.getSingleton().stopSoundEffect("14 SfxWarnTimeOut");
						SoundManager.getSingleton().playSoundEffect("14 SfxWarnTimeOut", true);
					}
					
					if(isAlreadyPlayTimeOutSound)
					{
						isAlreadyPlayTimeOutSound = false;
						SoundManager.getSingleton().stopSoundEffect("15 SfxTimeOut");
					}
				}
				else if(timeAttackTimer < 1 )
				{
					if(!isAlreadyPlayTimeOutSound)
					{
						isAlreadyPlayTimeOutSound = true;
						SoundManager.getSingleton().stopSoundEffect("15 SfxTimeOut");
						SoundManager.getSingleton().playSoundEffect("15 SfxTimeOut");
					}
				}
				else if(isAlreadyPlayWarningSound || isAlreadyPlayTimeOutSound)
				{
					isAlreadyPlayTimeOutSound = false;
					isAlreadyPlayWarningSound = false;
					SoundManager.getSingleton().stopSoundEffect("14 SfxWarnTimeOut");
					SoundManager.getSingleton().stopSoundEffect("15 SfxTimeOut");
				}
			}
			else if(timeAttackTimer < 0)
			{
				// Reset to 0 so the time-out call happens once; neither branch runs again until
				// the timer is set.
				SoundManager.getSingleton().stopSoundEffect("14 SfxWarnTimeOut");
				timeAttackTimer = 0f;
				GamePlay.timeAttackModeTimeOut();
			}
		}
	}

	public static TimeManager getSingleton()
	{
		if(timeManager == null) timeManager = new TimeManager();
		return timeManager;
	}
	
	public void stopChangeStateTimer()
	{
		changeStateTimer = 0f;
	}
	
	public void startChangeStateTimer(float captureTime)
	{
		changeStateTimer = captureTime;
	}
	
	public void stopSelectMobPointTimer()
	{
		selectPointTimer = 0f;
	}
	
	public void startSelectMobPointTimer(float captureTime)
	{
		selectPointTimer = captureTime;
	}
	
	/// <summary>
	/// Static, so it reads the single value shared by every TimeManager instance.
	/// </summary>
	public static float getBulletPointCaptureTime()
	{
		return bulletPointCaptureTime;
	}
	
	public void stopCaptureRouteTrackTimer()
	{
		isCapturebulletPoint = false;
		bulletPointCaptureTime = 0f;
	}
	
	public void startCaptureRouteTrackTimer(float captureTime)
	{
		isCapturebulletPoint = true;
	}
	
	public void stopPlayerDragAttackTimer()
	{
		playerDragAttackTimer = 0f;
	}
	
	public void startPlayerDragAttackTimer(float captureTime)
	{
		playerDragAttackTimer = captureTime;
	}

	public void startAiProcessAttackDelayTimer(float captureTime)
	{
		aiProcessDelay = captureTime;
	}

	public void startAiProcessRespawnDelayTimer(float captureTime)
	{
		aiProcessRespawnDelay = captureTime;
	}

	/// <summary>
	/// Clears the sound flags so the warnings can play again, and reports the granted seconds to
	/// GamePlay. Setting 60 and then adding 5 reports 60 and then 5.
	/// </summary>
	public void setTimeAttackTimer(float time)
	{
		isAlreadyPlayWarningSound = false;
		isAlreadyPlayTimeOutSound = false;
		timeAttackTimer = time;
		GamePlay.addPlayTimeTimeAttackMode(time);
	}

	public void addTimeAttactTimer(float captureTime)
	{
		timeAttackTimer += captureTime;
		GamePlay.addPlayTimeTimeAttackMode(captureTime);
	}

	public float getTimeAttactTimer()
	{
		return timeAttackTimer;
	}

	public void pauseTimeAttackTimer()
	{
		isPauseTimeAttackTimmer = true;
	}

	public void playTimeAttackTimer()
	{
		isPauseTimeAttackTimmer = false;
	}

	
	/// <summary>
	/// Static, unlike the capture flag next to it.
	/// </summary>
	private static float bulletPointCaptureTime = 0f;
	private bool isCapturebulletPoint = false;
	
	private float selectPointTimer = 0f; 
	private float aiProcessDelay = 0f;
	private float aiProcessRespawnDelay = 0f;

	private float timeAttackTimer = 0f;

	private bool isAlreadyPlayWarningSound = false;
	private bool isAlreadyPlayTimeOutSound = false;
	private bool isPauseTimeAttackTimmer = false;

	//tutorial timer	
	private float tutorialTimerWindState = 0f;

	/// <summary>
	/// When this runs out, onTimeTutorialExplainTimer hides the tutorial instruction.
	/// </summary>
	public void startTutorialExplainTimer(float captureTime)
	{
		tutorialTimerWindState = captureTime;
	}

	private void onTimeTutorialExplainTimer()
	{
		TutorialManager.hideTutorialInstruction();
	}
}
