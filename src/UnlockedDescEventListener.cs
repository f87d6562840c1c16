/*
 * Shows and hides the dialog that says what must be won to unlock a leader or, in the all-campaign
 * case, the campaign. A caller first sets the content with setMobLeader or setIsAllCampaign and
 * then activates the dialog, and OnEnable plays the expand animation and fills in sprites and text
 * from that state. Closing, by Escape or onLeaveThisMenu, plays the shrink animation and clears
 * the dialog flag on all three menu listeners. The dialog is deactivated once the animation stops.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnlockedDescEventListener: MonoBehaviour {
	
	public GameObject unlockedDescDialog;
	public HallOfFameEventListener hallOfFameEventListener;
	public SelectCharacterEventListener selectCharacterEventListener;
	public MainMenuEventListener mainMenuEventListener;
	private MobLeaderType mobLeaderType;
	
	private bool isAllCampaign;
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			onLeaveThisMenu(null);
		}
	}
	
	void OnEnable() {
		onEnterThisMenu();
	}
	
	/// <summary>
	/// A faction other than GOVERNMENT or PROTESTER keeps the previous leader type. Both overloads
	/// switch off the all-campaign case.
	/// </summary>
	public void setMobLeader(MobFaction mobFaction) {
		if (mobFaction == MobFaction.GOVERNMENT) {
			mobLeaderType = MobLeaderType.MOB_LEADER_TYPE_RED_YINGLUCK;
		} else if (mobFaction == MobFaction.PROTESTER) {
			mobLeaderType = MobLeaderType.MOB_LEADER_TYPE_YELLOW_SUTHEP;
		}
		
		isAllCampaign = false;
	}
	
	public void setMobLeader(GameObject leaderButton) {
		// Any button whose name lacks "red" is treated as the yellow leader.
		if (leaderButton.name.Contains("red")) {
			mobLeaderType = MobLeaderType.MOB_LEADER_TYPE_RED_YINGLUCK;
		} else {
			mobLeaderType = MobLeaderType.MOB_LEADER_TYPE_YELLOW_SUTHEP;
		}
		
		isAllCampaign = false;
	}
	
	public void setIsAllCampaign() {
		isAllCampaign = true;
	}
	
	private void onEnterThisMenu() {
		Animation anim = unlockedDescDialog.GetComponent<Animation>();
		anim.Play("dialogExpand");
		VibrationManager.getSingleton().vibrate();
		
		if (!isAllCampaign) {
			if (mobLeaderType == MobLeaderType.MOB_LEADER_TYPE_RED_YINGLUCK) {
				unlockedDescDialog.transform.Find("redLeaderSprite").gameObject.SetActive(true);
				unlockedDescDialog.transform.Find("yellowLeaderSprite").gameObject.SetActive(false);
				unlockedDescDialog.transform.Find("campaignLogo").gameObject.SetActive(false);
				// The text is built from localized pieces joined by spaces: winCampaignWith, then
				// the colour word, then toUnlock.
				unlockedDescDialog.transform.Find("winCampaignLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("winCampaignWith") + " " + Localization.Get("red") + " " + Localization.Get("toUnlock");
			} else {
				unlockedDescDialog.transform.Find("redLeaderSprite").gameObject.SetActive(false);
				unlockedDescDialog.transform.Find("yellowLeaderSprite").gameObject.SetActive(true);
				unlockedDescDialog.transform.Find("campaignLogo").gameObject.SetActive(false);
				unlockedDescDialog.transform.Find("winCampaignLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("winCampaignWith") + " " + Localization.Get("yellow") + " " + Localization.Get("toUnlock");
			}
		} else {
			unlockedDescDialog.transform.Find("redLeaderSprite").gameObject.SetActive(false);
			unlockedDescDialog.transform.Find("yellowLeaderSprite").gameObject.SetActive(false);
			unlockedDescDialog.transform.Find("campaignLogo").gameObject.SetActive(true);
			unlockedDescDialog.transform.Find("winCampaignLabel").gameObject.GetComponent<UILabel>().text = Localization.Get("winCampaign") + " " + Localization.Get("toUnlock");
		}
	}
	
	public void onLeaveThisMenu(GameObject nextMenu) {
		Animation anim = unlockedDescDialog.GetComponent<Animation>();
		anim.Play("dialogShrink");
		
		// All three listeners are notified at once, before the animation ends, so each reference
		// must be assigned on this component.
		hallOfFameEventListener.onHideUnlockedDescDialog();
		selectCharacterEventListener.onHideUnlockedDialog();
		mainMenuEventListener.onHideUnlockDialog();
		
		StartCoroutine(disableConfirmDialogAfterDoneAnimation(anim));
	}
	
	IEnumerator disableConfirmDialogAfterDoneAnimation(Animation animation) {
	    // Checked once per frame, so the dialog is deactivated only after the shrink animation has
	    // finished.
	    while (animation.isPlaying) {
	        yield return null;
	    }
		unlockedDescDialog.SetActive(false);
	}
}
