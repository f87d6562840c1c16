/*
 * Runs a step-by-step tutorial overlay during versus games against a computer second player,
 * moving a static tutorial step forward as the game manager's state changes. Each frame, Update
 * compares the current game state with the last one seen. A change resets the per-step show state,
 * so the next step is allowed to display. Each step shows a localized dialog and switches on a
 * tween animation object found under this object's parent. Dialogs fade in and out through a
 * TweenAlpha on the panel, and dismissing after the wind step fires the current side's bullet. The
 * enable flag is stored in PlayerPrefs and turns off once the game state changes after the
 * fire-ability step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

	public GameObject Suthep;
	public GameObject Yingluck;

	public GameObject tutorialDialogPanel;
	public UIPanel HitPoint;

	/// <summary>
	/// NONE lets the current game state show its step, SHOWING makes isPauseForShowTutorial return
	/// true, and SHOWED marks the step as handled until the next state change.
	/// </summary>
	private TutorialShowState tutorialShowState;

	/// <summary>
	/// Static, so getTutorialState can read it without an instance; Start resets it to NONE
	/// whenever a manager starts.
	/// </summary>
	private static TutorialState tutorialState;
	private static bool enableTutorial = true;
	/// <summary>
	/// Set by the static hideTutorialInstruction and consumed on the next Update, since hiding
	/// needs this instance's panel and coroutine.
	/// </summary>
	private static bool isNeedToHiheTutorial = false;

	private GameManager gameManager;
	private GameSetting gameSetting;
	// Use this for initialization
	void Start () {
		gameManager = GameManager.getSingleton ();
		gameSetting = gameManager.getGameSetting ();
		tutorialShowState = TutorialShowState.TUTORIAL_SHOW_STATE_NONE;
		tutorialState = TutorialState.TUTORIAL_STATE_NONE;
		// Refreshes enableTutorial from PlayerPrefs in case another scene changed it.
		loadTutorialData();
		// Starting at NONE makes the first Update that sees any other state count as a state
		// change.
		lastGameState = GAMESTATE.NONE;
	}

	private GAMESTATE lastGameState;

	// Update is called once per frame
	void Update () {
		// Handled before the enable and mode checks, so a pending hide still happens after the
		// tutorial has just been disabled.
		if (isNeedToHiheTutorial) {
			isNeedToHiheTutorial = false;
			dismissTutorialDialog();
		}

		// The tutorial runs only in versus mode with the computer as player two.
		if (!enableTutorial || (gameSetting.getGamePlayMode() != GamePlayMode.GAME_PLAY_MODE_VERSUS) || !gameSetting.isPlayerTwoComputer()) {
			return;
		}

		GAMESTATE currentGameState = gameManager.getGameState ();

		// Check Game State is change
		if (lastGameState != currentGameState) {
			lastGameState = currentGameState;

			// Reset Tutorial Show State to can show New Tutorial
			tutorialShowState = TutorialShowState.TUTORIAL_SHOW_STATE_NONE;

			// A state change after the fire-ability step means the tutorial is complete; disabling
			// also saves "ttrOn" as 0, so it stays off in later games.
			if (tutorialState == TutorialState.TUTORIAL_STATE_FIRE_ABILITY) {
				setEnableTutorial(false);
			}
		}

		switch (currentGameState) {
		case GAMESTATE.WAIT_PLAYER_SELECT_MOB_POINT:
			// Show Place Mob Pawn Instrustion
			if (tutorialShowState == TutorialShowState.TUTORIAL_SHOW_STATE_NONE && tutorialState == TutorialState.TUTORIAL_STATE_NONE) {
				setTutorialState(TutorialState.TUTORIAL_STATE_SHOW_PLACE_PAWN_ANIMATION);
				showTutorialDialog (false, Localization.Get ("tttPlacePawn"), Localization.Get ("ttdTouchToPlace"));
				playPlacePawnAnimation ();
			}
			break;
		case GAMESTATE.FIND_FIRST_ACTIVE_MOB_INSTRUCTION:
			break;
		case GAMESTATE.WAIT_PLAYER_TO_ATTACK:
			// This one game state hosts three steps in a row (attack, wind, click stage); each
			// return to it after another state shows the next step, picked by tutorialState.
			if (tutorialShowState == TutorialShowState.TUTORIAL_SHOW_STATE_NONE) {
				if (tutorialState == TutorialState.TUTORIAL_STATE_SHOW_PLACE_PAWN_ANIMATION) {
					setTutorialState(TutorialState.TUTORIAL_STATE_SHOW_ATTACK_ANIMATION);
					showTutorialDialog (false, Localization.Get ("tttAttack"), Localization.Get ("ttdDragToAttack"));

					Mob player = GamePlay.getMob (gameSetting.getPlayerOneMobFaction ());
					Mob enemy = GamePlay.getMob (gameSetting.getPlayerTwoMobFaction ());

					// Source and target are the member of each side nearest the local origin,
					// scaled by getMobMemberPosition; playAttackAnimation reads these fields, so
					// they must be set first.
					attackAnimSourcePos = getMobMemberPosition (player.getMobMemberList ());
					attackAnimTargetPos = getMobMemberPosition (enemy.getMobMemberList ());

					playAttackAnimation ();
				} else if (tutorialState == TutorialState.TUTORIAL_STATE_SHOW_ATTACK_ANIMATION) {
					setTutorialState(TutorialState.TUTORIAL_STATE_SHOW_WIND_EXPLANATION);
					GameManager.getSingleton().startTutorialExplainTimer(5);
					showTutorialDialog (false, Localization.Get("tttWind"), Localization.Get("ttdWindEffect"));
					playWindExplanationAnimation ();
				} else if (tutorialState == TutorialState.TUTORIAL_STATE_SHOW_WIND_EXPLANATION) {
					setTutorialState(TutorialState.TUTORIAL_STATE_CLICK_STAGE);
					showTutorialDialog (false, Localization.Get ("tttAbility"), Localization.Get("ttdTouchStage"));
					playClickStageAnimation ();
				}
			}
			break;
		case GAMESTATE.PLAY_TROW_BULLET_ANIMATE:
			// Only the attack step reacts to the throw: the player's drag ends the attack
			// instruction.
			if (tutorialShowState == TutorialShowState.TUTORIAL_SHOW_STATE_NONE && tutorialState == TutorialState.TUTORIAL_STATE_SHOW_ATTACK_ANIMATION) {
				// Marked so the dismissal runs once, not on every frame of the throw.
				tutorialShowState = TutorialShowState.TUTORIAL_SHOW_STATE_SHOWED;
				dismissTutorialDialog ();
			}
			break;
		case GAMESTATE.SELECT_SPECIAL_ABLITY:
			if (tutorialShowState == TutorialShowState.TUTORIAL_SHOW_STATE_NONE && tutorialState == TutorialState.TUTORIAL_STATE_CLICK_STAGE) {
				// Must run before setTutorialState, because removeTutorialAnimation hides the
				// object for the step still stored in tutorialState.
				removeTutorialAnimation ();
				setTutorialState(TutorialState.TUTORIAL_STATE_SELECT_ABILITY);

				showTutorialDialog (false, Localization.Get ("tttAbility"), Localization.Get ("ttdSelectAbility"));
				playSelectAbilityAnimation ();
			}
			break;
		case GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT:
			if (tutorialShowState == TutorialShowState.TUTORIAL_SHOW_STATE_NONE && tutorialState == TutorialState.TUTORIAL_STATE_SELECT_ABILITY) {
				removeTutorialAnimation ();
				setTutorialState(TutorialState.TUTORIAL_STATE_FIRE_ABILITY);
				showTutorialDialog (false, Localization.Get ("tttAbility"), Localization.Get ("ttdFireAbility"));
			}
			break;
		case GAMESTATE.PLAY_CUTSCENE:
			// This case has no show-state guard; tutorialState stays FIRE_ABILITY until the next
			// state change disables the tutorial.
			if (tutorialState == TutorialState.TUTORIAL_STATE_FIRE_ABILITY) {
				dismissTutorialDialog();
			}
			break;
		}
	}

	/// <summary>
	/// The panel needs children named tutorialTitle, tutorialDetail and okButton; setting SHOWING
	/// makes isPauseForShowTutorial return true.
	/// </summary>
	void showTutorialDialog(bool hasOkButton, string tutorialTitle, string tutorialDetail) {
		tutorialDialogPanel.SetActive (true);
		
		tutorialDialogPanel.transform.Find ("tutorialTitle").gameObject.GetComponent<UILabel>().text = tutorialTitle;
		tutorialDialogPanel.transform.Find ("tutorialDetail").gameObject.GetComponent<UILabel>().text = tutorialDetail;
		tutorialDialogPanel.transform.Find ("okButton").gameObject.SetActive (hasOkButton);
		
		TweenAlpha dialogSketchTween = tutorialDialogPanel.GetComponent<TweenAlpha>();
		dialogSketchTween.PlayForward();
		
		tutorialShowState = TutorialShowState.TUTORIAL_SHOW_STATE_SHOWING;
	}

	/// <summary>
	/// Skips the fade and processAfterDismissTutorialDialog, so the wind step's bullet is not fired
	/// through this path.
	/// </summary>
	public void dismissTutorialDialogImmediately() {
		removeTutorialAnimation();
		tutorialDialogPanel.SetActive (false);
		tutorialShowState = TutorialShowState.TUTORIAL_SHOW_STATE_SHOWED;
	}

	/// <summary>
	/// The show state remains SHOWING until the coroutine finishes after the tween's duration,
	/// while the animation removal and the post-dismiss work happen at once.
	/// </summary>
	public void dismissTutorialDialog() {
		// dismiss with animation
		TweenAlpha dialogSketchTween = tutorialDialogPanel.GetComponent<TweenAlpha>();
		dialogSketchTween.PlayReverse();
		
		StartCoroutine(dismissTutorialDialogAfterDoneAnimation(dialogSketchTween.duration));
		removeTutorialAnimation();
		processAfterDismissTutorialDialog ();
	}
	
	IEnumerator dismissTutorialDialogAfterDoneAnimation(float second) {
		yield return new WaitForSeconds (second);
		tutorialShowState = TutorialShowState.TUTORIAL_SHOW_STATE_SHOWED;
		tutorialDialogPanel.SetActive (false);
	}

	/// <summary>
	/// Picks the animation object from the current tutorialState; the fire-ability step has no
	/// animation object to hide.
	/// </summary>
	void removeTutorialAnimation() {
		switch (tutorialState) {
		case TutorialState.TUTORIAL_STATE_NONE:
			break;
		case TutorialState.TUTORIAL_STATE_SHOW_PLACE_PAWN_ANIMATION:
			this.transform.parent.Find ("placePawnAnim").gameObject.SetActive(false);
			break;
		case TutorialState.TUTORIAL_STATE_SHOW_ATTACK_ANIMATION:
			this.transform.parent.Find ("attackAnim").gameObject.SetActive(false);
			break;
		case TutorialState.TUTORIAL_STATE_SHOW_WIND_EXPLANATION:
			this.transform.parent.Find ("windAnim").gameObject.SetActive(false);
			break;
		case TutorialState.TUTORIAL_STATE_CLICK_STAGE:
			this.transform.parent.Find ("stageAnim").gameObject.SetActive(false);
			break;
		case TutorialState.TUTORIAL_STATE_SELECT_ABILITY:
			this.transform.parent.Find ("selectAbilityAnim").gameObject.SetActive(false);
			break;
		case TutorialState.TUTORIAL_STATE_FIRE_ABILITY:
			break;
		}
	}

	/// <summary>
	/// objName is a path relative to this object's parent; each tweener is reset so that replays
	/// start from the beginning.
	/// </summary>
	void playAllTweenAnimation(string objName) {
		GameObject parentObj = this.transform.parent.Find (objName).gameObject;

		UITweener[] tweener = parentObj.GetComponents<UITweener> ();
		foreach (UITweener tween in tweener) {
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

	public void playPlacePawnAnimation() {
		this.transform.parent.Find ("placePawnAnim").gameObject.SetActive (true);
		playAllTweenAnimation ("placePawnAnim/handWidget");
		playAllTweenAnimation ("placePawnAnim/circleSprite");
	}

	public void playAttackAnimation() {
		this.transform.parent.Find ("attackAnim").gameObject.SetActive (true);

		GameObject arrowParentLine = this.transform.parent.Find ("attackAnim/arrowSprite").gameObject;

		UISprite arrowLineSprite = arrowParentLine.GetComponent<UISprite> ();

		// Example: source (0,0,0) and target (0,300,0) give length 300, so the arrow is 300 high,
		// its rotation from up to the vector is identity, and it is centred at (0,150,0).
		Vector3 sourceTargetVector = attackAnimTargetPos - attackAnimSourcePos;
		arrowLineSprite.height = (int)sourceTargetVector.magnitude;
		
		arrowParentLine.transform.localRotation = Quaternion.FromToRotation (Vector3.up, sourceTargetVector);

		Vector3 arrowLineMiddlePos = attackAnimSourcePos + sourceTargetVector / 2;
		arrowParentLine.transform.localPosition = arrowLineMiddlePos;

		// Set Hand Position
		GameObject handParentObj = this.transform.parent.Find ("attackAnim/handWidget").gameObject;

		// Tween group 0 moves the hand onto the source, and group 1 then drags it from the source
		// to the target.
		TweenPosition[] handTweens = handParentObj.GetComponents<TweenPosition> ();
		foreach (TweenPosition tween in handTweens) {
			if (tween.tweenGroup == 0) {
				tween.to = attackAnimSourcePos;
			} else if (tween.tweenGroup == 1) {
				tween.from = attackAnimSourcePos;
				tween.to = attackAnimTargetPos;
			}
		}
		playAllTweenAnimation ("attackAnim/arrowSprite");
		playAllTweenAnimation ("attackAnim/handWidget");
		playAllTweenAnimation ("attackAnim/handWidget/circleSprite");
	}
	
	Vector3 attackAnimSourcePos;
	Vector3 attackAnimTargetPos;

	public void playWindExplanationAnimation() {
		// Pushes both character sprites to -12, their stages to -13 and the HitPoint panel to -12
		// for the wind explanation; playClickStageAnimation later sets -4, -5 and 0.
		Suthep.transform.Find ("suthepSprite").gameObject.GetComponent<Renderer> ().sortingOrder = -12;
		Suthep.transform.Find ("yellowStageNormal").gameObject.GetComponent<Renderer> ().sortingOrder = -13;
		Yingluck.transform.Find ("yingluckSprite").gameObject.GetComponent<Renderer> ().sortingOrder = -12;
		Yingluck.transform.Find ("redStageNormal").gameObject.GetComponent<Renderer> ().sortingOrder = -13;
		HitPoint.sortingOrder = -12;
		this.transform.parent.Find ("windAnim").gameObject.SetActive (true);
		playAllTweenAnimation ("windAnim/circleSprite");
	}
	
	public void playClickStageAnimation() {
		Suthep.transform.Find ("suthepSprite").gameObject.GetComponent<Renderer> ().sortingOrder = -4;
		Suthep.transform.Find ("yellowStageNormal").gameObject.GetComponent<Renderer> ().sortingOrder = -5;
		Yingluck.transform.Find ("yingluckSprite").gameObject.GetComponent<Renderer> ().sortingOrder = -4;
		Yingluck.transform.Find ("redStageNormal").gameObject.GetComponent<Renderer> ().sortingOrder = -5;
		HitPoint.sortingOrder = 0;
		this.transform.parent.Find ("stageAnim").gameObject.SetActive (true);
		playAllTweenAnimation ("stageAnim/circleSprite");
	}

	public void playSelectAbilityAnimation() {
		this.transform.parent.Find ("selectAbilityAnim").gameObject.SetActive (true);
		playAllTweenAnimation ("selectAbilityAnim/cardSelectSprite");
	}

	/// <summary>
	/// True from showTutorialDialog until a dismissal sets SHOWED, either at once or after the
	/// fade.
	/// </summary>
	public bool isPauseForShowTutorial() {
		return tutorialShowState == TutorialShowState.TUTORIAL_SHOW_STATE_SHOWING;
	}

	public static void loadTutorialData () {
		// The default of 1 means a missing key counts as enabled.
		enableTutorial = PlayerPrefs.GetInt ("ttrOn", 1) > 0;
	}
	
	private static void saveTutorialData () {
		PlayerPrefs.SetInt ("ttrOn", enableTutorial ? 1 : 0);
		PlayerPrefs.Save ();
	}
	
	public static bool isEnableTutorial () {
		return enableTutorial;
	}
	
	/// <summary>
	/// Saves only on an actual change; re-enabling also resets tutorialState to NONE, so the
	/// tutorial starts over from placing a pawn.
	/// </summary>
	public static void setEnableTutorial (bool value) {
		if(value != enableTutorial) {
			enableTutorial = value;
			if (value) {
				tutorialState = TutorialState.TUTORIAL_STATE_NONE;
			}
			saveTutorialData ();
		}
	}

	private void setTutorialState(TutorialState state) {
		if (tutorialState != state) {
			tutorialState = state;
		}
	}

	private Vector3 getMobMemberPosition(List<GameObject> mobMembers) {
		// The start value caps the squared distance, so only members closer than about 99.99 units
		// to the origin can be picked; if none qualify, or the list is empty, nearestMob stays
		// null and the return line throws.
		float shortestDistance = 9999f;
		GameObject nearestMob = null;
		
		foreach (GameObject mob in mobMembers) {
			float dis = mob.transform.localPosition.sqrMagnitude;
			if (dis < shortestDistance) {
				nearestMob = mob;
				shortestDistance = dis;
			}
		}
		// Example: members at (1,0,0) and (0,2,0) have squared distances 1 and 4, so the first is
		// picked and (220,0,0) is returned.
		return nearestMob.transform.localPosition * 220f;
	}

	private void processAfterDismissTutorialDialog()
	{
		// Only the wind step does work after dismissal. It fires a bullet for whichever faction
		// has the turn and starts the AI attack delay at 1.0.
		switch (tutorialState) {
		case TutorialState.TUTORIAL_STATE_SHOW_WIND_EXPLANATION:
		{
			MobFaction currentMobTurn = GamePlay.getCurrentMobFactionTurn ();
			Mob protester = GamePlay.getMob(MobFaction.PROTESTER);
			Mob government = GamePlay.getMob(MobFaction.GOVERNMENT);
			MainGameUi.setResetTintActiveTurnBorder();
			if(currentMobTurn == MobFaction.PROTESTER) {
				protester.shotBullet();
				GameManager.getSingleton().startAiProcessAttackDelay(1.0f);
			} else {
				government.shotBullet();
				GameManager.getSingleton().startAiProcessAttackDelay(1.0f);
			}
		}
			break;
		}
	}

	public static TutorialState getTutorialState() {
		return tutorialState;
	}

	/// <summary>
	/// Static, so it can be called without an instance; the dialog is hidden on the next Update.
	/// </summary>
	public static void hideTutorialInstruction() {
		isNeedToHiheTutorial = true;
	}
}
