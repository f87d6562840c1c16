/*
 * Runs the title menu: fades the panel in, plays the logo animation and a set of drifting clouds,
 * slides the stat, Facebook and remove-ads buttons in and out, and handles Facebook, purchase and
 * redeem clicks. Entry uses the same counter as the other menus: OnEnable hides the panel and the
 * fade-in starts on the second Update. Leaving is chained through tween callbacks: buttons slide
 * out, then the panel fades out, then the panel is deactivated and the stored next menu activated.
 * Escape is handed to the quit-confirm listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogoMenuEventListener : MonoBehaviour {
	
	public GameObject logoMenuPanel;
	public GameObject statButton;
	public GameObject facebookButton;
	
	public QuitConfirmEventListener quitConfirmEventListener;
	public GameObject gameLogo;
	public GameObject cloudAnimationSprite1;
	public GameObject cloudAnimationSprite2;
	
	/// <summary>
	/// Holds the 20 cloud clones made in Start; they are reused on every entry.
	/// </summary>
	private List<GameObject> cloudAnimations;

	private FacebookManager facebookMgr;
	private GameObject nextMenu;
	
	/// <summary>
	/// 1 on enable, fade-in on the Update that sees 2, then held at 3; reset to 0 after fade-out.
	/// </summary>
	private int enableFlag = 0;
	
	/// <summary>
	/// Makes the switch to the "Invite" label happen once per enable; the label is not switched
	/// back in this class.
	/// </summary>
	private bool fbLoggedIn = false;

	public GameObject removeAdsButtonObj;
	public GameObject redeemButtonObj;

	// Use this for initialization
	void Awake () {	
		facebookMgr = FacebookManager.getSingleton();
		cloudAnimations = new List<GameObject>();
	}
	
	void Start () {
		
		// Ten iterations of two clones each give 20 clouds parented to the panel.
		for (int i=0; i<10; i++) {
			GameObject cloudAnimation = NGUITools.AddChild(logoMenuPanel, cloudAnimationSprite1);
			cloudAnimations.Add(cloudAnimation);
			
			GameObject cloudAnimation2 = NGUITools.AddChild(logoMenuPanel, cloudAnimationSprite2);
			cloudAnimations.Add(cloudAnimation2);
		}
		
	}

	// Update is called once per frame
	void Update () {
		
		if (enableFlag == 2) {
			onEnterThisMenu();
		}
		
		if (enableFlag < 3) {
			enableFlag++;
		}
		
		if (Input.GetKeyUp(KeyCode.Escape)) {
			quitConfirmEventListener.onEscapeKeyUp();
		}

		if (facebookMgr.isLoggedIn() && (!fbLoggedIn)) {
			facebookButton.GetComponentInChildren<UILabel>().text = Localization.Get("Invite");
			fbLoggedIn = true;
		}

		// Checked every frame, so the button hides as soon as the no-ads purchase is recorded.
		removeAdsButtonObj.SetActive(!InAppPurchase.getSingleton().isAlreadyBuyNoAds());


	}
	
	void OnEnable () {
		enableFlag = 1;
		fbLoggedIn = false;
		
		UIPanel panel = logoMenuPanel.GetComponent<UIPanel>();
		panel.alpha = 0;
		
	}
	
	private void onEnterThisMenu () {
		
		TweenAlpha tweenAlpha = logoMenuPanel.GetComponent<TweenAlpha>();
		tweenAlpha.PlayForward();
		tweenAlpha.SetOnFinished(onFinishedFadeIn);
		
		foreach(GameObject cloudAnimation in cloudAnimations) {
			playCloudAnimation(cloudAnimation);
		}
		
		TweenAlpha logoTweenAlpha = gameLogo.GetComponent<TweenAlpha>();
		// Reset first so the logo fades and scales from its start every time the menu is entered.
		logoTweenAlpha.ResetToBeginning();
		logoTweenAlpha.PlayForward();
		
		TweenScale logoTweenScale = gameLogo.GetComponent<TweenScale>();
		logoTweenScale.ResetToBeginning();
		logoTweenScale.PlayForward();
	
		SoundManager soundManager = SoundManager.getSingleton();
		soundManager.playBackgroundMusic("01 BgmEncourage");
	}	
	
	public void onLeaveThisMenu (GameObject nextMenu) {
		this.nextMenu = nextMenu;
		
		TweenPosition tweenStatPosition = statButton.GetComponent<TweenPosition>();
		tweenStatPosition.PlayReverse();
		
		TweenPosition tweenFbPosition = facebookButton.GetComponent<TweenPosition>();
		tweenFbPosition.PlayReverse();

		TweenPosition noAdsPosition = removeAdsButtonObj.GetComponent<TweenPosition>();
		noAdsPosition.PlayReverse();

		// Only the Facebook button's tween drives the next stage; the other two buttons' tweens
		// are not waited for.
		tweenFbPosition.SetOnFinished(onFinishedMoveOut);
		
		GameObject settingsUiWidget = logoMenuPanel.transform.Find("SettingsUiWidget/optionMenuEventListener").gameObject;
		OptionMenuEventListener optionMenuEventListener = settingsUiWidget.GetComponent<OptionMenuEventListener>();
		optionMenuEventListener.onLeaveThisMenu();
	}
	
	private void onFinishedFadeIn () {
		
		TweenPosition tweenStatPosition = statButton.GetComponent<TweenPosition>();
		tweenStatPosition.PlayForward();
		
		TweenPosition tweenFbPosition = facebookButton.GetComponent<TweenPosition>();
		tweenFbPosition.PlayForward();

		TweenPosition noAdsPosition = removeAdsButtonObj.GetComponent<TweenPosition>();
		noAdsPosition.PlayForward();

		// As with leaving, the Facebook button's tween alone signals that the buttons are in.
		tweenFbPosition.SetOnFinished(onFinishedMoveIn);
		
	}
	
	private void onFinishedMoveOut () {
		
		TweenAlpha tweenAlpha = logoMenuPanel.GetComponent<TweenAlpha>();
		// The panel fades out only after the buttons have slid away.
		tweenAlpha.PlayReverse();
		tweenAlpha.SetOnFinished(onFinishedFadeOut);

	}
	
	private void onFinishedMoveIn () {
		
	}
	
	private void onFinishedFadeOut () {
		logoMenuPanel.SetActive(false);
		enableFlag = 0;	
		
		nextMenu.SetActive(true);
	}	
	
	public void onFacebookButtonClicked () {
		
		if (facebookMgr.isLoggedIn()) {
			facebookMgr.inviteFriends(Localization.Get("inviteFriends"), Localization.Get("inviteMessage"));
		} else {
			facebookMgr.login(false);
		}
		
		
	}
	
	private void playCloudAnimation(GameObject obj) {
		TweenPosition tweenPosition = obj.GetComponent<TweenPosition>();
		UISprite uiSprite = obj.GetComponent<UISprite>();
		
		// Each run picks a new scale and height. Clouds below y 300 start at a random x, higher
		// ones at the right edge; all end at the left edge, each offset by half the scaled width
		// so the sprite is fully off at the end. For example, width 200 and scale 1.5 give an
		// offset of 150, so a high cloud moves from 534 to -534.
		float randomScale = GameUtility.getRandomFloatValue(0.5f,2f);
		obj.transform.localScale = new Vector3(randomScale,randomScale,1);
		int randomY = GameUtility.randomInclusiveMinExclusiveMax(-512, 512);
		
		if (randomY < 300) {
			int randomX2 = GameUtility.randomInclusiveMinExclusiveMax(50, 384);
			tweenPosition.from = new Vector3(randomX2+(uiSprite.width/2 * randomScale),randomY,0);
			tweenPosition.to = new Vector3(-384-(uiSprite.width/2 * randomScale),randomY,0);
			
		} else {
			tweenPosition.from = new Vector3(384+(uiSprite.width/2 * randomScale),randomY,0);
			tweenPosition.to = new Vector3(-384-(uiSprite.width/2 * randomScale),randomY,0);						
		}
		
		// Duration and delay are random per run, so clouds spread out instead of moving together.
		tweenPosition.duration = GameUtility.randomInclusiveMinExclusiveMax(10,20);
		tweenPosition.delay = GameUtility.getRandomFloatValue(0f,5f);
		tweenPosition.ResetToBeginning();
		// The finish callback replays the cloud, so each one keeps looping.
		tweenPosition.SetOnFinished(onDonePlayCloudAnimation);
		tweenPosition.PlayForward();
	}
	
	public void onDonePlayCloudAnimation () {
		// UITweener.current is the tween that just finished, so that same cloud is randomized
		// again and replayed.
		playCloudAnimation(UITweener.current.gameObject);
	}


	//Click on No Ads BuyButton
	public void onNoAdsClicked()
	{
		// Starts the no-ads purchase; the button disappears through the check in Update.
		InAppPurchase.getSingleton().buyNoAds();
	}

	//Click on Redeem Button
	public void onRedeemClicked()
	{
		Debug.Log("Redeem Click!");
		InAppPurchase.getSingleton().redeemItems();
	}


}
