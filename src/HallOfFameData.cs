/*
 * Combines the saved progress of two leaders, keyed "yellow" and "red", with a never-rate flag.
 * Each mode-unlock query is true when either leader has won campaign mode, while
 * isUnlockedWithCharacter checks one leader only. Creating the object already reads stored data,
 * because each UsedCharacterStatistic loads itself. loadData and saveData pass through to both
 * leaders and also read or write the flag.
 */
using UnityEngine;
public class HallOfFameData
{
	private UsedCharacterStatistic yellowLeaderUsedStatistic;
	private UsedCharacterStatistic redLeaderUsedStatistic;
	private bool neverRate;

	public HallOfFameData ()
	{
		this.yellowLeaderUsedStatistic = new UsedCharacterStatistic ("yellow");
		this.redLeaderUsedStatistic = new UsedCharacterStatistic ("red");
		// The flag is stored as the string "y" or "n"; a missing key reads as "n", which gives
		// false.
		this.neverRate = PlayerPrefs.GetString ("nRt", "n") == "y";
	}

	public bool isJustWinCampaignMode ()
	{
		return this.yellowLeaderUsedStatistic.isJustWinCampaignMode () || this.redLeaderUsedStatistic.isJustWinCampaignMode ();
	}

	/// <summary>
	/// After this, isJustWinCampaignMode stays false until a leader's win flag goes from false to
	/// true again.
	/// </summary>
	public void clearJustWinCampaignMode ()
	{
		this.yellowLeaderUsedStatistic.clearJustWinCampaignMode ();
		this.redLeaderUsedStatistic.clearJustWinCampaignMode ();
	}

	public bool isUnlockedCampaignPlusMode ()
	{
		return this.yellowLeaderUsedStatistic.isUnlockedCampaignPlusMode () || this.redLeaderUsedStatistic.isUnlockedCampaignPlusMode ();
	}
	
	public bool isUnlockedTimeAttackMode ()
	{
		return this.yellowLeaderUsedStatistic.isUnlockedTimeAttackMode () || this.redLeaderUsedStatistic.isUnlockedTimeAttackMode ();
	}
	
	public bool isUnlockedSurvivalMode ()
	{
		return this.yellowLeaderUsedStatistic.isUnlockedSurvivalMode () || this.redLeaderUsedStatistic.isUnlockedSurvivalMode ();
	}

	public bool isUnlockedWithCharacter (MobFaction character)
	{
		// GOVERNMENT maps to the red leader and PROTESTER to the yellow one; any other faction
		// counts as locked.
		if (character == MobFaction.GOVERNMENT) {
			return this.redLeaderUsedStatistic.isWinCampaignMode ();
		} else if (character == MobFaction.PROTESTER) {
			return this.yellowLeaderUsedStatistic.isWinCampaignMode ();
		}
		return false;
	}

	public UsedCharacterStatistic getYellowLeaderUsedStatistic ()
	{
		return this.yellowLeaderUsedStatistic;
	}
	
	public UsedCharacterStatistic getRedLeaderUsedStatistic ()
	{
		return this.redLeaderUsedStatistic;
	}

	public void setNeverRate (bool value)
	{
		this.neverRate = value;
	}
	
	public bool isNeverRate ()
	{
		return this.neverRate;
	}
  
	public void loadData ()
	{
		this.yellowLeaderUsedStatistic.loadData ();
		this.redLeaderUsedStatistic.loadData ();
		this.neverRate = PlayerPrefs.GetString ("nRt", "n") == "y";
	}

	public void saveData ()
	{
		this.yellowLeaderUsedStatistic.saveData ();
		this.redLeaderUsedStatistic.saveData ();
		PlayerPrefs.SetString ("nRt", this.neverRate ? "y" : "n");
	}
}
