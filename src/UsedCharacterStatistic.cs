/*
 * Tracks one character's campaign progress and owns its survival and time-attack PlayStatistic
 * records, saved in PlayerPrefs under keys that start with the character name. Campaign levels are
 * clamped on every set, loading included. The just-won flag records only a change from not won to
 * won. Winning campaign mode is the single condition behind all three unlock queries.
 */
using UnityEngine;
public class UsedCharacterStatistic
{
	private string characterName;
	private PlayStatistic survivalPlayStatistic;
	private PlayStatistic timeAttackPlayStatistic;
	private bool justWinCampaignMode;
	private bool winCampaignMode;
	private bool winCampaignPlusMode;
	private int campaignLevel;
	private int campaignPlusLevel;

	public UsedCharacterStatistic (string characterName)
	{
		this.characterName = characterName;
		// Each PlayStatistic loads its own data when constructed, and loadData below loads it
		// again.
		this.survivalPlayStatistic = new PlayStatistic (characterName, GamePlayMode.GAME_PLAY_MODE_SURVIVAL);
		this.timeAttackPlayStatistic = new PlayStatistic (characterName, GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK);
		this.justWinCampaignMode = false;
		this.loadData ();
	}

	public void setCampaignLevel (int level)
	{
		// Clamps to 1 through maxCampaignLevel; for example, 0 becomes 1 and 7 becomes 5.
		if (level <= 0) {
			level = 1;	
		} else if (level > PresetSettings.maxCampaignLevel) {
			level = PresetSettings.maxCampaignLevel;	
		}
		this.campaignLevel = level;
	}

	public int getCampaignLevel ()
	{
		return this.campaignLevel;
	}

	public void setCampaignPlusLevel (int level)
	{
		if (level <= 0) {
			level = 1;	
		} else if (level > PresetSettings.maxCampaignPlusLevel) {
			level = PresetSettings.maxCampaignPlusLevel;	
		}
		this.campaignPlusLevel = level;
	}

	public int getCampaignPlusLevel ()
	{
		return this.campaignPlusLevel;
	}

	public bool isJustWinCampaignMode ()
	{
		return this.justWinCampaignMode;
	}

	public void clearJustWinCampaignMode ()
	{
		this.justWinCampaignMode = false;
	}

	public void setWinCampaignMode (bool value)
	{
		// The flag becomes true only on the false-to-true step; calling this with true when
		// already won clears it.
		if (!this.winCampaignMode && value) {
			this.justWinCampaignMode = true;
		} else {
			this.justWinCampaignMode = false;
		}
		this.winCampaignMode = value;
	}

	public void setWinCampaignPlusMode (bool value)
	{
		this.winCampaignPlusMode = value;
	}

	public bool isWinCampaignMode ()
	{
		return this.winCampaignMode;
	}

	public bool isWinCampaignPlusMode ()
	{
		return this.winCampaignPlusMode;
	}

	public bool isUnlockedCampaignPlusMode ()
	{
		return this.winCampaignMode;
	}

	public bool isUnlockedTimeAttackMode ()
	{
		return this.winCampaignMode;
	}

	public bool isUnlockedSurvivalMode ()
	{
		return this.winCampaignMode;
	}

	public PlayStatistic getSurvivalModePlayStatistic ()
	{
		return this.survivalPlayStatistic;
	}

	public PlayStatistic getTimeAttackModePlayStatistic ()
	{
		return this.timeAttackPlayStatistic;
	}

	public void saveData ()
	{
		PlayerPrefs.SetInt (this.characterName + "wc", this.winCampaignMode ? 1 : 0);
		PlayerPrefs.SetInt (this.characterName + "wcp", this.winCampaignPlusMode ? 1 : 0);
		PlayerPrefs.SetInt (this.characterName + "cplv", this.campaignLevel);
		PlayerPrefs.SetInt (this.characterName + "cpplv", this.campaignPlusLevel);
		this.survivalPlayStatistic.saveData ();
		this.timeAttackPlayStatistic.saveData ();
		PlayerPrefs.Save ();
	}

	public void loadData ()
	{
		// The win flags are set directly rather than through setWinCampaignMode, so loading never
		// raises the just-won flag.
		this.winCampaignMode = PlayerPrefs.GetInt (this.characterName + "wc", 0) == 1;
		this.winCampaignPlusMode = PlayerPrefs.GetInt (this.characterName + "wcp", 0) == 1;
		// Missing level keys default to 1, and stored values pass through the clamping setters.
		this.setCampaignLevel (PlayerPrefs.GetInt (this.characterName + "cplv", 1));
		this.setCampaignPlusLevel (PlayerPrefs.GetInt (this.characterName + "cpplv", 1));
		this.survivalPlayStatistic.loadData ();
		this.timeAttackPlayStatistic.loadData ();
	}
	
	/// <summary>
	/// Resets progress in memory through the setters, which also clears the just-won flag. The mode
	/// statistics and stored keys stay as they are until saveData.
	/// </summary>
	public void clearData ()
	{
		this.setWinCampaignMode (false);
		this.setWinCampaignPlusMode (false);
		this.setCampaignLevel (1);
		this.setCampaignPlusLevel (1);
	}
}
