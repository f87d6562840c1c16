/*
 * Runs whole matches in the survival and time attack modes against the computer by stepping the
 * engine frame by frame and polling the game state through State(). Mode must be called before a
 * MatchScene is built, because it writes the factions and the preset into the GameSetting held by
 * the GameManager singleton, and the scene reads them from there. RunUntil waits for a given
 * state, and ShootUntil fires player one's shots whenever the state has settled on player one's
 * turn. The assertions then read kills, scores, timers and the loaded scene from GamePlay,
 * GameManager and EngineHost.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static MatchScene;

public class ModeTests : GameTest
{
	/// <summary>
	/// The default factions are set before the preset runs, so a preset can replace them, as the
	/// bomb test does by swapping the sides inside its lambda. Player two's ability is turned off
	/// after the preset, so no preset can turn it back on.
	/// </summary>
	static GameSetting Mode(System.Action<GameSetting> preset)
	{
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		setting.setPlayerOneMobFaction(MobFaction.GOVERNMENT);
		setting.setPlayerTwoMobFaction(MobFaction.PROTESTER);
		preset(setting);
		setting.setIsPlayerTwoCanUseAbility(false);
		return setting;
	}

	static GameObject LivePawn(MobFaction faction)
	{
		// LINQ's First throws when every member is marked to be destroyed, so the mob needs at
		// least one live pawn.
		return GamePlay.getMob(faction).getMobMemberList().First(m => !m.GetComponent<MobMember>().isWillDestroy());
	}

	/// <summary>The pawn of player one with the fewest of its own pawns on the way to the target, as a player would pick.</summary>
	static GameObject ClearShooter(Vector3 target)
	{
		var pawns = GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberList().Where(m => !m.GetComponent<MobMember>().isWillDestroy()).ToList();
		// Each pawn is scored by how many other live pawns lie within 0.25 of the line from it to
		// the target, and ties go to the pawn with the highest y. For example, a pawn with no pawn
		// in its path wins over a lower pawn that also has none in its path.
		return pawns.OrderBy(p => pawns.Count(q => q != p && DistanceToSegment(q.transform.position, p.transform.position, target) < 0.25f))
			.ThenByDescending(p => p.transform.position.y).First();
	}

	static float DistanceToSegment(Vector3 point, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		// t is the projection of the point onto a-to-b as a fraction of that length, clamped so
		// the nearest point stays on the segment. With a=(0,0,0), b=(2,0,0) and point (1,1,0), t
		// is 2/4 = 0.5, so the nearest point is (1,0,0) and the distance is 1.
		float t = Mathf.Clamp01(Vector3.Dot(point - a, ab) / ab.sqrMagnitude);
		return Vector3.Distance(point, a + ab * t);
	}

	/// <summary>Player one shoots at the target until the condition holds; the computer plays its turns in between.</summary>
	static void ShootUntil(MatchScene scene, System.Func<Vector3> target, System.Func<bool> done, HashSet<GAMESTATE> seen)
	{
		// Caps the loop at 300 seconds of game time, and the assertion after the loop then fails
		// the test.
		float end = Time.time + 300f;
		GAMESTATE lastState = GAMESTATE.NONE;
		float since = 0f;
		while (!done() && Time.time < end)
		{
			seen.Add(State());
			// since is reset on every state change, so settled means the same state has held for
			// more than 0.3 seconds, which keeps shots and clicks out of short passing states.
			if (State() != lastState) { lastState = State(); since = Time.time; }
			bool settled = Time.time - since > 0.3f;
			if (settled && State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK && GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT)
			{
				// The target is read again on each shot, so it follows a leader that has moved or
				// respawned.
				scene.Shoot(ClearShooter(target()), target());
				continue;
			}
			// Checks that the computer's side has been refilled to 15 pawns each time the computer
			// attacks.
			if (State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK && GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER)
				Assert.Equal(15, GamePlay.getMob(MobFaction.PROTESTER).getMobMemberCount());
			// In survival, after a kill, the new pawns are placed by the auto spawn button once
			// the bonus pawn animation has ended.
			if (settled && State() == GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL && scene.ui.isBonusPawnAnimateEnd)
				scene.ui.OnClickDownSideAutoSpawnButton();
			EngineHost.RunFrame();
		}
		Assert.True(done());
	}

	/// <summary>A survival match at its first preset, player one's pawns placed, up to player one's first shot.</summary>
	static MatchScene Survival()
	{
		Mode(s => PresetSettings.loadSurvival(s, 0));
		MatchScene scene = new MatchScene();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		// One frame runs before the button is clicked, so the scene reaches the placement state
		// first.
		EngineHost.RunFrame();
		scene.ui.OnClickDownSideAutoSpawnButton();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		return scene;
	}

	[Fact]
	public void SurvivalRespawnsTheComputerAndRewardsKillsUntilPlayerOneFalls()
	{
		GameSetting setting = GameManager.getSingleton().getGameSetting();
		MatchScene scene = Survival();
		Assert.Equal(MobFaction.GOVERNMENT, GamePlay.getCurrentMobFactionTurn());
		Mob player = GamePlay.getMob(MobFaction.GOVERNMENT);
		var seen = new HashSet<GAMESTATE>();

		// The shots keep going until two leader kills have been made and play is back at an
		// attack, so the reward and respawn states checked below have had time to occur.
		ShootUntil(scene, () => scene.suthep.transform.position, () => player.getStatistic().getLeaderKilled() == 2 && State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK, seen);
		Assert.Contains(GAMESTATE.GOT_NEW_ABILITY_CARD_ANIMATE_SURVIVAL, seen);
		Assert.Contains(GAMESTATE.RESPAWN_MODE, seen);
		Assert.Contains(GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL, seen);
		Assert.Equal(5, scene.suthep.getHP());

		ShootUntil(scene, () => scene.yingluck.transform.position, () => State() == GAMESTATE.ENDGAME, seen);
		player.calculateScore();
		// The expected score is one point per pawn killed plus 10.
		Assert.Equal(player.getStatistic().getPawnKilled() + 10, player.getScore());
		Assert.True(setting.getComputerAccuracy() >= 50);
		// Two frames let the scene change to the score screen happen.
		EngineHost.RunFrames(2);
		Assert.Equal("scoreResult", EngineHost.loadedScene);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ASurvivalShotThatKillsBothLeadersEndsTheMatchWithPlayerOneTheLoser()
	{
		MatchScene scene = Survival();
		// addHP(1 - hp) brings HP down to exactly 1. For example, a leader with 5 HP is given -4.
		scene.yingluck.addHP(1 - scene.yingluck.getHP());
		scene.suthep.addHP(1 - scene.suthep.getHP());
		GameObject pawn = LivePawn(MobFaction.GOVERNMENT);
		// Moves one pawn to a fixed spot for the shot that runs through both leaders.
		pawn.transform.position = new Vector3(0f, -1.75f, 0f);

		scene.Shoot(pawn, scene.yingluck.transform.position, scene.suthep.transform.position);
		Assert.True(RunUntil(() => State() == GAMESTATE.ENDGAME, 60f));
		// Assert.Same requires the loser statistic to be the very object that the government mob
		// holds.
		Assert.Same(GamePlay.getMob(MobFaction.GOVERNMENT).getStatistic(), GameManager.getSingleton().getGameResult().getLoserStatistic());
		EngineHost.RunFrames(2);
		Assert.Equal("scoreResult", EngineHost.loadedScene);
	}

	[Fact]
	public void TimeAttackRunsAThirtySecondClockThatKillsAndMissesMove()
	{
		Mode(PresetSettings.loadTimeAttack);
		MatchScene scene = new MatchScene();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		// Time is measured from zero, so the expected clock is 30 minus the elapsed time minus 1.
		// At Time.time 4 that is 25.
		float started = 0f;
		Mob player = GamePlay.getMob(MobFaction.GOVERNMENT);
		Assert.Equal(1, player.getMobMemberCount());
		Assert.Equal(15, GamePlay.getMob(MobFaction.PROTESTER).getMobMemberCount());
		GameObject pawn = player.getMobMemberList()[0];

		scene.Shoot(pawn, new Vector3(1f, -1f, 0f));
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		Assert.InRange(GameManager.getSingleton().getTimeAttackTimer() - (30f - (Time.time - started) - 1f), -0.1f, 0.1f);

		Vector3 target = GamePlay.getMob(MobFaction.PROTESTER).getMobMemberList().OrderBy(m => Vector3.Distance(m.transform.position, pawn.transform.position)).First().transform.position;
		scene.Shoot(pawn, target);
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		EngineHost.RunFor(1.5f);
		int kills = player.getStatistic().getPawnKilled(), leaders = player.getStatistic().getLeaderKilled();
		Assert.True(kills >= 1);
		// Each pawn kill adds one second and each leader kill adds five. With 2 kills, no leaders
		// and Time.time 6, the expected clock is 30 - 6 - 1 + 2 = 25, within 0.1.
		Assert.InRange(GameManager.getSingleton().getTimeAttackTimer() - (30f - (Time.time - started) - 1f + kills + 5 * leaders), -0.1f, 0.1f);

		// The time out warning sound is expected to be playing once under five seconds remain.
		Assert.True(RunUntil(() => GameManager.getSingleton().getTimeAttackTimer() < 5f));
		Assert.Contains(SoundManager.getSingleton().GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "14 SfxWarnTimeOut");
		Assert.True(RunUntil(() => GameManager.getSingleton().getTimeAttackTimer() < 1.2f));
		// A shot fired with about 1.2 seconds left lets the clock run out while the shot plays,
		// which leads to SHOW_TIMES_UP.
		scene.Shoot(pawn, new Vector3(1f, -1f, 0f));
		Assert.True(RunUntil(() => State() == GAMESTATE.SHOW_TIMES_UP));
		// The panel may be active already or may turn active within 0.1 seconds.
		Assert.True(scene.ui.timesUpPanel.activeSelf || RunUntil(() => scene.ui.timesUpPanel.activeSelf, 0.1f));
		Assert.True(RunUntil(() => EngineHost.loadedScene == "scoreResult"));
		// The play time is the full clock plus its time bonuses, compared to three decimal places.
		Assert.Equal(30f - 1f + kills + 5 * leaders, GameManager.getSingleton().getGameResult().getPlayTime(), 3);
		Assert.Empty(EngineHost.errors);
	}

	[Fact]
	public void ASurvivalRespawnKeepsTheBoardSidesApart()
	{
		Mode(s => PresetSettings.loadSurvival(s, 0));
		new MatchScene();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		EngineHost.RunFrame();
		Mob player = GamePlay.getMob(MobFaction.GOVERNMENT), computer = GamePlay.getMob(MobFaction.PROTESTER);
		player.initialMobMember();
		// Five pawns are removed, so the later initialMobMember call has pawns to add.
		for (int i = 0; i < 5; i++) player.removeMobMember(player.getMobMemberList()[0].name);
		EngineHost.RunFrame();

		// The computer respawns first, so player one's new pawns must keep clear of the board as
		// it stands after the respawn.
		computer.respawnMobMemberForSurvival();
		GameManager.getSingleton().setGameState(GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL);
		EngineHost.RunFrame();
		var before = player.getMobMemberList().Select(m => m.transform.position).ToList();
		player.initialMobMember();

		// Skip(before.Count) relies on new pawns being added after the ones already there. Each
		// new pawn must be at least two chess sizes from every pawn that was there before.
		foreach (GameObject added in player.getMobMemberList().Skip(before.Count))
			Assert.All(before, p => Assert.True(Vector3.Distance(p, added.transform.position) >= BoardData.getChessSize() * 2f));
	}

	[Fact]
	public void AProtesterBombCreditsTheGovernmentDeadToTheSurvivalBonus()
	{
		// Swaps the sides inside the preset lambda, so player one plays the protesters and moves
		// first.
		Mode(s => { s.setPlayerOneMobFaction(MobFaction.PROTESTER); s.setPlayerTwoMobFaction(MobFaction.GOVERNMENT); PresetSettings.loadSurvival(s, 0); });
		new MatchScene();
		// Builds an explosion with a child that has an Animator, plus a Light, as the objects that
		// ExplosionEffect uses.
		GameObject explosion = new GameObject("explosion");
		new GameObject("body").transform.SetParent(explosion.transform);
		explosion.transform.GetChild(0).gameObject.AddComponent<Animator>();
		ExplosionEffect effect = explosion.AddComponent<ExplosionEffect>();
		effect.lightEffect = explosion.AddComponent<Light>();
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		EngineHost.RunFrame();
		Mob protester = GamePlay.getMob(MobFaction.PROTESTER), government = GamePlay.getMob(MobFaction.GOVERNMENT);
		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK));
		Assert.Equal(MobFaction.PROTESTER, GamePlay.getCurrentMobFactionTurn());

		// Ten government pawns are recorded as dead this turn and the collider's hit count is set
		// to 10. The state is set to PLAY_EFFECT_SPECIAL_ABILITY before the effect ends, so
		// OnEndAnimate runs as it would after a bomb.
		foreach (GameObject dead in government.getMobMemberList().Take(10)) GamePlay.addDieMobEachTurnList(dead, MobFaction.GOVERNMENT);
		ExplosionColider.hitCount = 10;
		GameManager.getSingleton().setGameState(GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY);
		EngineHost.RunFrame();
		effect.OnEndAnimate();

		Assert.True(protester.isNeedRespawnNewChess());
	}
}
