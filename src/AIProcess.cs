/*
 * Drives a computer-controlled turn: it decides between a special ability and a normal shot, and
 * for a shot builds a list of drag points that is handed out one at a time.
 * selectAttactOrUseSpecialAbility is the entry point. It clears the route and runs the three
 * ability scorers, which share hitEnemyCount, startPoint and selectAttackType and overwrite them
 * only on a strictly larger hit count. It then either triggers an ability or scores shooter and
 * target pairs. The chosen targets feed setBulletRawRoute, which builds a straight or curved route
 * and trims it by a hit roll, and minusWindFector then shifts each point against the wind. Callers
 * drain the route through getpointFromAttactRoute.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AiProcess{
    private Vector3 startPoint = Vector3.zero;

    private Vector3 firstTargetPoint = Vector3.zero;
    private Vector3 secondTargetPoint = Vector3.zero;
    /// <summary>
    /// Hit chance as a percentage compared against a 0 to 100 roll; set in the constructor and
    /// re-read from the game setting on every isHitTarget call.
    /// </summary>
    private float firstTargetHitRate;
    /// <summary>
    /// Seconds left before the first move; counted down by updateWillPlayFirstTime.
    /// </summary>
    private float ramdomTimePlayFirstChange;
    
    /// <summary>
    /// Width of the strip the horizontal and vertical abilities cover. A candidate strip spans from
    /// one enemy to this far above or below it, and its aim point sits half of this away.
    /// </summary>
    private float abilityWidth = 0.1f;
    /// <summary>
    /// Only enemy pairs closer than this are tried for the bomb, and the blast radius is half of
    /// it.
    /// </summary>
    private float bombDiameter = 0.5f;
    /// <summary>
    /// Spacing between consecutive route points, both along straight segments and when resampling
    /// the curve.
    /// </summary>
    private float pointDistance = 0.1f;
    /// <summary>
    /// Best pair score of the normal-attack scorer; reset to zero at its start so the first
    /// candidate always wins.
    /// </summary>
    private float maxScore;

    /// <summary>
    /// Attack kind picked by the latest scorer; useAbility maps it to an ability type.
    /// </summary>
    private ATTACKTYPE selectAttackType;

    /// <summary>
    /// Target total length of a route before trimming; after the first target the route is extended
    /// until its points add up to about this length.
    /// </summary>
    private float maxAiDragDistance = 4f;
    /// <summary>
    /// pawnRadius and bulletRadius are summed (0.14) to scale the sideways bend applied on a miss,
    /// giving 0.168 to 0.448 when multiplied by the 1.2 to 3.2 random factor.
    /// </summary>
    private float pawnRadius = 0.08f;
    private float bulletRadius = 0.06f;

    /// <summary>
    /// Best number of enemies one ability would hit; reset per decision and shared by the three
    /// ability scorers, which replace it only on a strictly larger count.
    /// </summary>
    private int hitEnemyCount;
    /// <summary>
    /// Share of the post-target extension that a hit keeps as its minimum length; at 1 the range's
    /// lower bound equals totalPoint.
    /// </summary>
    private float minDragLengthAfterFirstTarget = 1f;

    /// <summary>
    /// Own pawn chosen to shoot; set by the normal-attack scorer and passed to
    /// GamePlay.setAttackMob.
    /// </summary>
    private GameObject currentAttackMob;
    /// <summary>
    /// Cleared the first time the normal-attack scorer runs. While it is set, the decision always
    /// shoots and the scorer takes its nearest-pawn branch.
    /// </summary>
    private bool isFirstTurn=true;

    /// <summary>
    /// Drag points in play order; rebuilt per decision, shifted by wind, then consumed from the
    /// front.
    /// </summary>
    List<Vector3> attackRoute = new List<Vector3>();

    /// <summary>
    /// Rolls the start delay once per instance, between zero and the configured maximum.
    /// </summary>
    public AiProcess()
    {
        firstTargetHitRate = GameManager.getSingleton().getGameSetting().getComputerAccuracy();
        ramdomTimePlayFirstChange = GameUtility.getRandomFloatValue(0, GameManager.getSingleton().getGameSetting().getMaxRandomTimeCPUPlayFirstChange());
    }


    #region useful function
    /// <summary>
    /// Called per frame; subtracts the frame time and reports true once the delay has run out, and
    /// keeps reporting true after that.
    /// </summary>
    public bool updateWillPlayFirstTime()
    {
        ramdomTimePlayFirstChange -= Time.deltaTime;
        if (ramdomTimePlayFirstChange <= 0)
        {
            return true;
        }
        return false;
    }
   

    /// <summary>
    /// Shifts each route point against the wind as if it drifted with constant acceleration for the
    /// time since the drag began. The drag time is split evenly over the points, so point i gets
    /// time i·slice and drift 0.5·force·time² along the wind direction, subtracted from its x and
    /// y, while z is set to 0. Example: slice 0.1, force 2, point 3 gives time 0.3 and drift 0.09.
    /// It must run after the route is built, since the slice depends on the point count.
    /// </summary>
    private void minusWindFector()
    {
        float windFactor = 1f;
        
        float time = GamePlay.getMaxDragTime()/attackRoute.Count;
        float currentTime = time;
        List<float> pointTimes = new List<float>();
        pointTimes.Add(0);
        // pointTimes gets Count+1 entries starting at 0, so point i is paired with time i*slice.
        // The first point therefore keeps its position.
        foreach (Vector3 v in attackRoute)
        {
            pointTimes.Add(currentTime);
            currentTime += time;
        }

        Wind currentWind = GamePlay.getWind();
        Vector2 direction = currentWind.getDirection();
        float preF = currentWind.getForce();
        int count = 0;
        List<Vector3> adjustList = new List<Vector3>();
        List<float> realWindFactor = new List<float>();
        foreach (Vector3 v in attackRoute)
        {

            float distanceAfterBeforeF = 0;
            // Time zero gives zero drift, so the first point stays unchanged.
            if (pointTimes[count] != 0)
            {
                distanceAfterBeforeF = 0.5f * preF * (float)Math.Pow(pointTimes[count], 2);
            }

            float newDistanceX = direction.x * distanceAfterBeforeF* windFactor; 
            float newDistanceY = direction.y * distanceAfterBeforeF * windFactor;

            adjustList.Add(new Vector3(v.x - newDistanceX, v.y - newDistanceY, 0));
            realWindFactor.Add(pointTimes[count] * distanceAfterBeforeF);

            count++;
        }
        attackRoute = adjustList;

    }

    /// <summary>
    /// Pops the next drag point from the front of the route; an empty route yields Vector3.zero.
    /// </summary>
    public Vector3 getpointFromAttactRoute()
    {
        if (attackRoute.Count > 0)
        {
            Vector3 point = attackRoute[0];
            attackRoute.RemoveAt(0);
            return point;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Rolls a random int and uses an ability when the roll does not exceed the configured
    /// probability, so the setting acts as a percentage.
    /// </summary>
    public bool isCPUWillUseAbility()
    {
        int ability = GameManager.getSingleton().getGameSetting().getComputerUseSpecilaAbilityProbability();
        int roll = GameUtility.getRandomIntValue(100, 0);

        if (roll <= ability)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Makes one turn decision. When the ability roll succeeds, each ability with uses left is
    /// scored, and score counts how many are available. A best hit count above one uses that
    /// ability. Otherwise, if the available abilities are at least as many as the enemy members,
    /// one is spent on a single pawn. On the first turn both are overridden and a normal shot is
    /// made. A shot picks shooter and targets, starts at the shooter's position, builds the route,
    /// applies wind and switches to the drag-attack state.
    /// </summary>
    public void selectAttactOrUseSpecialAbility()
    {
        attackRoute.Clear();
        MobLeader leader = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader();
        int score = 0;
        hitEnemyCount = 0;

        bool shouldAttack = false;
        if (isCPUWillUseAbility())
        {
            // Scorers run in bomb, vertical, horizontal order; with the strict greater test, a tie
            // keeps the earlier ability.
            if (!leader.isAlreadyUseAllBomb())
            {
                calculateBombAttackScore();
                score++;
            }
            if (!leader.isAlreadyUseAllVeriticalDestroy())
            {
                calculateVerticalAbilityScore();
                score++;
            }
            if (!leader.isAlreadyUseAllHorizontalDestroy())
            {
                calculateHorizontalAbilityScore();
                score++;
            }


            Mob enemyMob = getEnemyMob();
            // A count above one means the ability catches several enemies. When this branch uses
            // it, shouldAttack stays false and no route is built.
            if (hitEnemyCount > 1)
            {
                if (!isFirstTurn)
                {
                    useAbility();
                }
                else
                {
                    shouldAttack = true;
                }
            }
            else if (score >= enemyMob.getMobMemberCount() && !isFirstTurn)
            {
                useAbilityOnOneChess();
            }
            else
            {
                shouldAttack = true;
            }           
        }
        else
        {
            shouldAttack = true;
        }

        // Overrides every choice above, so the first decision always shoots.
        if(isFirstTurn){
            shouldAttack = true;
        }

        if (shouldAttack)
        {
            calculateNormalAttackScoreModified();
            GamePlay.setAttackMob(currentAttackMob);
            // Set after scoring because the scorer's main branch leaves startPoint at zero.
            startPoint = currentAttackMob.transform.position;


            // The route must exist before wind is applied, since minusWindFector divides the drag
            // time by its point count.
            setBulletRawRoute();
            minusWindFector();
            GameManager.getSingleton().setGameState(GAMESTATE.PLAYER_DRAG_MOUSE_ATTACK);

        }

    }

    /// <summary>
    /// Maps the chosen attack kind to an ability, passes startPoint as its aim point and starts the
    /// cutscene state. A NORMAL selection leaves the type NONE.
    /// </summary>
    private void useAbility()
    {
        ABILITYTYPE type = ABILITYTYPE.NONE;
        switch (selectAttackType)
        {
            case ATTACKTYPE.BOMB:
                type = ABILITYTYPE.BOMB;
                break;
            case ATTACKTYPE.HORIZONTAL:
                type = ABILITYTYPE.HORIZONTAL_DESTROY;
                break;
            case ATTACKTYPE.VERTICAL:
                type = ABILITYTYPE.VERTICAL_DESTROY;
                break;
        }
        GamePlay.setCurrentAbilityType(type);
        GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).setSpecialAbilityPoint(startPoint);
        GameManager.getSingleton().setGameState(GAMESTATE.PLAY_CUTSCENE);
    }

    /// <summary>
    /// Aims at the first enemy member's position. The later checks override the earlier ones, so
    /// horizontal is preferred, then vertical, then bomb. When none has uses left, selectAttackType
    /// keeps its previous value.
    /// </summary>
    private void useAbilityOnOneChess()
    {
        MobLeader leader = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn()).getMobLeader();

        startPoint = getEnemyMob().getMobMemberList()[0].transform.position;
        if (!leader.isAlreadyUseAllBomb())
        {
            selectAttackType = ATTACKTYPE.BOMB;
        }
        if (!leader.isAlreadyUseAllVeriticalDestroy())
        {
            selectAttackType = ATTACKTYPE.VERTICAL;
        }
        if (!leader.isAlreadyUseAllHorizontalDestroy())
        {
            selectAttackType = ATTACKTYPE.HORIZONTAL;
        }
        useAbility();
    }

    private void calculateNormalAttackScore()
    {
        startPoint = Vector3.zero;
        firstTargetPoint = Vector3.zero;
        secondTargetPoint = Vector3.zero;




        maxScore = 0; //clear max score to zero

        float spreadWeight = 10f;
        float cosineWeight = 1f;

        Mob myMob = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn());
        Mob enemyMob = getEnemyMob();

        if (enemyMob.getMobMemberCount() > 1)
        {

            foreach (GameObject eMob in enemyMob.getMobMemberList())
            {
                foreach (GameObject myGoMob in myMob.getMobMemberList())
                {
                    MobMember myTargetMob = myGoMob.GetComponent<MobMember>();

                    if (!myTargetMob.isWillDestroy())
                    {
                        Vector3 directOne = GameUtility.getDirection(eMob.transform.position, myGoMob.transform.position);

                        foreach (GameObject eMob2 in enemyMob.getMobMemberList())
                        {
                            if (eMob2.name != eMob.name)
                            {
                                Vector3 directTwo = GameUtility.getDirection(eMob.transform.position, eMob2.transform.position);

                                float shooterAngleCosine = Mathf.Cos(Vector3.Angle(directOne, directTwo));

                                Vector3 directThree = GameUtility.getDirection(eMob.transform.position, eMob2.transform.position);

                                float offLineDistanceSum = 0;
                                foreach (GameObject eMob3 in enemyMob.getMobMemberList())
                                {
                                    if (eMob3.name != eMob2.name && eMob3.name != eMob.name)
                                    {
                                        Vector3 directFour = GameUtility.getDirection(eMob.transform.position, eMob3.transform.position);
                                        float offLineSine = Mathf.Sin(Vector3.Angle(directThree, directFour));

                                        offLineDistanceSum += offLineSine * Vector3.Distance(eMob.transform.position, eMob3.transform.position);
                                    }
                                }
                                float currentScore = (1f / offLineDistanceSum * spreadWeight + shooterAngleCosine * cosineWeight) / Vector3.Distance(eMob.transform.position, eMob2.transform.position) / Vector3.Distance(eMob.transform.position, myGoMob.transform.position);

                                MobMember eTargetMob = eMob.GetComponent<MobMember>();
                                if (eTargetMob.getDebugScore() < currentScore)
                                {
                                    eTargetMob.setDebugScore(currentScore);
                                }

                                if (maxScore == 0 || currentScore > maxScore)
                                {
                                    maxScore = currentScore;
                                    selectAttackType = ATTACKTYPE.NORMAL;

                                    currentAttackMob = myGoMob;
                                    firstTargetPoint = eMob.transform.position;
                                    secondTargetPoint = eMob2.transform.position;

                                }
                            }
                        }
                    }
                }
            }

            if (Vector3.Distance(startPoint, firstTargetPoint) > Vector3.Distance(startPoint, secondTargetPoint))
            {
                Vector3 temp = firstTargetPoint;
                firstTargetPoint = secondTargetPoint;
                secondTargetPoint = temp;
            }
        }
        else
        {
            // kill leader only
            selectAttackType = ATTACKTYPE.NORMAL;

            float originalDistance = 0;
            GameObject selectStartPoint = null;

            foreach (GameObject mobMemberGameObject in myMob.getMobMemberList())
            {
                float changeDistance = Vector3.Distance(mobMemberGameObject.transform.position, Vector3.zero);

                MobMember mobMember = mobMemberGameObject.GetComponent<MobMember>();
                if (originalDistance == 0 || changeDistance < originalDistance)
                {
                    if (!mobMember.isWillDestroy())
                    {
                        selectStartPoint = mobMemberGameObject;
                        originalDistance = changeDistance;
                        currentAttackMob = mobMemberGameObject;
                    }
                }
            }

            startPoint = selectStartPoint.transform.position;
            firstTargetPoint = enemyMob.getMobMemberList()[0].transform.position;
        }
    }

    /// <summary>
    /// Chooses shooter and two targets for a normal shot. With more than one enemy member and after
    /// the first turn, it tries every enemy, leader included, as first target, every own pawn not
    /// marked for destruction as shooter, and every other enemy as second target, keeping the
    /// highest finalResult. Otherwise it takes the own pawn nearest the origin and aims at the
    /// first enemy member. That branch also clears isFirstTurn, so the first decision always lands
    /// there.
    /// </summary>
    private void calculateNormalAttackScoreModified()
    {
        startPoint = Vector3.zero;
        firstTargetPoint = Vector3.zero;
        secondTargetPoint = Vector3.zero;


        maxScore = 0; //clear max score to zero

        float crowdingWeight = 1f ;
        float alignmentWeight = 10f;

        Mob myMob = GamePlay.getMob(GamePlay.getCurrentMobFactionTurn());
        Mob enemyMob = getEnemyMob();

        if (enemyMob.getMobMemberCount()  > 1 && !isFirstTurn)
         {
            float bestAlignment = 0;
            foreach (GameObject g_firstMob in enemyMob.getLeaderAndMobMemberList())
            {
                foreach (GameObject g_targetMob in myMob.getMobMemberList())
                {
                    MobMember myTargetMob = g_targetMob.GetComponent<MobMember>();


                    if (!myTargetMob.isWillDestroy())
                    {

                        Vector3 directFirstTOTarget = GameUtility.getDirection(g_firstMob.transform.position, g_targetMob.transform.position);
                        Vector3 directFirstTOTargetUnit = directFirstTOTarget;
                        directFirstTOTargetUnit.Normalize();

                        foreach (GameObject g_secondMob in enemyMob.getLeaderAndMobMemberList())
                        {
                            // Pawns are told apart by name here, so two pawns sharing a name are
                            // treated as one and never paired.
                            if (g_secondMob.name != g_firstMob.name)
                            {
                                Vector3 directFirstToSecond = GameUtility.getDirection(g_firstMob.transform.position, g_secondMob.transform.position);
                                Vector3 directFirstToSecondUnit = directFirstToSecond;
                                directFirstToSecondUnit.Normalize();

                                // alignment is 1 when the second enemy lies exactly opposite the
                                // shooter as seen from the first target, which is a straight
                                // carom. It is -1 when the second enemy is on the shooter's side.
                                float alignment = -Vector3.Dot(directFirstTOTargetUnit, directFirstToSecondUnit);


                                float crowding = 0;
                                // Sums, over every enemy except the first target, how closely it
                                // lines up with the first-to-second direction (absolute cosine)
                                // divided by its squared distance from the first target; the
                                // second target itself adds 1/d².
                                foreach (GameObject g_leftMob in enemyMob.getLeaderAndMobMemberList())
                                {
                                    if (g_leftMob.name != g_firstMob.name)
                                    {

                                        Vector3 directFirstToLeft = GameUtility.getDirection(g_firstMob.transform.position, g_leftMob.transform.position);
                                        Vector3 directFirstToLeftUnit = directFirstToLeft;
                                        directFirstToLeftUnit.Normalize();

                                        float leftAlignment = Mathf.Abs(Vector3.Dot(directFirstToSecondUnit, directFirstToLeftUnit));
                                        crowding += leftAlignment / directFirstToLeft.sqrMagnitude;
                                    }
                                }

                                float crowdingFactor = (crowding * crowdingWeight / enemyMob.getMobMemberCount());

                                // The conditional binds looser than +. A positive
                                // crowdingFactor+alignment gives exactly 1. Otherwise the value is
                                // -(alignment*alignmentWeight)², for example -25 at alignment = -0.5.
                                float pairFactor = crowdingFactor + alignment > 0f ? 1f : -1f * alignment * alignmentWeight * alignment * alignmentWeight;

                                // find max score
                                float finalResult = pairFactor / directFirstToSecond.sqrMagnitude / directFirstTOTarget.sqrMagnitude;

                                // The maxScore == 0 test also accepts the very first candidate,
                                // even when its score is negative.
                                if (maxScore == 0 || finalResult > maxScore)
                                {
                                    maxScore = finalResult;
                                    selectAttackType = ATTACKTYPE.NORMAL;

                                    currentAttackMob = g_targetMob;
                                    firstTargetPoint = g_firstMob.transform.position;
                                    secondTargetPoint = g_secondMob.transform.position;

                                    // This records the alignment of the best pair, not its score.
                                    bestAlignment = alignment;

                                }
                            }
                        }

                    }


                }
            }

            // A best pair aligned below 0.2 is too far from a straight carom, so the second target
            // is dropped and a straight route is built. Example: alignment 0.1 clears it.
            if(bestAlignment < 0.2f){
                secondTargetPoint = Vector3.zero;
            }
            

        }
        else
        {
            // Runs on the first decision or when one enemy member or fewer is left.
            isFirstTurn = false;
            // kill leader only
            selectAttackType = ATTACKTYPE.NORMAL;

            float originalDistance = 0;
            GameObject selectStartPoint = null;

            // Keeps the own pawn nearest the world origin that is not marked for destruction.
            foreach (GameObject mobMemberGameObject in myMob.getMobMemberList())
            {
                float changeDistance = Vector3.Distance(mobMemberGameObject.transform.position, Vector3.zero);

                MobMember mobMember = mobMemberGameObject.GetComponent<MobMember>();
                if (originalDistance == 0 || changeDistance < originalDistance)
                {
                    if (!mobMember.isWillDestroy())
                    {
                        selectStartPoint = mobMemberGameObject;
                        originalDistance = changeDistance;
                        currentAttackMob = mobMemberGameObject;
                    }
                }
            }

            startPoint = selectStartPoint.transform.position;
            firstTargetPoint = enemyMob.getMobMemberList()[0].transform.position;
        }
    }

    /// <summary>
    /// Tries each ordered pair of distinct enemies (by name) whose distance is below the bomb
    /// diameter. For each it places a blast circle of radius r = bombDiameter/2 whose edge passes
    /// through both. The centre sits on the perpendicular bisector at sqrt(r² − (d/2)²) from the
    /// midpoint, written here as r·sin(acos(d/2r)). Example: d 0.3 and r 0.25 give ratio 0.6 and
    /// offset 0.2. Both sides of the pair are tried, and a larger count of enemies strictly inside
    /// replaces hitEnemyCount, with startPoint set to that centre.
    /// </summary>
    private void calculateBombAttackScore()
    {
        Mob enemyMob = getEnemyMob();
        float circleRadius = bombDiameter / 2;
        foreach (GameObject enemyMob1 in enemyMob.getLeaderAndMobMemberList())
        {
            foreach (GameObject enemyMob2 in enemyMob.getLeaderAndMobMemberList())
            {
                if (enemyMob1.name != enemyMob2.name)
                {
                    float distance = Vector3.Distance(enemyMob1.transform.position, enemyMob2.transform.position);
                    if (distance < bombDiameter)
                    {
                        int currentHitEnemy = 0;


                        Vector3 pairVector = enemyMob2.transform.position - enemyMob1.transform.position;

                        Vector3 referenceVector = new Vector3(0, 0, 1);

                        float halfDistanceRatio = distance / 2 / circleRadius;

                        float centreOffsetRatio = Mathf.Sin(Mathf.Acos(halfDistanceRatio));

                        // Crossing the z axis with the in-plane pair vector gives the
                        // perpendicular in the xy plane.
                        Vector3 offsetDirection = Vector3.Normalize(Vector3.Cross(referenceVector, pairVector));
                        Vector3 lerpPoint = Vector3.Lerp(enemyMob1.transform.position, enemyMob2.transform.position, 0.5f);
                        Vector3 bombCentre = lerpPoint + circleRadius * centreOffsetRatio * offsetDirection;

                        // The two pair members lie on the circle edge, so whether they pass the
                        // strict < test depends on float rounding.
                        foreach (GameObject checkedEnemy in enemyMob.getLeaderAndMobMemberList())
                        {

                            float distanceToCentre = Vector3.Distance(bombCentre, checkedEnemy.transform.position);
                            if (distanceToCentre < circleRadius)
                            {
                                currentHitEnemy++;
                            }
                        }

                        if (currentHitEnemy > hitEnemyCount)
                        {
                            hitEnemyCount = currentHitEnemy;
                            selectAttackType = ATTACKTYPE.BOMB;
                            startPoint = bombCentre;
                        }






                        currentHitEnemy = 0;


                        pairVector = enemyMob2.transform.position - enemyMob1.transform.position;

                        // Using −z flips the perpendicular to the other side of the pair. Visiting
                        // the same pair in reverse order yields the same two centres.
                        referenceVector = new Vector3(0, 0, -1);

                        halfDistanceRatio = distance / 2 / circleRadius;
                        centreOffsetRatio = Mathf.Sin(Mathf.Acos(distance / 2 / circleRadius));

                        Vector3 oppositeBombCentre = Vector3.Lerp(enemyMob1.transform.position, enemyMob2.transform.position, 0.5f) + circleRadius * centreOffsetRatio * Vector3.Normalize(Vector3.Cross(referenceVector, pairVector));


                        foreach (GameObject checkedEnemy in enemyMob.getLeaderAndMobMemberList())
                        {
                            float distanceToCentre = Vector3.Distance(oppositeBombCentre, checkedEnemy.transform.position);
                            if (distanceToCentre < circleRadius)
                            {
                                currentHitEnemy++;
                            }
                        }


                        if (currentHitEnemy > hitEnemyCount)
                        {
                            hitEnemyCount = currentHitEnemy;
                            selectAttackType = ATTACKTYPE.BOMB;
                            startPoint = oppositeBombCentre;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each enemy, counts the enemies whose y lies in the band from its y up to abilityWidth
    /// above, then in the band down to abilityWidth below; each band includes that enemy itself. A
    /// count larger than hitEnemyCount makes the band centre, at x 0, the aim point. Example:
    /// enemies at y 0.50, 0.56 and 0.70 give the band 0.50 to 0.60 a count of 2, with aim y 0.55.
    /// </summary>
    private void calculateHorizontalAbilityScore()
    {
        Mob enemyMob = getEnemyMob();

        foreach (GameObject enemyMob1 in enemyMob.getLeaderAndMobMemberList())
        {
            float outerBox = enemyMob1.transform.position.y + abilityWidth;

            int hitCount = 0;
            foreach (GameObject targetEnemyMob in enemyMob.getLeaderAndMobMemberList())
            {
                if (targetEnemyMob.transform.position.y >= enemyMob1.transform.position.y)
                {
                    if (targetEnemyMob.transform.position.y <= outerBox)
                    {
                        hitCount++;
                    }
                }
            }

            if (hitCount > hitEnemyCount)
            {
                hitEnemyCount = hitCount;
                startPoint = new Vector3(0, enemyMob1.transform.position.y + (abilityWidth / 2));
                selectAttackType = ATTACKTYPE.HORIZONTAL;
            }

            outerBox = enemyMob1.transform.position.y - abilityWidth;
            hitCount = 0;
            foreach (GameObject targetEnemyMob in enemyMob.getLeaderAndMobMemberList())
            {
                if (targetEnemyMob.transform.position.y <= enemyMob1.transform.position.y)
                {
                    if (targetEnemyMob.transform.position.y >= outerBox)
                    {
                        hitCount++;
                    }
                }
            }

            if (hitCount > hitEnemyCount)
            {
                hitEnemyCount = hitCount;
                startPoint = new Vector3(0, enemyMob1.transform.position.y - (abilityWidth / 2));
                selectAttackType = ATTACKTYPE.HORIZONTAL;
            }
        }

    }

    /// <summary>
    /// Same search as the horizontal scorer but on x, with the aim point's y fixed at 0.
    /// </summary>
    private void calculateVerticalAbilityScore()
    {
        Mob enemyMob = getEnemyMob();
        foreach (GameObject enemyMob1 in enemyMob.getLeaderAndMobMemberList())
        {
            float outerBox = enemyMob1.transform.position.x + abilityWidth;
            int hitCount = 0;
            foreach (GameObject targetEnemyMob in enemyMob.getLeaderAndMobMemberList())
            {
                if (targetEnemyMob.transform.position.x >= enemyMob1.transform.position.x)
                {
                    if (targetEnemyMob.transform.position.x <= outerBox)
                    {
                        hitCount++;
                    }
                }
            }

            if (hitCount > hitEnemyCount)
            {
                hitEnemyCount = hitCount;
                startPoint = new Vector3(enemyMob1.transform.position.x + (abilityWidth / 2), 0);
                selectAttackType = ATTACKTYPE.VERTICAL;
            }

            outerBox = enemyMob1.transform.position.x - abilityWidth;
            hitCount = 0;
            foreach (GameObject targetEnemyMob in enemyMob.getLeaderAndMobMemberList())
            {
                if (targetEnemyMob.transform.position.x <= enemyMob1.transform.position.x)
                {
                    if (targetEnemyMob.transform.position.x >= outerBox)
                    {
                        hitCount++;
                    }
                }
            }

            if (hitCount > hitEnemyCount)
            {
                hitEnemyCount = hitCount;
                startPoint = new Vector3(enemyMob1.transform.position.x - (abilityWidth / 2), 0);
                selectAttackType = ATTACKTYPE.VERTICAL;
            }
        }
    }



    /// <summary>
    /// Any turn faction other than PROTESTER, NONE included, makes PROTESTER the enemy.
    /// </summary>
    private Mob getEnemyMob()
    {
        MobFaction enemyFaction = MobFaction.NONE;

        if (GamePlay.getCurrentMobFactionTurn() == MobFaction.PROTESTER)
        {
            enemyFaction = MobFaction.GOVERNMENT;
        }
        else
        {
            enemyFaction = MobFaction.PROTESTER;
        }
        return GamePlay.getMob(enemyFaction);
    }

    /// <summary>
    /// A roll at or below the one-shot setting drops the second target. A zero second target means
    /// no carom and gives a straight route; otherwise the route curves into the first target.
    /// </summary>
    private void setBulletRawRoute()
    {
        int percentTwo = GameManager.getSingleton().getGameSetting().getComputerOneShotProbability();

        int selectTwoShot = GameUtility.getRandomIntValue(100, 1);

        if (selectTwoShot <= percentTwo)
        {
            secondTargetPoint = Vector3.zero;
        }

        if (secondTargetPoint == Vector3.zero)
        {
            attackRoute = getStraightRoute();
        }
        else
        {
            attackRoute = getCurveRoute();
        }
    }

    /// <summary>
    /// Lays points every pointDistance from startPoint toward the first target, the start included.
    /// It then continues in the same direction from the last point until the summed length reaches
    /// maxAiDragDistance. Example: a target 1.0 away gives about 11 points up to it and about 30
    /// after it. randomDragDistance then trims the list in place.
    /// </summary>
    private List<Vector3> getStraightRoute()
    {
        Vector3 lStartPoint = startPoint;
        Vector3 lFirstTargetPoint = firstTargetPoint;

        List<Vector3> tempDragList = new List<Vector3>();

        int countStart2FirstTarget = 0;

        float distanceYStartToFirstTarget = 0;

        Vector3 moveDirection = lFirstTargetPoint - lStartPoint;
        float totalMagnitude = moveDirection.magnitude;
        moveDirection.Normalize();

        Vector3 lastPositionAddPoint = startPoint;

        for (float accu = 0; accu <= totalMagnitude; accu += pointDistance)
        {


            Vector3 currentAddPoint = lStartPoint + moveDirection * accu;

            tempDragList.Add(currentAddPoint);

            // Adds step lengths; on a straight line this equals the last point's distance from the
            // start.
            distanceYStartToFirstTarget += (currentAddPoint - lastPositionAddPoint).magnitude;

            countStart2FirstTarget++;
            lastPositionAddPoint = currentAddPoint;
        }

        int totalPoint = countStart2FirstTarget;

        float distanceY2EndPoint = maxAiDragDistance - distanceYStartToFirstTarget;

        // Starts one spacing past the last point so no point repeats.
        for (float accu = pointDistance; accu <= distanceY2EndPoint; accu += pointDistance)
        {
            Vector3 currentAddPoint = lastPositionAddPoint + moveDirection * accu;

            tempDragList.Add(currentAddPoint);

            totalPoint++;
        }


        randomDragDistance(tempDragList, countStart2FirstTarget, totalPoint);

        return tempDragList;
    }

    /// <summary>
    /// Rolls a float from 0 to 100 and counts a hit when the roll does not exceed the accuracy
    /// percentage.
    /// </summary>
    private bool isHitTarget()
    {
        float rand = GameUtility.getRandomFloatValue(0, 100);
        firstTargetHitRate = GameManager.getSingleton().getGameSetting().getComputerAccuracy();

        if (rand <= firstTargetHitRate)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Trims the route to its first randomPoint points. totalPoint must equal the list count so
    /// that RemoveRange removes exactly the tail. On a miss those kept points are also bent
    /// sideways.
    /// </summary>
    private void randomDragDistance(List<Vector3> curveList, int numberOfPointToFirstTarget, int totalPoint)
    {

        int randomPoint = 0;
        if (isHitTarget())
        {
            // With minDragLengthAfterFirstTarget at 1, addRange is the full extension count, so
            // both bounds of the range equal totalPoint.
            int addRange = (int)(minDragLengthAfterFirstTarget * (totalPoint - numberOfPointToFirstTarget));
            randomPoint = GameUtility.randomInclusiveMinExclusiveMax(numberOfPointToFirstTarget + addRange, totalPoint);
        }
        else
        {

            // Miss length falls between 5/3 and 2 times the points to the target, using integer
            // division, and is capped at totalPoint. Example: 11 points to the target give bounds
            // 18 and 22.
            randomPoint = GameUtility.randomInclusiveMinExclusiveMax((numberOfPointToFirstTarget * 5) / 3, ((numberOfPointToFirstTarget * 4) / 2));

            if (randomPoint > totalPoint)
            {
                randomPoint = totalPoint;
            }


            int plusOrMinus  = GameUtility.randomInclusiveMinExclusiveMax(0, 2); //0=> -Z ,1 => +Z

            float yDistanceMax;
            if (randomPoint >= numberOfPointToFirstTarget)
            {
                yDistanceMax = GameUtility.getRandomFloatValue(1.2f, 3.2f) * (pawnRadius + bulletRadius);
            }
            else
            {
                yDistanceMax = GameUtility.getRandomFloatValue(0, 5f) * (pawnRadius + bulletRadius);
            }

            // Chosen so the offset 0.5·a·i² equals yDistanceMax at i = numberOfPointToFirstTarget
            // and keeps growing after it. Example: yDistanceMax 0.28 and 10 points give a =
            // 0.0056, with offsets 0.07 at i 5, 0.28 at i 10 and 0.63 at i 15.
            float posYAccle = (2 * yDistanceMax) / (numberOfPointToFirstTarget * numberOfPointToFirstTarget);

            // Offsets go into a copy so each segment direction is measured on the unbent route.
            // Point 0 is never moved.
            List<Vector3> tempList = new List<Vector3>(curveList);



            for (int i = 1; i < randomPoint; i++)
            {
                Vector3 change = curveList[i] - curveList[i - 1];
                // Crossing the segment with ±z gives its sideways normal in the xy plane;
                // plusOrMinus picks the side.
                Vector3 direction = Vector3.Cross(change, plusOrMinus == 0 ? Vector3.back : Vector3.forward);
                direction.Normalize();

                float yOffset = 0.5f * posYAccle * i * i;
                tempList[i] = curveList[i] + yOffset * direction;
            }

            for (int i = 1; i < randomPoint; i++)
            {
                curveList[i] = tempList[i];
            }

        }









        curveList.RemoveRange(randomPoint, totalPoint - randomPoint);

    }



    /// <summary>
    /// Samples the quadratic Bézier p0, p1, p2 by de Casteljau at t steps of 0.01 and emits points
    /// into curveList about pointDistance apart, starting with p0. Returns the summed length
    /// between emitted points, which the caller uses as the path length to the first target. A
    /// final stretch shorter than pointDistance emits no point, so the list can stop slightly
    /// before p2.
    /// </summary>
    private float calculateConstantDistancePoint(Vector3 p0, Vector3 p1, Vector3 p2, List<Vector3> curveList)
    {
        float totalDistance = 0;
        Vector3 lastPoint = p0;
        Vector3 lastLinePoint = p0;
        float lastHasIncrese = 0;

        curveList.Add(p0);

        for (float t = 0; t <= 1; t += 0.01f)
        {
            Vector3 L1 = Vector3.Lerp(p0, p1, t);
            Vector3 L2 = Vector3.Lerp(p1, p2, t);

            Vector3 Q = Vector3.Lerp(L1, L2, t);

            float distance = (Q - lastLinePoint).magnitude;

            // A sample still within one spacing of the last emitted point is remembered along with
            // its distance, so that the next crossing can be interpolated.
            if (distance < pointDistance)
            {
                lastPoint = Q;
                lastHasIncrese = distance;
                continue;
            }
            int countPoint = (int)(distance / pointDistance);
            for (int c = 0; c < countPoint; c++)
            {
                // The fraction places each point where the distance from lastLinePoint, taken to
                // grow linearly from lastHasIncrese at lastPoint to distance at Q, reaches the
                // next multiple of the spacing. Example: spacing 0.1, lastHasIncrese 0.08 and
                // distance 0.13 give fraction 0.4.
                Vector3 currentPoint = Vector3.Lerp(lastPoint, Q, ((c + 1) * pointDistance - lastHasIncrese) / (distance - lastHasIncrese));
                curveList.Add(currentPoint);
                totalDistance += (currentPoint - lastLinePoint).magnitude;
                lastLinePoint = currentPoint;
            }
        }

        return totalDistance;
    }

    /// <summary>
    /// Builds a curved route for a carom. The control point is the foot of the perpendicular from
    /// startPoint onto the line through both targets, so the curve reaches the first target moving
    /// along that line. The route then continues from the last emitted point in the direction from
    /// the control point through the first target, until the length reaches maxAiDragDistance, and
    /// randomDragDistance trims it.
    /// </summary>
    private List<Vector3> getCurveRoute()
    {
        Vector3 lStartPoint = startPoint;
        float xLength = firstTargetPoint.x - secondTargetPoint.x;
        float yLength = firstTargetPoint.y - secondTargetPoint.y;

        Vector3 middleLine;
        // A vertical line (equal x) puts the foot at the first target's x and the start's y; a
        // horizontal line puts it at the start's x and the first target's y.
        if (xLength == 0 || yLength == 0)
        {
            if (xLength == 0)
            {
                middleLine = new Vector3(firstTargetPoint.x, lStartPoint.y);
            }
            else
            {
                middleLine = new Vector3(lStartPoint.x, firstTargetPoint.y);
            }
        }
        else
        {
            // Intersects the target line (slope mA through the first target) with its
            // perpendicular (slope −1/mA through the start). Example: targets (0,0) and (1,1) with
            // start (2,0) give intercepts 2 and 0, so tX 1 and tY 1.
            float mA = yLength / xLength; // y = ax + b
            float mB = -1 / mA;

            float b0 = -mB * startPoint.x + startPoint.y;
            float b1 = -mA * firstTargetPoint.x + firstTargetPoint.y;

            float tX = (b1 - b0) / (mB - mA);
            float tY = mB * tX + b0;

            middleLine = new Vector3(tX, tY, 0);
        }

        Vector3 lFirstTargetPoint = firstTargetPoint;
        List<Vector3> tempDragList = new List<Vector3>();

        float distanceYStartToFirstTarget = calculateConstantDistancePoint(lStartPoint, middleLine, lFirstTargetPoint, tempDragList);

        // Includes p0, as the straight route's count of points up to the target does.
        int countStart2FirstTarget = tempDragList.Count;

        int totalPoint = countStart2FirstTarget;

        Vector3 lastPositionAddPoint = tempDragList[tempDragList.Count - 1];
        float distanceYEndPoint = maxAiDragDistance - distanceYStartToFirstTarget;

        Vector3 moveDirection = lFirstTargetPoint - middleLine;
        moveDirection.Normalize();

        for (float accu = pointDistance; accu <= distanceYEndPoint; accu += pointDistance)
        {
            Vector3 currentAddPoint = lastPositionAddPoint + moveDirection * accu;

            tempDragList.Add(currentAddPoint);

            totalPoint++;
        }
        randomDragDistance(tempDragList, countStart2FirstTarget, totalPoint);

        return tempDragList;
    }
    #endregion

}
