/*
 * Collects one faction's tallies for a game: shots, hits, kills, combos and a score. Callers set
 * or add the counters. The score is recomputed only when calculateScore or getUpdateScore runs,
 * using the current play mode from GameManager's settings.
 */
using UnityEngine;

public class GameStatistic {
	private MobFaction mobFaction;
	private int score;
	private int remainingPawn ;
	private int shotCount;
	private int hitCount;
	private int singleKillCount;
	private int doubleKillsCount;
	private int trippleKillsCount;
	private int multiKillsCount;

	private int pawnKilled;
	private int leaderKilled;

	private bool debug = false;
	/// <summary>
	/// One slot per combo size from 2 to 15: size n is stored at index n - 2, so a size below 2 or
	/// above 15 is out of range.
	/// </summary>
	private int[] combosCount = new int[14];

	public GameStatistic () {
	}

	public MobFaction getMobFaction(){
		return mobFaction;
	}

	public int getScore(){
		return score;
	}
	/// <summary>
	/// getScore returns the last computed value; this method recomputes first.
	/// </summary>
	public int getUpdateScore(){
		calculateScore ();
		return score;
	}


	public int getRemainingPawn(){
		return remainingPawn;
	}

	public int getShotCount(){
		return shotCount;
	}

	public int getHitCount(){
		return hitCount;
	}
	public int getAccuracy(){
		if (shotCount == 0) {
			return 0;
		}
		// Integer percentage, truncated: e.g. 7 hits from 9 shots gives 700 / 9 = 77. No shots
		// gives 0.
		return (hitCount *100)/shotCount;
	}


	public void setMobFaction(MobFaction mobFaction){
		this.mobFaction = mobFaction;
	}

	/// <summary>
	/// Campaign modes score 0. Survival and time attack count each pawn kill as 1 and each leader
	/// kill at the survival leader hit point, which is 5; e.g. 12 pawns and 2 leaders give 22. Any
	/// earlier _setScore value is overwritten.
	/// </summary>
	public void calculateScore(){
		score = 0;
		GameSetting gameSetting = GameManager.getSingleton ().getGameSetting ();
		switch (gameSetting.getGamePlayMode ()) {
		case GamePlayMode.GAME_PLAY_MODE_CAMPAIGN:
			break;
		case GamePlayMode.GAME_PLAY_MODE_CAMPAIGN_PLUS:
			break;

		case GamePlayMode.GAME_PLAY_MODE_SURVIVAL:
       		score = pawnKilled +(leaderKilled * gameSetting.getLeaderHitPoint(15,GamePlayMode.GAME_PLAY_MODE_SURVIVAL));
			break;
		case GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK:
			score = pawnKilled +(leaderKilled * gameSetting.getLeaderHitPoint(15,GamePlayMode.GAME_PLAY_MODE_SURVIVAL));
			break;
		}
	}

	public void _setScore(int score){
		this.score = score;
	}

	public void setRemainingPawn(int remainingPawn){
		this.remainingPawn = remainingPawn;
	}

	public void setShotCount(int shotCount){
		this.shotCount = shotCount;
		// Logging happens only with debug on and only for the GOVERNMENT statistic.
		if( debug && (mobFaction == MobFaction.GOVERNMENT)){
			Debug.LogError(mobFaction + " shotCount="+shotCount);
		}
	}

	public void addLeaderKilled(){
		this.leaderKilled ++;
		if(debug && (mobFaction == MobFaction.GOVERNMENT)){
			Debug.LogError(mobFaction + " leaderKilled="+leaderKilled);
		}
	}
	public int getLeaderKilled(){
		return leaderKilled;
	}

	public void addPawnKilled(int killedCount){
		pawnKilled += killedCount;
		if(debug && (mobFaction == MobFaction.GOVERNMENT)){
			Debug.LogError(mobFaction +"  killedCount="+killedCount +" total killed="+pawnKilled);
		}
	}
	public int getPawnKilled(){
		return pawnKilled;
	}


	public void setHitCount(int hitCount){
		if(debug && (mobFaction == MobFaction.GOVERNMENT)){
			Debug.LogError(mobFaction + " hitCount = "+hitCount);
		}
		this.hitCount = hitCount;
	}

	public void addCombosCount(int combosCount){
		this.combosCount [combosCount-2] ++;
		if(debug && (mobFaction == MobFaction.GOVERNMENT)){
			Debug.LogError(mobFaction +"  combosCount:"+combosCount+"="+this.combosCount [combosCount-2]);
		}
	}
	public int getCombosCount(int combosCount){
		return this.combosCount[combosCount-2];
	}

}
