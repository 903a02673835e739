/*
 * Saves and restores the battle scene and answers queries about which battle objects are active.
 * save() copies counters, item-use state, magic circles, the first spiked obstacle's data and
 * every battle object list into one TempSceneControllerData. load() writes that data back in a
 * fixed order: it reuses existing objects by index or id and creates new ones where the saved
 * lists are longer, then refreshes the captain skill and hero icons once all objects hold their
 * loaded state. In hunter mode, both methods leave wave, move count, turn, money, chest and seed
 * untouched. A nested cache keeps loaded hero icon sprites by id until it is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MiniJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class TempSceneController : MonoBehaviour
{
    /// <summary>
    /// Builds a new list on each call by filtering monstersList through isBattleObjectActive, so
    /// callers may change the result without touching the source list.
    /// </summary>
    public List<Monster> getActiveMonsterList()
    {
        List<Monster> r = new List<Monster>();
        for(int i = 0; i < monstersList.Count; i++)
        {
            if (isBattleObjectActive(monstersList[i])) {
                r.Add(monstersList[i]);
            }
        }
        return r;
    }

    /// <summary>
    /// An object counts as active only when it is non-null, its own GameObject flag is on and it is
    /// not dead. The null test comes first so that the later member accesses never run on null.
    /// </summary>
    public bool isBattleObjectActive(BattleObject bo)
    {
        if (bo != null && bo.gameObject.activeSelf && !bo.isDie()) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Heroes come first, then NPCs, then summons. Each group is filtered by its own getActive
    /// call.
    /// </summary>
    public List<BattleObject> getActiveHeroTeammate() 
    {
        List<BattleObject> r = new List<BattleObject>();
        foreach(Heros hero in getActiveHeroList())
        {
            r.Add(hero);
        }
        foreach(HeroNpc npc in getActiveHeroNpcList())
        {
            r.Add(npc);
        }
        foreach(Summon summon in getActiveSummonList())
        {
            r.Add(summon);
        }
        return r;
    }

    /// <summary>
    /// Same order as getActiveHeroTeammate, with active monsters appended last. A caller can rely
    /// on allies preceding monsters.
    /// </summary>
    public List<BattleObject> getAllActiveCoins()
    {
        List<BattleObject> r = new List<BattleObject>();
        foreach(Heros hero in getActiveHeroList())
        {
            r.Add(hero);
        }
        foreach(HeroNpc npc in getActiveHeroNpcList())
        {
            r.Add(npc);
        }
        foreach(Summon summon in getActiveSummonList())
        {
            r.Add(summon);
        }
        foreach(Monster monster in getActiveMonsterList())
        {
            r.Add(monster);
        }
        return r;
    }

    /// <summary>
    /// Null hero slots are skipped, so the saved list is compacted and loses slot positions;
    /// load_heroList depends on this same skipping.
    /// </summary>
    protected virtual List<BattleObjectData> save_heroList() {
        List<BattleObjectData> list = new List<BattleObjectData>();
        for (int i = 0; i < mHeroesList.Count; i++) {
            if (mHeroesList[i] != null) {
                list.Add(mHeroesList[i].save());
            }
        }
        return list;
    }

    /// <summary>
    /// Walks the same non-null slots in the same order and keeps a separate index into data.
    /// Example: slots [A, null, B] save as [a, b], then A loads data[0] and B loads data[1]. The
    /// null layout must match the one at save time, and data needs at least one entry per non-null
    /// slot or indexing fails.
    /// </summary>
    protected virtual void load_heroList(List<BattleObjectData> data) {
        int index = 0;
        for (int i = 0; i < mHeroesList.Count; i++) {
            if (mHeroesList[i] != null) {
                mHeroesList[i].load(data[index]);
                index++;
            }                  
        }
    }

    protected virtual StatisticControllerData save_statisticController() {
        return statisticController.WriteData();
    }

    /// <summary>
    /// Does nothing when there is no controller or no saved data.
    /// </summary>
    protected virtual void load_statisticController(StatisticControllerData data) {
        if (statisticController != null && data != null) {
            statisticController.LoadData(data);
        }
    }

    /// <summary>
    /// Redraws each hero slot icon; the index i is the slot position, used directly for empty
    /// slots.
    /// </summary>
    protected virtual void setIcon() {
        List<Heros> list = this.getMyHeroList();

        for (int i = 0; i < list.Count; i++) {
            Heros hero = list[i];
            if (hero == null) {
                battleUIController.setEmptyIconNormal(i);
                continue;
            }

            // A living hero gets a moved or normal base icon first. The stun and frozen overlays
            // are checked separately, so both can show at once.
            if (hero.surival) {
                if (hero.actioned) {
                    battleUIController.setIconMoved(hero);
                } else {
                    battleUIController.setIconNormal(hero);
                }
                
                if (hero.CheckStatus(CoinsStatus.status.Stunned)) {
                    battleUIController.setIconStun(hero, true);
                }
                if (hero.CheckStatus(CoinsStatus.status.Frozen)) {
                    battleUIController.setIconFrozen(hero, true);
                }
            } else {
                // A dead hero is set to the normal icon first and then marked dead.
                battleUIController.setIconNormal(hero);
                battleUIController.setIconDie(hero);
            }
        }
    }

    /// <summary>
    /// Fills a fresh data object; save() and load() copy the same set of fields.
    /// </summary>
    public virtual TempSceneControllerData save()
    {
        var r = new TempSceneControllerData();

        r.turnCombo = turnCombo;
        r.accumulateCombo = accumulateCombo;

        // In hunter mode these six fields are not written and keep the data object's defaults.
        if (!battleUIController.isHunter)
        {
            r.mCurrentWave = mCurrentWave;
            r.mMoveCount = mMoveCount;
            r.mCurrentTurn = mCurrentTurn;
            r.mMoney = mMoney;
            r.mChest = mChest;
            r.mSeed = mSeed;
        }
        r.mCurrentHeroID = mCurrentHeroID;
        r.nextWaveEnemyEnteringCount = nextWaveEnemyEnteringCount;
        r.mBombRoundNext = mBombRoundNext;
        r.mWindRoundNext = mWindRoundNext;

        r.allHeroBlockRemain = this.allHeroBlockRemain;
        r.itemUsedTime_Hp = itemUsedTime_Hp;
        r.itemUsedTime_Sp = itemUsedTime_Sp;
        r.itemUsedTime_Bomb = itemUsedTime_Bomb;
        r.itemUsedTime_Block = itemUsedTime_Block;
        r.spawnBomb = this.spawnBomb;

        r.usingBomb = usingBomb;
        r.usingSp = usingSp;
        r.usingHp = usingHp;
        r.usingBlock = usingBlock;

        r.isOverPowerDamage = isOverPowerDamage;
        r.moveAgainFactor = moveAgainFactor;
        r.usedItemPerRound = usedItemPerRound;

        r.isRandomMagicCircleShowing = this.isRandomMagicCircleShowing;
        r.reRanMagicCircle = magicCircleController.reRanMagicCircle;

        r.mMaxChain = this.maxChain;

        // save magic circle
        r.mMagicCircleList = magicCircleController.save();
        r.mMonsterMagicCircleList = magicCircleController.save_monster();

        // save spiked
        bool getData = false;

        if (responseObstacleList != null) {
            for (int i = 0; i < responseObstacleList.Count; i ++ ) {
                if (getData) {
                    break;
                }

                Stage.ResponseObstacleType re = responseObstacleList[i].type;
                switch (re) {
                    case Stage.ResponseObstacleType.SPIKED:
                        getData = true;
                        r.spikedData = responseObstacleList[i].WriteData();
                        break;
                }
            }
        }

        // save list
        r.mHeroesList = save_heroList();

        r.mSummonList = new List<BattleObjectData>();
        for (int i = 0; i < mSummonsList.Count; i++)
            r.mSummonList.Add(mSummonsList[i].save());

        r.mKilledMonsterList = new List<BattleObjectData>();
        // An entry is skipped when it is null, is a HeroNpc, or its save() returns null.
        for (int i = 0; i < mKilledMonsterList.Count; i++) {
            // HeroNpc is not a real monster, so skip it.
            if (mKilledMonsterList[i] != null && (!(mKilledMonsterList[i] is HeroNpc)) && mKilledMonsterList[i].save() != null)
                r.mKilledMonsterList.Add(mKilledMonsterList[i].save());
        }

        r.mGoAwayMonsterList = new List<BattleObjectData>();
        for (int i = 0; i < goAwayMonsterList.Count; i++)
            r.mGoAwayMonsterList.Add(goAwayMonsterList[i].save());

        r.mMonsterList = new List<BattleObjectData>();
        for (int i = 0; i < mMonsterList.Count; i++)
            r.mMonsterList.Add(mMonsterList[i].save());

        // Flattens the per-wave nested lists and tags each record with its outer index. Example:
        // conditionMonsterList[2][0] is saved with wave = 2.
        r.mConditionMonsterList = new List<BattleObjectData>();
        for (int i = 0; i < conditionMonsterList.Count; i++) {
            for (int j = 0; j < conditionMonsterList[i].Count; j++) {
                BattleObjectData bs = conditionMonsterList[i][j].save();
                bs.wave = i;
                r.mConditionMonsterList.Add(bs);
            }
        }

        r.mBombList = new List<BattleObjectData>();
        for (int i = 0; i < mBombList.Count; i++) {
            // Null bombs are dropped, so saved bomb positions can shift down.
            if (mBombList[i] != null) {
                r.mBombList.Add(mBombList[i].save());
            }
        }

        r.mPropsList = new List<PropsSaveData>();
        for (int i = 0; i < propsController.propsList.Count; i++) {
            r.mPropsList.Add(propsController.propsList[i].save());
        }

        r.ghostList = new List<BattleObjectData>();
        for (int i = 0; i < ghostList.Count; i++) {
            r.ghostList.Add(ghostList[i].save());
        }

        r.heroNpcList = new List<BattleObjectData>();
        for (int i = 0; i < heroNpcList.Count; i++) {
            r.heroNpcList.Add(heroNpcList[i].save());
        }

        r.statisticController = save_statisticController();

        return r;
    }

    /// <summary>
    /// Prepares the UI first. In hunter mode beforeLoad gets the inverse of the hunter instance's
    /// startFlag, and otherwise it gets false.
    /// </summary>
    public virtual void load(TempSceneControllerData data) {
        if (battleUIController.isHunter) {
            battleUIController.beforeLoad(!TempSceneController_Hunter.hunterInstance.startFlag);
        } else {
            battleUIController.beforeLoad(false);
        }
        battleUIController.load(data.accumulateCombo);

        battleUIController.hud.Refresh(data);

        this.turnCombo = data.turnCombo;
        this.accumulateCombo = data.accumulateCombo;

        // Mirrors save(): in hunter mode the live wave, move, turn, money, chest and seed values
        // stay as they are.
        if (!battleUIController.isHunter)
        {
            this.mCurrentWave = data.mCurrentWave;
            this.mMoveCount = data.mMoveCount;
            this.mCurrentTurn = data.mCurrentTurn;
            this.mMoney = data.mMoney;
            this.mChest = data.mChest;
            this.mSeed = data.mSeed;
        }

        this.mMaxChain = data.mMaxChain;

        this.mCurrentHeroID = data.mCurrentHeroID;
        this.nextWaveEnemyEnteringCount = data.nextWaveEnemyEnteringCount;
        this.mBombRoundNext = data.mBombRoundNext;
        this.mWindRoundNext = data.mWindRoundNext;

        this.allHeroBlockRemain = data.allHeroBlockRemain;
        this.itemUsedTime_Hp = data.itemUsedTime_Hp;
        this.itemUsedTime_Sp = data.itemUsedTime_Sp;
        this.itemUsedTime_Bomb = data.itemUsedTime_Bomb;
        this.itemUsedTime_Block = data.itemUsedTime_Block;
        this.spawnBomb = data.spawnBomb;

        this.usingBomb = data.usingBomb;
        this.usingSp = data.usingSp;
        this.usingHp = data.usingHp;
        this.usingBlock = data.usingBlock;

        this.isOverPowerDamage = data.isOverPowerDamage;
        this.moveAgainFactor = data.moveAgainFactor;
        this.usedItemPerRound = data.usedItemPerRound;

        this.isRandomMagicCircleShowing = data.isRandomMagicCircleShowing;
        this.magicCircleController.reRanMagicCircle = data.reRanMagicCircle;

        magicCircleController.load(data.mMagicCircleList);
        magicCircleController.load_monster(data.mMonsterMagicCircleList);

        bool getData = false;

        // Uses the same first-SPIKED rule as save(), so the data returns to the obstacle of the
        // same type it came from.
        if (responseObstacleList != null) {
            for (int i = 0; i < responseObstacleList.Count; i ++ ) {
                if (getData) {
                    break;
                }

                Stage.ResponseObstacleType re = responseObstacleList[i].type;
                switch (re) {
                    case Stage.ResponseObstacleType.SPIKED:
                        getData = true;
                        responseObstacleList[i].LoadData(data.spikedData);
                        break;
                }
            }
        }

        // load heroList
        load_heroList(data.mHeroesList);

        // Summons are matched by index. Existing ones are reused and extra ones are instantiated
        // from the summon prefab. Summons beyond the saved count are left untouched.
        if (mSummonsList == null) {
            mSummonsList = new List<Summon>();
        }
        for (int i = 0; i < data.mSummonList.Count; i++)
        {
            if (i >= mSummonsList.Count) {
                Summon newSummon = GameObject.Instantiate(BattleResources.instance.summon).GetComponent<Summon>();
                mSummonsList.Add(newSummon);
            }
            mSummonsList[i].load(data.mSummonList[i]);
        }

        // Killed, gone-away and live monsters are loaded in that order, then the per-wave
        // condition monsters, each by id matching.
        load_monsterList(this.mKilledMonsterList, data.mKilledMonsterList);
        load_monsterList(this.goAwayMonsterList, data.mGoAwayMonsterList);
        load_monsterList(this.mMonsterList, data.mMonsterList);
        load_conditionMonsterList(this.conditionMonsterList, data.mConditionMonsterList);

        if (mBombList == null) {
            mBombList = new List<Bomb>();
        }
        // A missing bomb is created with genBomb from the attack (cast to int) and range of the
        // entry's first bombData item, then its entry is loaded.
        for (int i = 0; i < data.mBombList.Count; i++) {
            if (i >= mBombList.Count) {
                genBomb((int)data.mBombList[i].bombData[0].bombAtk,data.mBombList[i].bombData[0].bombRange);
            }
            bombList[i].load(data.mBombList[i]);
        }

        propsController.load(data.mPropsList);

        if (ghostList == null) {
            ghostList = new List<Ghost>();
        }
        // Ghosts are matched by index, and getNewGhost supplies any the saved list needs beyond
        // the current count.
        for (int i = 0; i < data.ghostList.Count; i++) {
            if (i >= ghostList.Count) {
                ghostList.Add(getNewGhost());
            }
            ghostList[i].load(data.ghostList[i]);
        }

        // npc created in spawn magic circle
        if (heroNpcList == null) {
            heroNpcList = new List<HeroNpc>();
        }
        // The list is not grown here, so one HeroNpc must already exist for each saved entry.
        for (int i = 0; i < data.heroNpcList.Count; i++) {
            heroNpcList[i].load(data.heroNpcList[i]);
        }

        load_statisticController(data.statisticController);

        // Runs after every object is loaded, so the captain skill and icons reflect the restored
        // actioned, survival and status values.
        SetUpCaptainSkill();
        setIcon();

        //Load wave's bgm
        if (data.mCurrentWave == gameData.waves.Count)
            AudioController.PlayBGM(gameData.stageInfo, true, true);
    }

    /// <summary>
    /// Goes backwards through both levels so that RemoveAt(j) does not shift entries that are still
    /// unvisited. Each monster takes the first saved record with its id. Monsters with no record
    /// are removed from their wave. The saved wave tag is not consulted, so matching is by id
    /// alone: with records [7, 9], a wave holding ids 7 and 8 keeps 7 (loaded from the first
    /// record) and drops 8.
    /// </summary>
    private void load_conditionMonsterList (List<List<Monster>> monsterList, List<BattleObjectData> dataList) {
        for (int i = monsterList.Count - 1; i >= 0; i--) {
            for (int j = monsterList[i].Count - 1; j >= 0; j--) {
                Monster mtmp = null;
                int itmp = -1;
                for (int k = 0; k < dataList.Count; k++) {
                    if ((int)monsterList[i][j].id == dataList[k].id) {
                        mtmp = monsterList[i][j];
                        itmp = k;
                        break;
                    }
                }
                if (itmp != -1) {
                    mtmp.load(dataList[itmp]);
                } else {
                    monsterList[i].RemoveAt(j);
                }
            }
        }
    }

    //store：ref tempSceneController
    //dataList: BattleObjectData saved data, only save id : the bs's id
    private void load_monsterList(List<Monster> monsterList, List<BattleObjectData> dataList) {
        // Assigning the parameter only affects this call; the caller's field remains null in that
        // case.
        if (monsterList == null) {
            monsterList = new List<Monster>();
        }

        for (int i = 0; i < dataList.Count; i++) {
            // if id = -1, is spawn by other monster or props, so not find it in tempScene, need to spawn and remove.
            bool isFind = false;
            Monster mtmp = null;
            // Monster id is -1, so it should be spawned by props.
            if (dataList[i].id == -1) {
                isFind = true;
                SpawnMonsterData data = dataList[i].spawnMonsterData[0];
                mtmp = getMonsterObject(new Vector3(0, 0, 0));

                List<RewardServerData> rewardListTmp = new List<RewardServerData>();
                for (int j = 0; j < data.rewardList.Count; j++) {
                    RewardServerData temp = new RewardServerData();
                    temp.LoadData(data.rewardList[j]);
                    rewardListTmp.Add(temp);
                }

                List<SkillServerData> skillListTmp = new List<SkillServerData>();
                for (int j = 0; j < data.pasSkill.Count; j++) {
                    SkillServerData temp = new SkillServerData();
                    temp.LoadData(data.pasSkill[j]);
                    skillListTmp.Add(temp);
                }

                Dictionary<string, object> param = (Dictionary<string, object>)Json.Deserialize(data.param);

                mtmp.SetUp(data.theid, data.searchDist, data.roundFactor, data.attack, data.attackType, data.rangeFactor, data.rangeFactor2, data.theHP, data.theDef, data.theElement, data.theSize, data.theCharacterID, rewardListTmp, data.skillCDFactor, data.amIBoss, data.theRecover, data.movement, data.theAI, skillListTmp, param, 0, string.Empty, string.Empty);

                mtmp.name = "Props Monster";
                mtmp.enabled = true;

                monsterList.Add(mtmp);

            } else {

                // A normal record is matched by id against the target list first, and then against
                // the pending groups. The pending lookup can return null, which is still added to
                // the list, but the null check below skips loading it.
                for (int j = 0; j < monsterList.Count; j++) {
                    if (dataList[i].id == (int)monsterList[j].id) {
                        mtmp = monsterList[j];
                        isFind = true;
                        break;
                    }
                }
                if (!isFind) {
                    mtmp = findMosnterInPendingList(dataList[i].id);
                    monsterList.Add(mtmp);
                }
            }

            if (mtmp != null)
                mtmp.load(dataList[i]);
        }
    }

    /// <summary>
    /// Returns the first monster with that id in any pending group, in dictionary enumeration
    /// order, or null when no group has one.
    /// </summary>
    private Monster findMosnterInPendingList(int id) {
        foreach (var pair in pendingMonsterList) {
            foreach (Monster mo in pair.Value) {
                if ((int)mo.id == id) {
                    return mo;
                }
            }
        }
        return null;
    }

    // every time level may different asset, cache it
    public class BattleAssetCache
    {
        public HeroIconCache heroIconCache = new HeroIconCache();

        public BattleAssetCache() 
        {

        }

        public void ClearCache()
        {
            heroIconCache.ClearCache();
        }

        /// <summary>
        /// Loads sprites lazily by id. The first GetSprite call for an id asks the bundle and
        /// stores the result, and later calls return the stored entry. A null result is stored too,
        /// so the bundle is not asked again for that id.
        /// </summary>
        public abstract class CacheBase
        {
            // if not found id's asset, get from bundle
            protected abstract Sprite GetSpriteFromBundle(int id);

            // store loaded sprites
            private Dictionary<int, Sprite> spriteCache = new Dictionary<int, Sprite>();

            protected CacheBase()
            {
            }

            public Sprite GetSprite(int id)
            {
                if (!spriteCache.ContainsKey(id))
                {
                    spriteCache[id] = GetSpriteFromBundle(id);
                }

                return spriteCache[id];
            }

            /// <summary>
            /// Replaces the dictionary rather than unloading anything, so the next request for each
            /// id goes back to the bundle.
            /// </summary>
            public void ClearCache()
            {
                spriteCache = new Dictionary<int, Sprite>();
            }
        }

        public class HeroIconCache : CacheBase
        {
            public HeroIconCache() {}

            /// <summary>
            /// Fetches the ICON asset type for the given hero id.
            /// </summary>
            protected override Sprite GetSpriteFromBundle(int heroID) 
            {
                return UIHeroData.GetHeroSprite(heroID, UIHeroData.AssetType.ICON);
            }
        }
    }
}
