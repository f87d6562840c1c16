/*
 * Plays a versus tutorial match on the simulated engine host and checks that the tutorial overlay
 * moves through its steps and then switches itself off. Tutorial builds the overlay objects under
 * tutorialPanel and links the two player objects to a TutorialManager, and Title reads the
 * dialog's title label. The test alternates player actions with RunUntil or frame runs, so each
 * change of state lands before the next assertion.
 */
using UnityEngine;
using Xunit;
using static MatchScene;

public class TutorialTests : GameTest
{
	/// <summary>The tutorial overlay, as the gamePlay scene holds it under "tutorialPanel".</summary>
	static TutorialManager Tutorial(MatchScene scene)
	{
		GameObject panel = GameObject.Find("tutorialPanel");
		TutorialManager tutorial = Make("tutorialManager", panel).AddComponent<TutorialManager>();
		tutorial.Suthep = scene.suthep.gameObject;
		tutorial.Yingluck = scene.yingluck.gameObject;
		AddAt<Renderer>(tutorial.Suthep, "suthepSprite", "yellowStageNormal");
		AddAt<Renderer>(tutorial.Yingluck, "yingluckSprite", "redStageNormal");
		tutorial.HitPoint = Make("hitPoint", panel).AddComponent<UIPanel>();
		tutorial.tutorialDialogPanel = Make("tutorialDialogPanel", panel);
		tutorial.tutorialDialogPanel.AddComponent<TweenAlpha>().duration = 0.3f;
		AddAt<UILabel>(tutorial.tutorialDialogPanel, "tutorialTitle", "tutorialDetail");
		MakePath(tutorial.tutorialDialogPanel, "okButton");
		// Each hint path gets an empty object chain, so the animation targets exist in the scene.
		foreach (string hint in new[] { "placePawnAnim/handWidget", "placePawnAnim/circleSprite", "attackAnim/handWidget/circleSprite",
			"windAnim/circleSprite", "stageAnim/circleSprite", "selectAbilityAnim/cardSelectSprite" })
			MakePath(panel, hint);
		AddAt<UISprite>(panel, "attackAnim/arrowSprite");
		return tutorial;
	}

	static string Title(TutorialManager tutorial)
	{
		return tutorial.tutorialDialogPanel.transform.Find("tutorialTitle").GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheTutorialWalksThroughItsStepsAndThenTurnsItselfOff()
	{
		// Player one is set to GOVERNMENT; the turn check further down relies on this.
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		PresetSettings.loadVersusTutorial(setting);
		MatchScene scene = new MatchScene();
		TutorialManager.setEnableTutorial(true);
		TutorialManager tutorial = Tutorial(scene);

		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		// A few frames pass after the state change so the dialog title can update.
		EngineHost.RunFrames(3);
		Assert.Equal("tttPlacePawn", Title(tutorial));
		Assert.True(GameObject.Find("placePawnAnim") != null);
		scene.Tap(new Vector3(0f, -0.8f, 0f));
		EngineHost.RunFrames(2);
		Assert.True(GameObject.Find("placePawnAnim") == null);
		scene.ui.OnClickDownSideAutoSpawnButton();
		Assert.True(RunUntil(() => State() == GAMESTATE.FIND_FIRST_TOUCH));
		// Two seconds with no input prove the game stays in FIND_FIRST_TOUCH until the tap comes.
		EngineHost.RunFor(2f);
		Assert.Equal(GAMESTATE.FIND_FIRST_TOUCH, State());
		scene.Tap(new Vector3(0.9f, -1.4f, 0f));
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		EngineHost.RunFrames(2);
		Assert.Equal(TutorialState.TUTORIAL_STATE_SHOW_ATTACK_ANIMATION, TutorialManager.getTutorialState());
		Assert.Equal("tttAttack", Title(tutorial));

		scene.ShootAside();
		EngineHost.RunFrames(2);
		Assert.Equal(TutorialState.TUTORIAL_STATE_SHOW_WIND_EXPLANATION, TutorialManager.getTutorialState());
		Assert.Equal("tttWind", Title(tutorial));
		// After four seconds of the wind explanation, the game must still be waiting for an
		// attack.
		EngineHost.RunFor(4f);
		Assert.Equal(GAMESTATE.WAIT_PLAYER_TO_ATTACK, State());
		// This waits until the turn is back with player one's faction, which is when the stage
		// step appears.
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK && GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT));
		EngineHost.RunFrames(2);
		Assert.Equal(TutorialState.TUTORIAL_STATE_CLICK_STAGE, TutorialManager.getTutorialState());

		scene.ui.onStatgeButtonClick("downMobStageButton");
		EngineHost.RunFrames(2);
		Assert.Equal(TutorialState.TUTORIAL_STATE_SELECT_ABILITY, TutorialManager.getTutorialState());
		scene.ui.selectSpecialAbility("bombAblity");
		EngineHost.RunFrames(2);
		Assert.Equal(TutorialState.TUTORIAL_STATE_FIRE_ABILITY, TutorialManager.getTutorialState());
		// The pointer is moved and a frame is run first, so the effect point is taken at that
		// world position.
		EngineHost.MouseMove(scene.Screen(new Vector3(0f, 0.8f, 0f)));
		EngineHost.RunFrame();
		scene.ui.selectAbilityEffectPoint();
		Assert.True(RunUntil(() => State() == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY));
		EngineHost.RunFrames(2);

		Assert.False(TutorialManager.isEnableTutorial());
		// The default of 1 means this passes only if "ttrOn" was actually stored as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("ttrOn", 1));
		Assert.Empty(EngineHost.errors);
	}
}
