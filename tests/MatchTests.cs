/*
 * Plays whole and partial matches through MatchScene and checks the outcome in GamePlay,
 * GameSetting and the GameManager singleton. Campaign loads a preset level into the shared game
 * setting before a MatchScene is built, and PlaceAndWaitForFirstTouch carries a match past pawn
 * placement. Tests then drive the match with taps and shots, step the engine with EngineHost, and
 * wait on GAMESTATE changes through RunUntil. Match state is read from statics such as GamePlay,
 * so each test adjusts the setting before creating its scene. Most tests also require
 * EngineHost.errors to be empty at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MatchScene;

public class MatchTests : GameTest
{
	/// <summary>
	/// Player one is set to GOVERNMENT and player two to PROTESTER, then the preset for the given
	/// level is loaded and the level recorded, so the campaign level read after the match starts
	/// from this number.
	/// </summary>
	static GameSetting Campaign(int level)
	{
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		PresetSettings.loadCampaign(setting, level);
		setting.setCampaignLevel(level);
		GameManager.getSingleton().getHallOfFameData();
		return setting;
	}

	[Fact]
	public void ACampaignMatchIsPlayedToItsResult()
	{
		GameSetting setting = Campaign(1);
		// Player two cannot use its ability in this match, so only shots decide it.
		setting.setIsPlayerTwoCanUseAbility(false);
		MatchScene scene = new MatchScene();

		// The assertion fails if RunUntil reports that the placement state never came.
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		// One more frame passes before the protester count is compared with the setting, so the
		// opponent's pawns are expected to be placed by then.
		EngineHost.RunFrame();
		Assert.Equal(setting.getNumberOfPlayerTwoMobMember(), GamePlay.getMob(MobFaction.PROTESTER).getMobMemberCount());
		// A single tap places exactly one government pawn, and the auto-spawn button then brings
		// that side to 10.
		scene.Tap(new Vector3(0.5f, -0.8f, 0f));
		Assert.Equal(1, GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberCount());
		scene.ui.OnClickDownSideAutoSpawnButton();
		Assert.Equal(10, GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberCount());
		Assert.True(RunUntil(() => State() == GAMESTATE.FIND_FIRST_TOUCH));
		// This tap answers FIND_FIRST_TOUCH so that turns can begin.
		scene.Tap(new Vector3(0f, -0.8f, 0f));

		int humanShots = 0;
		// The 600-second cap on Time.time ends the loop if the match never reaches ENDGAME, and
		// the ENDGAME assertion after it then fails. Frames run only while it isn't the
		// government's turn to attack, so each government turn gets a scripted shot at suthep.
		while (State() != GAMESTATE.ENDGAME && Time.time < 600f)
		{
			if (State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK && GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT)
			{
				Mob mine = GamePlay.getMob(MobFaction.GOVERNMENT);
				// Pawns marked for destruction are skipped, so the shot comes from a pawn still in
				// play.
				GameObject shooter = mine.getMobMemberList().First(m => !m.GetComponent<MobMember>().isWillDestroy());
				scene.Shoot(shooter, scene.suthep.transform.position);
				humanShots++;
			}
			else EngineHost.RunFrame();
		}

		Assert.Empty(EngineHost.errors);
		Assert.Equal(GAMESTATE.ENDGAME, State());
		GameResult result = GameManager.getSingleton().getGameResult();
		// The expected winner is worked out from the board rather than from the result: a dead
		// suthep or a protester side with every member dead means a government win, and anything
		// else means the protesters won.
		bool won = scene.suthep.isDead() || GamePlay.getMob(MobFaction.PROTESTER).isAllMemberDead();
		Assert.Equal(won ? MobFaction.GOVERNMENT : MobFaction.PROTESTER, result.getWinnerStatistic().getMobFaction());
		// At least five human shots show that the loop really played several turns.
		Assert.True(humanShots >= 5);
		// A win moves the stored campaign level from 1 to 2. A loss leaves it at 1.
		Assert.Equal(won ? 2 : 1, GameManager.getSingleton().getHallOfFameData().getRedLeaderUsedStatistic().getCampaignLevel());
		// Two more frames give the finished match time to request the result scene.
		EngineHost.RunFrames(2);
		Assert.Equal("result", EngineHost.loadedScene);
	}

	/// <summary>Starts the match and plays the placement until the first-turn tap is awaited.</summary>
	static void PlaceAndWaitForFirstTouch(MatchScene scene)
	{
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		EngineHost.RunFrame();
		scene.ui.OnClickDownSideAutoSpawnButton();
		// When player two is human, its side also needs auto-spawn before the match moves on to
		// FIND_FIRST_TOUCH.
		if (!GameManager.getSingleton().getGameSetting().isPlayerTwoComputer()) scene.ui.OnClickUpSideAutoSpawnButton();
		Assert.True(RunUntil(() => State() == GAMESTATE.FIND_FIRST_TOUCH));
	}

	[Fact]
	public void TheComputerRollsForTheFirstTurnAndHitsItsTargetDespiteTheWind()
	{
		GameSetting setting = Campaign(5);
		setting.setIsPlayerTwoCanUseAbility(false);
		// With accuracy and one-shot probability both at 100, the computer's first shot is
		// expected to land. Its route must pass within 0.14 of the first government pawn, and that
		// pawn must be gone or marked for destruction once the turn passes.
		setting.setComputerAccuracy(100);
		setting.setOneShotProbability(100);
		MatchScene scene = new MatchScene();
		PlaceAndWaitForFirstTouch(scene);

		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		Assert.Equal(MobFaction.PROTESTER, GamePlay.getCurrentMobFactionTurn());
		GameObject target = GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberList()[0];
		Assert.True(RunUntil(() => State() == GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK));
		Assert.Equal(MobFaction.PROTESTER, GamePlay.getCurrentAttackerMob().GetComponent<MobMember>().faction);
		Assert.True(RunUntil(() => State() == GAMESTATE.PLAY_ANIMATE_MOTION));
		Assert.Contains(GamePlay.getBulletRoute(), p => Vector3.Distance(p, target.transform.position) < 0.14f);
		Assert.True(RunUntil(() => GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT));

		// The target may already be destroyed, so a null reference also counts as a hit.
		Assert.True(target == null || target.GetComponent<MobMember>().isWillDestroy());
		Assert.Equal(1, GamePlay.getMob(MobFaction.PROTESTER).getStatistic().getHitCount());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void EachMatchRollsItsWindUnderItsOwnCap()
	{
		GameSetting setting = Campaign(1);
		new MatchScene();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		// Level 1's cap is expected to be WIND_FORCE_SLOW. Forty rerolls on the same GamePlay give
		// many random draws, and each one must stay at or below that cap.
		for (int i = 0; i < 40; i++)
		{
			GamePlay.getWind().initialWind();
			Assert.True(GamePlay.getWind().getCurrentWindForce() <= WindForce.WIND_FORCE_SLOW);
		}
	}

	static GameObject PawnAt(MobFaction faction, Vector3 position)
	{
		// Picks the member closest to position. Tests pass the spot where a pawn was placed, so
		// this finds that pawn without relying on list order.
		return GamePlay.getMob(faction).getMobMemberList().OrderBy(m => Vector3.Distance(m.transform.position, position)).First();
	}

	[Fact]
	public void ADoubleHitIsReplayedAtHalfSpeedAndTheSkipButtonEndsAReplay()
	{
		// Government pawns stand in the lower half and protesters in the upper half. The shot from
		// (0,-0.8) toward (0,0.95) runs up the x=0 column through the protesters at y 0.5 and 0.8,
		// which gives the double hit.
		MatchScene scene = MatchScene.Versus(new[] { new Vector3(0f, -0.8f, 0f), new Vector3(0.6f, -0.6f, 0f), new Vector3(0.6f, -0.9f, 0f) },
			new[] { new Vector3(0f, 0.5f, 0f), new Vector3(0f, 0.8f, 0f), new Vector3(0.6f, 1f, 0f) });
		scene.Shoot(PawnAt(MobFaction.GOVERNMENT, new Vector3(0f, -0.8f, 0f)), new Vector3(0f, 0.95f, 0f));
		var seen = new System.Collections.Generic.List<GAMESTATE>();
		float replaySpeed = 0f;
		Assert.True(RunUntil(() =>
		{
			// Only changes of state are recorded, so a state that lasts many frames appears in
			// seen just once for that stretch.
			if (seen.Count == 0 || seen[seen.Count - 1] != State()) seen.Add(State());
			// Keeps the time scale seen during PLAY_REPLAY. It must be 0.5 there and back at 1
			// afterwards.
			if (State() == GAMESTATE.PLAY_REPLAY) replaySpeed = Time.timeScale;
			return State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK;
		}));
		// The sequence is checked from PLAY_COMBO_TAG onward, whatever states came before it.
		int combo = seen.IndexOf(GAMESTATE.PLAY_COMBO_TAG);
		Assert.Equal(new[] { GAMESTATE.PLAY_COMBO_TAG, GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY, GAMESTATE.PLAY_REPLAY, GAMESTATE.END_REPLAY, GAMESTATE.ENDTURN },
			seen.Skip(combo).Take(5).ToArray());
		Assert.Equal(0.5f, replaySpeed);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(MobFaction.PROTESTER, GamePlay.getCurrentMobFactionTurn());

		// The protester shot runs down x=0.6 through the government pawns at y -0.6 and -0.9, so a
		// replay starts again, and this time it is skipped.
		scene.Shoot(PawnAt(MobFaction.PROTESTER, new Vector3(0.6f, 1f, 0f)), new Vector3(0.6f, -1.05f, 0f));
		Assert.True(RunUntil(() => State() == GAMESTATE.PLAY_REPLAY));
		// Skipping must still restore time scale 1 and hand the turn back to the government.
		scene.gamePlay.skipReplayButton();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK, 0.5f));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(MobFaction.GOVERNMENT, GamePlay.getCurrentMobFactionTurn());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void AFastFirstDragIsSpacedEvenlyFromTheShooter()
	{
		// One government pawn and no protesters, so only that pawn can be dragged.
		MatchScene scene = MatchScene.Versus(new[] { new Vector3(0.5f, -0.8f, 0f) }, new Vector3[0]);
		GameObject pawn = PawnAt(MobFaction.GOVERNMENT, new Vector3(0.5f, -0.8f, 0f));
		// Half a second passes before the press. The mouse-down goes both to EngineHost and as
		// OnMouseDown to the pawn itself.
		EngineHost.RunFor(0.5f);
		EngineHost.MouseDown(scene.Screen(pawn.transform.position));
		pawn.SendMessage("OnMouseDown");
		EngineHost.RunFrame();
		// Dragging 0.45 above the pawn in one frame must give five route points with four gaps of
		// about 0.1, covering 0.4. The range from 0.099 to 0.101 absorbs float error.
		EngineHost.MouseMove(scene.Screen(pawn.transform.position + new Vector3(0f, 0.45f, 0f)));
		EngineHost.RunFrame();

		Assert.Equal(GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK, State());
		var route = GamePlay.getBulletRoute();
		Assert.Equal(5, route.Count);
		for (int i = 1; i < route.Count; i++) Assert.InRange(Vector3.Distance(route[i - 1], route[i]), 0.099f, 0.101f);
	}

	[Fact]
	public void ALeaderWithOneHitPointHitTwiceInAShotFalls()
	{
		// In this match suthep starts with one hit point, as the next assertion checks.
		MatchScene scene = MatchScene.Versus(new[] { new Vector3(0f, -0.8f, 0f) }, new Vector3[0], 4);
		Assert.Equal(1, scene.suthep.getHP());
		Vector3 leader = scene.suthep.transform.position;
		// The route goes to the leader, then 0.6 to its right, then back, so the bullet crosses
		// suthep twice. With one hit point, the two hits leave HP below zero and the match ends as
		// a government win.
		scene.Shoot(PawnAt(MobFaction.GOVERNMENT, new Vector3(0f, -0.8f, 0f)), leader, leader + new Vector3(0.6f, 0f, 0f), leader);
		Assert.True(RunUntil(() => State() == GAMESTATE.PLAY_REPLAY));
		// Skipping the replay brings the match to ENDGAME without waiting out the replay.
		scene.gamePlay.skipReplayButton();
		Assert.True(RunUntil(() => State() == GAMESTATE.ENDGAME));

		Assert.True(scene.suthep.getHP() < 0);
		Assert.Equal(MobFaction.GOVERNMENT, GameManager.getSingleton().getGameResult().getWinnerStatistic().getMobFaction());
		Assert.Empty(EngineHost.errors);
	}

	[Theory]
	[InlineData(GameTimeMode.NIGHT)]
	[InlineData(GameTimeMode.NOON)]
	public void ANightMatchLightsTheAttackingSideAndFogsTheFarHalf(GameTimeMode time)
	{
		// Both runs use campaign level 4, so the time mode is the only difference between them.
		GameSetting setting = Campaign(4);
		setting.setGameTimeMode(time);
		MatchScene scene = new MatchScene();
		PlaceAndWaitForFirstTouch(scene);
		scene.Tap(new Vector3(0f, -0.8f, 0f));
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		// A few extra frames pass before the lights and fog are checked.
		EngineHost.RunFrames(3);

		if (time == GameTimeMode.NIGHT)
		{
			// side is -1 when the government attacks from the lower half and 1 when the protesters
			// attack, so 0.95*side puts the spotlight over the attacker.
			float side = GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT ? -1f : 1f;
			Assert.True(scene.gamePlay.spotLightSprite.activeSelf);
			Assert.False(scene.gamePlay.spotLightSprite2.activeSelf);
			Assert.Equal(0.95f * side, scene.gamePlay.spotLightSprite.transform.position.y, 3);
			Assert.Equal(0.25f, RenderSettings.ambientLight.r, 3);
			Assert.True(scene.ui.fogPanel.activeSelf);
			Transform[] fog = scene.ui.fogPanel.GetComponentsInChildren<Transform>(true).Where(t => t.parent == scene.ui.fogPanel.transform).ToArray();
			Assert.Equal(setting.getFogCount(), fog.Length);
			// The count is rounded down to a multiple of seven. For example, with 30 fog pieces,
			// 30/7*7 is 28, and exactly 28 pieces must have y*side below -0.3, which places them
			// past 0.3 into the half away from the attacker.
			Assert.Equal(fog.Length / 7 * 7, fog.Count(f => f.position.y * side < -0.3f));
		}
		else
		{
			Assert.False(scene.gamePlay.spotLightSprite.activeSelf);
			Assert.False(scene.ui.fogPanel.activeSelf);
			Assert.False(scene.ui.specialAbilityLightSprite.activeSelf);
			Assert.False(scene.ui.bombLightSprite.activeSelf);
			Assert.False(scene.bullet.bulletLightSprite.activeSelf);
		}
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void QuittingAVersusMatchGivesItToPlayerTwoAndGoesBackToTheMenuBehindAnAd()
	{
		// An ad network is registered and initialized before the match, and five frames after the
		// quit no interstitial may be showing.
		AdsManager ads = AdsManager.getSingleton();
		ads.addAdNetwork(AdNetworkType.AD_NETWORK_UNITY_ADS);
		ads.initialize();
		MatchScene scene = MatchScene.Versus(new Vector3[0], new Vector3[0]);

		// Escape opens the quit dialog. Confirming gives the match to player two, the protesters
		// here, and shows the loading sprite.
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.RunFrame();
		Assert.True(scene.ui.quitConfirmDialogPanel.activeSelf);
		scene.ui.OnClickYesQuitConfirmButton();
		EngineHost.RunFrames(5);

		Assert.Equal(GAMESTATE.ENDGAME, State());
		Assert.Equal(MobFaction.PROTESTER, GameManager.getSingleton().getGameResult().getWinnerStatistic().getMobFaction());
		Assert.True(scene.ui.LoadingSprite.activeSelf);
		Assert.False(ads.isInterstitialAdShowing());
		Assert.Equal("mainMenu", EngineHost.loadedScene);
		// The menu scene is set to open on mainMenu, with the tutorial switched off.
		Assert.Equal("mainMenu", MainMenuManager.getFirstActiveMenu());
		Assert.False(TutorialManager.isEnableTutorial());
		Assert.Empty(EngineHost.errors);
	}
}
