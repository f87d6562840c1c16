/*
 * Stores one game's configuration: play and time modes, each player's faction and computer flag,
 * mob sizes, and tuning values for the computer player, combos, time attack and abilities. Mob
 * sizes are kept per faction rather than per player, so the player-one and player-two accessors
 * first look up that player's faction. If both players share a faction, they read and write the
 * same count. Derived values such as the pawn placement timer and leader hit points are computed
 * on each call.
 */
using UnityEngine;

public class GameSetting  {
	/// <summary>
	/// Fields without initializers start at their enum's zero value until a setter runs.
	/// </summary>
	private GamePlayMode gamePlayMode ;
	private GameTimeMode gameTimeMode;
	private SelectPointMode selectPointMode;
    /// <summary>
    /// Counts are held per faction. The per-player accessors choose which count to use from the
    /// player's current faction, so changing a faction afterwards makes that player read the other
    /// count.
    /// </summary>
    private int numberOfProtestMobMember = 15;
    private int numberOfGovermentMobMember = 15;
    private bool useSpecialAbility = true;

    /// <summary>
    /// Player one defaults to PROTESTER and player two to GOVERNMENT. isRotateBGBoard is true only
    /// while player one keeps PROTESTER.
    /// </summary>
    private MobFaction playerOneMobFaction = MobFaction.PROTESTER;
	private bool playerOneIsComputer = false;

    private MobFaction playerTwoMobFaction = MobFaction.GOVERNMENT;
    private bool playerTwoIsComputer = false;
    /// <summary>
    /// Bullet.endMoveAnimate marks a bullet replay when the enemy hits in one turn reach this
    /// value.
    /// </summary>
    private int maxComboHitReplay = 2;
	private int oneShotProbability = 0;
	/// <summary>
	/// The computer accuracy and probability values are plain integers stored as given; no range is
	/// checked.
	/// </summary>
	private int computerAccuracy = 50;
	private int computerUseSpecialProbAbility = 100;

	private int abilityCooldownTurnCount = 2;
    private int campaignLevel = 1;

    private bool playerOneIsCanUseAbilityCard = true;
    private bool playerTwoIsCanUseAbilityCard = true;
    private int respawnRewardWhenKillAI = 2;
	private float timeAttackTime = 30f;
	private float mobDieGotTimeCount = 1f;
	private float mobLeaderDieGotTimeCount = 5f;
	private float playerAttackMissTimeCount = -1f;
	private float mobLeaderDieGotPawnKill = 5f;
    private float playSpecialAbilityCutSceneTime = 1.5f;
	WindForce maxWindForce = WindForce.WIND_FORCE_FAST;
	private float slowMotionReplaySpeed = 0.5f;
	private float maxRandomTimeCPUPlayFirstChange = 1f;

	private int fogCount = 16;

    public GameSetting () {
	}

	
	public void setGamePlayMode(GamePlayMode gamePlayMode){
		this.gamePlayMode = gamePlayMode;
	}
	public GamePlayMode getGamePlayMode(){
		return gamePlayMode;
	}

	public SelectPointMode getSelectPointMode(){
		return selectPointMode;
	}

	public void setSelectPointMode(SelectPointMode mode){
		selectPointMode = mode;
	}

    /// <summary>
    /// Any faction that is not player one's gets player two's count.
    /// </summary>
    public int getNumberOfMobMember(MobFaction faction) {
        if (faction == getPlayerOneMobFaction()) {
            return getNumberOfPlayerOneMobMember();
        } else {
            return getNumberOfPlayerTwoMobMember();
        }

    }

