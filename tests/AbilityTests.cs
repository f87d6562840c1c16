using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests : GameTest
{
	static GAMESTATE State() { return GameManager.getSingleton().getGameState(); }

	static bool RunUntil(System.Func<bool> done, float seconds = 30f)
	{
		float end = Time.time + seconds;
		while (!done() && Time.time < end) EngineHost.RunFrame();
		return done();
	}

	/// <summary>A versus match between two players, with the first pawns placed by hand and government to play first.</summary>
	static MatchScene Versus(Vector3[] governmentPawns, Vector3[] protesterPawns)
	{
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		PresetSettings.loadVersusComputer(setting);
		setting.setGamePlayMode(GamePlayMode.GAME_PLAY_MODE_VERSUS);
		setting.setPlayerTwoIsComputer(false);
		setting.setNumberOfMobMember(5);
		MatchScene scene = new MatchScene();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		EngineHost.RunFrame();
		foreach (Vector3 pawn in governmentPawns.Concat(protesterPawns)) scene.Tap(pawn);
		scene.ui.OnClickDownSideAutoSpawnButton();
		scene.ui.OnClickUpSideAutoSpawnButton();
		Assert.True(RunUntil(() => State() == GAMESTATE.FIND_FIRST_TOUCH));
		EngineHost.RunFor(0.6f);
		scene.Tap(new Vector3(0.9f, -1.4f, 0f));
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		return scene;
	}

	/// <summary>The side whose turn it is shoots sideways, then the game runs to the next turn.</summary>
	static void ShootAside(MatchScene scene)
	{
		MobFaction side = GamePlay.getCurrentMobFactionTurn();
		GameObject pawn = GamePlay.getMob(side).getMobMemberList().First(m => !m.GetComponent<MobMember>().isWillDestroy());
		Vector3 from = pawn.transform.position;
		scene.Shoot(pawn, new Vector3(from.x > 0 ? -1f : 1f, from.y, 0f));
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK && GamePlay.getCurrentMobFactionTurn() != side));
	}

	[Fact]
	public void ABombKillsTheEnemiesInItsAreaAndTheCardsCoolDown()
	{
		MatchScene scene = Versus(new[] { new Vector3(0f, -0.8f, 0f) }, new[] { new Vector3(-0.1f, 0.7f, 0f), new Vector3(0.1f, 0.7f, 0f) });
		EngineHost.RunFor(0.5f);
		GameObject[] inArea = GamePlay.getMob(MobFaction.PROTESTER).getMobMemberList().Take(2).ToArray();

		scene.ui.onStatgeButtonClick("downMobStageButton");
		EngineHost.RunFrame();
		Assert.Equal(GAMESTATE.SELECT_SPECIAL_ABLITY, State());
		scene.ui.selectSpecialAbility("bombAblity");
		EngineHost.RunFrame();
		EngineHost.MouseMove(scene.Screen(new Vector3(0f, 0.7f, 0f)));
		EngineHost.RunFrame();
		scene.ui.selectAbilityEffectPoint();
		EngineHost.RunFrame();
		Assert.Equal(GAMESTATE.PLAY_CUTSCENE, State());
		EngineHost.RunFrame();
		Assert.True(scene.ui.specialAbilityCutscenePanel.activeSelf);
		Assert.True(RunUntil(() => State() == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY));
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));

		Assert.All(inArea, pawn => Assert.True(pawn == null));
		Assert.True(GamePlay.getMob(MobFaction.PROTESTER).getMobMemberCount() <= 3);
		MobLeader leader = scene.yingluck;
		Assert.True(leader.isAlreadyUseAllBomb());
		Assert.True(leader.isAlreadyUseAllVeriticalDestroy());
		for (int turn = 0; turn < 3; turn++) ShootAside(scene);
		Assert.Equal(MobFaction.GOVERNMENT, GamePlay.getCurrentMobFactionTurn());
		Assert.True(leader.isAlreadyUseAllVeriticalDestroy());
		for (int turn = 0; turn < 2; turn++) ShootAside(scene);
		Assert.Equal(MobFaction.GOVERNMENT, GamePlay.getCurrentMobFactionTurn());
		Assert.False(leader.isAlreadyUseAllVeriticalDestroy());
		Assert.True(leader.isAlreadyUseAllBomb());
		Assert.Empty(EngineHost.errors);
	}
}
