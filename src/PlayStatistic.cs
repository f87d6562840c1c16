/*
 * Keeps one character's best-ever record in one game mode and persists it in PlayerPrefs. Every
 * key joins the character name, a short mode code and a field suffix, so for character "red" in
 * survival the best score sits under "redsvbscore". The setters only assign a larger value.
 * updateStatistic folds a finished game's GameStatistic into the running totals and saves at once,
 * and the ratio getters derive percentages from those totals. The constructor loads saved values
 * immediately.
 */
using UnityEngine;
public class PlayStatistic
{
	GamePlayMode gamePlayMode;
	private string modeShortString;
	private string characterName;
	
	private const int BRONZE_MIN_SCORE = 25;
	private const int SILVER_MIN_SCORE = 50;
	private const int GOLD_MIN_SCORE = 100;
	private int bestScore = 0;
	
	private int pawnKilled = 0;
	private int leaderKilled = 0;
	
	private int successAttackCount = 0;
	private int totalAttackCount = 0;

	/// <summary>
	/// Counts for combos 2 to 15, one per slot at index combo minus 2, 14 slots in all.
	/// </summary>
	private int[] combosCount;

	/// <summary>
	/// When true, loadData and saveData log every key and value.
	/// </summary>
	private bool debug = false;

	public PlayStatistic (string characterName, GamePlayMode gamePlayMode)
	{
		this.characterName = characterName;
		this.gamePlayMode = gamePlayMode;
		this.combosCount = new int[14];
		for (int i = 0; i < 14; i++) {
			this.combosCount [i] = 0;
		}
		// A mode outside these five leaves modeShortString null, which string concatenation treats
		// as empty, so keys become just name plus suffix.
		switch (gamePlayMode) {
		case GamePlayMode.GAME_PLAY_MODE_CAMPAIGN:
			this.modeShortString = "cp";
			break;
		case GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS:
			this.modeShortString = "cpp";
			break;
		case GamePlayMode.GAME_PLAY_MODE_SURVIVAL:
			this.modeShortString = "sv";
			break;
		case GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK:
			this.modeShortString = "ta";
			break;
		case GamePlayMode.GAME_PLAY_MODE_VERSUS:
			this.modeShortString = "vs";
			break;
		default:
			break;
		}
		// Loading comes after the mode code is chosen because every key depends on it.
		this.loadData ();
	}

	public GamePlayMode getGamePlayMode ()
	{
		return this.gamePlayMode;
	}

	/// <summary>
	/// Keeps the larger value; for example, 40 after 55 leaves 55.
	/// </summary>
	public void setBestScore (int score)
	{
		if (score > this.bestScore) {
			this.bestScore = score;
		}
	}
	
	public int getBestScore ()
	{
		return this.bestScore;
	}

	public string getTrophyLevel ()
	{
		return PlayStatistic.getTrophyLevel (this.bestScore);
	}

	/// <summary>
	/// Below 25 gives "empty", 25 to 49 "Bronze", 50 to 99 "Silver", and 100 or more "Gold"; for
	/// example, 60 yields "Silver".
	/// </summary>
	public static string getTrophyLevel (int score)
	{
		if (score < PlayStatistic.BRONZE_MIN_SCORE) {
			return "empty";
		} else if (score < PlayStatistic.SILVER_MIN_SCORE) {
			return "Bronze";
		} else if (score < PlayStatistic.GOLD_MIN_SCORE) {
			return "Silver";
		}
		return "Gold";
	}

	public void setPawnKilled (int value)
	{
		if (value > this.pawnKilled) {
			this.pawnKilled = value;
		}
	}

	public int getPawnKilled ()
	{
		return this.pawnKilled;
	}

	public void setLeaderKilled (int value)
	{
		if (value > this.leaderKilled) {
			this.leaderKilled = value;
		}
	}
	
	public int getLeaderKilled ()
	{
		return this.leaderKilled;
	}

	public void setSuccessAttackCount (int value)
	{
		if (value > this.successAttackCount) {
			this.successAttackCount = value;
		}
	}

	public int getSuccessAttackCount ()
	{
		return this.successAttackCount;
	}

	public void setTotalAttackCount (int value)
	{
		if (value > this.totalAttackCount) {
			this.totalAttackCount = value;
		}
	}
	
	public int getTotalAttackCount ()
	{
		return this.totalAttackCount;
	}

	public void setComboCount (int combo, int count)
	{
		// Combo 5 maps to slot 3; a combo below 2 or above 15 falls outside the array and throws.
		if (count > this.combosCount [combo - 2]) {
			this.combosCount [combo - 2] = count;
		}
	}

	public int getComboCount (int combo)
	{
		return this.combosCount [combo - 2];
	}

	/// <summary>
	/// Share of all attacks that reached this combo; with zero attacks it returns 0 instead of
	/// dividing by zero.
	/// </summary>
	public float getComboPercent (int combo)
	{
		if (this.totalAttackCount == 0) {
			return 0;
		}
		return (float)this.getComboCount (combo) * 100 / this.totalAttackCount;
	}

	public float getHitAccuracy ()
	{
		if (this.totalAttackCount == 0) {
			return 0;
		}
		// The float cast keeps the fraction, so 1 hit in 3 shots gives about 33.33 rather than 33.
		return (float)this.successAttackCount * 100 / this.totalAttackCount;
	}
	
