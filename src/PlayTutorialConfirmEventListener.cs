/*
 * Toggles the tutorial confirmation dialog with expand and shrink animations and reports the
 * answer to the help menu when it closes. OK loads the versus tutorial preset into the game
 * settings and closes with a true answer; Cancel closes with false, and Escape toggles the dialog.
 * The dialog is deactivated only once its shrink animation stops.
 */
using UnityEngine;
using System.Collections;

public class PlayTutorialConfirmEventListener : MonoBehaviour {

	public GameObject playTutorialConfirmDialog;
	public HelpMenuEventListener helpMenuEventListener;
	private bool confirmPlayTutorial;

	// Use this for initialization
	void Awake () {

	}
	
	// Use this for initialization
	void Start () {

	}

	void OnEnable() {
		// Reset on each enable so an earlier OK does not carry over.
		confirmPlayTutorial = false;
	}

	public void onConfirmPlayTutorialCancelButtonClicked() {
		confirmPlayTutorial = false;
		onEscapeKeyUp ();
	}

	public void onConfirmPlayTutorialOkButtonClicked() {
		confirmPlayTutorial = true;

		GameSetting gameSetting = GameManager.getSingleton ().getGameSetting ();
		PresetSettings.loadVersusTutorial (gameSetting);

		onEscapeKeyUp ();
	}
	
	/// <summary>
	/// Toggles: an open dialog reports confirmPlayTutorial to the help menu and shrinks, and a
	/// closed one is activated and expands.
	/// </summary>
	public void onEscapeKeyUp() {
		if (playTutorialConfirmDialog != null) {
			Animation jowAnimation = playTutorialConfirmDialog.GetComponent<Animation>();
			if (playTutorialConfirmDialog.activeSelf) {
				helpMenuEventListener.onHideConfirmPlayTutorialDialog(confirmPlayTutorial);
				jowAnimation.Play("dialogShrink");
				StartCoroutine(disableConfirmDialogAfterDoneAnimation(jowAnimation));
			}
			else {
				playTutorialConfirmDialog.SetActive(true);
				jowAnimation.Play("dialogExpand");
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			onEscapeKeyUp ();
		}
	}

	/// <summary>
	/// Waits frame by frame until the shrink stops, then deactivates the dialog.
	/// </summary>
	IEnumerator disableConfirmDialogAfterDoneAnimation(Animation animation) {
		while (animation.isPlaying) {
			yield return null;
		}
		playTutorialConfirmDialog.SetActive(false);
	}
}
