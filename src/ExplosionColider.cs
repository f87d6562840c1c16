/*
 * Counts the 2D collisions an explosion collider receives, in a static counter that every instance
 * shares and that ExplosionEffect.OnEndAnimate reads.
 */
using UnityEngine;

public class ExplosionColider : MonoBehaviour
{
	public static int hitCount = 0;
	private GAMESTATE lastGameState;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		GAMESTATE gameState = GameManager.getSingleton ().getGameState ();
		bool isStateChanged = (gameState != this.lastGameState);

		// The count is reset only on the first frame of PLAY_EFFECT_SPECIAL_ABILITY, and only
		// while the replay type is BOMB.
		if (GamePlay.getCurrentReplayType () == REPLAYTYPE.BOMB) {
			if (gameState == GAMESTATE.PLAY_EFFECT_SPECIAL_ABILITY) {
				if (isStateChanged) {
					ExplosionColider.hitCount = 0;
				}			
			}
		}

		this.lastGameState = gameState;
	}
	
	void OnCollisionEnter2D (Collision2D coll)
	{
		ExplosionColider.hitCount++;
	}

	// call from explosion object
	public void onEndCollisionAnimate ()
	{
		this.transform.position = new Vector3 (0, 0, 0);
	}
}
