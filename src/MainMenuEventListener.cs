/*
 * Drives the main menu panel: it fades the panel in, slides either a main button column or a
 * game-mode column in and out, and hands control to another panel when leaving. Start lays out
 * both columns around a shared centre, greys out the modes the hall-of-fame data reports as
 * locked, and spawns twenty drifting clouds. Each time the component is enabled, enableFlag delays
 * the fade-in by two frames, and the fade-in's finish callback slides in whichever column
 * showSubMenu selects. Leaving runs a chain of callbacks: the last button's reverse slide starts
 * the panel fade-out, and the fade-out's finish deactivates the panel and activates nextMenu.
 * showSubMenu decides at each step whether a finish callback carries the chain on.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuEventListener : MonoBehaviour {

	public GameObject mainMenuPanel;
	public GameObject logoMenuPanel;
	public GameObject campaignButton;
	public GameObject campaignPlusButton;
	public GameObject survivalButton;
	public GameObject timeAttackButton;
	public GameObject versusButton;
	public GameObject campaignPlusSprite;
	public GameObject survivalSprite;
	public GameObject timeAttackSprite;
	public GameObject playButton;
	public GameObject hallOfFameButton;
	public GameObject creditButton;
	public GameObject helpButton;
	public GameObject campaignPlusLock;
	public GameObject survivalLock;
	public GameObject timeAttackLock;
	public GameObject backButton;
	public GameObject cloudAnimationSprite1;
	public GameObject cloudAnimationSprite2;

	/// <summary>
	/// Twenty cloud instances created in Start; each one loops its own drift through
	/// onDonePlayCloudAnimation.
	/// </summary>
	private List<GameObject> cloudAnimations;
	/// <summary>
	/// Mode column in top-to-bottom order; only its last entry gets the finish callback that
	/// continues a transition.
	/// </summary>
	private List<GameObject> activeSubMenu;
	/// <summary>
	/// Main button column in top-to-bottom order; as with the mode column, only the last entry
	/// drives the finish callback.
	/// </summary>
	private List<GameObject> activeMainMenu;
	private HallOfFameData hallOfFameData;
	/// <summary>
	/// Grey tint for locked mode icons; UnlockColor restores full white.
	/// </summary>
	private Color32 LockColor = new Color32(128, 128, 128, 255);
	private Color32 UnlockColor = new Color32(255, 255, 255, 255);
	/// <summary>
	/// True while the mode column is on screen; finish callbacks read it to tell a column swap from
	/// leaving the panel.
	/// </summary>
	private bool showSubMenu;
	/// <summary>
	/// Cleared while leaving from the mode column so Back or Escape cannot start a second
	/// transition; onFinishedFadeIn sets it again.
	/// </summary>
	private bool isEnableBackButton = true;
	/// <summary>
	/// Panel that onFinishedFadeOut activates at the end of the leave chain.
	/// </summary>
	private GameObject nextMenu;
	/// <summary>
	/// OnEnable sets this to 1, the first Update raises it to 2, and the second Update calls
	/// onEnterThisMenu and raises it to 3, where it stays until fade-out resets it to 0.
	/// </summary>
	private int enableFlag;//Two frames for intro

	//Button
	private UIButton campaignUiButton;
	private UIButton campaignPlusUiButton;
	private UIButton survivalUiButton;
	private UIButton timeAttackUiButton;
	private UIButton versusUiButton;
	private UIButton playUiButton;
	private UIButton hallOfFameUiButton;
	private UIButton creditUiButton;
	private UIButton helpUiButton;
	private UIButton backUiButton;
	private UISprite campaignPlusUiSprite;
	private UISprite survivalUiSprite;
	private UISprite timeAttackUiSprite;

	//Sub Menu Button Position
	public float centerSubMenuGroupPosY = -220;
	public float subMenuButtonSpaceY = 120;

	void Awake() {
		// Created in Awake so the list exists before Start fills it.
		cloudAnimations = new List<GameObject>();
	}

	// Use this for initialization
	void Start () {
		//Initial all buttons.
		campaignUiButton = campaignButton.GetComponent<UIButton>();
		campaignPlusUiButton = campaignPlusButton.GetComponent<UIButton>();
		survivalUiButton = survivalButton.GetComponent<UIButton>();
		timeAttackUiButton = timeAttackButton.GetComponent<UIButton>();
		versusUiButton = versusButton.GetComponent<UIButton>();
		playUiButton = playButton.GetComponent<UIButton>();
		hallOfFameUiButton = hallOfFameButton.GetComponent<UIButton>();
		creditUiButton = creditButton.GetComponent<UIButton>();
		helpUiButton = helpButton.GetComponent<UIButton>();
		backUiButton = backButton.GetComponent<UIButton>();
		campaignPlusUiSprite = campaignPlusSprite.GetComponent<UISprite>();
		survivalUiSprite = survivalSprite.GetComponent<UISprite>();
		timeAttackUiSprite = timeAttackSprite.GetComponent<UISprite>();
		//Add all main menu game object to active main menu list and layout them.
		activeMainMenu = new List<GameObject>();
		activeMainMenu.Add(playButton);
		activeMainMenu.Add(hallOfFameButton);
		activeMainMenu.Add(creditButton);
		activeMainMenu.Add(helpButton);
		// from.y and to.y both get the laid-out y, so the slide tweens move only along x and z and
		// the vertical layout holds.
		for (int i=0;i<activeMainMenu.Count;i++) {
			float buttonPosY = getButtonPosY(i, activeMainMenu.Count, centerSubMenuGroupPosY, subMenuButtonSpaceY);
			GameObject obj = activeMainMenu[i];
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, buttonPosY, obj.transform.localPosition.z);
			TweenPosition[] tweenPositions = obj.GetComponents<TweenPosition>();
			foreach (TweenPosition tweenPosition in tweenPositions) {
				tweenPosition.from.y = buttonPosY;
				tweenPosition.to.y = buttonPosY;
			}
		}
		//Get Hall of fame data
		hallOfFameData = GameManager.getSingleton().getHallOfFameData();

		//Add all game object in sub menu to active sub menu list and layout them.
		activeSubMenu = new List<GameObject>();
		// A locked mode keeps its lock overlay visible, its button disabled and its icon grey; an
		// unlocked mode hides the overlay.
		if (!hallOfFameData.isUnlockedCampaignPlusMode()) {
			campaignPlusUiButton.isEnabled = false;
			campaignPlusUiSprite.color = LockColor;
		}
		else {
			campaignPlusUiButton.isEnabled = true;
			campaignPlusUiSprite.color = UnlockColor;
			campaignPlusLock.SetActive(false);
		}
		if (!hallOfFameData.isUnlockedSurvivalMode()) {
			survivalUiButton.isEnabled = false;
			survivalUiSprite.color = LockColor;
		}
		else {
			survivalUiButton.isEnabled = true;
			survivalUiSprite.color = UnlockColor;
			survivalLock.SetActive(false);
		}
		if (!hallOfFameData.isUnlockedTimeAttackMode()) {
			timeAttackUiButton.isEnabled = false;
			timeAttackUiSprite.color = LockColor;
		}
		else {
			timeAttackUiButton.isEnabled = true;
			timeAttackUiSprite.color = UnlockColor;
			timeAttackLock.SetActive(false);
		}
		// Insertion order is the on-screen order, with campaign plus at the top.
		activeSubMenu.Add(campaignPlusButton);
		activeSubMenu.Add(campaignButton);
		activeSubMenu.Add(survivalButton);
		activeSubMenu.Add(timeAttackButton);
		activeSubMenu.Add(versusButton);
		for (int i=0;i<activeSubMenu.Count;i++) {
			float buttonPosY = getButtonPosY(i, activeSubMenu.Count, centerSubMenuGroupPosY, subMenuButtonSpaceY);
			GameObject obj = activeSubMenu[i];
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, buttonPosY, obj.transform.localPosition.z);
			TweenPosition[] tweenPositions = obj.GetComponents<TweenPosition>();
			foreach (TweenPosition tweenPosition in tweenPositions) {
				tweenPosition.from.y = buttonPosY;
				tweenPosition.to.y = buttonPosY;
				// Staggers the slide starts from top to bottom: 0, 0.1, 0.2, 0.3 and 0.4 seconds
				// for the five mode buttons.
				tweenPosition.delay = 0.1f * i;
			}
		}

		//Play Cloud Animations.
		for (int i=0;i<10;i++) {
			GameObject cloud1 = NGUITools.AddChild(mainMenuPanel, cloudAnimationSprite1);
			cloudAnimations.Add(cloud1);
			GameObject cloud2 = NGUITools.AddChild(mainMenuPanel, cloudAnimationSprite2);
			cloudAnimations.Add(cloud2);
		}
	}

	/// <summary>
	/// Spreads total buttons evenly around centerPosY from top to bottom; for 4 buttons at -220
	/// with spacing 120, offset is -220 + 3*120/2 = -40, giving -40, -160, -280 and -400, whose
	/// midpoint is -220; for 5 buttons it gives 20, -100, -220, -340 and -460.
	/// </summary>
	float getButtonPosY(int index, int total, float centerPosY, float spaceY) {
		float offset = centerPosY + ((total - 1) * spaceY / 2);
		float posY = offset - (index * spaceY);
		return posY;
	}
	
	// Update is called once per frame
	void Update () {
		// The check comes before the increment, so the intro starts on the second frame after
		// enabling and runs once per enable.
		if (enableFlag == 2) {
			onEnterThisMenu ();
		}

		if (enableFlag < 3) {
			enableFlag += 1;
		}

		// Escape acts as Back with the logo panel as the leave target: from the mode column it
		// returns to the main column, and from the main column it leaves the panel.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			onBackButtonClicked (logoMenuPanel);
		}
	}

	public void setShowSubMenu(bool value) {
		showSubMenu = value;
	}

	void OnEnable() {
		enableFlag = 1;

		// Starts fully transparent so nothing shows until onEnterThisMenu plays the fade tween.
		UIPanel panel = mainMenuPanel.GetComponent<UIPanel> ();
		panel.alpha = 0f;
	}

	private void onEnterThisMenu() {
		TweenAlpha tweenAlpha = mainMenuPanel.GetComponent<TweenAlpha>();
		// The fade-in's finish slides in the column chosen by showSubMenu.
		tweenAlpha.PlayForward();
		tweenAlpha.SetOnFinished (onFinishedFadeIn);

		//Play Cloud Animations.
		foreach (GameObject cloud in cloudAnimations) {
			playCloudAnimation (cloud);
		}

		//Play background in selection theme.
		SoundManager soundManager = SoundManager.getSingleton ();
		soundManager.playBackgroundMusic ("01 BgmEncourage");
	}

	private void onFinishedFadeIn() {
		if (showSubMenu) {
			playSubMenuAnimation(true);
		}
		else {
			playMainMenuAnimation(true);
		}
		isEnableBackButton = true;
	}

	/// <summary>
	/// Records the target panel, writes the chosen play mode when leaving from the mode column, and
	/// starts the reverse slide whose finish callback fades the panel out; in both cases the option
	/// buttons are collapsed too.
	/// </summary>
	public void onLeaveThisMenu(GameObject nextMenu, GameObject button) {
		this.nextMenu = nextMenu;
		if (showSubMenu) {
			isEnableBackButton = false;

			//Set Gameplay Settings.
			GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
			if (button != null) {
				// "campaignPlus" is tested before "campaign" because any name that contains the
				// first also contains the second; in the other order, campaign plus would be set
				// as plain campaign.
				if (button.name.Contains("campaignPlus")) {
					gameSetting.setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS);
					gameSetting.setPlayerTwoIsComputer(true);
				}
				else if (button.name.Contains("campaign")) {
					gameSetting.setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_CAMPAIGN);
					gameSetting.setPlayerTwoIsComputer(true);
				}
				else if (button.name.Contains("survival")) {
					gameSetting.setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_SURVIVAL);
					gameSetting.setPlayerTwoIsComputer(true);
				}
				else if (button.name.Contains("timeAttack")) {
					gameSetting.setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK);
					gameSetting.setPlayerTwoIsComputer(true);
				}
				else if (button.name.Contains("versus")) {
					// Versus leaves the player-two-is-computer setting as it was.
					gameSetting.setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_VERSUS);
				}
			}
			else {
				//Set GAME_PLAY_MODE_NONE if back button is pressed.
				gameSetting.setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_NONE);
			}
			// showSubMenu stays true here, so onFinishedBackwardSubMenuAnimation goes on to fade
			// the panel out.
			playSubMenuAnimation(false);
		}
		else {
			playMainMenuAnimation(false);
		}
		//OptionMenuGameObject
		GameObject optionMenu = mainMenuPanel.transform.Find("SettingsUiWidget/optionMenuEventListener").gameObject;
		OptionMenuEventListener evenListener = optionMenu.GetComponent<OptionMenuEventListener>();
		evenListener.onLeaveThisMenu();
	}

	public void onBackButtonClicked(GameObject nextMenu) {
		if (isEnableBackButton) {
			// Clearing showSubMenu first makes the reverse mode slide's finish skip the fade-out,
			// so this is only a column swap.
			if (showSubMenu) {
				showSubMenu = false;
				playSubMenuAnimation(false);
				playMainMenuAnimation(true);
			}
			else {
				onLeaveThisMenu(nextMenu, null);
			}
		}
	}

	public void onPlayButtonClicked() {
		// Setting the flag before the main column reverses keeps
		// onFinishedBackwardMainMenuAnimation from fading the panel out.
		showSubMenu = true;
		playMainMenuAnimation(false);
		playSubMenuAnimation(true);
	}

	/// <summary>
	/// Plays every TweenPosition on each main button forward or in reverse; the tweens on the last
	/// button carry the finish callback for the whole column.
	/// </summary>
	private void playMainMenuAnimation(bool forward) {
		for (int i=0;i<activeMainMenu.Count;i++) {
			GameObject obj = activeMainMenu[i];
			TweenPosition[] tweenPositions = obj.GetComponents<TweenPosition>();
			foreach (TweenPosition tweenPosition in tweenPositions) {
				if (forward) {
					tweenPosition.PlayForward();
				}
				else {
					tweenPosition.PlayReverse();
				}
				if (i == (activeMainMenu.Count - 1)) {
					if (forward) {
						tweenPosition.SetOnFinished (onFinishedForwardMainMenuAnimation);
					}
					else {
						tweenPosition.SetOnFinished (onFinishedBackwardMainMenuAnimation);
					}
				}
			}
		}
	}

	private void onFinishedForwardMainMenuAnimation() {

	}

	/// <summary>
	/// Fades the panel out only when leaving from the main column; after onPlayButtonClicked the
	/// flag is true and nothing happens.
	/// </summary>
	private void onFinishedBackwardMainMenuAnimation() {
		if (!showSubMenu) {
			TweenAlpha tweenAlpha = mainMenuPanel.GetComponent<TweenAlpha>();
			tweenAlpha.PlayReverse();
			tweenAlpha.SetOnFinished (onFinishedFadeOut);
		}
	}

	/// <summary>
	/// Resets the intro counter, then hands over to the panel recorded by onLeaveThisMenu.
	/// </summary>
	private void onFinishedFadeOut() {
		mainMenuPanel.SetActive(false);
		enableFlag = 0;
		nextMenu.SetActive(true);
	}

	/// <summary>
	/// Same as playMainMenuAnimation for the mode column; the last entry also has the largest start
	/// delay, 0.4 seconds.
	/// </summary>
	private void playSubMenuAnimation(bool forward) {
		for (int i=0;i<activeSubMenu.Count;i++) {
			GameObject obj = activeSubMenu[i];
			TweenPosition[] tweenPositions = obj.GetComponents<TweenPosition>();
			foreach (TweenPosition tweenPosition in tweenPositions) {
				if (forward) {
					tweenPosition.PlayForward();
				}
				else {
					tweenPosition.PlayReverse();
				}
				if (i == (activeSubMenu.Count - 1)) {
					if (forward) {
						tweenPosition.SetOnFinished (onFinishedForwardSubMenuAnimation);
					}
					else {
						tweenPosition.SetOnFinished (onFinishedBackwardSubMenuAnimation);
					}
				}
			}
		}
	}

	private void onFinishedForwardSubMenuAnimation() {

	}

	/// <summary>
	/// Runs the fade-out only when leaving from the mode column; a Back swap has already cleared
	/// showSubMenu.
	/// </summary>
	private void onFinishedBackwardSubMenuAnimation() {
		if (showSubMenu) {
			TweenAlpha tweenAlpha = mainMenuPanel.GetComponent<TweenAlpha>();
			tweenAlpha.PlayReverse();
			tweenAlpha.SetOnFinished (onFinishedFadeOut);

		}
	}

	private void enableAllButtons(bool value) {
		campaignUiButton.isEnabled = value;
		campaignPlusUiButton.isEnabled = value;
		survivalUiButton.isEnabled = value;
		timeAttackUiButton.isEnabled = value;
		versusUiButton.isEnabled = value;
		playUiButton.isEnabled = value;
		hallOfFameUiButton.isEnabled = value;
		creditUiButton.isEnabled = value;
		helpUiButton.isEnabled = value;
		backUiButton.isEnabled = value;
		campaignPlusUiSprite.color = UnlockColor;
		survivalUiSprite.color = UnlockColor;
		timeAttackUiSprite.color = UnlockColor;
		campaignPlusLock.SetActive(false);
		survivalLock.SetActive(false);
		timeAttackLock.SetActive(false);
	}

	/// <summary>	Play cloud animation.</summary>
	/// <param name="obj">	The object.</param>
	private void playCloudAnimation(GameObject obj) {
		TweenPosition tweenPosition = obj.GetComponent<TweenPosition>();
		UISprite spriteCloud = obj.GetComponent<UISprite> ();

		// Each cloud gets a random uniform scale between 0.5 and 2 and a random height between
		// -512 and 512.
		float scaleCloud = GameUtility.getRandomFloatValue(0.5f, 2f);
		obj.transform.localScale = new Vector3 (scaleCloud, scaleCloud, 1);
		int randomY = GameUtility.randomInclusiveMinExclusiveMax (-512, 512);
		// Clouds below 300 start at a random x from 50 to 384, so some appear mid-screen; higher
		// clouds start beyond 384. All end at -384, shifted out by half the scaled width: with
		// width 100 and scale 2, the shift is 100/2*2 = 100, so a cloud ends at -484. width/2 is
		// integer division.
		if (randomY < 300) {
			int randomX = GameUtility.randomInclusiveMinExclusiveMax (50, 384);
			tweenPosition.from = new Vector3 (randomX + (spriteCloud.width / 2 * scaleCloud), randomY, 0);
			tweenPosition.to = new Vector3 (-384 - (spriteCloud.width / 2 * scaleCloud), randomY, 0);
		}
		else {
			tweenPosition.from = new Vector3 (384 + (spriteCloud.width / 2 * scaleCloud), randomY, 0);
			tweenPosition.to = new Vector3 (-384 - (spriteCloud.width / 2 * scaleCloud), randomY, 0);
		}
		// Random duration of 10 to 20 seconds and a start delay of up to 5 seconds, so the clouds
		// drift out of step.
		tweenPosition.duration = GameUtility.randomInclusiveMinExclusiveMax (10, 20);
		tweenPosition.delay = GameUtility.getRandomFloatValue (0f, 5f);
		// Resetting makes the next play start from the new from value instead of where the last
		// run stopped.
		tweenPosition.ResetToBeginning ();
		tweenPosition.SetOnFinished (onDonePlayCloudAnimation);
		tweenPosition.PlayForward ();
	}

	public void onDonePlayCloudAnimation() {
		// UITweener.current is the tweener whose finish is being sent, so each cloud picks a new
		// path and restarts itself indefinitely.
		playCloudAnimation (UITweener.current.gameObject);
	}

	public void onClickShowLockDialogButton(GameObject dialog) {
		// Prepares the unlock description listener on the still-inactive dialog before showing it.
		UnlockedDescEventListener evenListner = GameUtility.findInactiveComponentInChildren<UnlockedDescEventListener>(dialog, "unlockedDescEventListener");
		evenListner.setIsAllCampaign();
		dialog.SetActive(true);
		// Campaign and versus stay disabled while the dialog is open; onHideUnlockDialog enables
		// them again.
		campaignUiButton.isEnabled = false;
		versusUiButton.isEnabled = false;
	}

	public void onHideUnlockDialog() {
		campaignUiButton.isEnabled = true;
		versusUiButton.isEnabled = true;
	}
}
