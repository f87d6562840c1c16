/*
 * Commits the queued game state each frame in LateUpdate, after all Update calls have run.
 */
using UnityEngine;

public class GameStateChanger : MonoBehaviour {

	void Start () {

	}

	void LateUpdate () {

		GameManager.getSingleton().doChangeGameState();
	}
}
