using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Save mobleader, mobmembers, gamestatistic, and game behavior
/// </summary>
public class Mob
{
    /// <summary>
    /// This needs a GameManager singleton with a game setting, and the leader objects in the scene.
    /// GameObject.Find returns null for a missing name, and the following .gameObject then throws
    /// NullReferenceException.
    /// </summary>
    public Mob(MobFaction mobFaction)
    {
        faction = mobFaction;
        statistic.setMobFaction(mobFaction);
        statistic.setShotCount(0);
        statistic.setHitCount(0);
        mobDieCount = 0;

        GameSetting gameSetting = GameManager.getSingleton().getGameSetting();
        // A faction equal to player one's takes player one's computer flag. Any other faction
        // takes player two's.
        if (gameSetting.getPlayerOneMobFaction() == faction)
        {
            if (gameSetting.isPlayerOneComputer())
            {
                isComputer = true;
            }
        }
        else
        {
            if (gameSetting.isPlayerTwoComputer())
            {
                isComputer = true;
            }
        }

        if (faction == MobFaction.GOVERNMENT)
        {
            leader = GameObject.Find("yingluck").gameObject.GetComponent<MobLeader>();
        }
        else
        {
            leader = GameObject.Find("suthep").gameObject.GetComponent<MobLeader>();
        }
        // Skills are reset before any members are placed. Members are created here only in auto
        // select-point mode.
        leader.resetSkill();
        if (GameManager.getSingleton().getGameSetting().getSelectPointMode() == SelectPointMode.SELECT_POINT_MODE_AUTO)
        {
            initialMobMember();
        }       
    }

    /// <summary>
    /// Gets the mob member list.
    /// </summary>
    /// <returns>
    /// The mob member list.
    /// </returns>
    public List<GameObject> getMobMemberList()
    {
        // This returns the live list, not a copy. Callers that change it change this mob.
        return mobMemberList;
    }

