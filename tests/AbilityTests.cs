/*
 * These tests cover the special-ability cards in a match: the bomb, the vertical line and the
 * computer opponent's choice of card. Each test builds a board through MatchScene, then steps
 * frames with EngineHost while driving the UI the way a player would. It asserts the GAMESTATE
 * sequence, which pawns are gone and the leaders' cooldown flags. A removed pawn is detected with
 * == null, which the engine's Object equality treats as true once the object is destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MatchScene;

public class AbilityTests : GameTest
{
	[Fact]
	public void ABombKillsTheEnemiesInItsAreaAndTheCardsCoolDown()
	{
		// The lower pawn belongs to the side that presses downMobStageButton. The two upper pawns
		// at x -0.1 and 0.1, y 0.7 are the bomb's targets, so Take(2) captures exactly them before
		// anything is destroyed.
		MatchScene scene = MatchScene.Versus(new[] { new Vector3(0f, -0.8f, 0f) }, new[] { new Vector3(-0.1f, 0.7f, 0f), new Vector3(0.1f, 0.7f, 0f) });
		EngineHost.RunFor(0.5f);
		GameObject[] inArea = GamePlay.getMob(MobFaction.PROTESTER).getMobMemberList().Take(2).ToArray();

		scene.ui.onStatgeButtonClick("downMobStageButton");
		EngineHost.RunFrame();
		Assert.Equal(GAMESTATE.SELECT_SPECIAL_ABLITY, State());
		scene.ui.selectSpecialAbility("bombAblity");
		EngineHost.RunFrame();
		// The aim follows the pointer, so the pointer is moved to (0, 0.7), between the two
		// targets, and a frame is run before selectAbilityEffectPoint confirms that point.
		EngineHost.MouseMove(scene.Screen(new Vector3(0f, 0.7f, 0f)));
		EngineHost.RunFrame();
		scene.ui.selectAbilityEffectPoint();
		EngineHost.RunFrame();
		Assert.Equal(GAMESTATE.PLAY_CUTSCENE, State());
		EngineHost.RunFrame();
		Assert.True(scene.ui.specialAbilityCutscenePanel.activeSelf);
		Assert.True(RunUntil(() => State() == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY));
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));

		// The captured references stay valid after destruction. Comparing them with null tests
		// whether the engine destroyed each one.
		Assert.All(inArea, pawn => Assert.True(pawn == null));
		Assert.True(GamePlay.getMob(MobFaction.PROTESTER).getMobMemberCount() <= 3);
		MobLeader leader = scene.yingluck;
		// Playing the bomb flags both cards as used, so the two cards share a cooldown after any
		// play.
		Assert.True(leader.isAlreadyUseAllBomb());
		Assert.True(leader.isAlreadyUseAllVeriticalDestroy());
		// Each ShootAside spends one turn of the side to move. Starting on the protesters' turn,
		// three calls go protester, government, protester. That leaves the government to move
		// after spending one turn, and the line card is still cooling down.
		for (int turn = 0; turn < 3; turn++) scene.ShootAside();
		Assert.Equal(MobFaction.GOVERNMENT, GamePlay.getCurrentMobFactionTurn());
		Assert.True(leader.isAlreadyUseAllVeriticalDestroy());
		// Two more calls spend a second government turn. Now the line card is back, while the bomb
		// stays spent for the rest of the match.
		for (int turn = 0; turn < 2; turn++) scene.ShootAside();
		Assert.Equal(MobFaction.GOVERNMENT, GamePlay.getCurrentMobFactionTurn());
		Assert.False(leader.isAlreadyUseAllVeriticalDestroy());
		Assert.True(leader.isAlreadyUseAllBomb());
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void TheGovernmentsVerticalLineKillsTheProtestersOnItsLine()
	{
		MatchScene scene = MatchScene.Versus(new[] { new Vector3(0.5f, -0.6f, 0f) }, new[] { new Vector3(0.5f, 0.5f, 0f), new Vector3(0.5f, 1f, 0f), new Vector3(-0.5f, 0.7f, 0f) });
		EngineHost.RunFor(0.5f);
		GameObject[] protesters = GamePlay.getMob(MobFaction.PROTESTER).getMobMemberList().ToArray();
		// Pawns within 0.18 of x 0.5 count as on the line. That picks the protesters at (0.5, 0.5)
		// and (0.5, 1), but not the one at x -0.5.
		GameObject[] onLine = protesters.Where(pawn => Mathf.Abs(pawn.transform.position.x - 0.5f) < 0.18f).ToArray();
		int governments = GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberCount();

		scene.ui.onStatgeButtonClick("downMobStageButton");
		EngineHost.RunFrame();
		scene.ui.selectSpecialAbility("verticalDestroy");
		EngineHost.RunFrame();
		EngineHost.MouseMove(scene.Screen(new Vector3(0.5f, 0.7f, 0f)));
		EngineHost.RunFrame();
		scene.ui.selectAbilityEffectPoint();
		Assert.True(RunUntil(() => State() == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY));
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));

		Assert.Equal(MobFaction.PROTESTER, GamePlay.getCurrentMobFactionTurn());
		Assert.True(onLine.Length >= 2);
		// The pawns that are gone are exactly the on-line ones, in list order. The pawn at x -0.5
		// survives.
		Assert.Equal(onLine, protesters.Where(pawn => pawn == null));
		// The government pawn at (0.5, -0.6) sits in the same column but survives, so the line
		// only hits the other side.
		Assert.Equal(governments, GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberCount());
		Assert.Empty(EngineHost.errors);
	}

	/// <summary>Player one shoots aside each turn until the computer has played a card, for at most six turns.</summary>
	static bool PlayUntilTheComputersCard(MatchScene scene)
	{
		// The flag is set inside the RunUntil predicate, so a protester cutscene seen on any frame
		// counts. RunUntil itself only stops when the government is again waiting to attack.
		bool cutscene = false;
		for (int turn = 0; turn < 6 && !cutscene; turn++)
		{
			Assert.True(RunUntil(() =>
			{
				cutscene |= State() == GAMESTATE.PLAY_CUTSCENE && GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER;
				return State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK && GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT;
			}));
			// No card yet, so player one passes the turn back without hitting anything. After six
			// turns the loop gives up and returns false.
			if (!cutscene) scene.ShootAside();
		}
		return cutscene;
	}

	[Fact]
	public void TheComputersBombIsAimedOnTheBoardPlaneAtAClusterAwayFromTheCentre()
	{
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		PresetSettings.loadVersusComputer(setting);
		setting.setNumberOfMobMember(5);
		// A 100 probability makes the computer play a card at its first chance. Accuracy 0 is used
		// here together with the check that the bomb still lands on the cluster.
		setting.setComputerUseSpecialAbilityProbability(100);
		setting.setComputerAccuracy(0);
		MatchScene scene = new MatchScene();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		EngineHost.RunFrame();
		// The first two taps are spread apart. The last three, around x -0.23 to -0.62 and y -0.84
		// to -1.16, form the cluster away from the centre that the bomb should target.
		Vector3[] pawns = { new Vector3(0.9f, -0.4f, 0f), new Vector3(0.5f, -1.4f, 0f), new Vector3(-0.23f, -0.84f, 0f), new Vector3(-0.56f, -0.87f, 0f), new Vector3(-0.62f, -1.16f, 0f) };
		foreach (Vector3 pawn in pawns) scene.Tap(pawn);
		Assert.True(RunUntil(() => State() == GAMESTATE.FIND_FIRST_TOUCH));
		GameObject[] inCluster = GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberList().Skip(2).ToArray();

		Assert.True(PlayUntilTheComputersCard(scene));
		Assert.Equal(ABILITYTYPE.BOMB, scene.suthep.getCurrentAbilityType());
		// A zero z means the aim point lies on the board plane rather than somewhere off it along
		// the camera ray.
		Assert.Equal(0f, scene.suthep.getAbilityEffectPoint().z);
		Assert.True(inCluster.Count(pawn => pawn == null) >= 2);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void TheComputerPlaysACardAfterItsFirstTurn()
	{
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		PresetSettings.loadCampaign(setting, 3);
		setting.setComputerUseSpecialAbilityProbability(100);
		MatchScene scene = new MatchScene();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		EngineHost.RunFrame();
		scene.ui.OnClickDownSideAutoSpawnButton();
		Assert.True(RunUntil(() => State() == GAMESTATE.FIND_FIRST_TOUCH));

		Assert.True(PlayUntilTheComputersCard(scene));
		// Whichever card the computer played, the bomb must read as used afterwards, as in the
		// shared cooldown above.
		Assert.NotEqual(ABILITYTYPE.NONE, scene.suthep.getCurrentAbilityType());
		Assert.True(scene.suthep.isAlreadyUseAllBomb());
		Assert.Empty(EngineHost.errors);
	}
}
