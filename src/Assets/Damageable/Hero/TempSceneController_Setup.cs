/*
 * Builds a battle scene from the server stage data and holds the shared battle state that the
 * other parts of this class read and change. StartGame reloads the GameData, sets up the camera,
 * input, scene totals, magic circle, bombs, obstacles and drop helpers, then moves the battle
 * state one step forward. SetUpHeroes then spawns each hero slot, pads the slot list to five,
 * installs super and captain skills, heals everyone and applies per-hero team parameters before
 * moving the state forward again. Monsters are built per wave by CreateMonster or the download
 * coroutine, parked in mPendingMonsterList under their wave, and shown later by
 * SpawnSingleMonster. mPendingMonsterList has no initializer, so it must hold a dictionary before
 * any monster is created or spawned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DLC;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class TempSceneController : MonoBehaviour
{
    //命運隊長技能
    public List<CaptainSkills> theOwnCaptainSkill = new List<CaptainSkills>() { null,null,null,null};
    /// <summary>
    /// Holds the captain skill installed from the hero in slot 4 with the friend flag.
    /// theOwnCaptainSkill above starts with four null entries, so setupMyCaptainSkill can store by
    /// userIndex 0 to 3 without growing the list.
    /// </summary>
    public CaptainSkills theFdCaptainSkill = null;

    public ObscuredInt turnCombo = 0;
    protected ObscuredInt accumulateCombo = 0;
    public ObscuredInt passiveBonusCombo = 0;         // 額外的分母
    public ObscuredInt tProcesss;
    public ObscuredInt currentTurnEnemyToAction;

    protected bool moveAgain = false;
    bool bossActioned = false;
    protected bool _passedTurn = false;
    [HideInInspector]
    public bool countCombo = false;
    public bool countHitCount = false;
    protected bool isOverPowerDamage = false;
    public bool isHyperNormalAttack =false;
    protected bool needToCheckSpawnMonster = true;
    public List<Monster> overKillMonsterList = new List<Monster>();

    #region For Resume
    private ObscuredFloat savedSpeed = 0.0f;
    private ObscuredVector2 savedDir = Vector2.zero;
    private ObscuredFloat savedFlickTime = 0.0f;
    private ObscuredBool savedLeftUp = false;
    #endregion For Resume

    private List<Monster> littleMonsterToMove = null;
    private List<Monster> bossToMove = null;
    public List<HeroNpc> heroNpcToMove = null;

    public static TempSceneController me;
    public Camera mCamera;                   // 用於battlefield player controll的攝影機
    public tk2dTileMap mTileMap;
    public EdgeCollider2D mTileMapEdge;

    #region Battlefield Camera
    public ObscuredFloat mapLeft;
    public ObscuredFloat mapRight;
    public ObscuredFloat mapBottom;
    public ObscuredFloat mapTop;
    #endregion Battlefield Camera


    protected GameData gd;

    protected ObscuredInt mCurrentWave;
    protected ObscuredInt mTotalWave;
    protected ObscuredInt mMoveCount;   // 已經走多少步
    protected ObscuredInt mCurrentTurn;
    protected ObscuredInt mMoney;
    protected ObscuredInt mChest;
    protected ObscuredInt mSeed;

    protected ObscuredFloat mMapHeight;
    protected ObscuredFloat mMapWidth;

    public FingerGestureForBattle userInputController;
    public BattleFieldCamera battleCamera;

    #region Heros setting

    protected ObscuredInt mNumberOfHero;
    public ObscuredInt totalHeroCount = 0;
    protected ObscuredInt mCurrentHeroID;

    protected List<Heros> mHeroesList = new List<Heros>();
    protected List<Summon> mSummonsList = new List<Summon>();
    protected List<Heros> herosToActionList = new List<Heros>();
    protected List<Heros> herosAttackingList = new List<Heros>();
    protected List<Heros> herosComboList = new List<Heros>();
    protected List<List<Heros>> mHunterHeroesList = new List<List<Heros>>();

    #endregion Heros setting

    #region Monster setting
    /// <summary>
    /// Outer index is the wave and inner index is the enemy's position in that wave's enemy list.
    /// CreateMonster and CreateDownloadMonster read the spawn point for enemy i of wave w from
    /// here.
    /// </summary>
    protected List<List<Vector3>> mMonsterSpawnPosition = new List<List<Vector3>>();
    protected List<Monster> mMonsterList = new List<Monster>();
    protected List<Monster> downloadMonsterList = new List<Monster>();
    /// <summary>
    /// One list per wave of monsters whose isAutoSpawn is false. It is grown on demand, so a wave
    /// index never falls past its end when a monster is added.
    /// </summary>
    public List<List<Monster>> conditionMonsterList = new List<List<Monster>>();
    public List<Monster> goAwayMonsterList = new List<Monster>();
    protected List<Monster> mKilledMonsterList = new List<Monster>();
    protected ObscuredInt nextWaveEnemyEnteringCount;
    public List<Ghost> ghostList = new List<Ghost>();
    #endregion Monster setting

    #region bomb setting 
    protected ObscuredBool mBombState = false;
    protected ObscuredInt mBombAtk = 0;
    protected ObscuredInt mBombRange = 0;
    protected ObscuredInt mBombRound = 0;
    protected ObscuredInt mBombRoundNext = 0;
    protected List<Bomb> mBombList;
    #endregion bomb setting

    #region wind setting
    protected ObscuredBool mWindState = false;
    protected ObscuredFloat mWindForceX = 0;
    protected ObscuredFloat mWindForceY = 0;
    protected ObscuredInt mWindRound = 0;
    protected ObscuredInt mWindRoundNext = 0;
    #endregion wind setting

    #region chain setting

    // Chain Link  
    public List<Heros> ChainLink = new List<Heros>();

    protected ObscuredInt mMaxChain = 0;

    #endregion chain setting

    #region Spiked setting
    public float spikedDamage;
    public bool spikedAlwaysShow;
    #endregion Spiked setting

    #region Thunder
    public float thurderDamage;
    #endregion Thunder

    protected GameObject stagePrefab;
    protected GameObject bossPrefab;

    // GameState
    public BattleProcess.BattleStates mBattleState;
    public BattleProcess.RoundStates mRoundState;

    #region UI Controller
    public BattleUIController battleUIController;
    public SuperSkillsController mSuperSkillController;
    public MagicCircleController magicCircleController;
    public Props_PullCircleController pullCicleController;
    public Props_PushCircleController pushCicleController;
    #endregion UI Controller

    #region Tutorial
    public TheFirst_Resources tutorialResources;
    public TheFirstContent theTutorScript = null;
    #endregion Tutorial

    #region Spawn monster

    // 生怪提示
    // Pending Monster System 
    // 為了Download Monster而防止游戲在等待Glow Data而卡住所建的安全機制
    protected Dictionary<int, List<Monster>> mPendingMonsterList;

    #endregion Spawn monster

    #region Battle Objective
    private List<ObjectiveLookUp.ObjectiveType> mLoseObjective = new List<ObjectiveLookUp.ObjectiveType>();
    #endregion

    public bool spawnBomb = false;
    public bool hasSave = false;

    [HideInInspector]
    public static bool checkOP = false;

    private StatisticController statisticController;


    public List<HeroNpc> heroNpcList = new List<HeroNpc>();
    #region Props
    public PropsController propsController;
    #endregion Props

    #region combo


    /// <summary>
    /// Four combo damage multipliers that all start at the neutral value 1. SetUpCaptainSkill
    /// resets only the first entry before the captain skills are installed.
    /// </summary>
    private List<float> mComboDamage = new List<float>() { 1, 1, 1, 1 };

    #endregion

    #region All rogue set heroBlock to remain one
    public int allHeroBlockRemain = 0;
    #endregion All rogue set heroBlock to remain one

    #region Setup Hero at indicated index
    protected GameObject heroRedArrow;
    #endregion Setup Hero at indicated index



    #region Item

    [HideInInspector]
    public bool collPropsCanApplyEffect = false;
    [HideInInspector]
    public bool usingBomb = false;
    [HideInInspector]
    public bool usingHp = false;
    [HideInInspector]
    public bool usingSp = false;
    [HideInInspector]
    public bool usingBlock = false;

    protected int itemLimitedUseTime = 3;

    private int itemUsedTime_Hp = 0;
    private int itemUsedTime_Sp = 0;
    private int itemUsedTime_Bomb = 0;
    private int itemUsedTime_Block = 0;

    protected List<UserAsset.Type> usedItemPerRound = new List<UserAsset.Type>();

    #endregion Item

    #region Feature for PlayerAttackPassive
    protected float moveAgainFactor = 1.0f;                 //用於moveAgain的伸長效果，moveAgain時自動送出的力量＊FACTOR（default = 1.0fｆ）
    #endregion Feature for PlayerAttackPassive

    #region Feature for Save/Resume

    protected bool isCanSave = false;

    #endregion Feature for Save/Resume

    public bool isRandomMagicCircleShowing = false;

    #region BattleSceneAssets destroy order
    public int monsterMoveCount = 0;

    public BattleAssetCache battleCache = new BattleAssetCache();

    #endregion BattleSceneAssets destroy order

    // Use this for initialization
    protected virtual void StartGame()
    {
        Dictionary<int, StageCameraServerData> ccData = gd.stageCamera;
        // gd is replaced with the loader's GameData, so every later step of the setup reads the
        // server data for this stage.
        gd = StageDataLoader.GetInstance().GetGameData();   // 伺服器傳過來的直接帶入

        // Google Analytics
        Analytics.GetInstance().TrackStartBattle(gd.stageInfo.stageID, gd.stageInfo.userStageID);

        AudioController.PlayBGM(gd.stageInfo, false, true);

        battleCamera.setup(mTileMapEdge);

        if (userInputController == null)
        {
            Debug.LogError("No Input Control");
        }
        else
        {
            userInputController.SetUp();
        }

        SetUpBattleSceneData();

        if (!gd.stageInfo.theParams.skipMagicCircle)
        {
            setupMagicCircle();
        }

        SetUpBombList();

        setupResponseObstacleList();
        // Each obstacle in the list built by the line above gets its start hook before the drop
        // helpers and the state change below.
        foreach (ResponseObstacleBase mro in responseObstacleList)
        {
            mro.onStartGame();
        }

        SoulPoint.SetUp(battleUIController.mCamera, BattleFieldUICamera.GetInstance().GetComponent<Camera>());
        DropSeed.SetUp(battleUIController.mCamera, BattleFieldUICamera.GetInstance().GetComponent<Camera>());
        DropChest.SetUp(battleUIController.mCamera, BattleFieldUICamera.GetInstance().GetComponent<Camera>());

        // Moves to the next BattleStates value in enum order. SetUpHeroes makes the same step
        // again, so the order of these two calls decides which state each one reaches.
        UpdateBattleStates((int)mBattleState + 1);
    }

    protected virtual void setupMagicCircle()
    {
        magicCircleController.setup(true);
    }

    protected virtual void SetUpBattleSceneData()
    {
        // The wave index is reset through a virtual step, so a subclass can start at a different
        // wave without repeating the rest of the setup.
        SetUpBattleSceneData_wave();

        mTotalWave = StageDataLoader.GetInstance().GetGameData().waves.Count;
        // A stage with no wave data is still counted as one wave.
        if (totalWave == 0)
        {
            mTotalWave = 1;
        }
        moveCount = 0;
        mMoney = 0;
        // The map size is cached from the tile map at setup time. A later change to the tile map
        // is not reflected here.
        mMapHeight = (float)mTileMap.height;
        mMapWidth = (float)mTileMap.width;
    }

    protected virtual void SetUpBattleSceneData_wave()
    {
        mCurrentWave = 0;
    }

    public void AddCoin(int coinValue)
    {
        mMoney += coinValue;
    }


    // Hero init

    protected virtual void SetUpHeroes_Hp()
    {
        // Every non-null slot is healed to maxHP. SetUpSingleHeroTeamParam runs after this, so its
        // startHP fraction always scales a full HP bar.
        for (int i = 0; i < heroesList.Count; i++)
        {
            if (heroesList[i] != null)
            {
                heroesList[i].Heal(heroesList[i].maxHP, false);
            }
        }
    }

    protected virtual void SetUpHeroes()
    {
        // The list is rebuilt from empty. SpawnSingleHero appends in slot order, so hero i lands
        // at index i only because the loop below runs in order.
        mHeroesList = new List<Heros>();

        setNumberOfHero();
        preloadCharacterImage();
        
        for (int i = 0; i < numberOfHero; i++)
        {
            SpawnSingleHero(i);
        }

        // Pads the slot list to five entries. For example, 3 heroes add 2 nulls, giving indices 0
        // to 4, which setupHeroBase and setupFdCaptainSkill index directly.
        if (numberOfHero < 5)
        {
            for (int t = 0; t < 5 - numberOfHero; t++)
            {
                /* for the display part of player's missing deck */
                mHeroesList.Add(null);
            }
        }

        SetUpSuperSkill();
        SetUpCaptainSkill();

        // Runs after the captain skills are installed, so the full heal uses the maxHP those
        // skills leave.
        SetUpHeroes_Hp();

        for (int i = 0; i < numberOfHero; i++)
        {
            SetUpSingleHeroTeamParam(i);
        }

        // 先它媽的搞到不是actioned的Character
        for (int i = 0; i < heroesList.Count; i++)
        {
            if (heroesList[i] != null && !heroesList[i].actioned)
            {
                if (heroesList[i] != null)
                {
                    mCurrentHeroID = i;
                    break;
                }
            }
        }

        // Second forward step of the battle state after the one in StartGame.
        UpdateBattleStates((int)mBattleState + 1);
        setupHeroBase();
    }

    protected virtual void setupHeroBase()
    {
        Sprite heroBaseSprite = UIResource.GetCurrentSprite();

        // Slots 0 to 3 share the current base sprite. Slot 4, the slot whose captain skill is
        // installed with the friend flag, gets a sprite from its own baseData instead. This needs
        // at least five entries in mHeroesList.
        for (int hero = 0; hero < 4; ++hero)
        {
            if (mHeroesList[hero] != null)
            {
                mHeroesList[hero].objectDisplay.GetComponent<SpriteRenderer>().sprite = heroBaseSprite;
                UIResource.loadCutScene(mHeroesList[hero].characterID);
            }
        }

        if (mHeroesList[4] != null)
        {
            mHeroesList[4].objectDisplay.GetComponent<SpriteRenderer>().sprite = UIResource.GetBaseSprite(mHeroesList[4].baseData);
            UIResource.loadCutScene(mHeroesList[4].characterID);
        }
    }

    protected virtual void setNumberOfHero()
    {
        this.mNumberOfHero = StageDataLoader.GetInstance().GetGameData().heroesList.Count;
    }

    protected virtual void preloadCharacterImage()
    {
        //PreLoad Heros CharacterID 
        SceneResources.GetInstance().PreloadCharacterImage(null);
    }

    protected virtual void SetUpSingleHeroTeamParam(int heroIndex)
    {
        // Uses the hero's own index for both the slot and the server data, with no user index.
        SetUpSingleHeroTeamParam(heroIndex, gd.heroesList[heroIndex], heroIndex, -1);
    }

    protected virtual void SetUpSingleHeroTeamParam(int heroIndex, BattleHeroServerData mH, int heroListIndex = -1, int userIndex = -1)
    {
        // Heroes without team parameters keep their full HP, normal action state and default hyper
        // value.
        if (mH.teamParam == null)
        {
            return;
        }

        // startHP is a fraction of current HP and is applied only when it is in (0, 1]. For
        // example, 0.25 of 1000 gives 250. 0.0005 of 1000 gives 0.5, which is clamped up to 1, so
        // a hero never starts at zero. Values of 0 or above 1 are ignored.
        if (mH.teamParam.startHP > 0 && mH.teamParam.startHP <= 1)
        {
            heroesList[heroIndex].mHP *= mH.teamParam.startHP;
            // The HP bar is redrawn without animation so the starting value shows at once.
            heroesList[heroIndex].mHP = Mathf.Clamp(heroesList[heroIndex].mHP, 1, heroesList[heroIndex].maxHP);
            heroesList[heroIndex].HpBar.UpdateHpBarWithoutAnim(heroesList[heroIndex]);
        }

        if (mH.teamParam.isActioned)
        {
            heroesList[heroIndex].SetEndAction();
        }

        if (mH.teamParam.startHyper > 0)
        {
            // Sets both the hero's hyper value and the SP bar, without animation, only when
            // startHyper is positive.
            heroesList[heroIndex].SetStartUpHyperValue(mH.teamParam.startHyper);
            heroesList[heroIndex].HpBar.setSpBarNoAnim(mH.teamParam.startHyper);
        }
    }

    protected virtual void SpawnSingleHero(int i)
    {
        // Spawns slot i from the server hero data at the same index, with no user index.
        SpawnSingleHero(i, gd.heroesList[i], i, -1);
    }

    protected Heros SpawnSingleHero(int i, BattleHeroServerData mH, int heroListIndex = -1, int userIndex = -1)
    {

        // Null data returns null and leaves mHeroesList unchanged, so later heroes shift one slot
        // down in the in-order loop of SetUpHeroes.
        if (mH == null)
            return null;

        // When no slot index is given, the user index is used as the slot.
        if (heroListIndex == -1)
            heroListIndex = userIndex;
        // A cardID of 0 marks an empty slot. It keeps its place as null, by overwriting or
        // appending, and no hero object is created.
        if (mH.cardID == 0)
        {
            if (heroListIndex >= 0)
            {
                if (mHeroesList.Count > heroListIndex)
                    mHeroesList[heroListIndex] = null;
                else
                    mHeroesList.Add(null);
            }
            return null;
        }

        // Only heroes that get a slot index are counted in totalHeroCount.
        if (heroListIndex >= 0)
            totalHeroCount++;

        Vector3 bornPos = new Vector3(mH.x, mH.y, 0);
        // z comes from GetDepth of the spawn point, so the sprite depth follows the map position.
        bornPos.z = GetDepth(bornPos);
        // Each skill ID and the super skill level default to 1 when the server data has no entry
        // for them.
        int captainSkillID = 1;
        int superSkillID = 1;
        int passiveSkillID = 1;
        int superSkillLevel = 1;

        if (mH.passiveskill.Count > 0)
            passiveSkillID = mH.passiveskill[0].skillID;

        if (mH.superskill != null)
            superSkillID = mH.superskill.skillID;
        if (mH.captainSkill != null)
            captainSkillID = mH.captainSkill.skillID;
        if (mH.superskill != null)
            superSkillLevel = mH.superskill.level;

        Transform newHero = Instantiate(BattleResources.instance.hero, bornPos, Quaternion.identity) as Transform;
        Heros h = newHero.gameObject.GetComponent<Heros>();

        h.SetUp(mH.stageHeroID,
            captainSkillID,
            superSkillID,
            superSkillLevel,
            mH.passiveskill,
            mH.rcv,
            mH.atk,
            (Coins.AttackType)mH.aoeType,
            mH.param.aoeRange1,
            mH.param.aoeRange2,
            (int)mH.hp,
            mH.def,
            mH.element,
            (int)mH.size,
            mH.cardNo,
            i,
            mH.bagID,
            mH.equipments,
            (Coins.Race)mH.race, mH.baseData, userIndex,mH.param.SmartRange,mH.param.SmartRangeCount);


        // The hero starts at zero scale. The isSpawned branch below starts the StartEffect
        // coroutine on it.
        newHero.localScale = new Vector3(0f, 0f, 0f);

        if (heroListIndex >= 0)
        {
            // Appending puts the hero at heroListIndex only when the list already holds exactly
            // that many entries, as it does in the in-order loop of SetUpHeroes.
            if (mHeroesList.Count > heroListIndex)
                mHeroesList[heroListIndex] = h;
            else
                mHeroesList.Add(h);

        }

        if (mH.teamParam != null)
        {
            //是否為logo主角
            if (mH.teamParam.isSpawned)
            {
                newHero.gameObject.SetActive(true);
                h.StartCoroutine("StartEffect", (int)0);
                h.heroDisplayController.redArrow.SetActive(false);
                mHeroesList[heroListIndex].spawned = true;
                mHeroesList[heroListIndex].spawned2 = true;
            }
            else
            {
                newHero.gameObject.SetActive(false);
            }
        }
        else
        {
            newHero.gameObject.SetActive(false);
        }

        return h;

    }

    // Monster init
    // CreateMonster method is used to get Monster Object and Pending the Monster.
    // When the put process is completed, the SpawnSingleMonster object is called to update new coordinates
    public virtual Monster CreateMonster(ObscuredInt i, ObscuredInt wave)
    {
        // Enemy i of the wave gets its data from the wave's enemy list and its spawn point from
        // mMonsterSpawnPosition, using the same index.
        List<Vector3> waveMonster = mMonsterSpawnPosition[(int)wave];
        EnermyServerData mD = StageDataLoader.GetInstance().GetGameData().waves[(int)wave].enermyList[(int)i];
        Vector3 bornPos = waveMonster[i];
        bornPos.z = GetDepth(bornPos);

        Monster newEnemy = null;

        // The comparison ignores case, so "monster" or "Monster" also picks the generic monster
        // prefab. Any other name is looked up as a boss prefab.
        if (mD.prefab.ToUpper().CompareTo("MONSTER") == 0)
        {
            newEnemy = getMonsterObject(bornPos);
        }
        else
        {
            // if new boss use
            Transform bossPref = AttackEffectController.GetBoss(mD.prefab);

            // An unknown boss prefab returns null before anything is registered, so nothing is
            // added to the pending or condition lists.
            if (bossPref == null)
                return null;

            Transform newBoss = Instantiate((Transform)bossPref, bornPos, Quaternion.identity) as Transform;
            newEnemy = ((GameObject)newBoss.gameObject).GetComponent<Monster>();

            // Boss parameters are applied before SetUp. Only Boss and CommonBoss types get them.
            if (newEnemy is Boss)
            {
                (newEnemy as Boss).setupBossParam(mD.param);
            }
            else if (newEnemy is CommonBoss)
            {
                (newEnemy as CommonBoss).setupBossParam(mD.param);
            }

        }

        newEnemy.SetUp((int)mD.id, mD.detectRange, mD.cooldown, mD.attack, mD.attackType, mD.attackRange.range1, mD.attackRange.range2, mD.hp, mD.def, mD.element, (int)mD.size, (int)mD.monsterNo, mD.rewardList, mD.skillCD, mD.isBoss
            , mD.recover, mD.movement, mD.monsterAI, mD.passiveSkill, mD.param, mD.rarity, mD.name, mD.description);

        // Apply PowerDamage and Power Rate From Glow Master
        newEnemy.setServerData(mD);

        newEnemy.MoveFrictionTrace();

        // 先做好回傳的怪物列表
        if (!mPendingMonsterList.ContainsKey((int)wave))
        {
            mPendingMonsterList.Add((int)wave, new List<Monster>());
        }
        // Pending monsters are stored in the order they are created. SpawnSingleMonster reads
        // entry i as enemy i, which holds only when a wave's enemies are created in index order.
        mPendingMonsterList[(int)wave].Add(newEnemy);

        if (!newEnemy.isAutoSpawn)
        {
            if (conditionMonsterList == null)
            {
                conditionMonsterList = new List<List<Monster>>();
            }
            // Adds empty lists until the wave index exists. For example, a Count of 1 and wave 3
            // adds lists for waves 1, 2 and 3, giving a Count of 4.
            for (long l = conditionMonsterList.Count; l <= (long)wave; l++)
            {
                conditionMonsterList.Add(new List<Monster>());
            }
            conditionMonsterList[(int)wave].Add(newEnemy);
        }
        return newEnemy;
    }

    /// <summary>
    /// Coroutine version of CreateMonster for prefabs held in asset bundles. It downloads and loads
    /// the bundle, then builds and registers the monster inside the load callback.
    /// </summary>
    IEnumerator CreateDownloadMonster(ObscuredInt i, ObscuredInt wave,int mapId = 0)
    {
        List<Vector3> waveMonster = mMonsterSpawnPosition[(int)wave];
        EnermyServerData mD = StageDataLoader.GetInstance().GetGameData().waves[(int)wave].enermyList[(int)i];
        Vector3 bornPos = waveMonster[i];
        bornPos.z = GetDepth(bornPos);

        Monster newEnemy = null;

        bool copeletedDownload = false;
        bool fail = false;

        if (mD.prefab.ToUpper().CompareTo("MONSTER") == 0)
        {
            newEnemy = getMonsterObject(bornPos);
            copeletedDownload = true;
        }
        else
        {
            // Queues the prefab's bundle and starts a short download. The callback then loads the
            // bundle by the same name before instantiating it.
            DLC.Controller.AddAsset(new AssetBundleAsset(mD.prefab));
            DLC.Controller.StartDownload(
                (assets) =>
                {
                    AssetBundleController.GetInstance().LoadAssetBundle(
                        new List<string> { mD.prefab },
                        () =>
                        {
                            // let bosses to appear
                            GameObject a = GameObject.Instantiate(AssetBundleController.GetInstance().GetAsset<GameObject>(mD.prefab, mD.prefab));
                            // On a missing asset, fail is set so the wait loop below can stop.
                            if (a == null)
                            {
                                Debug.LogError("GetAsset = null");
                                fail = true;
                                return;
                            }
                            newEnemy = a.GetComponent<Monster>();

                            if (newEnemy is CommonBoss)
                            {
                                (newEnemy as CommonBoss).setupBossParam(mD.param);
                            }

                            newEnemy.SetUp((int)mD.id, mD.detectRange, mD.cooldown, mD.attack, mD.attackType, mD.attackRange.range1, mD.attackRange.range2, mD.hp, mD.def, mD.element, (int)mD.size, (int)mD.monsterNo, mD.rewardList, mD.skillCD, mD.isBoss
                                , mD.recover, mD.movement, mD.monsterAI, mD.passiveSkill, mD.param, mD.rarity, mD.name, mD.description);

                            // Apply PowerDamage and Power Rate From Glow Master
                            newEnemy.setServerData(mD);
                            newEnemy.MoveFrictionTrace();

                            if (!mPendingMonsterList.ContainsKey((int)wave))
                            {
                                mPendingMonsterList.Add((int)wave, new List<Monster>());
                            }

                            mPendingMonsterList[(int)wave].Add(newEnemy);

                            if (!newEnemy.isAutoSpawn)
                            {
                                if (conditionMonsterList == null)
                                {
                                    conditionMonsterList = new List<List<Monster>>();
                                }
                                for (var l = conditionMonsterList.Count; l <= (int)wave; l++)
                                {
                                    conditionMonsterList.Add(new List<Monster>());
                                }
                                conditionMonsterList[(int)wave].Add(newEnemy);
                            }

                            // After the same pending and condition registration as CreateMonster,
                            // SetupMonsterInitParam runs and the monster is left inactive until it
                            // is spawned.
                            SetupMonsterInitParam(i, wave);

                            newEnemy.gameObject.SetActive(false);
                            newEnemy.enabled = true;

                            // The monster goes into mMonsterList here only when a nonzero mapId is
                            // given. Otherwise it waits in the pending list for
                            // SpawnSingleMonster.
                            if (mapId != 0)
                            {
                                mMonsterList.Add(newEnemy);
                            }

                            newEnemy.transform.position = bornPos;
                            copeletedDownload = true;
                        });
                }, DLC.DownloadType.SHORT_DOWNLOAD
            );
        }

        // Polls about once a frame until the callback sets copeletedDownload or reports a failure,
        // so the coroutine does not end before the monster exists.
        while (!copeletedDownload)
        {
            yield return new WaitForSeconds(0f);

            if (fail)
            {
                print("download prefab fail");
                break;
            }

        }
    }

    public Monster getMonsterObject(Vector3 pos)
    {
        return ((Transform)Instantiate(BattleResources.instance.monster, pos, Quaternion.identity)).gameObject.GetComponent<Monster>();
    }

    public IcePellets getIcePelletsObject(Vector3 pos)
    {
        return ((Transform)Instantiate(BattleResources.instance.icePellets, pos, Quaternion.identity)).gameObject.GetComponent<IcePellets>();
    }

    public virtual Monster SpawnSingleMonster(ObscuredInt i, ObscuredInt wave)
    {
        // A monster already pending for this wave and index is reused. Otherwise one is created on
        // the spot. Either way it is activated and added to mMonsterList.
        if (mPendingMonsterList.ContainsKey((int)wave)
            && mPendingMonsterList[(int)wave].Count > (int)i)
        {
            Monster newEnemy = mPendingMonsterList[(int)wave][(int)i];
            newEnemy.gameObject.SetActive(true);
            newEnemy.enabled = true;
            mMonsterList.Add(newEnemy);
            return newEnemy;
        }
        else
        {
            Monster newEnemy = CreateMonster(i, wave);
            // A failed creation returns null and adds nothing to mMonsterList.
            if (newEnemy == null)
                return null;
            newEnemy.gameObject.SetActive(true);
            newEnemy.enabled = true;
            mMonsterList.Add(newEnemy);
            return newEnemy;
        }

    }


    public void SpawnSingleMonster(ObscuredInt i, ObscuredInt wave, ObscuredVector3 bornPosition)
    {
        List<Vector3> waveMonster = mMonsterSpawnPosition[(int)wave];
        // Same as the other overload, except the monster is moved to the given position. z is
        // recomputed first so depth matches the new point.
        bornPosition.z = GetDepth(bornPosition);
        EnermyServerData mD = StageDataLoader.GetInstance().GetGameData().waves[(int)wave].enermyList[(int)i];
        if (mPendingMonsterList.ContainsKey((int)wave)
            && mPendingMonsterList[(int)wave].Count > (int)i)
        {
            Monster pendingEnemy = mPendingMonsterList[(int)wave][(int)i];
            pendingEnemy.transform.position = bornPosition;
            pendingEnemy.gameObject.SetActive(true);
            pendingEnemy.enabled = true;
            mMonsterList.Add(pendingEnemy);
        }
        else
        {
            print("SpawnSingleMonster");
            Monster newEnemy = CreateMonster(i,wave);
            if (newEnemy != null)
            {
                newEnemy.transform.position = bornPosition;
                newEnemy.gameObject.SetActive(true);
                newEnemy.enabled = true;
            }
            mMonsterList.Add(newEnemy);
        }
    }

    //命運座標 技能本地端表單     
    protected virtual void SetUpCaptainSkill()
    {
        // Every hero's captain buffs are cleared before the skills are reinstalled, so a repeated
        // setup starts from a clean state.
        for (int i = 0; i < mHeroesList.Count; i++)
        {
            if (mHeroesList[i] != null)
                mHeroesList[i].ResetCaptainBuff();
        }

        // The first combo multiplier is set back to 1 before the captain skills are installed
        // below.
        comboDamage[0] = 1;

        setupMyCaptainSkill(getMyHeroList());
        setupFdCaptainSkill(getMyHeroList());



    }

    protected void setupMyCaptainSkill(List<Heros> heroList, int userIndex = 0)
    {

        // The leader is slot 0. With no list, an empty list or an empty slot 0, no skill is
        // installed.
        if (heroList == null || heroList.Count < 1 || heroList[0] == null)
            return;

        int com = (int)(heroList[0].captainSkill);

        //掌長Lead技能
        CaptainSkills capSkill = null;
        capSkill = AssignCaptainSkill(com, userIndex);
        // The flags mark this as the leader's skill. The friend version passes them the other way
        // round.
        capSkill.InstallCaptainSkill(true, false); // 指設定當後結為leader
        theOwnCaptainSkill[userIndex] = capSkill;
    }

    protected void setupFdCaptainSkill(List<Heros> heroList)
    {
        // The friend is slot 4, so the list needs at least five entries. The padding in
        // SetUpHeroes ensures that when fewer heroes are spawned.
        if (heroList == null || heroList.Count < 5 || heroList[4] == null)
            return;

        int com = (int)(heroList[4].captainSkill);

        //掌長Lead技能
        //指設定當後結為friend
        CaptainSkills capSkill = null;
        capSkill = AssignCaptainSkill(com, 0);
        capSkill.InstallCaptainSkill(false, true);
        theFdCaptainSkill = capSkill;

    }

    #region Setup Hero at indicated index
    /// <summary>
    /// Virtual so a subclass can choose which heroes the super skill setup uses. By default it uses
    /// the whole hero list.
    /// </summary>
    protected virtual List<Heros> SetupSuperSkill_heroList()
    {
        return heroesList;
    }
    #endregion Setup Hero at indicated index
}
