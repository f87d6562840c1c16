/*
 * Pins down when a game-state change takes effect. setGameState and processToNextGameState only
 * queue a state, GameStateChanger applies it in LateUpdate, and scripts see it in Update from the
 * next frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameStateTests : GameTest
{
	/// <summary>Records the phase that a component sees in its Update.</summary>
	class PhaseProbe : MonoBehaviour
	{
		public readonly List<GAMESTATE> seen = new List<GAMESTATE>();
		void Update() { seen.Add(GameManager.getSingleton().getGameState()); }
	}

	[Fact]
	public void AQueuedPhaseIsAppliedInLateUpdateAndSeenFromTheNextFrame()
	{
		Make("gameStateChanger").AddComponent<GameStateChanger>();
		PhaseProbe probe = Make("probe").AddComponent<PhaseProbe>();
		GameManager manager = GameManager.getSingleton();

		// Queuing leaves the state at INITIAL until the frame's LateUpdate.
		manager.setGameState(GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT);
		Assert.Equal(GAMESTATE.INITIAL, manager.getGameState());
		EngineHost.RunFrame();
		// The probe's Update runs before the change is applied, so it saw the old state.
		Assert.Equal(GAMESTATE.INITIAL, probe.seen[0]);
		Assert.Equal(GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT, manager.getGameState());

		manager.processToNextGameState();
		EngineHost.RunFrame();
		Assert.Equal(GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT, probe.seen[1]);
		Assert.Equal(GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION, manager.getGameState());
		EngineHost.RunFrame();
		Assert.Equal(GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION, probe.seen[2]);

		manager.clearGameState();
		EngineHost.RunFrame();
		Assert.Equal(GAMESTATE.NONE, manager.getGameState());
	}
}
