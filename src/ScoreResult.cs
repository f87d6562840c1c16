/*
 * Runs the results screen after a Survival or Time Attack game. Awake restores time scale and
 * stops audio. Start registers Facebook and ad callbacks, reads the loser's score and play time,
 * lays out widgets for the mode and shows the stored best. Update then counts the best score up to
 * a higher new score, plays the matching trophy, may show a rate-us dialog, and loads the next
 * scene once the end button or Escape has set it and the ad is closed or skipped.
 */
using System;
using UnityEngine;

public class ScoreResult : MonoBehaviour
{
	public UILabel currentScoreLabel;
	public UILabel bestScoreLabel;
	public UILabel usedTimeLabel;

	public GameObject fbShareMessageButton;

	public GameObject endButton;

	public GameObject unlockedTrophyWidget;
	public GameObject particle;

	public RateUsEventListener rateUsDialog;
	public GameObject loadingSprite;

	private UILabel gameModeTitleLabel;
	private SoundManager soundMgr;





	private FacebookManager facebookMgr;



	/// <summary>
	/// Set by the share callback; hides the share button after a successful share.
	/// </summary>
	private bool alreadySharedMessage = false;


	/// <summary>
	/// Scene loading waits until this is true and nextScene is set; either the ad callback or
	/// showAds sets it.
	/// </summary>
	private bool adClosed = false;
	private int thisGameScore = 0;
	private int bestScore = 0;
	private int globalBestScore = 0;

	private HallOfFameData hallOfFameData;
	private string thisGameTime;
	private GamePlayMode gamePlayMode;

	private GameSetting gameSetting;

	/// <summary>
	/// Float accumulator, so small per-frame steps aren't lost to integer truncation.
	/// </summary>
	private float animatedBestScore;
	private string nextScene = string.Empty;
	private bool willShowRateUsDialog = false;
	private bool rateUsDialogWasShown = false;
	/// <summary>
	/// 0 means the count-up has not finished yet; otherwise it holds the Time.time when it did.
	/// </summary>
	private float doneScoreAnimTime = 0;
	private float delayShowRateUsTime = 3;

	private void Awake () {
		// Resets time scale so Time.deltaTime, which drives the count-up, isn't scaled down.
		Time.timeScale = 1.0f;
	
		soundMgr = SoundManager.getSingleton();
		if (soundMgr != null) {
			soundMgr.stopAllSoundEffects();
			soundMgr.stopBackgroundMusic();
		} 
	}

	// Use this for initialization
	private void Start ()
	{
		loadingSprite.SetActive(false);
		alreadySharedMessage = false;


		facebookMgr = FacebookManager.getSingleton();
		facebookMgr.setOnDonePostHighScore(new OnDonePostHighScore(onDonePostHighScore));
		facebookMgr.setOnDoneShareMessageToFeed(new OnDoneShareMessageToFeed(onDoneShareMessageToFeed));

		if (soundMgr != null) {
			soundMgr.playSoundEffect("43 SfxVictory");
			soundMgr.playDelayedBackgroundMusic("03 BgmVictory", 5);
		} 

		
		// Registered before the end button can trigger an ad.
		AdsManager.getSingleton().setOnCurrentInterstiitialAdClosed(new OnCurrentInterstitialAdClosed(onAdClosed));
		this.adClosed = false;

		GameManager gameMgr = GameManager.getSingleton();

		gameSetting = gameMgr.getGameSetting();
		GameResult gameResult = gameMgr.getGameResult();

		hallOfFameData = gameMgr.getHallOfFameData();

		gamePlayMode = gameSetting.getGamePlayMode();


		// The score comes from the loser's statistic; with no loser it is 0.
		GameStatistic loserStatistic = gameResult.getLoserStatistic();
		if (loserStatistic != null) {
			loserStatistic.calculateScore();
			thisGameScore = loserStatistic.getScore();
		} else {
			thisGameScore = 0;
		}

		currentScoreLabel.text = thisGameScore.ToString();

		// Formats as minutes:seconds, e.g. 125 seconds gives "2:05".
		TimeSpan ts = TimeSpan.FromSeconds(gameResult.getPlayTime());
		thisGameTime = ((int)ts.TotalMinutes) + ":" + ts.Seconds.ToString("D2");

		MobFaction mobFaction = gameSetting.getPlayerOneMobFaction();

		UsedCharacterStatistic usedCharacteristic;
		// GOVERNMENT reads the red leader's statistics; any other faction reads the yellow one's.
		if (mobFaction == MobFaction.GOVERNMENT) {
			usedCharacteristic = hallOfFameData.getRedLeaderUsedStatistic();
		} else {
			usedCharacteristic = hallOfFameData.getYellowLeaderUsedStatistic();
		}

		PlayStatistic playStatistic = null;
		gameModeTitleLabel = transform.parent.Find("woodHeadTitleSprite/titleLabel").gameObject.GetComponent<UILabel>();

		// Time Attack shows time and best-score widgets stacked; Survival hides time, centres the
		// best score and takes the higher of both leaders' survival bests as the global best.
		if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
			GameObject timeWidget = transform.parent.Find("timeWidget").gameObject;
			timeWidget.SetActive(true);
			timeWidget.transform.localPosition = new Vector3(0, -60, 0);

			GameObject bestScoreWidget = transform.parent.Find("bestScoreWidget").gameObject;
			bestScoreWidget.SetActive(true);
			bestScoreWidget.transform.localPosition = new Vector3(0, -140, 0);

			playStatistic = usedCharacteristic.getTimeAttackModePlayStatistic();

			bestScore = playStatistic.getBestScore();

			usedTimeLabel.text = thisGameTime;
		} else if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
			transform.parent.Find("timeWidget").gameObject.SetActive(false);

