/*
 * Shows and hides the option buttons for vibration, music, sound effects and language, and applies
 * each choice to the vibration, sound and localization settings. Each pair shows one button, the
 * one that flips the current state, so an enabled setting shows its off button. Showing and hiding
 * each start one coroutine per pair, delayed between 0.1 and 0.4 seconds so the buttons appear or
 * vanish one after another. onLeaveThisMenu lets the main menu close the options when it leaves.
 */
using System.Collections;
using UnityEngine;

public class OptionMenuEventListener : MonoBehaviour {

	public GameObject vibrationOffButton;
	public GameObject vibrationOnButton;
	public GameObject bgmOffButton;
	public GameObject bgmOnButton;
	public GameObject sfxOffButton;
	public GameObject sfxOnButton;
	public GameObject thaiLanguageButton;
	public GameObject englishLanguageButton;

	// Use this for initialization
	void Awake () {

	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// All eight start hidden; only onShowOptions brings them back.
	/// </summary>
	void OnEnable() {
		vibrationOffButton.SetActive(false);
		vibrationOnButton.SetActive(false);
		bgmOffButton.SetActive(false);
		bgmOnButton.SetActive(false);
		sfxOffButton.SetActive(false);
		sfxOnButton.SetActive(false);
		thaiLanguageButton.SetActive(false);
		englishLanguageButton.SetActive(false);
	}

	public void onLeaveThisMenu() {
		// An active gearOnButton sibling marks the options as open; sending it OnClick and hiding
		// the buttons closes them.
		GameObject gearButton = transform.parent.Find("gearOnButton").gameObject;
		if (gearButton.activeSelf) {
			gearButton.SendMessage("OnClick");
			onHideOptions ();
		}
	}

	public void onShowOptions() {
		// Show order is language at 0.1 seconds, then vibration, music and sound effects at
		// 0.1-second steps up to 0.4.
		StartCoroutine (showLanguageButton ());
		StartCoroutine (showVibrationButton ());
		StartCoroutine (showBgmButton());
		StartCoroutine (showSfxButton ());
	}

	IEnumerator showLanguageButton() {
		yield return new WaitForSeconds(0.1f);
		// Shows the button for the language that is not current.
		if (Localization.language == "Thai") {
			thaiLanguageButton.SetActive(false);
			englishLanguageButton.SetActive(true);
		}
		else {
			thaiLanguageButton.SetActive(true);
			englishLanguageButton.SetActive(false);
		}
	}

	IEnumerator showVibrationButton() {
		yield return new WaitForSeconds(0.2f);
		// An enabled setting shows its off button and hides its on button, and the reverse when
		// disabled.
		vibrationOffButton.SetActive (VibrationManager.getSingleton ().isVibrationEnable ());
		vibrationOnButton.SetActive (!VibrationManager.getSingleton ().isVibrationEnable ());
	}

	IEnumerator showBgmButton() {
		yield return new WaitForSeconds(0.3f);
		bgmOffButton.SetActive (SoundManager.getSingleton ().isBackgroundMusicEnable ());
		bgmOnButton.SetActive (!SoundManager.getSingleton ().isBackgroundMusicEnable ());
	}

	IEnumerator showSfxButton() {
		yield return new WaitForSeconds(0.4f);
		sfxOffButton.SetActive (SoundManager.getSingleton ().isSoundEffectEnable ());
		sfxOnButton.SetActive (!SoundManager.getSingleton ().isSoundEffectEnable ());
	}

	public void onHideOptions() {
		// Hide order is sound effects at 0.1 seconds, then music at 0.2, vibration at 0.3 and
		// language at 0.4.
		StartCoroutine (hideBgmButton());
		StartCoroutine (hideSfxButton());
		StartCoroutine (hideVibrationButton());
		StartCoroutine (hideLanguageButton());
	}

	IEnumerator hideBgmButton() {
		yield return new WaitForSeconds(0.2f);
		bgmOffButton.SetActive (false);
		bgmOnButton.SetActive (false);
	}
	
	IEnumerator hideSfxButton() {
		yield return new WaitForSeconds(0.1f);
		sfxOffButton.SetActive (false);
		sfxOnButton.SetActive (false);
	}
	
	IEnumerator hideVibrationButton() {
		yield return new WaitForSeconds(0.3f);
		vibrationOffButton.SetActive (false);
		vibrationOnButton.SetActive (false);
	}

	IEnumerator hideLanguageButton() {
		yield return new WaitForSeconds(0.4f);
		thaiLanguageButton.SetActive(false);
		englishLanguageButton.SetActive(false);
	}

	public void onVibrationOffButtonClicked() {
		onVibrationButtonClicked(false);
	}
	
	public void onVibrationOnButtonClicked() {
		onVibrationButtonClicked(true);
	}

	/// <summary>
	/// Vibrates once when vibration is switched on as feedback, then saves the setting either way.
	/// </summary>
	private void onVibrationButtonClicked(bool value) {
		VibrationManager vibrationManager = VibrationManager.getSingleton ();
		vibrationManager.setEnableVibration (value);
		if (vibrationManager.isVibrationEnable ())
			vibrationManager.vibrate ();
		vibrationManager.saveVibrationSettings ();
	}

	private void onBgmButtonClicked(bool value) {
		SoundManager soundManager = SoundManager.getSingleton ();
		soundManager.setEnableBackgroundMusic (value);
		soundManager.saveSoundSettings ();
	}

	/// <summary>
	/// NGUITools.soundVolume drives NGUI's interface sounds: zero mutes them, otherwise it takes
	/// the sound effect volume.
	/// </summary>
	private void onSfxButtonClicked(bool value) {
		SoundManager soundManager = SoundManager.getSingleton ();
		soundManager.setEnableSoundEffect (value);
		if (soundManager.isSoundEffectEnable ())
			NGUITools.soundVolume = soundManager.getSoundEffectVolume ();
		else
			NGUITools.soundVolume = 0;
		soundManager.saveSoundSettings ();
	}
	
	public void onBgmOffButtonClicked() {
		onBgmButtonClicked(false);
	}
	
	public void onBgmOnButtonClicked() {
		onBgmButtonClicked(true);
	}
	
	public void onSfxOffButtonClicked() {
		onSfxButtonClicked(false);
	}
	
	public void onSfxOnButtonClicked() {
		onSfxButtonClicked(true);
	}

	/// <summary>
	/// Switches the live localization language and stores its short code under "lang" in
	/// PlayerPrefs.
	/// </summary>
	public void onThaiButtonClicked() {
		Localization.language = "Thai";
		PlayerPrefs.SetString("lang", "th");
	}

	public void onEnglishButtonClicked() {
		Localization.language = "English";
		PlayerPrefs.SetString("lang", "en");
	}

	private IEnumerator delayForSecond(float second) { 
		yield return new WaitForSeconds(second);
	}
}
