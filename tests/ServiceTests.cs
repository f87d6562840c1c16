/*
 * Covers the service managers: the interstitial ad fallback, the no-ads purchase and how long it
 * lasts, Facebook login, posting and the scoreboard, the push notification singleton, the sound
 * pool and vibration. Static counters and failure flags such as Advertisement.shown, showFails and
 * StandInBilling decide how each service responds. EngineHost gathers the log, the errors, the
 * vibration count and the loaded scene for the assertions. Most tests end by asserting that no
 * errors were logged.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests : GameTest
{
	[Fact]
	public void InterstitialsGoToTheFirstReadyNetworkAndFallBackInListOrder()
	{
		new MenuScene();
		EngineHost.RunFrames(3);
		AdsManager ads = AdsManager.getSingleton();
		int closed = 0;
		string allFailed = null;
		// The close callback counts every round, including a round in which all networks fail.
		ads.setOnCurrentInterstiitialAdClosed(() => closed++);
		ads.setOnAllInterstitialAdFailed(message => allFailed = message);

		ads.showInterstitialAd();
		Assert.True(ads.isInterstitialAdShowing());
		EngineHost.RunFrames(2);
		// With every network ready, the first round goes to Unity Ads only, and the close callback
		// has run after two frames.
		Assert.Equal(1, Advertisement.shown);
		Assert.Equal(0, AdBuddizBinding.shown);
		Assert.Equal(1, closed);
		Assert.False(ads.isInterstitialAdShowing());

		// Once Unity Ads fails, the next round falls back to AdBuddiz.
		Advertisement.showFails = true;
		ads.showInterstitialAd();
		EngineHost.RunFrames(3);
		Assert.Equal(1, AdBuddizBinding.shown);
		Assert.Equal(2, closed);

		AdBuddizBinding.showFails = true;
		GoogleMobileAds.Api.InterstitialAd.showFails = true;
		// With all three networks failing, the all-failed message holds one line per network
		// reason in list order: Unity Ads first, then AdBuddiz's NO_MORE_AVAILABLE_ADS, then
		// AdMob's no fill.
		ads.showInterstitialAd();
		EngineHost.RunFrames(4);
		Assert.Equal(3, closed);
		string[] lines = allFailed.Split('\n');
		Assert.Equal(4, lines.Length);
		Assert.StartsWith("AD_NETWORK_UNITY_ADS:", lines[0]);
		Assert.Contains("NO_MORE_AVAILABLE_ADS", lines[1]);
		Assert.StartsWith("AD_NETWORK_ADMOB: No fill", lines[2]);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void RemovingAdsFailsUnpaidAndOncePaidHidesTheButtonAndSkipsTheAdsUntilClearAds()
	{
		GameManager.getSingleton().getGameSetting().setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK);
		ScoreResult score = AfterMatchTests.ScoreScene();
		GameObject logo = MenuScene.Panel("logoMenu");
		LogoMenuEventListener menu = Fill(Make("logoMenuEventListener", logo).AddComponent<LogoMenuEventListener>());
		menu.logoMenuPanel = logo;
		// Adds the tween components that the menu's buttons, logo and clouds use in their
		// animations.
		foreach (GameObject button in new[] { menu.statButton, menu.facebookButton, menu.removeAdsButtonObj }) button.AddComponent<TweenPosition>();
		Make("label", menu.facebookButton).AddComponent<UILabel>();
		menu.gameLogo.AddComponent<TweenAlpha>();
		menu.gameLogo.AddComponent<TweenScale>();
		foreach (GameObject cloud in new[] { menu.cloudAnimationSprite1, menu.cloudAnimationSprite2 })
		{
			cloud.AddComponent<UISprite>();
			cloud.AddComponent<TweenPosition>();
		}
		EngineHost.RunFrames(3);
		InAppPurchase purchase = InAppPurchase.getSingleton();
		purchase.InitializePurchasing();

		// Before any payment the purchase fails: OnPurchaseFailed is logged and the remove ads
		// button stays visible.
		menu.onNoAdsClicked();
		EngineHost.RunFrame();
		Assert.False(purchase.isAlreadyBuyNoAds());
		Assert.True(menu.removeAdsButtonObj.activeSelf);
		Assert.Contains(EngineHost.log, line => line.Contains("OnPurchaseFailed"));

		// Lets the next purchase go through, so the second click buys no-ads and hides the button.
		StandInBilling.PayNextPurchase();
		menu.onNoAdsClicked();
		EngineHost.RunFrame();
		Assert.True(purchase.isAlreadyBuyNoAds());
		Assert.False(menu.removeAdsButtonObj.activeSelf);
		menu.onRedeemClicked();

		// After three seconds the end button goes back to the main menu, and no ad network is
		// asked to show an ad.
		EngineHost.RunFor(3f);
		score.onEndButtonClicked();
		EngineHost.RunFrames(2);
		Assert.Equal(0, Advertisement.shown + AdBuddizBinding.shown + GoogleMobileAds.Api.InterstitialAd.shown);
		Assert.Equal("mainMenu", EngineHost.loadedScene);

		// After a restart the no-ads purchase is still in effect, so the score screen again shows
		// no ad.
		Restart();
		GameManager.getSingleton().getGameSetting().setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK);
		score = AfterMatchTests.ScoreScene();
		EngineHost.RunFrames(3);
		InAppPurchase.getSingleton().InitializePurchasing();
		Assert.True(InAppPurchase.getSingleton().isAlreadyBuyNoAds());
		EngineHost.RunFor(3f);
		score.onEndButtonClicked();
		EngineHost.RunFrames(2);
		Assert.Equal(0, Advertisement.shown + AdBuddizBinding.shown + GoogleMobileAds.Api.InterstitialAd.shown);

		// Clearing ads in the save data and restarting undoes the purchase.
		Make("editSaveData").AddComponent<EditSaveDataScript>().onClearAdsClick();
		Restart();
		Make("inAppPurchase").AddComponent<InAppPurchase>();
		EngineHost.RunFrame();
		InAppPurchase.getSingleton().InitializePurchasing();
		Assert.False(InAppPurchase.getSingleton().isAlreadyBuyNoAds());
		Assert.Empty(EngineHost.errors);
	}

	/// <summary>The share-photo dialog, as a menu panel holds it.</summary>
	public static FacebookUi ShareDialog(GameObject parent)
	{
		GameObject dialog = Make("facebookUi", parent);
		dialog.AddComponent<UIPanel>();
		dialog.AddComponent<Animation>();
		FacebookUi ui = dialog.AddComponent<FacebookUi>();
		// A 64 by 32 texture with no mipmaps serves as the logo for the share image.
		ui.gameLogoTexture = new Texture2D(64, 32, TextureFormat.RGB24, false);
		Make("screenshot", dialog).AddComponent<UITexture>().height = 400;
		Make("loadingWidget", dialog);
		Make("photoBackground", dialog).AddComponent<UISprite>();
		return ui;
	}

	[Fact]
	public void FacebookSignsInSharesPostsScoresListsTheScoreboardAndUploadsAScreenshot()
	{
		MenuScene.Managers();
		FacebookManager facebook = FacebookManager.getSingleton();
		// Calling getMyHighScore is expected to leave the user logged in, and logout clears it.
		facebook.initialize();
		Assert.True(facebook.isInitialized());
		facebook.getMyHighScore();
		EngineHost.RunFrame();
		Assert.True(facebook.isLoggedIn());
		facebook.logout();
		Assert.False(facebook.isLoggedIn());

		bool? loggedIn = null, shared = null;
		// The values start at -1 or null, so the test can tell whether each callback ran; an
		// invite is expected to report 0.
		long myScore = -1;
		int invited = -1, posted = 0;
		facebook.setOnLoginResult(ok => loggedIn = ok);
		facebook.setOnDoneShareMessageToFeed(ok => shared = ok);
		facebook.setOnGetMyScoreResult(value => myScore = value);
		facebook.setOnDoneInviteFriends(count => invited = count);
		facebook.setOnDonePostHighScore(() => posted++);
		facebook.login(true);
		EngineHost.RunFrame();
		Assert.True(loggedIn);
		facebook.inviteFriends("title", "message");
		facebook.shareMessageToFeed("name", "caption", "description");
		// The high score posted here is what getMyHighScore later returns and what the scoreboard
		// row shows.
		facebook.postHighScore(120);
		EngineHost.RunFrame();
		facebook.getMyHighScore();
		EngineHost.RunFrame();
		Assert.Equal(0, invited);
		Assert.True(shared);
		Assert.Equal(1, posted);
		Assert.Equal(120, myScore);

		GameObject board = MenuScene.Panel("scoreboard");
		Make("loadingSprite", board);
		Make("nameListScrollView", board);
		ScoreboardEventListener scoreboard = Make("scoreboardEventListener", board).AddComponent<ScoreboardEventListener>();
		scoreboard.scoreboardPanel = board;
		scoreboard.hallOfFamePanel = Make("hallOfFame");
		scoreboard.facebookUi = ShareDialog(board);
		GameObject row = Make("friendDetail");
		// Builds the row prefab with the child paths that the scoreboard fills: name, score, rank
		// number, the rank frames, the highlight and the picture.
		AddAt<UILabel>(row, "friendName", "scoreFrame/scoreLabel", "forthRankFrame/rankNumberLabel");
		foreach (string part in new[] { "firstRankFrame", "secondRankFrame", "thirdRankFrame", "playerHilight" }) Make(part, row);
		AddAt<UITexture>(row, "profilePicture");
		scoreboard.friendDetailPrefab = row;
		EngineHost.RunFrames(4);

		Transform list = board.transform.Find("nameListScrollView");
		// After four frames the scoreboard holds one row: the player, at first rank, highlighted,
		// with the loading sprite hidden.
		Assert.Equal(1, list.childCount);
		Transform first = list.GetChild(0);
		Assert.Equal("120", first.Find("scoreFrame/scoreLabel").GetComponent<UILabel>().text);
		Assert.True(first.Find("firstRankFrame").gameObject.activeSelf);
		Assert.True(first.Find("playerHilight").gameObject.activeSelf);
		Assert.False(board.transform.Find("loadingSprite").gameObject.activeSelf);

		FacebookUi share = scoreboard.facebookUi;
		share.captureScreenshot();
		EngineHost.RunFrame();
		Assert.True(share.isScreenshotReady());
		share.showShareScreenshotDialog();
		share.onShareButtonClicked("my board");
		EngineHost.RunFrames(2);
		Assert.True(share.isShareScreenshotSuccess());
		// Single() requires exactly one photo upload. Its message field is the text given to the
		// share button, and only the first four bytes of the image are checked.
		WWWForm upload = FB.photos.Values.Single();
		Assert.Equal("my board", upload.fields["message"]);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, upload.files["image"].Take(4).ToArray());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void PushNotificationsStartOnceWithTheOpenedHandler()
	{
		PushNotification first = Make("pushNotification").AddComponent<PushNotification>();
		EngineHost.RunFrame();
		// Loading a new scene must not remove the first instance. The second instance counts as
		// destroyed, because Unity's == reports a destroyed object as null.
		UnityEngine.SceneManagement.SceneManager.LoadScene("loading");
		GameObject second = Make("pushNotification");
		second.AddComponent<PushNotification>();
		EngineHost.RunFrames(2);

		Assert.True(first != null);
		Assert.True(second == null);
		Assert.Same(first, PushNotification.getSingleton());
		Assert.NotNull(OneSignal.notificationOpened);
		// Opening a notification with empty action and notification objects must not log any
		// error.
		OneSignal.notificationOpened(new OSNotificationOpenedResult { action = new OSNotificationAction(), notification = new OSNotification() });
		Assert.Empty(EngineHost.errors);
	}

	static int Playing(string clip)
	{
		// Counts the sources on the sound manager that are playing the named clip, skipping
		// sources that have no clip.
		return SoundManager.getSingleton().GetComponents<AudioSource>().Count(a => a.isPlaying && a.clip != null && a.clip.name == clip);
	}

	[Fact]
	public void SoundPlaysByClipNameInAPoolOfFiveAndVibrationRepeatsForItsDuration()
	{
		MenuScene.Managers();
		EngineHost.RunFrame();
		SoundManager sound = SoundManager.getSingleton();
		sound.playBackgroundMusic("01 BgmEncourage");
		Assert.Equal(1, Playing("01 BgmEncourage"));
		// Seven requests leave only five sources playing the clip.
		for (int i = 0; i < 7; i++) sound.playSoundEffect("05 SfxButton");
		Assert.Equal(5, Playing("05 SfxButton"));
		sound.setSoundEffectVolume(0.5f);
		Assert.All(sound.GetComponents<AudioSource>().Where(a => a.clip.name == "05 SfxButton"), a => Assert.Equal(0.5f, a.volume));
		sound.setEnableBackgroundMusic(false);
		Assert.Equal(0, Playing("01 BgmEncourage"));
		sound.setEnableBackgroundMusic(true);
		Assert.Equal(1, Playing("01 BgmEncourage"));
		EngineHost.RunFor(1.5f);
		// After 1.5 seconds the button effects have finished, while the music keeps playing.
		Assert.Equal(0, Playing("05 SfxButton"));

		UnityEngine.SceneManagement.SceneManager.LoadScene("gamePlay");
		// A second SoundManager in the new scene is destroyed within one frame. The original then
		// plays a clip that was added only to the second manager's effect list.
		SoundManager next = new GameObject("soundManager").AddComponent<SoundManager>();
		next.effectSounds.Add(new AudioClip { name = "13 SfxSetPiece" });
		EngineHost.RunFrame();
		Assert.True(next == null);
		sound.playSoundEffect("13 SfxSetPiece");
		Assert.Equal(1, Playing("13 SfxSetPiece"));

		VibrationManager vibration = VibrationManager.getSingleton();
		vibration.vibrate(2f, 0.5f);
		EngineHost.RunFor(3f);
		// The count of 4 matches 2 divided by 0.5.
		Assert.Equal(4, EngineHost.vibrations);
		vibration.vibrate(2f, 0.5f);
		EngineHost.RunFor(0.6f);
		// Stopping 0.6 seconds into a second call leaves two new pulses, for a total of 6.
		vibration.stopVibration();
		EngineHost.RunFor(2f);
		Assert.Equal(6, EngineHost.vibrations);
		vibration.setEnableVibration(false);
		// While vibration is disabled, vibrate() adds no pulses.
		vibration.vibrate();
		Assert.Equal(6, EngineHost.vibrations);
		Assert.Empty(EngineHost.errors);
	}
}
