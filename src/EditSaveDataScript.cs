/*
 * Edits the saved hall-of-fame records and a few player preferences from debug buttons and input
 * fields. Start builds one HallOfFameData, and every handler reads or writes the red and yellow
 * leader statistics through it, so the handlers depend on Start having run first. The unlock
 * handlers copy the inspector values into a leader's campaign, survival and time-attack
 * statistics. The submit handlers overwrite one campaign level from a text input. Each of these
 * ends with saveData so the change is stored. The remaining handlers reset or log the sound
 * preferences and clear the no-ads purchase state.
 */
using UnityEngine;
using System.Collections.Generic; 

public class EditSaveDataScript : MonoBehaviour 
{

	HallOfFameData hallOfFameData;


	/// <summary>
	/// Combo totals copied into the survival statistics; element i is stored under combo count i+2.
	/// </summary>
	public List<int> surCombo;
	public List<int> timeCombo;

	public bool winCampaign = true;
	public bool winCampaignPlus = true;
	public int campaignLevel = 10;
	public int campaignPlusLevel = 10;
	public int surBestScore = 100;
	public int surLeaderKilled = 10;
	public int surPawnKilled = 100;
	public int surHitCount = 80;
	public int surAttackCount = 120;
	
	public int timeBestScore = 100;
	public int timeLeaderKilled = 10;
	public int timePawnKilled = 100;
	public int timeHitCount = 80;
	public int timeAttackCount = 120;

