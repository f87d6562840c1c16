/*
 * Drives the help menu panel: fades it in after it is enabled, fades it out to another menu, keeps
 * the Facebook button label in step with the login state, and can start a tutorial game. OnEnable
 * hides the panel and restarts a frame counter that Update advances, so the fade-in tween starts
 * two frames later. Leaving stores the target menu, reverses the panel's alpha tween, and once
 * that tween finishes deactivates this panel and activates the target.
 */
using UnityEngine;

public class HelpMenuEventListener : MonoBehaviour {

	public GameObject helpMenuPanel;
	public GameObject mainMenuPanel;
	public GameObject selectCharactePanel;

	public UILabel fbButtonLabel;

	private GameObject nextMenu;

	private FacebookManager facebookMgr;

	/// <summary>
	/// Frame counter since OnEnable: 1 there, 2 after the first Update (which triggers the fade-in
	/// on the next Update), then held at 3 so entry runs once per enable; reset to 0 after
	/// fade-out.
	/// </summary>
	private int enableFlag = 0;

	/// <summary>
	/// True while the tutorial confirmation dialog is open; it blocks the Escape shortcut so Escape
	/// cannot leave the menu behind the dialog.
	/// </summary>
	private bool showConfirmPlayTutorialDialog;

	void Awake () {

	}

	// Use this for initialization
	void Start () {
		facebookMgr = FacebookManager.getSingleton();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (enableFlag == 2) {
			onEnterThisMenu();
		}
		
		if (enableFlag < 3) {
			enableFlag++;
		}
		
		if (!showConfirmPlayTutorialDialog && Input.GetKeyUp(KeyCode.Escape)) {
			onLeaveThisMenu(mainMenuPanel);
		}	

		// Refreshed every frame, so the label follows login changes made anywhere.
		if (facebookMgr.isLoggedIn()) {
			fbButtonLabel.text = Localization.Get("Logout");
		} else {
			fbButtonLabel.text = Localization.Get("Login");
		}

	}
	
	void OnEnable () {
		enableFlag = 1;
		
		UIPanel panel = helpMenuPanel.GetComponent<UIPanel>();
		panel.alpha = 0;
	}

	private void onEnterThisMenu () {
	
		TweenAlpha tweenAlpha = helpMenuPanel.GetComponent<TweenAlpha>();
		tweenAlpha.PlayForward();
		tweenAlpha.SetOnFinished(onFinishedFadeIn);
		
	}	
	
	private void onFinishedFadeIn () {
	
	}
	
	public void onLeaveThisMenu (GameObject nextMenu) {
		// Kept for onFinishedFadeOut; a second call before the fade ends replaces the target.
		this.nextMenu = nextMenu;
		
		TweenAlpha tweenAlpha = helpMenuPanel.GetComponent<TweenAlpha>();
		tweenAlpha.PlayReverse();
		tweenAlpha.SetOnFinished(onFinishedFadeOut);
		
		// Requires this child path under the help panel; the settings widget is told to leave too.
		GameObject settingsUiWidget = helpMenuPanel.transform.Find("SettingsUiWidget/optionMenuEventListener").gameObject;
		OptionMenuEventListener optionMenuEventListener = settingsUiWidget.GetComponent<OptionMenuEventListener>();
		optionMenuEventListener.onLeaveThisMenu();
	}
	
	private void onFinishedFadeOut () {
		helpMenuPanel.SetActive(false);
		enableFlag = 0;
		
		nextMenu.SetActive(true);
	}	
	
	public void onFbButtonClicked () {
		
		if (facebookMgr.isLoggedIn()) {
			facebookMgr.logout();
		} else {
			facebookMgr.login(false);
		}
	}

	public void onShowConfirmPlayTutorialDialog (GameObject dialog) {
		dialog.SetActive(true);
		showConfirmPlayTutorialDialog = true;
	}

	public void onHideConfirmPlayTutorialDialog (bool playTutorial) {
		showConfirmPlayTutorialDialog = false;

		// Declining only closes the dialog state; accepting leaves to character selection with the
		// tutorial enabled and versus-tutorial presets loaded into the shared game settings.
		if (playTutorial) {
			onLeaveThisMenu(selectCharactePanel);

			TutorialManager.setEnableTutorial(true);
			GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
			PresetSettings.loadVersusTutorial(gameSetting);
		}
	}
}
