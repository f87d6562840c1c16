/*
 * Shows the dialog that announces a newly unlocked game mode. setUnlockedMode must be called
 * before the dialog is activated, because OnEnable immediately plays the expand animation. It also
 * picks the icon and label for that mode, plus a flag for player one's faction. Closing, by Escape
 * or onLeaveThisMenu, plays the shrink animation, and once it stops the dialog tells resultScript
 * and deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class UnlockedModeEventListener: MonoBehaviour {
	
	public GameObject unlockedModeDialog;
	public ResultScript resultScript;
	private GamePlayMode unlockedMode;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			onLeaveThisMenu();
		}
	}
	
	void OnEnable() {
		onEnterThisMenu();
	}
	
	public void setUnlockedMode(GamePlayMode gamePlayMode) {
		unlockedMode = gamePlayMode;
	}
	
	private void onEnterThisMenu() {
		Animation anim = unlockedModeDialog.GetComponent<Animation>();
		anim.Play("dialogExpand");
		VibrationManager vibrationManager = VibrationManager.getSingleton();
		// Vibration is skipped when getSingleton returns null.
		if (vibrationManager != null) {
			vibrationManager.vibrate();
		}
		
		// Only Campaign+, survival and time attack have icons here. Any other mode leaves the
		// icons and label as they were last set.
		if (unlockedMode == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS) {
			unlockedModeDialog.transform.Find("campaignPlusIconSprite").gameObject.SetActive(true);
			unlockedModeDialog.transform.Find("survivalIconSprite").gameObject.SetActive(false);
			unlockedModeDialog.transform.Find("timeAttackIconSprite").gameObject.SetActive(false);
			unlockedModeDialog.transform.Find("modeNameLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("Campaign+");
		} else if (unlockedMode == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) {		
			unlockedModeDialog.transform.Find("campaignPlusIconSprite").gameObject.SetActive(false);
			unlockedModeDialog.transform.Find("survivalIconSprite").gameObject.SetActive(true);
			unlockedModeDialog.transform.Find("timeAttackIconSprite").gameObject.SetActive(false);
			unlockedModeDialog.transform.Find("modeNameLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("Survival");
		} else if (unlockedMode == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {		
			unlockedModeDialog.transform.Find("campaignPlusIconSprite").gameObject.SetActive(false);
			unlockedModeDialog.transform.Find("survivalIconSprite").gameObject.SetActive(false);
			unlockedModeDialog.transform.Find("timeAttackIconSprite").gameObject.SetActive(true);
			unlockedModeDialog.transform.Find("modeNameLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("TimeAttack");
		}

		// The red flag is shown for a GOVERNMENT player one, and the yellow flag for any other
		// faction, including NONE.
		if(GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction() == MobFaction.GOVERNMENT){
			unlockedModeDialog.transform.Find("yellowFlag").gameObject.SetActive(false);
			unlockedModeDialog.transform.Find("redFlag").gameObject.SetActive(true);
		}else{
			unlockedModeDialog.transform.Find("yellowFlag").gameObject.SetActive(true);
			unlockedModeDialog.transform.Find("redFlag").gameObject.SetActive(false);
		}
	}
	
	public void onLeaveThisMenu() {
		Animation anim = unlockedModeDialog.GetComponent<Animation>();
		anim.Play("dialogShrink");
		StartCoroutine(disableConfirmDialogAfterDoneAnimation(anim));
	}
	
	IEnumerator disableConfirmDialogAfterDoneAnimation(Animation animation) {
	    while (animation.isPlaying) {
	        yield return null;
	    }
		// The result screen is told only after the shrink animation ends, just before the dialog
		// is deactivated.
		resultScript.onHideUnlockedModeDialog();
		unlockedModeDialog.SetActive(false);
	}
}