	// Use this for initialization
	void Start () 
	{
		hallOfFameData = new HallOfFameData();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Clears both leaders' survival and time-attack statistics before each leader's own statistic,
	/// and resets the never-rate flag. It saves once at the end, then sets the ttrOn preference to
	/// 1 and writes PlayerPrefs to disk.
	/// </summary>
	public void onClearAllDataClicked()
	{
		UsedCharacterStatistic redStatistic = hallOfFameData.getRedLeaderUsedStatistic();
				PlayStatistic redSurvivalStatistic = redStatistic.getSurvivalModePlayStatistic();
				redSurvivalStatistic.clearData();
				
				PlayStatistic redTimeAttackStatistic = redStatistic.getTimeAttackModePlayStatistic();
				redTimeAttackStatistic.clearData();
				
				redStatistic.clearData();
				
				UsedCharacterStatistic yellowStatistic = hallOfFameData.getYellowLeaderUsedStatistic();
				PlayStatistic yellowSurvivalStatistic = yellowStatistic.getSurvivalModePlayStatistic();
				yellowSurvivalStatistic.clearData();
				
				PlayStatistic yellowTimeAttackStatistic = yellowStatistic.getTimeAttackModePlayStatistic();
				yellowTimeAttackStatistic.clearData();
				
				yellowStatistic.clearData();
				
				hallOfFameData.setNeverRate(false);
				hallOfFameData.saveData();

				PlayerPrefs.SetInt("ttrOn", 1);
				PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the survival inspector values into playStat without saving; the caller saves. Combo
	/// counts start at key 2, so surCombo [5, 3] sets combo 2 to 5 and combo 3 to 3.
	/// </summary>
	void insertSurvivalData(PlayStatistic playStat)
	{
		playStat.setBestScore(surBestScore);
		playStat.setLeaderKilled(surLeaderKilled);
		playStat.setPawnKilled(surPawnKilled);
		playStat.setSuccessAttackCount(surHitCount);
		playStat.setTotalAttackCount(surAttackCount);
		for(int i = 0;i < surCombo.Count;i++)
		{
			playStat.setComboCount(i+2, surCombo[i]);
		}

	}

	void insertTimeAttackData(PlayStatistic playStat)
	{
		playStat.setBestScore(timeBestScore);
		playStat.setLeaderKilled(timeLeaderKilled);
		playStat.setPawnKilled(timePawnKilled);
		playStat.setSuccessAttackCount(timeHitCount);
		playStat.setTotalAttackCount(timeAttackCount);
		for(int i = 0;i < timeCombo.Count;i++)
		{
			playStat.setComboCount(i+2, timeCombo[i]);
		}

	}

	/// <summary>
	/// Sets both campaign win flags and both campaign levels on one leader from the inspector
	/// fields.
	/// </summary>
	void insertCampaignData(UsedCharacterStatistic charStat)
	{
		charStat.setWinCampaignMode(winCampaign);
		charStat.setWinCampaignPlusMode(winCampaignPlus);
		charStat.setCampaignLevel(campaignLevel);
		charStat.setCampaignPlusLevel(campaignPlusLevel);
	}

	/// <summary>
	/// Fills the red leader with campaign, survival and time-attack values and saves them all in
	/// one saveData call.
	/// </summary>
	public void onUnlockRedClicked()
	{
		UsedCharacterStatistic charStat = hallOfFameData.getRedLeaderUsedStatistic();
		insertCampaignData(charStat);
		PlayStatistic playStat = charStat.getSurvivalModePlayStatistic();
		insertSurvivalData(playStat);
		PlayStatistic playStat2 = charStat.getTimeAttackModePlayStatistic();
		insertTimeAttackData(playStat2);
		hallOfFameData.saveData();
	}

	public void onUnlockYellowClicked()
	{
		UsedCharacterStatistic charStat = hallOfFameData.getYellowLeaderUsedStatistic();
		insertCampaignData(charStat);
		PlayStatistic playStat = charStat.getSurvivalModePlayStatistic();
		insertSurvivalData(playStat);
		PlayStatistic playStat2 = charStat.getTimeAttackModePlayStatistic();
		insertTimeAttackData(playStat2);
		hallOfFameData.saveData();
	}

	/// <summary>
	/// Reads the text of UIInput.current. Convert.ToInt32 throws a FormatException on non-numeric
	/// text, which stops the method before saveData runs.
	/// </summary>
	public void onSubmitRedCampaignLevel()
	{
		Debug.Log("onSubmitRedCampaignLevel value=" + UIInput.current.value);
		hallOfFameData.getRedLeaderUsedStatistic().setCampaignLevel(System.Convert.ToInt32(UIInput.current.value));
		hallOfFameData.saveData();
	}

	public void onSubmitRedCampaignPlusLevel()
	{
		Debug.Log("onSubmitRedCampaignPlusLevel value=" + UIInput.current.value);
		hallOfFameData.getRedLeaderUsedStatistic().setCampaignPlusLevel(System.Convert.ToInt32(UIInput.current.value));
		hallOfFameData.saveData();
	}

	public void onSubmitYellowCampaignLevel()
	{
		Debug.Log("onSubmitYellowCampaignLevel value=" + UIInput.current.value);
		hallOfFameData.getYellowLeaderUsedStatistic().setCampaignLevel(System.Convert.ToInt32(UIInput.current.value));
		hallOfFameData.saveData();
	}

	public void onSubmitYellowCampaignPlusLevel()
	{
		Debug.Log("onSubmitYellowCampaignPlusLevel value=" + UIInput.current.value);
		hallOfFameData.getYellowLeaderUsedStatistic().setCampaignPlusLevel(System.Convert.ToInt32(UIInput.current.value));
		hallOfFameData.saveData();
	}

	/// <summary>
	/// Sets both sound preferences to 0 without calling PlayerPrefs.Save.
	/// </summary>
	public void clearSetting()
	{
		PlayerPrefs.SetInt("bgmOn", 0);
		PlayerPrefs.SetInt("sfxOn", 0);
	}

	/// <summary>
	/// Logs the stored sound flags at error level; GetInt returns 0 for a key that was never set.
	/// </summary>
	public void loadSetting()
	{
		Debug.LogError("bgmOn=" + PlayerPrefs.GetInt("bgmOn"));
		Debug.LogError("sfxOn=" + PlayerPrefs.GetInt("sfxOn"));
	}

	public void onClearAdsClick()
	{
		Debug.Log("ClearAds clic");
		InAppPurchase.getSingleton().clearNoAds();
	}
}
