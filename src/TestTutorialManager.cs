/*
 * Lets a tester step the game's state machine by hand while the tutorial runs. Awake fetches the
 * GameManager, Start finds the stateLabel under the parent, and Update shows the current state on
 * it each frame. The Next button moves the state to a fixed successor unless the tutorial is
 * paused to show a dialog. The Ability button walks the special-ability branch and closes any
 * tutorial dialog at each step.
 */
using UnityEngine;

public class TestTutorialManager : MonoBehaviour 
{
	public TutorialManager tutorialManager;
	GameManager gameMgr; 

	UILabel stateLabel;

	void Awake()
	{
		gameMgr = GameManager.getSingleton();
	}

	void Start()
	{
		// Find returns null when no child named stateLabel exists under the parent, and the label
		// lookup then fails here.
		stateLabel = transform.parent.Find("stateLabel").gameObject.GetComponent<UILabel>();
	}

	void Update()
	{
		stateLabel.text = gameMgr.getGameState().ToString();
	}

	public void onNextButtonClicked()
	{
		// Presses are ignored while the tutorial is paused for a dialog.
		if(!tutorialManager.isPauseForShowTutorial())
		{
			// States not listed keep their value. RESPAWN_MODE and ENDTURN both lead back to
			// WAIT_PLAYER_TO_ATTACK, which closes the turn loop.
			switch(gameMgr.getGameState())
			{			
				case GAMESTATE.NONE :
					gameMgr.setGameState(GAMESTATE.INITIAL);
					break;
				case GAMESTATE.INITIAL :
					gameMgr.setGameState(GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT);
					break;
				case GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT :
					gameMgr.setGameState(GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION);
					break;
				case GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION :
					gameMgr.setGameState(GAMESTATE.FIND_FIRST_ACTIVE_MOB_COUNT_DOWN);
					break;
				case GAMESTATE.FIND_FIRST_ACTIVE_MOB_COUNT_DOWN :
					gameMgr.setGameState(GAMESTATE.FIND_FIRST_TOUCH);
					break;
				case GAMESTATE.FIND_FIRST_TOUCH :
					gameMgr.setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
					break;
				case GAMESTATE.RESPAWN_MODE :
					gameMgr.setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
					break;
				case GAMESTATE.WAIT_PLAYER_TO_ATTACK :
					gameMgr.setGameState(GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK);
					break;
				// The two ability-selection states are left to onAbilityButtonClicked, so Next
				// does nothing here.
				case GAMESTATE.SELECT_SPECIAL_ABLITY :
					break;
				case GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT :
					break;
				case GAMESTATE.PLAY_CUTSCENE :
					gameMgr.setGameState(GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY);
					break;
				case GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY :
					gameMgr.setGameState(GAMESTATE.ENDTURN);
					break;
				case GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK :
					gameMgr.setGameState(GAMESTATE.INITIAL_ANIMATE_MOTION);
					break;
				case GAMESTATE.INITIAL_ANIMATE_MOTION :
					gameMgr.setGameState(GAMESTATE.PLAY_TROW_BULLET_ANIMATE);
					break;
				case GAMESTATE.PLAY_TROW_BULLET_ANIMATE :
					gameMgr.setGameState(GAMESTATE.PLAY_ANIMATE_MOTION);
					break;
				case GAMESTATE.PLAY_ANIMATE_MOTION :
					gameMgr.setGameState(GAMESTATE.ENDTURN);
					break;
				case GAMESTATE.GOT_NEW_ABILITY_CARD_ANIMATE_SURVIVAL :
					gameMgr.setGameState(GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL);
					break;
				case GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL :
					gameMgr.setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
					break;
				case GAMESTATE.ENDTURN :
					gameMgr.setGameState(GAMESTATE.WAIT_PLAYER_TO_ATTACK);
					break;
				case GAMESTATE.PLAY_COMBO_TAG :
					gameMgr.setGameState(GAMESTATE.ENDTURN);
					break;
				case GAMESTATE.PLAY_TROW_BULLET_ANIMATE_REPLAY :
					gameMgr.setGameState(GAMESTATE.PLAY_REPLAY);
					break;
				case GAMESTATE.PLAY_REPLAY :
					gameMgr.setGameState(GAMESTATE.END_REPLAY);
					break;
				case GAMESTATE.END_REPLAY :
					gameMgr.setGameState(GAMESTATE.ENDTURN);
					break;
				// ENDGAME is set to itself, so the state stays final.
				case GAMESTATE.ENDGAME :
					gameMgr.setGameState(GAMESTATE.ENDGAME);
					break;
			}
		}

	}

	/// <summary>
	/// Moves WAIT_PLAYER_TO_ATTACK to SELECT_SPECIAL_ABLITY, then
	/// SELECT_EFFECT_SPECIAL_ABILITY_POINT, then PLAY_CUTSCENE, one step per press. From there Next
	/// continues to PLAY_EFFECT_SPECIAL_ABILITY and ENDTURN. In any other state the press does
	/// nothing, and the pause check that Next uses is not applied.
	/// </summary>
	public void onAbilityButtonClicked()
	{
		if(gameMgr.getGameState() == GAMESTATE.WAIT_PLAYER_TO_ATTACK)
		{
			gameMgr.setGameState(GAMESTATE.SELECT_SPECIAL_ABLITY);
			tutorialManager.dismissTutorialDialogImmediately();
		}
		else if(gameMgr.getGameState() == GAMESTATE.SELECT_SPECIAL_ABLITY)
		{
			gameMgr.setGameState(GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT);
			tutorialManager.dismissTutorialDialogImmediately();
		}
		else if(gameMgr.getGameState() == GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT)
		{
			gameMgr.setGameState(GAMESTATE.PLAY_CUTSCENE);
			tutorialManager.dismissTutorialDialogImmediately();
		}
	}

	/// <summary>
	/// Turns the tutorial on through TutorialManager's static setter, apart from the referenced
	/// instance.
	/// </summary>
	public void onEnableTutorialClicked()
	{
		TutorialManager.setEnableTutorial(true);
	}
}