			GameObject bestScoreWidget = transform.parent.Find("bestScoreWidget").gameObject;
			bestScoreWidget.SetActive(true);
			bestScoreWidget.transform.localPosition = new Vector3(0, -100, 0);

			playStatistic = usedCharacteristic.getSurvivalModePlayStatistic();
			bestScore = playStatistic.getBestScore();

			int redBestScore = hallOfFameData.getRedLeaderUsedStatistic().getSurvivalModePlayStatistic().getBestScore();
			int yellowBestScore = hallOfFameData.getYellowLeaderUsedStatistic().getSurvivalModePlayStatistic().getBestScore();

			if (redBestScore > yellowBestScore) {
				globalBestScore = redBestScore;
			} else {
				globalBestScore = yellowBestScore;
			}
		}


		bestScoreLabel.text = bestScore.ToString();

		// The count-up starts from the previous best.
		animatedBestScore = bestScore;

	


		// Particles are on only when this game beat the stored best.
		setEnableParticle(thisGameScore > bestScore);

		OnLocalize();

		disableAllTrophiesSprite();

		// Runs after bestScore was read, so the screen compares against the best from before this
		// game.
		playStatistic.updateStatistic(loserStatistic);
	}
	private void setEnableParticle(bool value) {
		particle.SetActive(value);
		transform.parent.Find("scoreWidget/goldStarParticle").gameObject.SetActive(value);
	}

	private void Update ()
	{

		// The share button stays visible until a share succeeds.
		if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_SURVIVAL ||
		    gamePlayMode == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
		
		

			if (!alreadySharedMessage ) {
				fbShareMessageButton.SetActive(true);
			} else {
				fbShareMessageButton.SetActive(false);
			}
		}


		if (thisGameScore > bestScore) {
			// The step is proportional to the remaining gap, so it slows near the end, e.g. 1000
			// vs 400 at dt 0.02 adds 24.
			animatedBestScore += (thisGameScore - bestScore) * Time.deltaTime * 2;
			bestScore = (int)animatedBestScore;
			bestScoreLabel.text = bestScore.ToString();

			// Runs once: after the clamp the score no longer exceeds bestScore, and this branch is
			// left.
			if (bestScore >= thisGameScore) {
				bestScore = thisGameScore;

				// Only "Bronze", "Silver" or "Gold" play an animation; any other level plays none.
				string trophyLevel = PlayStatistic.getTrophyLevel(bestScore);

				if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {

					if (trophyLevel == "Bronze") {
						playTrophyAnimation("bronzeSurvival");
					} else if (trophyLevel == "Silver") {
						playTrophyAnimation("silverSurvival");
					} else if (trophyLevel == "Gold") {
						playTrophyAnimation("goldSurvival");
					}
				} else if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
					if (trophyLevel == "Bronze") {
						playTrophyAnimation("bronzeTimeAttack");
					} else if (trophyLevel == "Silver") {
						playTrophyAnimation("silverTimeAttack");
					} else if (trophyLevel == "Gold") {
						playTrophyAnimation("goldTimeAttack");
					}
				}

				VibrationManager vibrationMgr = VibrationManager.getSingleton();

				if (vibrationMgr != null) {
					vibrationMgr.vibrate();
				}
			}

			// The end button stays hidden while the count-up runs.
			endButton.SetActive(false);
		} else {
			// The first frame after the count-up records its end time.
			if (doneScoreAnimTime == 0) {
				doneScoreAnimTime = Time.time;
			} else {
				// The rate-us dialog appears once, 3 seconds after the count-up, and only when a
				// trophy animation requested it; particles are hidden meanwhile.
				if (willShowRateUsDialog && Time.time - doneScoreAnimTime > delayShowRateUsTime && !rateUsDialogWasShown) {
					rateUsDialog.showRateUsDialog();
					rateUsDialogWasShown = true;
					setEnableParticle(false);
				}

				// Once the dialog closes, particles come back; they were on before, since a trophy
				// implies a new best.
				if (willShowRateUsDialog && rateUsDialogWasShown && !rateUsDialog.isShow() && !particle.activeSelf) {

					setEnableParticle(true);
				}
			}
		



			endButton.SetActive(true);
		}

		// Runs each frame until the scene switches, and only after the end button set nextScene.
		if (adClosed && nextScene != string.Empty) {
			UnityEngine.SceneManagement.SceneManager.LoadScene(nextScene);
		}


		// The Escape key acts like the end button.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			onEndButtonClicked();
		}

	}

	/// <summary>
	/// All six trophy objects start hidden; playTrophyAnimation shows one.
	/// </summary>
	private void disableAllTrophiesSprite() {
		unlockedTrophyWidget.transform.Find("bronzeSurvival").gameObject.SetActive(false);
		unlockedTrophyWidget.transform.Find("silverSurvival").gameObject.SetActive(false);
		unlockedTrophyWidget.transform.Find("goldSurvival").gameObject.SetActive(false);
	
		unlockedTrophyWidget.transform.Find("bronzeTimeAttack").gameObject.SetActive(false);
		unlockedTrophyWidget.transform.Find("silverTimeAttack").gameObject.SetActive(false);
		unlockedTrophyWidget.transform.Find("goldTimeAttack").gameObject.SetActive(false);
	}

	private void playTrophyAnimation(string name) {


		GameObject trophyAnimation = unlockedTrophyWidget.transform.Find(name).gameObject;
		trophyAnimation.SetActive(true);

		// Every tween on the trophy restarts from its beginning, and each plays the sound effect
		// when it finishes.
		UITweener[] tweens = trophyAnimation.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			tweens[i].ResetToBeginning();
			tweens[i].PlayForward();
			tweens[i].SetOnFinished(this.onDoneTrophyAnimation);
		}

		// A rate-us request is only made if the player hasn't chosen never to rate.
		if (!hallOfFameData.isNeverRate()) {
			willShowRateUsDialog = true;
		}
	}

	private void onDoneTrophyAnimation() {
		if (soundMgr != null) {
			soundMgr.playSoundEffectIfNotExist("23 SfxWasHit3");
		}
	}

	/// <summary>
	/// Sets the main menu as the next scene, then defers loading to Update until the ad is done.
	/// </summary>
	public void onEndButtonClicked ()
	{
		nextScene = "mainMenu";
		MainMenuManager.setFirstActiveMenu("mainMenu");

		SoundManager.getSingleton ().stopAllSoundEffects ();

		showAds();
	}

	/// <summary>
	/// The loading sprite shows at once; without an ad to show, adClosed is set directly so the
	/// next Update loads the scene.
	/// </summary>
	private void showAds() {
		loadingSprite.SetActive(true);
		
		if (!InAppPurchase.getSingleton().isAlreadyBuyNoAds()) {
			AdsManager adsMgr = AdsManager.getSingleton();

			// If an ad is already showing, nothing is set here and the close callback releases the
			// scene load.
			if (!adsMgr.isInterstitialAdShowing()) {
				if (adsMgr.isInterstitialAdReady()) {
					adsMgr.showInterstitialAd();
				} else {
					adClosed = true;
				}
			}
		
		} else {
			adClosed = true;
		}
	}

	private void onAdClosed() {

		this.adClosed = true;
	}


	private void onDoneShareMessageToFeed(bool success) {
		this.alreadySharedMessage = success;
	}


	/// <summary>
	/// Survival scores above the global best are posted first, and onDonePostHighScore shares
	/// afterward; others share at once, and Time Attack adds the play time.
	/// </summary>
	public void onFbShareMessageButtonClicked() {
		if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
			if (globalBestScore < thisGameScore) {
				facebookMgr.postHighScore(thisGameScore);
			} else {
				facebookMgr.shareMessageToFeed(Localization.Get("shareSvvTitle"), 
			                                       Localization.Get("imAngryMobs"), 
			                                       Localization.Get("shareSvvDetail01")+thisGameScore+Localization.Get("shareSvvDetail02"));
			}
		} else if (gamePlayMode == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
			facebookMgr.shareMessageToFeed(Localization.Get("shareTatTitle"), 
			                                       Localization.Get("imAngryMobs"), 
			                                       Localization.Get("shareTatDetail01")+thisGameScore+Localization.Get("shareTatDetail02")+thisGameTime+Localization.Get("shareTatDetail03"));
		}
	}


	private void onDonePostHighScore() {
		facebookMgr.shareMessageToFeed(Localization.Get("shareSvvTitle"), 
			                               Localization.Get("imAngryMobs"), 
			                               Localization.Get("shareSvvDetail01")+thisGameScore+Localization.Get("shareSvvDetail02"));
	}

	/// <summary>
	/// Called from Start after the title label is found; sets the mode title.
	/// </summary>
	private void OnLocalize() {
	 if (gameSetting != null) {

		if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
				gameModeTitleLabel.text =Localization.Get("TimeAttack");
			} else if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {
				gameModeTitleLabel.text =Localization.Get("Survival");
			}

		// Thai uses its own score ribbon; every other language uses the default one.
		if (Localization.language == "Thai") {
			transform.parent.Find("scoreWidget/scoreRibbon").gameObject.SetActive(false);
			transform.parent.Find("scoreWidget/scoreRibbonTh").gameObject.SetActive(true);
			
		} else {
			transform.parent.Find("scoreWidget/scoreRibbon").gameObject.SetActive(true);
			transform.parent.Find("scoreWidget/scoreRibbonTh").gameObject.SetActive(false);
		}
		}
	}
}