    public void setNumberOfMobMember(int number) {
        this.numberOfProtestMobMember = number;
        this.numberOfGovermentMobMember = number;
    }
	public void setNumberOfRedMobMember(int redMobMemberCount){
		numberOfGovermentMobMember = redMobMemberCount;
	}
	public void setNumberOfYellowMobMember(int yellowMobMemberCount){
		numberOfProtestMobMember = yellowMobMemberCount;
	}
	/// <summary>
	/// The faction is read at call time, so set the player's faction before its mob size.
	/// </summary>
	public void setNumberOfPlayerOneMobMember(int playerOneMobMemberCount){
		if(playerOneMobFaction == MobFaction.GOVERNMENT){
			numberOfGovermentMobMember = playerOneMobMemberCount;
		}else{
			numberOfProtestMobMember = playerOneMobMemberCount;
		}

	}
	public void setNumberOfPlayerTwoMobMember(int playerTwoMobMemberCount){
		if(playerTwoMobFaction == MobFaction.GOVERNMENT){
			numberOfGovermentMobMember = playerTwoMobMemberCount;
		}else{
			numberOfProtestMobMember = playerTwoMobMemberCount;
		}
		
		}
	public int getNumberOfPlayerOneMobMember(){
		if(playerOneMobFaction == MobFaction.GOVERNMENT){
			return numberOfGovermentMobMember;
		}else{
			return numberOfProtestMobMember;
		}
	}
	public int getNumberOfPlayerTwoMobMember(){
		if(playerTwoMobFaction == MobFaction.GOVERNMENT){
			return numberOfGovermentMobMember;
		}else{
			return numberOfProtestMobMember;
		}
	}

    public void setGameTimeMode(GameTimeMode gameTimeMode) {
        this.gameTimeMode = gameTimeMode;
	}
	/// <summary>
	/// Bullet hides its main light sprite when this is the turn mode.
	/// </summary>
	public GameTimeMode getGameTimeMode(){
		return gameTimeMode;
	}
	public bool isUseSpecialAbility(){
		return useSpecialAbility;
	}
	public void setUseSpecialAbility (bool value){
		useSpecialAbility = value;
	}


	public MobFaction getPlayerOneMobFaction(){
		return playerOneMobFaction;
	}
	public void setPlayerOneMobFaction(MobFaction faction){
		playerOneMobFaction = faction;
	}
	public bool isPlayerOneComputer(){
		return playerOneIsComputer;
	}
	public void setPlayerOneIsComputer (bool value) {
		playerOneIsComputer = value;
	}


	
	public MobFaction getPlayerTwoMobFaction(){
		return playerTwoMobFaction;
	}
    public void setPlayerTwoMobFaction(MobFaction faction) {
        playerTwoMobFaction = faction;
    }
	public bool isPlayerTwoComputer(){
		return playerTwoIsComputer;
	}
    public void setPlayerTwoIsComputer(bool value) {
        playerTwoIsComputer = value;
    }

	/// <summary>
	/// Player one's mob size plus 3, e.g. 18 for the default 15.
	/// </summary>
	public int getPlacePawnTimer(){
		return (getNumberOfPlayerOneMobMember()+3);
    }

	
	public bool isRotateBGBoard(){
		return (playerOneMobFaction == MobFaction.PROTESTER);
	}

	public int getMaxComboHitReplay(){
		return maxComboHitReplay;
	}

	public void setComputerAccuracy(int computerAcc){
		computerAccuracy = computerAcc;
	}
	public int getComputerAccuracy(){
		return computerAccuracy;
	}

	public void setMaxWindForce(WindForce maxWindForce){
		this.maxWindForce = maxWindForce;
	}
	public WindForce getMaxWindForce(){
		return maxWindForce;
	}

	public int getComputerOneShotProbability(){
		return oneShotProbability;
	}

	public void setOneShotProbability(int probability){
		oneShotProbability = probability;
	}

	public void setComputerUseSpecialAbilityProbability(int useSpecialProbability){
		computerUseSpecialProbAbility = useSpecialProbability;
	}
	public int getComputerUseSpecilaAbilityProbability(){
		return computerUseSpecialProbAbility ;
	}

