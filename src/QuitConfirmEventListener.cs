/*
 * Toggles the quit confirmation dialog with expand and shrink animations; Escape and Cancel both
 * toggle it, and OK quits the application. Start hides the dialog, and closing deactivates it only
 * after the shrink animation has finished.
 */
using UnityEngine;
using System.Collections;

public class QuitConfirmEventListener : MonoBehaviour {

	public GameObject quitConfirmDialog;

	// Use this for initialization
	void Awake () {

	}
	
	// Use this for initialization
	void Start () {
		// Hidden at start; it appears only through onEscapeKeyUp.
		if (quitConfirmDialog != null) {
			quitConfirmDialog.SetActive (false);
		}
	}

	public void onConfirmQuitCancelButtonClicked() {
		onEscapeKeyUp ();
	}

	public void onConfirmQuitOkButtonClicked() {
		Application.Quit ();
	}
	
	public void onEscapeKeyUp() {
		if (quitConfirmDialog != null) {
			Animation jowAnimation = quitConfirmDialog.GetComponent<Animation>();
			// An open dialog shrinks and is deactivated later, and a closed one is activated and
			// expands.
			if (quitConfirmDialog.activeSelf) {
				jowAnimation.Play("dialogShrink");
				StartCoroutine(disableConfirmDialogAfterDoneAnimation(jowAnimation));
			}
			else {
				quitConfirmDialog.SetActive(true);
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

	IEnumerator disableConfirmDialogAfterDoneAnimation(Animation aniamtion) {
		while (aniamtion.isPlaying) {
			yield return null;
		}
		quitConfirmDialog.SetActive(false);
	}
}
