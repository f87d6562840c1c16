/*
 * Handles one player's leader picker on the character-select screen. Leader buttons go through
 * selectCharacterIfNotConfirm, which either marks the choice or, for a locked faction, opens the
 * unlock dialog. Marking a choice shows that leader's on state and enables the select button. The
 * select button then confirms the pick, locks every leader button and reports the pick to
 * SelectCharacterEventListener. In two-player mode the listener calls setSelectedCharacter on the
 * other widget, which takes the opposite faction, and enableSelectedStampIcon marks both players'
 * choices with language-specific stamps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectCharacterWidget: MonoBehaviour {
	
	public bool playerOne = true;
	public SelectCharacterEventListener selectCharacterEventListener;
	public GameObject unlockedDescDialog;
	/// <summary>
	/// Set when the select button is pressed. After that, leader clicks are ignored until OnEnable
	/// clears it.
	/// </summary>
	private bool confirmSelected;

	private MobFaction currentlySelectedChar;
	/// <summary>
	/// Holds the faction confirmed by the other player, and stays NONE until setSelectedCharacter
	/// is called. It decides where the other player's stamp appears on this widget.
	/// </summary>
	private MobFaction otherPlayerSelectedChar;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Each time the widget is enabled it resets to no selection, a disabled select button, no
	/// stamps and both leaders showing their off state, their buttons enabled again.
	/// </summary>
	void OnEnable() {
		currentlySelectedChar = MobFaction.NONE;
		otherPlayerSelectedChar = MobFaction.NONE;
		confirmSelected = false;
		
		transform.Find("selectButton").gameObject.GetComponent<UIButton>().isEnabled = false;
		transform.Find("redLeader/redLeaderOff").gameObject.GetComponent<UIButton>().isEnabled = true;
		transform.Find("redLeader/redLeaderOn").gameObject.GetComponent<UIButton>().isEnabled = true;
		transform.Find("yellowLeader/yellowLeaderOff").gameObject.GetComponent<UIButton>().isEnabled = true;
		transform.Find("yellowLeader/yellowLeaderOn").gameObject.GetComponent<UIButton>().isEnabled = true;
		transform.Find("redLeader/redLeaderOn/selectedIconTH").gameObject.SetActive(false);
		transform.Find("yellowLeader/yellowLeaderOn/selectedIconTH").gameObject.SetActive(false);
		transform.Find("redLeader/redLeaderOff/selectedIconTH").gameObject.SetActive(false);
		transform.Find("yellowLeader/yellowLeaderOff/selectedIconTH").gameObject.SetActive(false);
		
		transform.Find("redLeader/redLeaderOn/selectedIconEN").gameObject.SetActive(false);
		transform.Find("yellowLeader/yellowLeaderOn/selectedIconEN").gameObject.SetActive(false);
		transform.Find("redLeader/redLeaderOff/selectedIconEN").gameObject.SetActive(false);
		transform.Find("yellowLeader/yellowLeaderOff/selectedIconEN").gameObject.SetActive(false);
		
		transform.Find("redLeader/redLeaderOff").gameObject.SetActive(true);
		transform.Find("redLeader/redLeaderOn").gameObject.SetActive(false);
		
		transform.Find("yellowLeader/yellowLeaderOff").gameObject.SetActive(true);
		transform.Find("yellowLeader/yellowLeaderOn").gameObject.SetActive(false);
	}
	
	// beware there is a bug with having non UIButton in a UIButton
	public void onYellowLeaderOnClicked() {
		// A click on a leader's on state picks the opposite faction, while a click on its off
		// state picks that leader's own faction (red is GOVERNMENT and yellow is PROTESTER, as
		// selectCharacter shows). Only off-state clicks pass true, so only they can open the
		// unlock dialog.
		selectCharacterIfNotConfirm(MobFaction.GOVERNMENT, false);
	}
	
	public void onYellowLeaderOffClicked() {
		selectCharacterIfNotConfirm(MobFaction.PROTESTER, true);
	}
	
	public void onRedLeaderOffClicked() {
		selectCharacterIfNotConfirm(MobFaction.GOVERNMENT, true);
	}
	
	public void onRedLeaderOnClicked() {
		selectCharacterIfNotConfirm(MobFaction.PROTESTER, false);
	}
	
	public void onSelectButtonClicked() {
		confirmSelected = true;
		enableSelectedStampIcon();
		
		transform.Find("selectButton").gameObject.GetComponent<UIButton>().isEnabled = false;
		SoundManager.getSingleton().playSoundEffect("04 SfxOK");
		
		transform.Find("redLeader/redLeaderOff").gameObject.GetComponent<UIButton>().isEnabled = false;
		transform.Find("redLeader/redLeaderOn").gameObject.GetComponent<UIButton>().isEnabled = false;
		transform.Find("yellowLeader/yellowLeaderOff").gameObject.GetComponent<UIButton>().isEnabled = false;
		transform.Find("yellowLeader/yellowLeaderOn").gameObject.GetComponent<UIButton>().isEnabled = false;
		
		// currentlySelectedChar holds a faction here, because the select button is enabled only by
		// selectCharacter, which stores the faction first.
		selectCharacterEventListener.onSelectButtonClicked(playerOne, currentlySelectedChar);
	}

	public void setSelectedCharacter(MobFaction selectedCharacter) {
		otherPlayerSelectedChar = selectedCharacter;
		
		// The other player's pick is final, so this widget's leaders are locked and the opposite
		// faction is chosen through selectCharacter, skipping the lock check. For example, if the
		// other player confirms GOVERNMENT, this widget shows the yellow leader on and stamps
		// redLeaderOff.
		transform.Find("redLeader/redLeaderOff").gameObject.GetComponent<UIButton>().isEnabled = false;
		transform.Find("redLeader/redLeaderOn").gameObject.GetComponent<UIButton>().isEnabled = false;
		transform.Find("yellowLeader/yellowLeaderOff").gameObject.GetComponent<UIButton>().isEnabled = false;
		transform.Find("yellowLeader/yellowLeaderOn").gameObject.GetComponent<UIButton>().isEnabled = false;
		
		if (selectedCharacter == MobFaction.GOVERNMENT) {
			selectCharacter(MobFaction.PROTESTER);
		} else if (selectedCharacter == MobFaction.PROTESTER) {
			selectCharacter(MobFaction.GOVERNMENT);
		}
		
		enableSelectedStampIcon();
	}
	
	private void selectCharacterIfNotConfirm(MobFaction character, bool newButton) {
		if (!confirmSelected) {
			// A locked faction is never selected. An off-state click tells the dialog which leader
			// to describe and flags the listener, so the listener ignores Escape while the dialog
			// is open. An on-state click on a locked faction does nothing.
			if(isLockedCharacter(character)) {
				if(newButton){
					UnlockedDescEventListener unlockedDescEventListener = unlockedDescDialog.transform.Find("unlockedDescEventListener").gameObject.GetComponent<UnlockedDescEventListener>();
					unlockedDescEventListener.setMobLeader(character);
					unlockedDescDialog.SetActive(true);
					
					selectCharacterEventListener.onShowUnlockedDialog();

					SoundManager.getSingleton().playSoundEffect("09 SfxCancel");
				}
			} else {
				selectCharacter(character);
			}
		}
	}
	
	private bool isLockedCharacter(MobFaction character) {
		GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
		// Factions can be locked only in Campaign+, survival and time attack, where the
		// hall-of-fame data decides. In every other mode both factions are free.
		if (gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS ||
			gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL ||
			gameSetting.getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK) {
			HallOfFameData hallOfFameData = GameManager.getSingleton().getHallOfFameData();
			return !hallOfFameData.isUnlockedWithCharacter(character);
		}
		return false;
	}
	
	private void selectCharacter(MobFaction character) {
		transform.Find("selectButton").gameObject.GetComponent<UIButton>().isEnabled = true;
		currentlySelectedChar = character;
		// Exactly one leader shows its on state: GOVERNMENT turns red on and yellow off, and
		// PROTESTER does the reverse.
		if(character == MobFaction.GOVERNMENT){
			transform.Find("redLeader/redLeaderOff").gameObject.SetActive(false);
			transform.Find("redLeader/redLeaderOn").gameObject.SetActive(true);
			
			transform.Find("yellowLeader/yellowLeaderOff").gameObject.SetActive(true);
			transform.Find("yellowLeader/yellowLeaderOn").gameObject.SetActive(false);
			
			SoundManager.getSingleton().playSoundEffectIfNotExist("11 SfxRedYeah");
		}else if(character == MobFaction.PROTESTER){
			transform.Find("redLeader/redLeaderOff").gameObject.SetActive(true);
			transform.Find("redLeader/redLeaderOn").gameObject.SetActive(false);
			
			transform.Find("yellowLeader/yellowLeaderOff").gameObject.SetActive(false);
			transform.Find("yellowLeader/yellowLeaderOn").gameObject.SetActive(true);
			
			SoundManager.getSingleton().playSoundEffectIfNotExist("12 SfxYellowYeah");
		}
	}
	
	/// <summary>
	/// The other player's stamp goes on the off state of the faction they took. This player's own
	/// stamp goes on the on state, and only after confirming. Each stamp shows its TH or EN icon to
	/// match Localization.language, and any other language hides both.
	/// </summary>
	private void enableSelectedStampIcon() {
		if (otherPlayerSelectedChar == MobFaction.GOVERNMENT) {
			transform.Find("redLeader/redLeaderOff/selectedIconTH").gameObject.SetActive(Localization.language == "Thai");
			transform.Find("redLeader/redLeaderOff/selectedIconEN").gameObject.SetActive(Localization.language == "English");
		} else if(otherPlayerSelectedChar == MobFaction.PROTESTER){
			transform.Find("yellowLeader/yellowLeaderOff/selectedIconTH").gameObject.SetActive(Localization.language == "Thai");
			transform.Find("yellowLeader/yellowLeaderOff/selectedIconEN").gameObject.SetActive(Localization.language == "English");
		}
			
		if (confirmSelected) {
			if(currentlySelectedChar == MobFaction.GOVERNMENT){
				transform.Find("redLeader/redLeaderOn/selectedIconTH").gameObject.SetActive(Localization.language == "Thai");
				transform.Find("redLeader/redLeaderOn/selectedIconEN").gameObject.SetActive(Localization.language == "English");
			}else if(currentlySelectedChar == MobFaction.PROTESTER){
				transform.Find("yellowLeader/yellowLeaderOn/selectedIconTH").gameObject.SetActive(Localization.language == "Thai");
				transform.Find("yellowLeader/yellowLeaderOn/selectedIconEN").gameObject.SetActive(Localization.language == "English");
			}
		}
	}
	
	/// <summary>
	/// Reapplying the stamps whenever this runs keeps the TH and EN icons in step with the current
	/// language.
	/// </summary>
	private void OnLocalize() { 
		enableSelectedStampIcon();
	}
}
