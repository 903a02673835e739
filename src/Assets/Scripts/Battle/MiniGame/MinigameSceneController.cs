/*
 * Runs a three-turn scoring minigame on top of the battle scene flow. LoadInGameData resets the
 * point pool and result lists, reads the target score and reward rows, and prefills a pool of
 * score effects. StartRound places three sized, scored circles on free map tiles away from the
 * hero. HeroEnd calls CheckInTouchCircle, which records the reached circle's point (or 0 on a
 * miss); the hit path then goes through showSoulPoint. Both paths either start the next turn or,
 * once three results exist, show the result popup. LoadInGameData must run before any round,
 * because every list used later is created there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Several battle steps (magic circle, skills, monster spawning) are overridden to do little or
/// nothing, so each round reduces to placing circles, letting the hero move, and scoring where it
/// stops.
/// </summary>
public class MinigameSceneController : TempSceneController
{
    /// <summary>
    /// Number of circles placed in each StartRound; moveCheck and pointTextController are indexed
    /// with count - 1, so both need at least this many entries.
    /// </summary>
    private const int TOTAL_CIRCLE_EACH_ROUND = 3;
    private const float HERO_START_POSITION_X = 15.0f;
    private const float HERO_START_POSITION_Y = 5.0f;
    public ObscuredBool isFirst = true;
    public Vector3 heroPos = Vector3.zero;
    public Vector3 cameraPos = Vector3.zero;
    public bool newSpawnCircle = true;
    Transform soulScorePrefab;
    List<Transform> soulScoreList;
    public Transform[] moveCheck;
    public MinigamePointTextController[] pointTextController;
    public StoryDialogueHandler dialogue;

    public GameObject finger1;
    public GameObject finger2;
    public GameObject lovelyHeart;
    public GameObject rangeDisappear;

    /// <summary>
    /// Point values are removed as they are drawn, and the pool is refilled only in LoadInGameData,
    /// so a value drawn in one round is not drawn again in a later round.
    /// </summary>
    List<ObscuredInt> poolCirclePoint;

    /// <summary>
    /// Walkability of each map tile in row-major order (index = x + y * mapWidth). It is built once
    /// on the first StartRound; null means it has not been built yet.
    /// </summary>
    bool[] initAvailMap;
    /// <summary>
    /// One entry per finished turn, with 0 for a miss. Its Count picks the HUD slot and ends the
    /// game when it reaches 3.
    /// </summary>
    List<ObscuredInt> circlePointResults;
    ObscuredInt circleTotalPoint = 0;

    public float circlePointTextTargetScale = 6;
    public float circlePointTextTargetFontSize = 60;
    private ObscuredFloat heroStartPositionX;
    private ObscuredFloat heroStartPositionY;
    /// <summary>
    /// Stays -1 if no reward row has a positive totalPoint.
    /// </summary>
    private int targetScore = -1;

    public bool circleEnableAnimation = false;

    List<StageGameRewardData> gameReward;
    StageGameRewardData bonusReward;

    List<StageGameRewardData> resultRewardDataList;
    StageGameRewardData resultBonusData;

    List<int> gameRewards;
    int gameBonusReward;
    int gameBonusPoint;

    public MinigameRewardPopup rewardPopup;
    public MinigameResultPopup resultPopup;

    public UIBattle_HudMiniGame hud
    {
        get
        {
            return (UIBattle_HudMiniGame)battleUIController.hud;
        }
    }

    /// <summary>
    /// Splits gd.stageGameRewardData three ways. The first row with totalPoint &gt; 0 gives the
    /// target score. Rows with totalPoint &lt;= 0 are the per-point rewards that are later matched
    /// against a circle's point. A row flagged isBonus gives the bonus reward.
    /// </summary>
    public override void LoadInGameData()
    {
        base.LoadInGameData();

        poolCirclePoint = new List<ObscuredInt>()
        {
            1,2,3,4,5,6,7,8,9
        };

        circlePointResults = new List<ObscuredInt>();
        circleTotalPoint = 0;

        // Find returns only the first match, so any later rows with a positive total are ignored
        // here.
        StageGameRewardData gameTotalReward = gd.stageGameRewardData.Find(o => o.totalPoint > 0);
        if (gameTotalReward != null)
        {
            hud.InitScore(gameTotalReward.totalPoint);
            targetScore = gameTotalReward.totalPoint;
        }
        else
        {
            Debug.LogError("Cannot find Total point");
        }

        gameRewards = new List<int>();
        gameReward = gd.stageGameRewardData.FindAll(o => o.totalPoint <= 0);
        for (int i = 0; i < gameReward.Count; i++)
        {
            gameRewards.Add(gameReward.Count > i ? gameReward[i].rewardID : 0);
        }

        // Starts as an empty object so the popup gets a non-null bonus when no row is flagged. If
        // several rows are flagged, the loop keeps the last one.
        bonusReward = new StageGameRewardData();
        foreach (StageGameRewardData tempRewardData in gd.stageGameRewardData)
        {
            if (tempRewardData.isBonus)
            {
                gameBonusReward = tempRewardData.rewardID;
                gameBonusPoint = tempRewardData.totalPoint;
                bonusReward = tempRewardData;
            }
            else
            {

            }

        }

        resultRewardDataList = new List<StageGameRewardData>();
        resultBonusData = bonusReward;

        rewardPopup.setup(gameReward, bonusReward, gameBonusPoint);

        SceneResources sr = SceneResources.GetInstance();

        soulScorePrefab = sr.SoulPoint_minigameScore;

        SoulPoint_MinigameScore.SetUp(battleUIController.mCamera, BattleFieldUICamera.GetInstance().GetComponent<Camera>());

        // Prewarms one inactive score effect per circle; GetSoulScoreEffect reuses inactive
        // entries before it instantiates new ones.
        soulScoreList = new List<Transform>();
        for (int i = 0; i < moveCheck.Length; i++)
        {
            Transform newSoulEft = Instantiate(soulScorePrefab,
                                                new Vector3(0, 0, 0),
                                                Quaternion.identity) as Transform;
            newSoulEft.gameObject.SetActive(false);
            soulScoreList.Add(newSoulEft);
        }
    }

    void Awake()
    {
        me = this;
    }

    /// <summary>
    /// Shows the reward popup 2.5 seconds after the base start sequence begins.
    /// </summary>
    protected override void StartGame()
    {
        base.StartGame();
        StartCoroutine(startRoundShowRewardPopup());
    }

    /// <summary>
    /// These overrides are left empty, so calls to them from the battle flow do nothing in this
    /// mode.
    /// </summary>
    protected override void setupMagicCircle()
    {
    }

    protected override void showMagicCircle(bool randomMagicCircle)
    {
    }

    public override void UseSkill(int heroID, SuperSkills superSkill)
    {
    }

    /// <summary>
    /// Caches the first hero's local position, then advances the battle state by one step.
    /// </summary>
    protected override void EndSetUpHeroes()
    {
        battleUIController.setup(gd, false);

        AttackEffectController.getInstance().Preload(heroesList);

        heroPos = heroesList[0].transform.localPosition;

        UpdateBattleStates((int)mBattleState + 1);
    }

    /// <summary>
    /// No monsters are spawned; the coroutine only waits briefly and then advances the battle state
    /// by one.
    /// </summary>
    protected override IEnumerator MonsterSpawn()
    {
        yield return new WaitForSeconds(0.2f);
        yield return 0;
        UpdateBattleStates((int)mBattleState + 1);
    }

    protected override IEnumerator MonsterSpawnEnterWar(int mapId = 0)
    {
        yield return 0;
    }

    /// <summary>
    /// Circles are re-placed only while newSpawnCircle is true. Each attempt works on a per-round
    /// copy of the tile grid, where the hero's area and every placed circle with its margin are
    /// marked unavailable.
    /// </summary>
    protected override void StartRound()
    {
        if (newSpawnCircle)
        {
            Bounds mapBounds = mTileMapEdge.bounds;

            // Counts whole tiles inside the bounds. For example, min.x = -0.5 and max.x = 10.2
            // give floor(10.2) - ceil(-0.5) = 10 - 0 = 10 columns.
            int mapWidth = Mathf.FloorToInt(mapBounds.max.x) - Mathf.CeilToInt(mapBounds.min.x);
            int mapHeight = Mathf.FloorToInt(mapBounds.max.y) - Mathf.CeilToInt(mapBounds.min.y);

            // Origin snapped up to whole units; tile i has its centre at origin + (i % mapWidth +
            // 0.5, i / mapWidth + 0.5).
            Vector2 floatMapOrigin = new Vector2(Mathf.Ceil(mapBounds.min.x), Mathf.Ceil(mapBounds.min.y));

            // Margin in tiles kept around each placed circle, equal to half the hero size rounded
            // up; mSize 3 gives 2.
            int moveCheckOccupied = Mathf.CeilToInt((float)heroesList[0].mSize / 2.0f);

            // Scales are removed as they are drawn, so the three circles of one round get
            // different sizes from this four-value pool.
            List<ObscuredInt> poolCircleScale = new List<ObscuredInt>() { 3, 4, 5, 6 };
            // On the first call only, records the hero's start position and samples every tile
            // with ValidPositionForRandomObject.
            if (initAvailMap == null)
            {
                heroStartPositionX = heroesList[0].transform.position.x;
                heroStartPositionY = heroesList[0].transform.position.y;
                initAvailMap = new bool[mapWidth * mapHeight];

                for (int i = 0; i < initAvailMap.GetLength(0); i++)
                {
                    Vector3 mapPos = new Vector3(floatMapOrigin.x + i % mapWidth + 0.5f,
                        floatMapOrigin.y + i / mapWidth + 0.5f,
                        -1);

                    initAvailMap[i] = TempSceneController.GetInstance().mTileMap.ValidPositionForRandomObject(mapPos);
                }
            }

            // A fresh copy each round, so the cuts below never change the cached grid.
            bool[] availMap = new bool[mapWidth * mapHeight];

            // copy
            for (int i = 0; i < availMap.Length; i++)
                availMap[i] = initAvailMap[i];

            // cut
            int clearH = Mathf.FloorToInt(heroesList[0].transform.position.y - mapBounds.min.y - (float)heroesList[(int)currentHeroID].mSize / 4);
            // Blocks a square of about mSize / 2 tiles around the hero. For example, a hero 7.3
            // above min.y with mSize 4 gives rows from floor(6.3) = 6 while below ceil(8.3) = 9,
            // so rows 6 to 8 are blocked. The index check below keeps writes inside the flat
            // array.
            while (clearH < Mathf.CeilToInt(heroesList[0].transform.position.y - mapBounds.min.y + (float)heroesList[(int)currentHeroID].mSize / 4))
            {
                int clearW = Mathf.FloorToInt(heroesList[0].transform.position.x - mapBounds.min.x - (float)heroesList[(int)currentHeroID].mSize / 4);
                while (clearW < Mathf.CeilToInt(heroesList[0].transform.position.x - mapBounds.min.x + (float)heroesList[(int)currentHeroID].mSize / 4))
                {
                    if (clearW + clearH * mapWidth >= 0 && clearW + clearH * mapWidth < availMap.Length)
                        availMap[clearW + clearH * mapWidth] = false;

                    clearW++;
                }

                clearH++;
            }

            // For each circle, draws a scale and a point, then tries random positions until a
            // fully free square is found.
            for (int count = 1; count <= TOTAL_CIRCLE_EACH_ROUND; count++)
            {
                int randomScaleIndex = Random.Range(0, poolCircleScale.Count - 1);
                int randomScale = poolCircleScale[randomScaleIndex];
                poolCircleScale.RemoveAt(randomScaleIndex);

                int randomPointIndex = Random.Range(0, poolCirclePoint.Count - 1);
                int randomPoint = poolCirclePoint[randomPointIndex];
                poolCirclePoint.RemoveAt(randomPointIndex);

                bool available = false;
                int whileBreak = 0;
                do
                {
                    // The integer Random.Range excludes its maximum, so randomW runs from 0 to
                    // mapWidth - randomScale - 1 and the square always fits inside the grid.
                    int randomW = Random.Range(0, mapWidth - randomScale);
                    int randomH = Random.Range(0, mapHeight - randomScale);

                    available = true;
                    // The break leaves only the inner loop; available stays false, so the
                    // remaining rows cannot make the spot valid again.
                    for (int h = 0; h < randomScale; h++)
                        for (int w = 0; w < randomScale; w++)
                            if (!availMap[randomW + w + (randomH + h) * mapWidth])
                            {
                                available = false;
                                break;
                            }

                    if (available)
                    {
                        for (int h = 0; h < randomScale; h++)
                            for (int w = 0; w < randomScale; w++)
                                availMap[randomW + w + (randomH + h) * mapWidth] = false;

                        // Places the circle at the square's centre; randomW 4 with scale 3 gives
                        // origin.x + 5.5.
                        moveCheck[count - 1].transform.position = new Vector3(floatMapOrigin.x + randomW + randomScale / 2.0f,
                           floatMapOrigin.y + randomH + randomScale / 2.0f,
                           -1);

                        moveCheck[count - 1].gameObject.SetActive(true);

                        moveCheck[count - 1].localScale = new Vector3(randomScale, randomScale, moveCheck[count - 1].localScale.z);

                        pointTextController[count - 1].setPointText(randomPoint);
                        // Font size is inversely proportional to scale: 60 / (scale / 6) gives 120
                        // for scale 3 and 60 for scale 6.
                        pointTextController[count - 1].textObject.fontSize = Mathf.RoundToInt(circlePointTextTargetFontSize / ((float)randomScale / circlePointTextTargetScale));

                        if (circleEnableAnimation)
                        {
                            pointTextController[count - 1].circleAnimation.Play("minigameCircleShow");
                            pointTextController[count - 1].circleAnimation.PlayQueued("minigameCircleLoop");
                        }

                        // Grows the occupied square by the margin on every side, clamped to the
                        // map, so later circles in this round keep that gap from this one.
                        int availLeft = randomW - moveCheckOccupied >= 0 ? randomW - moveCheckOccupied : 0;
                        int availRight = randomW + randomScale + moveCheckOccupied < mapWidth ? randomW + randomScale + moveCheckOccupied : mapWidth - 1;
                        int availTop = randomH + randomScale + moveCheckOccupied < mapHeight ? randomH + randomScale + moveCheckOccupied : mapHeight - 1;
                        int availBot = randomH - moveCheckOccupied >= 0 ? randomH - moveCheckOccupied : 0;

                        for (int h = availBot; h <= availTop; h++)
                            for (int w = availLeft; w <= availRight; w++)
                                availMap[w + h * mapWidth] = false;
                    }

                    // Gives up after about 300 attempts; this circle's moveCheck then keeps
                    // whatever position and state it had before.
                    if (whileBreak++ > 300)
                    {
                        Debug.LogError("BREAK!");
                        break;
                    }
                }
                while (!available);
            }

            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/red_moon_show", 0f, false);
        }

        // Marks the round as STARTROUND before advancing, so UpdateRoundStates steps from a known
        // state.
        mRoundState = BattleProcess.RoundStates.STARTROUND;
        UpdateRoundStates((int)roundState + 1);

        heroesList[0].displayController.HideCanAttack();
    }

    /// <summary>
    /// Disables input and ends the hero's turn, then scores the turn. CheckInTouchCircle itself
    /// schedules either the next turn or the result popup.
    /// </summary>
    protected override void HeroEnd()
    {
        mRoundState = BattleProcess.RoundStates.HEROEND;
        userInputController.SetDisable();
        battleUIController.setHeroTurn(false);

        float nextTime = 0.6f;

        ObscuredBool touchedCircle = CheckInTouchCircle();
        if (touchedCircle)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/fuse_success", 0f, false);

            // Makes the next StartRound place a new set of circles.
            newSpawnCircle = true;
            nextTime = 0.85f;
        }
    }

    /// <summary>
    /// Re-enables input and sets the round state to 1, whatever the current state is.
    /// </summary>
    IEnumerator waitForNextTurn(float delay)
    {
        yield return new WaitForSeconds(delay);

        userInputController.SetEnable();
        UpdateRoundStates((int)0 + 1);
    }

    /// <summary>
    /// Shows the per-turn points, total, target score, reward titles, matched rewards and bonus
    /// after one second.
    /// </summary>
    IEnumerator showRewardResult()
    {
        yield return new WaitForSeconds(1);

        resultPopup.show(circlePointResults, circleTotalPoint, targetScore, rewardPopup.rewardTitleList, resultRewardDataList, resultBonusData);
    }

    public void EndMinigame()
    {
        EndGame(true);
    }

    /// <summary>
    /// Skips the monster phase by jumping the round state directly to 10.
    /// </summary>
    protected override IEnumerator MonsterLoop()
    {
        mRoundState = BattleProcess.RoundStates.MONSTERLOOP;
        yield return 0;

        UpdateRoundStates(10);
    }

    private void PlayDisappear(Transform theRange)
    {
        rangeDisappear.SetActive(false);
        rangeDisappear.transform.position = theRange.position;
        rangeDisappear.SetActive(true);
    }

    /// <summary>
    /// The hero is inside a circle when the distance between their centres is less than mSize / 4
    /// plus the circle's radius (localScale.x / 2); mSize 4 with scale 4 gives a threshold of 1 + 2
    /// = 3. Each hit stores the distance minus the radius, so a deeper overlap gives a smaller,
    /// even negative, value. The method returns true on a hit, and the hit follow-up runs in
    /// showSoulPoint. A miss is finished here.
    /// </summary>
    public ObscuredBool CheckInTouchCircle()
    {
        List<ObscuredFloat> inRangeDistance = new List<ObscuredFloat>();

        ObscuredInt inRangeIndex = -1;
        Vector2 inRangePoint = Vector2.zero;

        for (int i = 0; i < moveCheck.Length; i++)
            if ((float)heroesList[0].mSize / 4d + moveCheck[i].localScale.x / 2.0f > Vector2.Distance(new Vector2(heroesList[0].transform.position.x, heroesList[0].transform.position.y),
            new Vector2(moveCheck[i].position.x, moveCheck[i].position.y)))
            {
                inRangeDistance.Add(Vector2.Distance(new Vector2(heroesList[0].transform.position.x, heroesList[0].transform.position.y),
            new Vector2(moveCheck[i].position.x, moveCheck[i].position.y)) - moveCheck[i].localScale.x / 2.0f);

                // inRangeIndex holds the first circle in range, while inRangePoint ends up holding
                // the position of the last one.
                if (inRangeIndex == -1)
                    inRangeIndex = i;

                inRangePoint = moveCheck[i].position;
            }

        // Keeps the smallest stored value as the reached circle and takes its point.
        if (inRangeDistance.Count > 0)
        {
            ObscuredFloat minVal = inRangeDistance[0];
            ObscuredInt nearestPoint = pointTextController[inRangeIndex].getPoint();
            for (int i = 1; i < inRangeDistance.Count; i++)
            {
                if (inRangeDistance[i] < minVal)
                {
                    minVal = inRangeDistance[i];
                    nearestPoint = pointTextController[i].getPoint();
                    inRangeIndex = i;
                }
            }

            if (circleEnableAnimation)
            {
                // hide circle 
                for (int i = 0; i < pointTextController.Length; i++)
                {
                    if (i == inRangeIndex)
                    {
                        pointTextController[inRangeIndex].circleAnimation.Play("minigameCircleWin");
                    }
                    else
                    {
                        pointTextController[i].circleAnimation.Play("minigameCircleHide");
                    }

                }
            }

            // The point is recorded now, so Count already includes this turn when showSoulPoint
            // reads Count - 1 as its HUD slot.
            circlePointResults.Add(nearestPoint);

            // Every reward row whose point equals the reached value is added, so duplicates all
            // count.
            for (int i = 0; i < gameReward.Count; i++)
            {
                if (gameReward[i].point == nearestPoint)
                {
                    resultRewardDataList.Add(gameReward[i]);
                }
            }

            StartCoroutine(showSoulPoint(inRangePoint, nearestPoint));
        }

        if (inRangeDistance.Count > 0)
            return true;

        else
        {
            // On a miss, 0 is recorded and its HUD slot is set at once, since no score effect
            // flies.
            circlePointResults.Add(0);
            hud.SetScore(circlePointResults.Count - 1, 0);

            for (int i = 0; i < gameReward.Count; i++)
            {
                if (gameReward[i].point == 0)
                {
                    resultRewardDataList.Add(gameReward[i]);
                }
            }

            // After the third result the result popup is shown; otherwise the next turn starts
            // after 0.85 seconds.
            if (circlePointResults.Count >= 3)
            {
                AudioController.Play("Sounds/SFX Master/ogg/UI/1.4/UI_daily_reward_stamp", 0f, false);
                StartCoroutine(showRewardResult());
            }
            else
            {
                StartCoroutine(waitForNextTurn(0.85f));
                AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/yellow_moon_hide", 0f, false);
            }
        }
            

        return false;
    }

    /// <summary>
    /// Captures the HUD slot before any wait, sends a pooled score effect from the circle to that
    /// slot, and polls every 0.2 seconds until the effect reports a nonzero fly time. After waiting
    /// out that time, it updates the HUD and the total, then continues as the miss path does.
    /// </summary>
    IEnumerator showSoulPoint(Vector2 moveCheckPos, ObscuredInt nearestPoint)
    {
        int currentIndex = circlePointResults.Count - 1;

        yield return new WaitForSeconds(0.6f);

        SoulPoint_MinigameScore newSoul = GetSoulScoreEffect();
        newSoul.transform.position = moveCheckPos;

        newSoul.GoSoul(hud.GetScoreTransform(currentIndex));

        while(newSoul.getFlyTime() == 0)
            yield return new WaitForSeconds(0.2f);

        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/yellow_moon_hide", 0f, false);
        yield return new WaitForSeconds(newSoul.getFlyTime());

        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/combo_full_team_hit_x2", 0f, false);
        hud.SetScore(currentIndex, nearestPoint);

        // Only hits add to the total; a miss adds nothing.
        circleTotalPoint = (int)circleTotalPoint + (int)nearestPoint;

        if (circlePointResults.Count >= 3)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/1.4/UI_daily_reward_stamp", 0f, false);
            StartCoroutine(showRewardResult());
        }
        else
        {
            StartCoroutine(waitForNextTurn(0.6f));

            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/MagicCircle/yellow_moon_hide", 0f, false);
        }
    }

    /// <summary>
    /// Refreshes the hero's range display depth and re-enables player input.
    /// </summary>
    public void Ready01()
    {
        Vector3 cameraTargetPosition = new Vector3(5.5f, 2.0f, 0.0f);

        cameraTargetPosition.z = GetDepth(cameraTargetPosition);
        heroesList[0].displayController.UpdatedRangeDisplayDepth();

        userInputController.SetEnable();

        Vector3 temp = mCamera.WorldToScreenPoint(mHeroesList[0].transform.position);
        temp = battleUIController.mCamera.ScreenToWorldPoint(temp);
        temp.y -= 1;
        temp.z = 0;
    }

    /// <summary>
    /// Resets the per-turn hero lists and link buffs. On turn 0 it activates the current hero and
    /// focuses the camera on it and the circles. The hero starts its round only if it survives and
    /// is not stunned, but input is enabled in either case.
    /// </summary>
    protected override void HeroStart()
    {
        battleUIController.resetForceBar();
        mRoundState = BattleProcess.RoundStates.HEROSTART;
        herosToActionList = new List<Heros>();
        herosAttackingList = new List<Heros>();
        herosComboList = new List<Heros>();

        foreach (Heros hero in heroesList)
            if (hero != null)
                hero.ResetLinkBuff();

        if (heroesList[(int)currentHeroID] != null)
        {
            if ((int)turn == 0)
            {
                bool usedColliderBound = true;

                heroesList[(int)currentHeroID].gameObject.SetActive(true);

                // The camera size is the larger of default + 1.5 and the user size: a default of 5
                // gives 6.5, which a user size of 7 raises to 7.
                float defaultUserSize = BattleFieldCamera.getInstance().getDefaultSize() + 1.5f;
                float targetUserSize = BattleFieldCamera.getInstance().getUserSize();
                if (defaultUserSize < targetUserSize)
                    defaultUserSize = targetUserSize;

                battleCamera.minigameModeFocus(heroesList[(int)currentHeroID], moveCheck,
                                                     defaultUserSize,
                                                     usedColliderBound);
            }
            if ((bool)heroesList[(int)currentHeroID].surival && !(bool)heroesList[(int)currentHeroID].CheckContainStatus(CoinsStatus.status.Stunned))
            {
                battleUIController.setIconCurrent(heroesList[(int)currentHeroID]);

                heroesList[(int)currentHeroID].StartSelfRound();
            }

            userInputController.SetEnable();
        }
    }

    IEnumerator startRoundShowRewardPopup()
    {
        yield return new WaitForSeconds(2.5f);

        rewardPopup.show();
    }

    protected override void preloadSkill(List<Heros> heroesList)
    {
    }

    protected override void SetUpSuperSkill()
    {
    }

    /// <summary>
    /// Returns the live results list itself, so entries added later also appear to any caller
    /// holding it.
    /// </summary>
    protected override List<ObscuredInt> getGamePoint()
    {
        return circlePointResults;
    }

    /// <summary>
    /// Activates and returns the first inactive pooled effect. If every pooled effect is active, it
    /// instantiates a new one and adds it to the pool.
    /// </summary>
    public SoulPoint_MinigameScore GetSoulScoreEffect()
    {
        Transform newObj = null;
        for (int i = 0; i < soulScoreList.Count; i++)
        {
            if (!soulScoreList[i].gameObject.activeSelf)
            {
                soulScoreList[i].gameObject.SetActive(true);
                newObj = soulScoreList[i];
                break;
            }
        }

        if (!newObj)
        {
            newObj = Instantiate(soulScorePrefab);
            soulScoreList.Add(newObj);
        }

        return newObj.GetComponent<SoulPoint_MinigameScore>();
    }
} // class