	public float getKillAccuracy ()
	{
		if (this.totalAttackCount == 0) {
			return 0;
		}
		// Pawn and leader kills together over attacks; for example, 4 pawns and 2 leaders in 20
		// attacks give 30.
		return (float)(this.pawnKilled + this.leaderKilled) * 100 / this.totalAttackCount;
	}

	public void loadData ()
	{
		// Absent keys read as 0, so a new character and mode starts with empty statistics.
		this.bestScore = PlayerPrefs.GetInt (this.characterName + this.modeShortString + "bscore", 0);
		this.pawnKilled = PlayerPrefs.GetInt (this.characterName + this.modeShortString + "pkill", 0);
		this.leaderKilled = PlayerPrefs.GetInt (this.characterName + this.modeShortString + "lkill", 0);
		this.successAttackCount = PlayerPrefs.GetInt (this.characterName + this.modeShortString + "satk", 0);
		this.totalAttackCount = PlayerPrefs.GetInt (this.characterName + this.modeShortString + "tatk", 0);

		if (this.debug) {
			Debug.Log ("PlayStatistic.loadData " + this.characterName + this.modeShortString + "bscore=" + this.bestScore);
			Debug.Log ("PlayStatistic.loadData " + this.characterName + this.modeShortString + "pkill=" + this.pawnKilled);
			Debug.Log ("PlayStatistic.loadData " + this.characterName + this.modeShortString + "lkill=" + this.leaderKilled);
			Debug.Log ("PlayStatistic.loadData " + this.characterName + this.modeShortString + "satk=" + this.successAttackCount);
			Debug.Log ("PlayStatistic.loadData " + this.characterName + this.modeShortString + "tatk=" + this.totalAttackCount);
		}

		for (int i = 0; i < 14; i++) {
			// Combo keys carry the combo number, not the slot, so slot 0 is stored under "cb2".
			this.combosCount [i] = PlayerPrefs.GetInt (this.characterName + this.modeShortString + "cb" + (i + 2), 0);
			if (this.debug) {
				Debug.Log ("PlayStatistic.loadData " + this.characterName + this.modeShortString + "cb" + (i + 2) + "=" + this.combosCount [i]);
			}
		}
	}
	
	public void saveData ()
	{
		if (this.debug) {
			Debug.Log ("PlayStatistic.saveData " + this.characterName + this.modeShortString + "bscore=" + this.bestScore);
			Debug.Log ("PlayStatistic.saveData " + this.characterName + this.modeShortString + "pkill=" + this.pawnKilled);
			Debug.Log ("PlayStatistic.saveData " + this.characterName + this.modeShortString + "lkill=" + this.leaderKilled);
			Debug.Log ("PlayStatistic.saveData " + this.characterName + this.modeShortString + "satk=" + this.successAttackCount);
			Debug.Log ("PlayStatistic.saveData " + this.characterName + this.modeShortString + "tatk=" + this.totalAttackCount);
		}
		PlayerPrefs.SetInt (this.characterName + this.modeShortString + "bscore", this.bestScore);
		PlayerPrefs.SetInt (this.characterName + this.modeShortString + "pkill", this.pawnKilled);
		PlayerPrefs.SetInt (this.characterName + this.modeShortString + "lkill", this.leaderKilled);
		PlayerPrefs.SetInt (this.characterName + this.modeShortString + "satk", this.successAttackCount);
		PlayerPrefs.SetInt (this.characterName + this.modeShortString + "tatk", this.totalAttackCount);
		for (int i = 0; i < 14; i++) {
			if (this.debug) {
				Debug.Log ("PlayStatistic.saveData " + this.characterName + this.modeShortString + "cb" + (i + 2) + "=" + this.combosCount [i]);
			}
			PlayerPrefs.SetInt (this.characterName + this.modeShortString + "cb" + (i + 2), this.combosCount [i]);
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Resets only the in-memory values; stored data stays as it is until saveData runs.
	/// </summary>
	public void clearData ()
	{
		this.bestScore = 0;
		this.pawnKilled = 0;
		this.leaderKilled = 0;
		this.successAttackCount = 0;
		this.totalAttackCount = 0;
		for (int i = 0; i < 14; i++) {
			this.combosCount [i] = 0;
		}
	}

	/// <summary>
	/// Adds the game's kills, shots, hits and combo counts to the totals, keeps the higher of the
	/// two best scores, then saves. While the game values are not negative, each sum is at least
	/// the old total, so the raise-only setters accept it.
	/// </summary>
	public void updateStatistic (GameStatistic gameStatistic)
	{
		// update best score
		if (this.getBestScore() < gameStatistic.getScore()) {
			this.setBestScore (gameStatistic.getScore());
		}
		// update leader killed
		this.setLeaderKilled (this.getLeaderKilled() + gameStatistic.getLeaderKilled());
			
		// update pawn killed
		this.setPawnKilled (this.getPawnKilled() + gameStatistic.getPawnKilled());
			
		// update total attack
		this.setTotalAttackCount (this.getTotalAttackCount() + gameStatistic.getShotCount());
			
		// update success attack
		this.setSuccessAttackCount (this.getSuccessAttackCount() + gameStatistic.getHitCount());
			
		// update combo counts
		for (int i = 2; i < 16; i++) {
			// Covers combos 2 through 15, matching the 14 slots.
			this.setComboCount (i, this.getComboCount (i) + gameStatistic.getCombosCount (i));
		}

		this.saveData ();
		
	}

}
