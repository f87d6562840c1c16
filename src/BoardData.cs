/*
 * Tracks where pawns stand on each half of the board and answers whether a position lies inside a
 * faction's half, the whole board or a special card strip. Positions live in two static lists
 * filed by board side, not by faction, so the upper-side list serves whichever faction isUpside
 * reports. getRandomPointOnBoard draws spaced positions into these lists, removeChessPoint drops
 * one, and relocateValidPoint rebuilds a list from current pawn positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardData{

    static private float maxPosX = 1.05f;

    static private float maxPosY = 1.5f;

    static private float centerRangeFromZero = 0.3f;

    /// <summary>
    /// Static, so all instances share them; clearOldPawnPoint empties both.
    /// </summary>
    static private List<Vector3> governmentChessPoint = new List<Vector3>();
    static private List<Vector3> protestChessPoint = new List<Vector3>();

    static private int maxValidRandomPositionCount = 5000;

    static float chessSize = 0.15f;

    static private float specialCardAreaX = 1.0f;
    static private float specialCardAreaY = 0.65f;

    static private float maxWidthFogPos = 1.0f;
    static private float maxHeightFogPos = 2.0f;

    public void initial(){
    }

    public void clearOldPawnPoint(){
        governmentChessPoint.Clear();
        protestChessPoint.Clear();
    }

    /// <summary>
    /// The board rotation setting decides which faction plays from the upper half.
    /// </summary>
    static public bool isUpside(MobFaction faction){
        if(GameManager.getSingleton().getGameSetting().isRotateBGBoard()){
            if (faction == MobFaction.GOVERNMENT)
            {
                return true;
            }
        }else{
            if (faction == MobFaction.PROTESTER)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Draws points in the box until one lies at least 2·chessSize (0.3) from every existing point,
    /// then records and returns it. accu counts comparisons that passed, over all attempts. Once it
    /// exceeds maxValidRandomPositionCount, the current point is accepted even if too close. An
    /// empty list accepts the first draw.
    /// </summary>
    private Vector2 randomValidPosition(List<Vector3> existingPoints,Vector2 minPos,Vector2 maxPos){  
		
        bool reloop = true;
		Vector2 point = new Vector2();
		int accu = 0;

		while (reloop) {
			point.y = GameUtility.getRandomFloatValue (maxPos.y, minPos.y);
			point.x = GameUtility.getRandomFloatValue (maxPos.x, minPos.x);

			reloop = false;
			foreach (Vector2 ex in existingPoints) {
                if (Vector2.Distance (ex, point) < chessSize * 2 || Vector2.Distance (ex, point) == 0) {
					
					reloop = true;
					break;
				}
				accu++;
			}
			if (accu > maxValidRandomPositionCount) {
				reloop = false;
			}
		}
		existingPoints.Add (point);
		return point;
    }

    /// <summary>
    /// Upper half: x within ±maxPosX and y from centerRangeFromZero to maxPosY; the lower half
    /// mirrors it below zero.
    /// </summary>
    public Vector2 getRandomPointOnBoard(MobFaction faction){	
        if (isUpside(faction)){
            return randomValidPosition(governmentChessPoint,new Vector2(maxPosX,maxPosY) , new Vector2(-maxPosX,  centerRangeFromZero));
        }else{
            return randomValidPosition(protestChessPoint,new Vector2(-maxPosX,-maxPosY) , new Vector2(maxPosX, -centerRangeFromZero));
        }
	}      

    /// <summary>
    /// List.Remove drops only the first entry equal to pos.
    /// </summary>
    static public void removeChessPoint(MobFaction faction,Vector3 pos){
        if(isUpside(faction)){
            governmentChessPoint.Remove(pos);
        }else{
            protestChessPoint.Remove(pos);
        }
    }

    public void relocateValidPoint(MobFaction faction,List<GameObject> mobMemberList){
        // Filed by board side, as getRandomPointOnBoard and removeChessPoint file them.
        if(isUpside(faction)){	

			governmentChessPoint.Clear();

			foreach (GameObject member in mobMemberList) {
				governmentChessPoint.Add(member.transform.position);
			}
		}else{
			protestChessPoint.Clear();

			foreach (GameObject member in mobMemberList) {
				protestChessPoint.Add(member.transform.position);
			}
		}
    }

    static private bool isInUpArea(Vector3 pos){
        float maxy = maxPosY;
        // While an ability point is being chosen, any position counts as inside either half.
        if (GameManager.getSingleton().getGameState() == GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT)
        {
            return true;
        }
        if (pos.x >= -maxPosX && pos.x <= maxPosX && pos.y > centerRangeFromZero && pos.y <= maxy)
        {
            return true;
        }
        return false;
    }

    static private bool isInDownArea(Vector3 pos){
        if(GameManager.getSingleton().getGameState() == GAMESTATE.SELECT_EFFECT_SPECIAL_ABILITY_POINT){
                return true;
        }
        if (pos.x >= -maxPosX && pos.x <= maxPosX && pos.y < -centerRangeFromZero && pos.y >= -maxPosY) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A faction's half rejects a position that one of its own members already occupies. With the
    /// board rotated, government uses the upper half and protesters the lower, otherwise the
    /// reverse. NONE checks the whole board.
    /// </summary>
    static public bool isInEnableArea(Vector3 pos,MobFaction faction){
        switch(faction){
            case  MobFaction.GOVERNMENT:
                foreach(GameObject member in GamePlay.getMob(MobFaction.GOVERNMENT).getMobMemberList()){
                    if(member.transform.position == pos){
                        return false;
                    }
                }
                if (GameManager.getSingleton().getGameSetting().isRotateBGBoard())
                {
                    return isInUpArea(pos);
                }
                else
                {
                    return isInDownArea(pos);
                }
            case MobFaction.PROTESTER:
                foreach (GameObject member in GamePlay.getMob(MobFaction.PROTESTER).getMobMemberList())
                {
                    if (member.transform.position == pos)
                    {
                        return false;
                    }
                }
                if (GameManager.getSingleton().getGameSetting().isRotateBGBoard())
                {
                    return isInDownArea(pos);
                }
                else
                {
                    return isInUpArea(pos);
                }
            case MobFaction.NONE:
                if(pos.x >= -maxPosX && pos.x <= maxPosX && pos.y >= -maxPosY && pos.y <= maxPosY){
                    return true;
                }
                break;
            default:
            break;
        }
        return false;
    }

    static public float getChessSize(){
        return chessSize;
    }

    /// <summary>
    /// Player one's card strip runs along the bottom (y ≤ −0.65) and the other player's along the
    /// top, both within x ±1.0.
    /// </summary>
    static public bool isInSpecialCardArea(Vector3 pos){
        if(GamePlay.getCurrentMobFactionTurn() == GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction()){
            if(pos.x >= -specialCardAreaX && pos.x <= specialCardAreaX && pos.y <= -specialCardAreaY){
                return true;
            }
            return false;
        }else{
            if (pos.x >= -specialCardAreaX && pos.x <= specialCardAreaX && pos.y >= specialCardAreaY)
            {
                return true;
            }
            return false;
        }
    }

    static public float getMaxWidthFogPos(){
        return maxWidthFogPos;
    }

    static public float getMaxHeightFogPos(){
        return maxHeightFogPos;
    }
}
