/*
 * Holds the winner's and loser's statistics and the play time of one finished game. The getters
 * create an empty GameStatistic when none is set, so they never return null.
 */
using UnityEngine;

public class GameResult  {
    private GameStatistic winnerStatistic = null;
    private GameStatistic loserStatistic = null;
    private float playTime = 0 ;
    
    public GameResult(){
        
    }
	public void setWinnerStatistic(GameStatistic winnerStatistic){
		this.winnerStatistic = winnerStatistic;
	}
	public void setLoserStatistic(GameStatistic loserStatistic){
		this.loserStatistic = loserStatistic;
	}
	
	public GameStatistic getWinnerStatistic(){
		if(winnerStatistic == null){
			winnerStatistic = new GameStatistic();
		}
		return winnerStatistic;
	}
	
	public GameStatistic getLoserStatistic(){
		if(loserStatistic == null){
			loserStatistic = new GameStatistic();
		}
		return loserStatistic;
	}

	public void setPlayTime(float playTime){
		this.playTime = playTime;
	}
	public float getPlayTime(){
		return playTime;
	}
}
