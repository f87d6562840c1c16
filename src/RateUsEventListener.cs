/*
 * Runs a rate-the-game dialog on its own game object. Showing it activates the object, plays the
 * expand animation and vibrates; hiding it plays the shrink animation and deactivates the object
 * once the animation ends. OK opens an external link, OK and Never both store a never-rate flag in
 * the hall-of-fame data and save it, and Later only hides the dialog.
 */
using UnityEngine;
using System.Collections;

public class RateUsEventListener : MonoBehaviour {

	// Private variable
	private bool show;
	private HallOfFameData hallOfFameData;

	// Use this for initialization
	void Start () {
		hallOfFameData = GameManager.getSingleton().getHallOfFameData();
	}

	// Update is called once per frame
	void Update () {
		// Update runs only while this object is active, so Escape hides the dialog only while it
		// is shown.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			hideRateUsDialog();
		}
	}

	public void showRateUsDialog() {
		show = true;
		gameObject.SetActive(true);
		GetComponent<Animation>().Play("dialogExpand");

		VibrationManager vibrationManager = VibrationManager.getSingleton();
		// Vibrates only when a manager instance is returned.
		if (vibrationManager != null) {
			vibrationManager.vibrate();
		}
	}

	public void hideRateUsDialog() {
		GetComponent<Animation>().Play("dialogShrink");
		StartCoroutine(disableDialogAfterDoneAnimation(GetComponent<Animation>()));
	}

	public void onOkClicked() {
		Application.OpenURL("market://details?id=com.pelroFen.imAngryMobs");
		// OK and Never persist the flag right away, while Later leaves it unset.
		hallOfFameData.setNeverRate(true);
		hallOfFameData.saveData();
		hideRateUsDialog();
	}

	public void onLaterClicked() {
		hideRateUsDialog();
	}

	public void onNeverClicked() {
		hallOfFameData.setNeverRate(true);
		hallOfFameData.saveData();
		hideRateUsDialog();
	}

	// Getter and Setter
	public bool isShow() {
		return show;
	}

	/// <summary>
	/// Clears show only after the shrink animation stops, so isShow stays true while the dialog is
	/// closing.
	/// </summary>
	IEnumerator disableDialogAfterDoneAnimation(Animation animation) {
		while (animation.isPlaying) {
			yield return null;
		}
		show = false;
		gameObject.SetActive(false);
	}

}
