/*
 * Plays an explosion animation and, when it ends, picks the next game state from the hit count
 * that ExplosionColider gathered. Update restarts the animation at the stored position on entering
 * PLAY_REPLAY for a BOMB replay. The animator's end event calls OnEndAnimate, which stores the
 * position, moves the object to (-4, -2, 0), credits hits and sends the game to the combo tag, a
 * replay or the end of a replay.
 */
using UnityEngine;

public class ExplosionEffect : MonoBehaviour
{
	public static float explosionAnimateTime = 2f - 0.4f;
	private Animator animator;
	/// <summary>
	/// Where the last explosion ended, so that a replay explodes in the same place.
	/// </summary>
	private Vector3 lastPosition = new Vector3 ();
	private GAMESTATE lastGameState;
	public Light lightEffect;
	
	// Use this for initialization
	void Start ()
	{
		this.animator = this.GetComponentInChildren<Animator> ();
		this.animator.SetInteger ("play", 0);
		if (GameManager.getSingleton ().getGameSetting ().getGameTimeMode () == GameTimeMode.NOON) {
			// disable light
			this.lightEffect.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		GAMESTATE gameState = GameManager.getSingleton ().getGameState ();
		bool isStateChanged = (gameState != this.lastGameState);

		if (gameState == GAMESTATE.PLAY_REPLAY) {
			if (isStateChanged) {
				if (GamePlay.getCurrentReplayType () == REPLAYTYPE.BOMB) {
					// trig explosion
					this.gameObject.transform.position = this.lastPosition;
					this.animator.SetInteger ("play", 1);		
				}
			}

		}
		this.lastGameState = gameState;
	}

	// call from explosion object
	public void OnEndAnimate ()
	{
		this.lastPosition = this.gameObject.transform.position;
		this.animator.SetInteger ("play", 0);
		this.gameObject.transform.position = new Vector3 (-4, -2, 0);

		GAMESTATE gameState = GameManager.getSingleton ().getGameState ();
		int hitCount = ExplosionColider.hitCount;
		
		if (gameState == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY) {
			// count hit
			if (hitCount > 0) {
				// The faction whose turn it is gets the credit, passing the count of dead mobs of
				// the other faction.
				if (GamePlay.getCurrentMobFactionTurn () == MobFaction.PROTESTER) {
					GamePlay.getMob (MobFaction.PROTESTER).onDestroyEnemy (GamePlay.getDieMobEachTurnCount (MobFaction.GOVERNMENT));
				} else {
					GamePlay.getMob (MobFaction.GOVERNMENT).onDestroyEnemy (GamePlay.getDieMobEachTurnCount (MobFaction.PROTESTER));
				}		
			}
			
			// With a threshold of 2, as the campaign presets set, two hits start a BOMB replay
			// after the combo tag; fewer hits lead to ENDTURN instead.
			if (hitCount >= GameManager.getSingleton ().getGameSetting ().getMaxComboHitReplay ()) {
				MoveCameraUtility.initial (this.transform);
				GamePlay.setReplayType (REPLAYTYPE.BOMB);
				MainGameUi.setNextGameStateAfterPlayComboTag (GAMESTATE.PLAY_REPLAY);
				GameManager.getSingleton ().setGameState (GAMESTATE.PLAY_COMBO_TAG);
			
			} else {
				MainGameUi.setNextGameStateAfterPlayComboTag (GAMESTATE.ENDTURN);
				GameManager.getSingleton ().setGameState (GAMESTATE.PLAY_COMBO_TAG);
			}
		} else if (gameState == GAMESTATE.PLAY_REPLAY) {
			GameManager.getSingleton ().setGameState (GAMESTATE.END_REPLAY);
		}
	}



}