    /// <summary>
    /// Both player hit-point getters pass the stored play mode and that player's mob size to
    /// getLeaderHitPoint.
    /// </summary>
    public int getPlayerOneLeaderHitPoint() {
        return getLeaderHitPoint(getNumberOfPlayerOneMobMember(),gamePlayMode);
    }
    public int getPlayerTwoLeaderHitPoint() {
        return getLeaderHitPoint(getNumberOfPlayerTwoMobMember(), gamePlayMode);
    }
    /// <summary>
    /// Time attack and survival always give 5. Other modes go by mob size: 5–6 give 4, 7–10 give 5,
    /// 11–15 give 6, and any other size gives 1; e.g. the default 15 gives 6.
    /// GameStatistic.calculateScore multiplies leader kills by this value.
    /// </summary>
    public int getLeaderHitPoint( int numberOfMobMember, GamePlayMode gamePlayMode) {
        if ((gamePlayMode == GamePlayMode.GAME_PLAY_MODE_TIME_ATTACK)
            ||(gamePlayMode == GamePlayMode.GAME_PLAY_MODE_SURVIVAL) ) {
            return 5;
        } else {
            switch (numberOfMobMember) {
                case 5:
                    return 4;
                case 6:
                    return 4;
                case 7:
                    return 5;
                case 8:
                    return 5;
                case 9:
                    return 5;
                case 10:
                    return 5;
                case 11:
                    return 6;
                case 12:
                    return 6;
                case 13:
                    return 6;
                case 14:
                    return 6;
                case 15:
                    return 6;
                default:
                    return 1;
            }
        }
    }

	/// <summary>
	/// Fixed at 2, since there is no setter.
	/// </summary>
	public int getCooldownAbilityTurnCount(){
		return abilityCooldownTurnCount;
	}
    public int getCampaignLevel() {
        return campaignLevel;
    }

    public void setCampaignLevel(int level) {
        this.campaignLevel = level;
    }
    /// <summary>
    /// The plus accessors read and write the same campaignLevel field as getCampaignLevel and
    /// setCampaignLevel, so one stored level serves both campaign modes.
    /// </summary>
    public int getCampaignPlusLevel() {
        return campaignLevel;
    }

    public void setCampaignPlusLevel(int level) {
        this.campaignLevel = level;
    }
	
	public void setIsPlayerOneCanUseAbility(bool isCanUseAbilityCard){
        playerOneIsCanUseAbilityCard =isCanUseAbilityCard;
	}
    public void setIsPlayerTwoCanUseAbility(bool isCanUseAbilityCard) {
        playerTwoIsCanUseAbilityCard = isCanUseAbilityCard;
    }

    public bool isPlayerOneCanUseAbilityCard() {
        return playerOneIsCanUseAbilityCard;
    }
    public bool isPlayerTwoCanUseAbilityCard() {
        return playerTwoIsCanUseAbilityCard;
    }
    public void setMaxComboHitReplay(int maxComboHit) {
        maxComboHitReplay = maxComboHit;
    }
    public int getRespawnRewardChessCount() {
        return respawnRewardWhenKillAI;
    }

    /// <summary>
    /// Returns one of two fixed leader-name strings: the first for GOVERNMENT, the second for any
    /// other faction.
    /// </summary>
    public string getPlayerOneMobLeaderName() {
        if (playerOneMobFaction == MobFaction.GOVERNMENT) {
            return "yingluck";
        }
        return "suthep";
    }

    public string getPlayerTwoMobLeaderName() {
        if (playerTwoMobFaction == MobFaction.GOVERNMENT) {
            return "yingluck";
        }
        return "suthep";
    }
	public float getTimeAttackTime(){
		return timeAttackTime;
	}

	public float getMobDieGotTimeCount(){
		return mobDieGotTimeCount;
	}

	public float getMobLeaderDieGotPawnKill(){
		return mobLeaderDieGotPawnKill;
	}

	public float getMobLeaderDieGotTimeCount(){
		return mobLeaderDieGotTimeCount;
	}

	public float getPlayerAttackMissTimeCount(){
		return playerAttackMissTimeCount;
	}
	/// <summary>
	/// Always true; no field backs it.
	/// </summary>
	public bool isSpecialAbilityHitLeader(){
		return true;
	}

    public float getPlaySpecialAbilityCutSceneTime() {
        return playSpecialAbilityCutSceneTime;
    }
	public float getSlowMotionReplaySpeed(){
		return slowMotionReplaySpeed;
	}

	public float getMaxRandomTimeCPUPlayFirstChange(){
		return maxRandomTimeCPUPlayFirstChange;
	}

	public int getFogCount(){
		return fogCount;
	}
}
