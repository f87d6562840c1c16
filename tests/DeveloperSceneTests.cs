/*
 * Drives developer-only components and test-scene scripts through scripted frames, and checks what
 * they leave behind in saved data, in managers and in the scene. Each test builds blank objects
 * with Make or AddAt, sets the public fields the scene would set, and feeds input through
 * EngineHost's typed text, clicked buttons, key presses and timed frames. The save-data test calls
 * Restart twice, so only values that were persisted can pass its later assertions. Each test ends
 * by checking that EngineHost logged no errors.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DeveloperSceneTests : GameTest
{
	[Fact]
	public void TheSaveDataEditorWritesWhatTheGameReadsOnTheNextStart()
	{
		// The purchase object is created before the first frame, so it is already in the scene
		// when its singleton is asked to initialise purchasing.
		Make("inAppPurchase").AddComponent<InAppPurchase>();
		EditSaveDataScript editor = Make("editSaveData").AddComponent<EditSaveDataScript>();
		// These values are read back after the restart: campaign level 4 on the red leader, and
		// the single combo entry 7 as combo count 2.
		editor.campaignLevel = 4;
		editor.surCombo.Add(7);
		EngineHost.RunFrame();
		InAppPurchase.getSingleton().InitializePurchasing();
		// GameTest points persistentDataPath at a folder of this test's own. The folder's
		// existence is checked here so that the later false check shows onClearAdsClick deleting
		// it, not that it was never made.
		string purchases = Path.Combine(Application.persistentDataPath, "Unity", "UnityPurchasing");
		Assert.True(Directory.Exists(purchases));

		editor.onUnlockRedClicked();
		// onSubmitYellowCampaignLevel reads its text from the static UIInput.current, so that
		// static is set first. The "3" comes back as the yellow leader's campaign level after the
		// restart.
		UIInput.current = Make("yellowLevel").AddComponent<UIInput>();
		UIInput.current.value = "3";
		editor.onSubmitYellowCampaignLevel();
		editor.clearSetting();
		editor.onClearAdsClick();
		Assert.False(Directory.Exists(purchases));

		// Restart fails on any error logged so far, saves PlayerPrefs and resets the engine and
		// statics, so the checks below see only what was persisted.
		Restart();
		HallOfFameData data = GameManager.getSingleton().getHallOfFameData();
		Assert.True(data.getRedLeaderUsedStatistic().isWinCampaignMode());
		Assert.Equal(4, data.getRedLeaderUsedStatistic().getCampaignLevel());
		// The test never sets a best score of 100 or the survival unlock itself, so both come from
		// the editor calls above.
		Assert.Equal(100, data.getRedLeaderUsedStatistic().getSurvivalModePlayStatistic().getBestScore());
		Assert.Equal(7, data.getRedLeaderUsedStatistic().getSurvivalModePlayStatistic().getComboCount(2));
		Assert.Equal(3, data.getYellowLeaderUsedStatistic().getCampaignLevel());
		Assert.True(data.isUnlockedSurvivalMode());
		// Music settings are read only after the menu managers exist and have run a frame.
		MenuScene.Managers();
		EngineHost.RunFrame();
		Assert.False(SoundManager.getSingleton().isBackgroundMusicEnable());

		// A new editor is needed because the restart cleared every object, the earlier editor
		// included.
		editor = Make("editSaveData").AddComponent<EditSaveDataScript>();
		EngineHost.RunFrame();
		// Clearing all data and restarting brings back a locked survival mode, campaign level 1
		// and an enabled tutorial.
		editor.onClearAllDataClicked();
		Restart();
		data = GameManager.getSingleton().getHallOfFameData();
		Assert.False(data.isUnlockedSurvivalMode());
		Assert.Equal(1, data.getRedLeaderUsedStatistic().getCampaignLevel());
		TutorialManager.loadTutorialData();
		Assert.True(TutorialManager.isEnableTutorial());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void TheTestScenesDriveTheirManagers()
	{
		// The menu managers come first because the test-scene scripts below use them.
		MenuScene.Managers();
		GameObject root = Make("testScene");
		TestVibration vibration = Make("testVibration", root).AddComponent<TestVibration>();
		EngineHost.RunFrame();
		// guiTyped maps a GUI field's rect to the text typed into it, so these rects must match
		// the fields TestVibration draws.
		EngineHost.guiTyped[new Rect(100, 0, 200, 50)] = "1";
		EngineHost.guiTyped[new Rect(100, 50, 200, 50)] = "0.5";
		EngineHost.guiClicked.Add("Vibrate!");
		EngineHost.RunFor(1.5f);
		Assert.Equal(2, EngineHost.vibrations);
		// The second run is stopped after one frame, so it adds a single vibration and the total
		// is 3.
		EngineHost.guiClicked.Add("Vibrate!");
		EngineHost.RunFrame();
		EngineHost.guiClicked.Add("Stop");
		EngineHost.RunFor(1.5f);
		Assert.Equal(3, EngineHost.vibrations);

		Animator animator = Make("character", root).AddComponent<Animator>();
		// A controller is set beforehand so the first swap can be seen to clear it.
		animator.runtimeAnimatorController = new RuntimeAnimatorController();
		animator.gameObject.AddComponent<TestSwapAnimationSprite>();
		EngineHost.RunFrame();
		EngineHost.guiClicked.Add("swap");
		EngineHost.RunFrame();
		Assert.Null(animator.runtimeAnimatorController);
		// Swaps alternate: the first loads char4, the second char1.
		Assert.Contains("load animations/test/char4", EngineHost.log);
		EngineHost.guiClicked.Add("swap");
		EngineHost.RunFrame();
		Assert.Contains("load animations/test/char1", EngineHost.log);

		AddAt<UILabel>(root, "stateLabel");
		TestTutorialManager stepper = Make("testTutorialManager", root).AddComponent<TestTutorialManager>();
		stepper.tutorialManager = Make("tutorialManager", root).AddComponent<TutorialManager>();
		Make("gameStateChanger", root).AddComponent<GameStateChanger>();
		// Two frames are run each time because a queued state is applied in LateUpdate, so the
		// label shows it a frame later.
		EngineHost.RunFrames(2);
		Assert.Equal("INITIAL", root.transform.Find("stateLabel").GetComponent<UILabel>().text);
		foreach (GAMESTATE expected in new[] { GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT, GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION, GAMESTATE.FIND_FIRST_ACTIVE_MOB_COUNT_DOWN })
		{
			stepper.onNextButtonClicked();
			EngineHost.RunFrames(2);
			Assert.Equal(expected.ToString(), root.transform.Find("stateLabel").GetComponent<UILabel>().text);
		}

		TestFacebookScript facebook = Make("testFacebook", root).AddComponent<TestFacebookScript>();
		facebook.facebookUi = ServiceTests.ShareDialog(root);
		facebook.loginButton = Make("loginButton", root);
		facebook.logoutButton = Make("logoutButton", root);
		// The leaderboard clones this object, and the clone is found by Unity's "(Clone)" suffix.
		// Its friendName label must sit at that path for the text check to work.
		facebook.friendDetailPrefab = Make("friendDetail");
		AddAt<UILabel>(facebook.friendDetailPrefab, "friendName");
		AddAt<UITexture>(facebook.friendDetailPrefab, "profilePicture");
		EngineHost.RunFrame();
		facebook.login();
		EngineHost.RunFrame();
		Assert.False(facebook.loginButton.activeSelf);
		Assert.True(facebook.logoutButton.activeSelf);
		facebook.postScore("250");
		facebook.shareMessage();
		facebook.inviteFriends();
		EngineHost.RunFrame();
		facebook.getLeaderBoard();
		EngineHost.RunFrame();
		// With one posted score the only row reads rank 1, the local player and the 250 posted
		// above.
		Assert.Equal("1 Local Player: 250", GameObject.Find("friendDetail(Clone)").transform.Find("friendName").GetComponent<UILabel>().text);
		facebook.sharePhoto();
		EngineHost.RunFrames(2);
		Assert.True(facebook.facebookUi.isEnable());
		facebook.logout();
		Assert.True(facebook.loginButton.activeSelf);

		UIAtlas reference = Make("referenceAtlas", root).AddComponent<UIAtlas>();
		GameObject hdAtlas = new GameObject("hdAtlas");
		hdAtlas.AddComponent<UIAtlas>();
		// The loader finds the HD atlas through the resources table at this path.
		EngineHost.resources["textures/test/hdAtlas"] = hdAtlas;
		LoadSceneAndAtlas loader = Make("loadSceneAndAtlas", root).AddComponent<LoadSceneAndAtlas>();
		loader.referenceAtlas = reference;
		loader.loadLabel = Make("loadLabel", root).AddComponent<UILabel>();
		EngineHost.RunFrames(3);
		Assert.Equal("loadDone", loader.loadLabel.text);
		Assert.Same(hdAtlas.GetComponent<UIAtlas>(), reference.replacement);
		// No scene is loaded until Escape is pressed, and then testSwapAtlas loads two frames
		// later.
		Assert.Null(EngineHost.loadedScene);
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.RunFrames(2);
		Assert.Equal("testSwapAtlas", EngineHost.loadedScene);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void SmallUiPartsFollowTheirInputs()
	{
		MenuScene.Managers();
		GameObject item = Make("scrollItem");
		item.AddComponent<ScrollableItemSoundPlayer>();
		GameObject root = Make("UI Root");
		FixScreenWidthUi fix = root.AddComponent<FixScreenWidthUi>();
		EnableObject toggled = Make("toggled").AddComponent<EnableObject>();
		GameObject leaves = Make("leafParticle");
		leafParticleController leaf = leaves.AddComponent<leafParticleController>();
		ParticleSystem first = Make("leafType1Particle", leaves).AddComponent<ParticleSystem>();
		Make("leafType2Particle", leaves).AddComponent<ParticleSystem>();
		EngineHost.RunFrame();

		// The UI root's height is scaled so the width stays 768: for example, a 1280x720 screen
		// gives round(768*720/1280) = 432.
		Assert.Equal(Mathf.RoundToInt(768f * Screen.height / Screen.width), root.GetComponent<UIRoot>().manualHeight);
		// The item sits at x 0.5 for three frames, then crosses to 0 and to -0.5. After that the
		// sound manager is expected to hold two audio sources.
		item.transform.position = new Vector3(0.5f, 0f, 0f);
		EngineHost.RunFrames(3);
		item.transform.position = Vector3.zero;
		EngineHost.RunFrame();
		item.transform.position = new Vector3(-0.5f, 0f, 0f);
		EngineHost.RunFrame();
		Assert.Equal(2, SoundManager.getSingleton().GetComponents<AudioSource>().Length);

		toggled.disableObject();
		Assert.False(toggled.gameObject.activeSelf);
		toggled.enableObject();
		Assert.True(toggled.gameObject.activeSelf);

		leaf.setSpeed(LeafSpeed.LEAF_SPEED_FAST);
		leaf.setDirection(LeafDirection.LEAF_DIR_SOUTH_WEST);
		// South-west turns the leaf object to 315 degrees about z, compared to two decimal places.
		Assert.Equal(315f, leaves.transform.localEulerAngles.z, 2);
		float fast = first.main.startSpeed.constant;
		leaf.setSpeed(LeafSpeed.LEAF_SPEED_SLOW);
		// Slow is still a positive speed, just below fast.
		Assert.True(fast > first.main.startSpeed.constant);
		Assert.True(first.main.startSpeed.constant > 0f);
		// Emission is still on at 3.1 seconds and off one second later.
		EngineHost.RunFor(3.1f);
		Assert.True(first.emission.enabled);
		EngineHost.RunFor(1f);
		Assert.False(first.emission.enabled);
		Assert.Empty(EngineHost.errors);
	}
}
