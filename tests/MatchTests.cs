using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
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

	/// <summary>Runs frames until the phase is reached, for at most the given seconds of game time.</summary>
	static bool RunUntil(System.Func<bool> done, float seconds = 30f)
	{
		float end = Time.time + seconds;
		while (!done() && Time.time < end) EngineHost.RunFrame();
		return done();
	}

	static GAMESTATE State() { return GameManager.getSingleton().getGameState(); }

	[Fact]
	public void ACampaignMatchIsPlayedToItsResult()
	{
		GameSetting setting = Campaign(1);
		setting.setIsPlayerTwoCanUseAbility(false);
		MatchScene scene = new MatchScene();

		Assert.True(RunUntil(() => State() == GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT));
		EngineHost.RunFrame();
		Assert.Equal(setting.getNumberOfPlayerTwoMobMember(), GamePlay.getMob(MobFaction.PROTESTER).getMobMemberCount());
		scene.Tap(new Vector3(0.5f, -0.8f, 0f));
		Assert.Equal(1, GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberCount());
		scene.ui.OnClickDownSideAutoSpawnButton();
		Assert.Equal(10, GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberCount());
		Assert.True(RunUntil(() => State() == GAMESTATE.FIND_FIRST_TOUCH));
		scene.Tap(new Vector3(0f, -0.8f, 0f));

		int humanShots = 0;
		while (State() != GAMESTATE.ENDGAME && Time.time < 600f)
		{
			if (State() == GAMESTATE.WAIT_PLAYER_TO_ATTACK && GamePlay.getCurrentMobFactionTurn() == MobFaction.GOVERNMENT)
			{
				Mob mine = GamePlay.getMob(MobFaction.GOVERNMENT);
				GameObject shooter = mine.getMobMemberList().First(m => !m.GetComponent<MobMember>().isWillDestroy());
				scene.Shoot(shooter, scene.suthep.transform.position);
				humanShots++;
			}
			else EngineHost.RunFrame();
		}

		Assert.Empty(EngineHost.errors);
		Assert.Equal(GAMESTATE.ENDGAME, State());
		GameResult result = GameManager.getSingleton().getGameResult();
		bool won = scene.suthep.isDead() || GamePlay.getMob(MobFaction.PROTESTER).isAllMemberDead();
		Assert.Equal(won ? MobFaction.GOVERNMENT : MobFaction.PROTESTER, result.getWinnerStatistic().getMobFaction());
		Assert.True(humanShots >= 5);
		Assert.Equal(won ? 2 : 1, GameManager.getSingleton().getHallOfFameData().getRedLeaderUsedStatistic().getCampaignLevel());
		EngineHost.RunFrames(2);
		Assert.Equal("result", EngineHost.loadedScene);
	}
}