    /// <summary>
    ///  Get Mob leader and all mob member list
    /// </summary>
    /// <returns>The leader and mob member list.</returns>
    public List<GameObject> getLeaderAndMobMemberList()
    {
        // When the leader can be hit, a new list is built with the leader last. Otherwise the live
        // member list itself is returned.
        if (GameManager.getSingleton().getGameSetting().isSpecialAbilityHitLeader())
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject mobObject in mobMemberList)
            {
                list.Add(mobObject);
            }
            list.Add(getMobLeader().getGameObject());
            return list;
        }
        else
        {
            return mobMemberList;
        }

    }

    /// <summary>
    /// Sets the need respawn new chess.
    /// </summary>
    /// <param name="isRespawn">If set to <c>true</c> is respawn.</param>
    public void setNeedRespawnNewChess(bool isRespawn)
    {
        isRespawnNewChess = isRespawn;
    }

    /// <summary>
    /// Determines whether this instance is need respawn new chess.
    /// </summary>
    /// <returns><c>true</c> if this instance is need respawn new chess; otherwise, <c>false</c>.</returns>
    public bool isNeedRespawnNewChess()
    {
        return isRespawnNewChess;
    }

	/// <summary>
	/// This counts only in survival mode. The counter decides when reinforcements are due.
	/// </summary>
	public void onDestroyEnemy(int enemyCount)
    {
        if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_SURVIVAL)
        {
            killCount += enemyCount;
            MobFaction mobFaction = MobFaction.NONE;
            if(faction == MobFaction.GOVERNMENT)
            {
                mobFaction = MobFaction.PROTESTER;
            }
            else
            {
                mobFaction = MobFaction.GOVERNMENT;
            }
            // Each call made while the opposing leader is dead adds the configured bonus again.
            // The cast truncates any fraction.
            if (GamePlay.getMob(mobFaction).isMobLeaderDead())
            {
                killCount += (int) GameManager.getSingleton().getGameSetting().getMobLeaderDieGotPawnKill();

                if (GamePlay.getCurrentMobFactionTurn() != GameManager.getSingleton().getGameSetting().getPlayerTwoMobFaction())
                {
                }
                
            }
            // Ten kills trigger a respawn and the excess carries over. For example, 13 leaves 3.
            // One call flags only one respawn, so 25 leaves 15.
            if (killCount == 10)
            {
                isRespawnNewChess = true;
                killCount = 0;
            }
            else if (killCount > 10)
            {
                isRespawnNewChess = true;
                killCount = killCount - 10;
            }
        }
    }

    /// <summary>
    /// Counts a shot bullet.
    /// </summary>
    public void shotBullet()
    {
        statistic.setShotCount(statistic.getShotCount() + 1);
    }

    /// <summary>
    /// Gets the statistic.
    /// </summary>
    /// <returns>The statistic.</returns>
    public GameStatistic getStatistic()
    {
        // The remaining pawn count is refreshed from the list size on every read. The same
        // GameStatistic instance is returned each time.
        statistic.setRemainingPawn(mobMemberList.Count);
        return statistic;
    }

    /// <summary>
    /// Initials the mob member.
    /// </summary>
    public void initialMobMember()
    {
        // There are three cases: the survival reward placement, a single pawn for player one in
        // time attack, and otherwise a fill-up to the configured count.
        if (GameManager.getSingleton().getGameState() == GAMESTATE.SELECT_NEW_CHESS_POINT_SURVIVAL)
        {
            BoardData boardData = GameManager.getSingleton().getBoardData();
            int respawnCount = GameManager.getSingleton().getGameSetting().getRespawnRewardChessCount();
            int totalPawnCount = 0;
            if (faction == GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction())
            {
                totalPawnCount = GameManager.getSingleton().getGameSetting().getNumberOfPlayerOneMobMember();
            }
            else
            {
                totalPawnCount = GameManager.getSingleton().getGameSetting().getNumberOfPlayerTwoMobMember();
            }
            // The reward is capped so the list never exceeds the faction's total. For example,
            // total 8, current 6 and reward 5 give 2. A negative result runs the loop zero times.
            if (respawnCount + mobMemberList.Count > totalPawnCount)
            {
                respawnCount = totalPawnCount - mobMemberList.Count;
            }
            for (int i = 0; i < respawnCount; i++)
            {
                Vector2 position = boardData.getRandomPointOnBoard(faction);
                mobMemberList.Add(createMob(allMobMemberCount, position, faction));
            }
            // The state moves to ENDTURN right after the reward pawns are placed.
            GameManager.getSingleton().setGameState(GAMESTATE.ENDTURN);
        }
        else if (GameManager.getSingleton().getGameSetting().getGamePlayMode() == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK &&
            faction == GameManager.getSingleton().getGameSetting().getPlayerOneMobFaction())
        {
            // This uses the fixed ID 1 for the name, but createMob still advances the naming
            // counter.
            mobMemberList.Add(createMob(1, new Vector2(0, -1), faction));
        }
        else
        {
            int numberOfPawn = GameManager.getSingleton().getGameSetting().getNumberOfMobMember(faction);
            BoardData boardData = GameManager.getSingleton().getBoardData();
            // Old pawn points are cleared before new random points are drawn. The loop starts at
            // the current count, so it only tops the list up.
            boardData.clearOldPawnPoint();
            for (int i = mobMemberList.Count; i < numberOfPawn; i++)
            {
                Vector2 position = boardData.getRandomPointOnBoard(faction);
                mobMemberList.Add(createMob(allMobMemberCount, position, faction));
            }
        }

        // The count flag is refreshed after every case.
        MainGameUi.updateMobCountFlag();
    }

    /// <summary>
    /// For Survival Mode Play
    /// Respawn any already died mobilizer members
    /// </summary>
    public void respawnMobMemberForSurvival()
    {
        BoardData boardData = GameManager.getSingleton().getBoardData();
        // Surviving members are relocated before new ones are placed, so the random points are
        // drawn against their new positions.
        boardData.relocateValidPoint(faction, mobMemberList);
        int numberOfPawn = GameManager.getSingleton().getGameSetting().getNumberOfMobMember(faction);
            Vector2 position;
        for (int i = mobMemberList.Count; i < numberOfPawn; i++)
        {
            position = boardData.getRandomPointOnBoard(faction);
            mobMemberList.Add(createMob(allMobMemberCount, position, faction));
        }
    }

    /// <summary>
    /// Adds the mob member.
    /// </summary>
    /// <param name="position">Position.</param>
    public void addMobMember(Vector3 position)
    {
        // The z coordinate is dropped.
        mobMemberList.Add(createMob(allMobMemberCount, new Vector2(position.x, position.y), faction));
        MainGameUi.updateMobCountFlag();
    }
    
    /// <summary>
    /// Creates the mob.
    /// </summary>
    /// <returns>The mob.</returns>
    /// <param name="id">Identifier.</param>
    /// <param name="positon">Positon.</param>
    /// <param name="faction">Faction.</param>
    private GameObject createMob(int id, Vector2 positon, MobFaction faction)
    {
        // PROTESTER clones the "protesterChess" object. Every other faction clones
        // "governerChess".
        if (faction == MobFaction.PROTESTER)
        {
            GameObject protesterUnit = UnityEngine.Object.Instantiate(GameObject.Find("protesterChess").gameObject);
            protesterUnit.name = "protestNo" + id.ToString();
            protesterUnit.transform.localPosition = positon;
            if (GameManager.getSingleton().getGameSetting().isRotateBGBoard())
            {
                // The two sides flip under opposite settings, so they always face each other
                // whichever way the board is rotated.
                protesterUnit.transform.Rotate(0f, 0f, 180f);
            }
            protesterUnit.transform.localScale = protesterUnit.transform.localScale;
            MobMember protesterMember = protesterUnit.GetComponent<MobMember>();
            protesterMember.faction = faction;
            // The counter only grows, which keeps generated names unique. Each creation lowers
            // mobDieCount by one, but never below zero.
            allMobMemberCount++;
			if (mobDieCount > 0)
			{
				mobDieCount--;
			}

            return protesterUnit;
        }

        GameObject officerUnit = UnityEngine.Object.Instantiate(GameObject.Find("governerChess").gameObject);
        officerUnit.name = "officerNo" + id.ToString();
        officerUnit.transform.localPosition = positon;
        if (!GameManager.getSingleton().getGameSetting().isRotateBGBoard())
        {
            officerUnit.transform.Rotate(0f, 0f, 180f);
        }
        officerUnit.transform.localScale = officerUnit.transform.localScale;
        MobMember officerMember = officerUnit.GetComponent<MobMember>();
        officerMember.faction = faction;
        allMobMemberCount++;
        if (mobDieCount > 0)
        {
            mobDieCount--;
        }
        return officerUnit;
    }

    /// <summary>
    /// Removes the mob member.
    /// </summary>
    /// <param name="mobMemberName">Mob member name.</param>
    public void removeMobMember(string mobMemberName)
    {
        // Only the first member with this name is removed. An unknown name does nothing.
        GameObject mob = null;
        foreach (GameObject mobObject in mobMemberList)
        {
            if (mobObject.name == mobMemberName)
            {
                mob = mobObject;
                break;
            }
        }
        if (mob != null)
        {
            mobMemberList.Remove(mob);
            UnityEngine.Object.Destroy(mob);
        }
    }

    /// <summary>
    /// Determines whether the mob leader is dead.
    /// </summary>
    /// <returns><c>true</c>, if the mob leader is dead, <c>false</c> otherwise.</returns>
    public bool isMobLeaderDead()
    {
        return leader.isDead();
    }

    /// <summary>
    /// Determines whether this instance is all mob member dead.
    /// </summary>
    /// <returns><c>true</c>, if all mob member dead was ised, <c>false</c> otherwise.</returns>
    public bool isAllMemberDead()
    {
        // This is true only when the die count equals the configured member count for this
        // faction.
        if (mobDieCount == GameManager.getSingleton().getGameSetting().getNumberOfMobMember(faction))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Destroys the dead mob members at the end of the turn.
    /// </summary>
    public void clearDieMobOnEndTurn()
    {
        // A copy is walked, as the destroyed members leave the list.
        foreach (GameObject mobObject in new List<GameObject>(mobMemberList))
        {
            Renderer renderer = mobObject.GetComponentInChildren<Renderer>();
            // A sorting order of -1 on the first child Renderer marks a member as dead.
            if(renderer.sortingOrder == -1)
            {
                mobMemberList.Remove(mobObject);
                UnityEngine.Object.Destroy(mobObject);
            }
        }
    }

    /// <summary>
    /// Clears all mob member.
    /// </summary>
    public void clearAllMobMember()
    {
        // The objects are destroyed, but their references stay in mobMemberList. Unity treats
        // destroyed objects as equal to null.
        foreach (GameObject mobObject in mobMemberList)
        {
            UnityEngine.Object.Destroy(mobObject);
        }
    }

    /// <summary>
    /// Gets the number of mob member on map board
    /// </summary>
    /// <returns>The mob member count on board.</returns>
    public int getMobMemberCount()
    {
        return mobMemberList.Count;
    }

    /// <summary>
    /// Sets the current special ability.
    /// </summary>
    /// <param name="type">Type.</param>
    public void setCurrentSpecialAbility(ABILITYTYPE type)
    {
        leader.setCurrentAbilityType(type);
    }

    /// <summary>
    /// Gets the current special ability.
    /// </summary>
    /// <returns>The current special ability.</returns>
    public ABILITYTYPE getCurrentSpecialAbility()
    {
        return leader.getCurrentAbilityType();
    }

    /// <summary>
    /// Sets the special ability point.
    /// </summary>
    /// <param name="pos">Position.</param>
    public void setSpecialAbilityPoint(Vector3 pos)
    {
        leader.setAbilityEffectPoint(pos);
    }

    /// <summary>
    /// Gets the mob leader.
    /// </summary>
    /// <returns>The mob leader.</returns>
    public MobLeader getMobLeader()
    {
        return leader;
    }

    /// <summary>
    /// For check life for ALL_DIE winning Only
    /// </summary>
    /// <param name="respawnCount">Respawn count.</param>
    public void removeMobDieCount(int respawnCount)
    {
        // This subtracts without the zero floor that createMob applies.
        mobDieCount -= respawnCount;
    }

    /// <summary>
    /// For check life for ALL_DIE winning Only
    /// </summary>
    public void addMobDieCount()
    {
        mobDieCount += 1;
    }

    /// <summary>
    /// Determines whether this instance is CPU.
    /// </summary>
    /// <returns><c>true</c> if this instance is computer; otherwise, <c>false</c>.</returns>
    public bool isCPU()
    {
        return isComputer;
    }

    /// <summary>
    /// Lets the AI attack or use a special ability.
    /// </summary>
    public void aiAttackOrUseSpecialAbility()
    {
        aiProcess.selectAttactOrUseSpecialAbility();
    }

    /// <summary>
    /// Ais the get bullet route.
    /// </summary>
    /// <returns>The get bullet route.</returns>
    public Vector3 aiGetBulletRoute()
    {
        return aiProcess.getpointFromAttactRoute();
    }

    /// <summary>
    /// Adds a killed leader to the statistic.
    /// </summary>
    public void addLeaderKilledStatistic()
    {
        statistic.addLeaderKilled();
    }

    /// <summary>
    /// Updates the ai process change to play first.
    /// </summary>
    /// <returns><c>true</c>, if ai process change to play first was updated, <c>false</c> otherwise.</returns>
    public bool updateAiProcessChangeToPlayFirst()
    {
        if (aiProcess.updateWillPlayFirstTime())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Disables the ability card.
    /// </summary>
    public void disableAbilityCard()
    {
        leader.disableAbilityCard();
    }

    /// <summary>
    /// Respawns the mob leader.
    /// </summary>
    public void respawnMobLeader()
    {
        // A leader respawn first credits the opposing mob with a leader kill.
        if (faction == MobFaction.GOVERNMENT)
        {
            GamePlay.getMob(MobFaction.PROTESTER).addLeaderKilledStatistic();
        }
        else
        {
            GamePlay.getMob(MobFaction.GOVERNMENT).addLeaderKilledStatistic();
        }
        leader.respawn();
    }

    /// <summary>
    /// Adds HP to the leader.
    /// </summary>
    public void addLeaderHp(int hp)
    {
        leader.addHP(hp);
    }

    
    /// <summary>
    /// Adds a random special ability to the leader.
    /// </summary>
    /// <returns>The added ability.</returns>
    public ABILITYTYPE addRandomSpecialAbility()
    {
        // The ability is kept so the UI can show it later through getLastGotAbility.
        lastGotAbility = leader.addRandomSpecialAbility();
        return lastGotAbility;
    }

    /// <summary>
    /// Gets the last got ability.
    /// </summary>
    /// <returns>The last got ability.</returns>
    public ABILITYTYPE getLastGotAbility()
    {
        return lastGotAbility;
    }

    /// <summary>
    /// Calculates the score.
    /// </summary>
    public void calculateScore()
    {
        statistic.calculateScore();
    }

    /// <summary>
    /// Gets the score.
    /// </summary>
    /// <returns>The score.</returns>
    public int getScore()
    {
        return statistic.getScore();
    }

    /// <summary>
    /// Gets the update score.
    /// </summary>
    /// <returns>The update score.</returns>
    public int getUpdateScore()
    {
        return statistic.getUpdateScore();
    }

    /// <summary>
    /// Refills the special ability.
    /// </summary>
    public void checkResetSkillForSurvivalMode()
    {
        leader.refillSpecialAbility();
    }

    /// <summary>
    /// Checks the ability remain.
    /// </summary>
    /// <returns><c>true</c>, if ability remain was checked, <c>false</c> otherwise.</returns>
    public bool isAbilityRemain()
    {
        return leader.isAbilityRemain();
    }

    /// <summary>
    /// Addshot success hit count.
    /// </summary>
    public void addSuccessHitCount()
    {
        statistic.setHitCount(statistic.getHitCount() + 1);
    }
    /// <summary>
    /// Batch statistic
    /// </summary>
    /// <param name="enemyCount">Enemy count.</param>
    public void addCombosCount(int enemyCount)
    {
        statistic.addCombosCount(enemyCount);
    }

    /// <summary>
    /// The leader.
    /// </summary>
    private MobLeader leader;

    /// <summary>
    /// The mob member list.
    /// </summary>
    private List<GameObject> mobMemberList = new List<GameObject>();

    /// <summary>
    /// The faction.
    /// </summary>
    private MobFaction faction = MobFaction.PROTESTER;

    /// <summary>
    /// The mob die count.
    /// </summary>
    private int mobDieCount;

    /// <summary>
    /// The statistic.
    /// </summary>
    private GameStatistic statistic = new GameStatistic();

    /// <summary>
    /// The is computer.
    /// </summary>
    private bool isComputer;

    /// <summary>
    /// The ai process.
    /// </summary>
    private AiProcess aiProcess = new AiProcess();

    /// <summary>
    /// The last got ability. For display the UI
    /// </summary>
    private ABILITYTYPE lastGotAbility;

    /// <summary>
    /// The kill count. Control Respawn Turn
    /// </summary>
    private int killCount;

    /// <summary>
    /// The is respawn new chess.
    /// </summary>
    private bool isRespawnNewChess;

    /// <summary>
    /// The allMobMember count, For making the gameObject Name, not for others purpose
    /// </summary>
    private int allMobMemberCount;
}
