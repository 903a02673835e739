/*
 * Turns a server match result into the data the battle result screens read: objectives, a padded
 * loot grid, auto rewards, and user and hero experience tracks. The constructor does all the work
 * in a fixed order. It fills three private loot lists and the shared loots list, then pads loots
 * with empty slots using counts from those private lists, then builds ExpData. Most other members
 * are getters that read straight through to resultData or to the stage found from the current
 * stage id.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class UIBattleResult_Data
{
    #region Flow Type.

    /// <summary>
    /// Picks which result screens run. See the flow property for how a chapter's world type maps to
    /// each value.
    /// </summary>
    public enum Flow
    {
        NORMAL, RANKING, NO_RESULT
    }
    #endregion
    #region Objective.

    /// <summary>
    /// One stage objective line, with its translated text and whether the result's rating covered
    /// it.
    /// </summary>
    public class Objective
    {
        public bool isDone = false;
        public string description = string.Empty;

        public Objective(string description, bool isDone)
        {
            this.description = description;
            this.isDone = isDone;
        }
    }
    #endregion
    #region Loot.

    /// <summary>
    /// One cell of the loot grid. type tells which of the three data properties is set. EMPTY cells
    /// are padding and carry no data.
    /// </summary>
    public class Loot
    {
        public enum Type
        {
            EMPTY, HERO, EQUIP, EXTRA
        }

        public Type type = Type.EMPTY;
        public UIHeroData heroData { get; private set; }
        public UIEquipmentData equipmentData { get; private set; }
        public UIRewardData rewardData { get; private set; }
        public int rating = 0;

        public Loot()
        {
            this.type = Type.EMPTY;
        }

        public Loot(BagHeroes bagHero)
        {
            this.type = Type.HERO;
            this.heroData = new UIHeroData(bagHero);
        }

        public Loot(EquipBagSyncData equipServerData)
        {
            this.type = Type.EQUIP;
            this.equipmentData = new UIEquipmentData(equipServerData, null);
        }

        /// <summary>
        /// Stage reward loot. The stage reward's rating is passed through Clamp(1, 3) before it is
        /// stored.
        /// </summary>
        public Loot(UIRewardData rewardData, int rating)
        {
            this.type = Type.EXTRA;

            this.rewardData = rewardData;
            this.rating = rating.Clamp(1, 3);
        }
    }
    #endregion
    #region ExpData.

    /// <summary>
    /// Experience display data: four hero slots, the user's level and exp track, and the per-frame
    /// step used to animate the stage exp gain.
    /// </summary>
    public class ExpData
    {
        public int stageExpGet;
        public int stageExpGainPerFrame;
        public UserData userData;
        public List<HeroData> heroDatas = new List<HeroData>();

        public ExpData(MatchResultReturnServerData resultData)
        {
            // Always builds exactly four hero entries. Slots the server did not send, or all four
            // when hero is null, get a parameterless HeroData whose heroData is null, so
            // isEmptySlot is true.
            for (int i = 0; i < 4; i++)
            {
                if (resultData.hero != null && resultData.hero.Count > i)
                {
                    var expData = new HeroData(resultData.hero[i]);

                    heroDatas.Add(expData);
                }
                else
                {
                    heroDatas.Add(new HeroData());
                }
            }

            userData = new UserData(resultData.user);

            float expGainTime = 0.8f;
            // Number of fixed updates in 0.8 seconds. For example, with a fixedDeltaTime of 0.02
            // this is 40.
            float expGainFrame = expGainTime / Time.fixedDeltaTime;

            // Negative gains are floored to 0. The team popup is skipped when this stays 0.
            stageExpGet = Mathf.Max(0, resultData.user.toExp - resultData.user.fromExp);
            if (stageExpGet > 0)
            {
                // Float division, then at least 1, rounded up. For example, 100 exp over 40 frames
                // gives 2.5, which becomes 3 per frame. When stageExpGet is 0, the step stays 0.
                stageExpGainPerFrame = Mathf.CeilToInt(Mathf.Max(1, stageExpGet / expGainFrame));
            }
        }

        #region HeroData.

        public class HeroData
        {
            public int levelFrom;
            public int levelTo;
            public int expFrom;
            public int expTo;

            public HeroData() { }

            public HeroData(ServerHeroResultData heroServerData)
            {
                // Starts from the hero's pre-battle level. GetExpProgress replaces this as levels
                // are crossed.
                this.heroData = UIHeroData.Create(heroServerData.cardID, heroServerData.fromLevel);
                this.levelFrom = heroServerData.fromLevel;
                this.levelTo = heroServerData.toLevel;
                this.expFrom = heroServerData.fromExp;
                this.expTo = heroServerData.toExp;
            }

            public bool isLevelUp { get { return levelTo > levelFrom; } }

            public UIHeroData heroData { get; private set; }

            public bool isEmptySlot { get { return heroData == null; } }

            public int expGain { get { return expTo - expFrom; } }

            /// <summary>
            /// Returns progress within heroData's current level. The level argument is not read
            /// here; the level comes from heroData. When currentExp reaches currentMaxExp, heroData
            /// is swapped for the next level's data, so each call can advance the hero by one
            /// level. expRequiredToNext and expOverflow are computed after that swap, so they use
            /// the new level's currentMaxExp. Example: base 100, max 200 and currentExp 250 set
            /// isLevelUp, clamp currentExp to 200, and give progress 1.0.
            /// </summary>
            public Progress GetExpProgress(int level, int currentExp)
            {
                if (heroData == null) return new Progress();
                // Empty slots return a default Progress. Max-level heroes return only isMax, with
                // progress left at 0.
                if (heroData.isMaxLevel) return new Progress { isMax = true };

                // Taken before clamping, because the clamp would cap currentExp at currentMaxExp.
                var isLevelUp = currentExp >= heroData.currentMaxExp;
                currentExp = Mathf.Clamp(currentExp, heroData.currentBaseExp, heroData.currentMaxExp);

                float expProgTo = currentExp - heroData.currentBaseExp;
                float expDeltaTotal = heroData.currentMaxExp - heroData.currentBaseExp;

                if (isLevelUp)
                {
                    if (!heroData.isMaxLevel)
                    {
                        heroData = UIHeroData.Create(heroData.cardID, heroData.level + 1);
                    }
                }

                return new Progress
                {
                    progress = expProgTo / expDeltaTotal,
                    expRequiredToNext = heroData.currentMaxExp - currentExp,
                    isLevelUp = isLevelUp,
                    expOverflow = currentExp - heroData.currentMaxExp
                };
            }

            public class Progress
            {
                public float progress;
                public int expRequiredToNext;
                public bool isMax;
                public bool isLevelUp;
                public int expOverflow;
            }
        }
        #endregion
        #region UserData.

        /// <summary>
        /// The account's level and exp before and after the match. Progress thresholds come from
        /// ServerConnection.
        /// </summary>
        public class UserData
        {
            public int levelFrom;
            public int levelTo;
            public int expFrom;
            public int expTo;

            public UserData(ServerUserMatchResultData userData)
            {
                this.levelFrom = userData.fromLevel;
                this.levelTo = userData.toLevel;
                this.expFrom = userData.fromExp;
                this.expTo = userData.toExp;
            }

            public bool isLevelUp { get { return levelTo > levelFrom; } }

            public int expGain { get { return expTo - expFrom; } }

            /// <summary>
            /// Measures currentExp against the thresholds for level and level + 1. For example,
            /// thresholds of 1000 and 1500 with currentExp 1200 give progress 200/500 = 0.4,
            /// expRequiredToNext 300, expOverflow -300 and no level-up. isMaxLevel is set when the
            /// next threshold is not above the current one.
            /// </summary>
            public Progress GetExpProgress(int level, int currentExp)
            {
                var expRequiredCurrent = ServerConnection.GetInstance().UserLevelupPreview(level);     // e.g. level 29's max exp
                var expRequiredNext = ServerConnection.GetInstance().UserLevelupPreview(level + 1);    // e.g. level 30's max exp
                var isLevelUp = currentExp >= expRequiredNext;
                currentExp = Mathf.Clamp(currentExp, expRequiredCurrent, expRequiredNext);

                float expProgTo = currentExp - expRequiredCurrent;
                float expDeltaTotal = expRequiredNext - expRequiredCurrent;

                return new Progress
                {
                    progress = expProgTo / expDeltaTotal,
                    expRequiredToNext = expRequiredNext - currentExp,
                    isLevelUp = isLevelUp,
                    expOverflow = currentExp - expRequiredNext,
                    isMaxLevel = expRequiredNext <= expRequiredCurrent
                };
            }

            /// <summary>
            /// Progress at the pre-match level and exp, the starting point of the bar.
            /// </summary>
            public Progress GetInitProgress()
            {
                return GetExpProgress(levelFrom, expFrom);
            }

            public class Progress
            {
                public float progress;
                public int expRequiredToNext;
                public bool isLevelUp;
                public int expOverflow;
                public bool isMaxLevel;
            }
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Looked up once in the constructor from GlobalData's current stage. The chapter getters below
    /// read through it.
    /// </summary>
    private UIStageData stageInfo;
    private UIChapterData chapterInfo { get { return stageInfo.chapterData; } }

    public ExpData expData;
    public FriendData friendData;
    public int palGained;

    public MatchResultReturnServerData resultData { get; private set; }

    public string stageName { get { return stageInfo.stageName; } }
    public string chapterName { get { return chapterInfo.chapterName; } }

    public long money { get { return resultData.serverReturnResultData.money; } }
    public int exp { get { return resultData.serverReturnResultData.exp; } }

    /// <summary>
    /// Null when the result carries no stage block.
    /// </summary>
    public string stageStory { get { return resultData.serverReturnResultData.stage != null ? resultData.serverReturnResultData.stage.story : null; } }
    public int stageId { get { return stageInfo.stageId; } }
    /// <summary>
    /// A story plays only when the text is non-empty and the chapter is not a tutorial world.
    /// </summary>
    public bool haveStageStory { get { return !string.IsNullOrEmpty(stageStory) && chapterInfo.worldType != World.WorldType.TUTORIAL; } }

    /// <summary>
    /// RANK worlds give RANKING and GAME worlds give NO_RESULT. Every other world type, and a
    /// missing chapter, gives NORMAL.
    /// </summary>
    public Flow flow
    {
        get
        {
            if (chapterInfo != null)
            {
                if (chapterInfo.worldType == World.WorldType.RANK)
                {
                    return Flow.RANKING;
                }
                else if (chapterInfo.worldType == World.WorldType.GAME)
                {
                    return Flow.NO_RESULT;
                }
            }

            return Flow.NORMAL;
        }
    }

    public bool isHuntingMode
    {
        get { return chapterInfo != null && chapterInfo.worldType == World.WorldType.HUNTING; }
    }

    public bool haveObjectives { get { return objectives != null && objectives.Count > 0; } }
    /// <summary>
    /// Stays false unless auto rewards were passed in, because the field starts as an empty
    /// collection.
    /// </summary>
    public bool haveAutoRewards { get { return autoRewardCollection.haveAssets; } }
    public bool haveLoots { get { return haveLootHeroes || haveLootEquips || haveLootExtras; } }
    public bool haveLootHeroes { get { return lootHeroes.Count > 0; } }
    public bool haveLootEquips { get { return lootEquips.Count > 0; } }
    public bool haveLootExtras { get { return lootExtras.Count > 0; } }

    public int lootsCount { get { return lootHeroes.Count + lootEquips.Count + lootExtras.Count; } }
    /// <summary>
    /// Counts cells needed to fill the last row of 6. For example, 8 loots gives (6 - 8 % 6) % 6 =
    /// 4, 6 loots gives 0, and no loots gives a full empty row of 6. It counts only the three
    /// private lists, so adding padding to loots does not change it.
    /// </summary>
    public int emptyLootsCount
    {
        get
        {
            if (!haveLoots) { return rowItemsCount; }
            return (rowItemsCount - (lootsCount % rowItemsCount)) % rowItemsCount;
        }
    }

    public List<Objective> objectives = new List<Objective>();
    public UserAssetCollection autoRewardCollection = new UserAssetCollection();
    public List<Loot> loots = new List<Loot>();

    private List<BagHeroes> lootHeroes = new List<BagHeroes>();
    private List<EquipBagSyncData> lootEquips = new List<EquipBagSyncData>();
    private List<UIRewardData> lootExtras = new List<UIRewardData>();
    /// <summary>
    /// Read from resultData itself, not from serverReturnResultData like the neighbouring getters.
    /// </summary>
    public ServerReturnResultData.RankPoint rankingResult { get { return resultData.rankPoint; } }

    public ServerReturnResultData.HuntingPoint huntingPoint { get { return resultData.serverReturnResultData.huntingPoint; } }

    public List<int> completedMissionIDs { get { return resultData.serverReturnResultData.mission; } }

    public bool haveRankingResult { get { return rankingResult != null; } }
    public int rankingResultTotalPoint { get { return rankingResult == null ? 0 : rankingResult.total; } }

    /// <summary>
    /// Needs both a pass without items and a rating of 3 or more.
    /// </summary>
    public bool isPerfectClear { get { return resultData.serverReturnResultData.noItemPass && resultData.serverReturnResultData.rating >= 3; } }

    public List<ServerReturnResultData.Member> huntingMembers { get { return resultData.serverReturnResultData.members; } }
    public bool haveHuntingMembers { get { return huntingMembers != null && huntingMembers.Count > 0; } }

    private int rowItemsCount = 6;

    /// <summary>
    /// autoRewards and stageRewards are optional. When they are null, the grid holds only hero and
    /// equipment loot, and no auto rewards are collected.
    /// </summary>
    public UIBattleResult_Data(MatchResultReturnServerData resultData, AutoRewardData[] autoRewards = null, StageRewardData[] stageRewards = null)
    {
        this.resultData = resultData;
        this.stageInfo = UIStageData.Get((int)GlobalData.GetInstance().currentStage);

        friendData = resultData.friend;
        palGained = resultData.serverReturnResultData.palGain;

        loots = new List<Loot>();
        lootExtras = new System.Collections.Generic.List<UIRewardData>();

        #region Objectives.

        if (stageInfo.haveObjectives)
        {
            for (int i = 0; i < stageInfo.objectives.Count; i++)
            {
                // Objective i counts as done when the rating exceeds i. For example, rating 2
                // marks the first two objectives done and leaves the third open.
                objectives.Add(new Objective(stageInfo.objectives[i].translatedDescription, resultData.serverReturnResultData.rating > i));
            }
        }
        #endregion
        #region Loot.

        // Hero loot is added first, then equipment, then stage rewards, so the grid keeps that
        // order.
        foreach (var heroCardResult in resultData.cards)
        {
            var realHero = ServerConnection.GetInstance().GetHeroCard(heroCardResult.cardID, heroCardResult.level);

            lootHeroes.Add(realHero);
            loots.Add(new Loot(realHero));
        }

        foreach (var equipResult in resultData.equipments)
        {
            var realEquip = ServerConnection.GetInstance().GetEquipByID(equipResult.equipmentID, equipResult.level);

            lootEquips.Add(realEquip);
            loots.Add(new Loot(realEquip));
        }

        if (stageRewards != null && stageRewards.Length > 0)
        {
            foreach (var stageReward in stageRewards)
            {
                // Each stage reward entry can map to several reward rows. Each row shares that
                // entry's rating.
                var rewards = Game.runtimeData.db.rewardTable.FindAllByKey(stageReward.rewardIDs);

                foreach (var reward in rewards)
                {
                    loots.Add(new Loot(reward, stageReward.rating));
                    lootExtras.Add(reward);
                }
            }
        }
        #endregion
        #region AutoReward

        if (autoRewards != null && autoRewards.Length > 0)
        {
            autoRewardCollection = new UserAssetCollection();
            autoRewardCollection.SetTitle(StringDefine.REWARD_TITLE_STAGE_REWARD);
            autoRewardCollection.SetDescription(StringDefine.REWARD_DESCRIPTION_STAGE_REWARD);

            foreach (var autoReward in autoRewards)
            {
                foreach (var rewardID in autoReward.rewardIDs)
                {
                    // The extra description, which names the auto reward source, is set only when
                    // the lookup found a row. AddAsset is reached for every id either way.
                    var reward = Game.runtimeData.db.rewardTable.FindByKey(rewardID);
                    if (reward != null)
                    {
                        reward.SetExtraDescription(autoReward.translatedName);
                    }

                    autoRewardCollection.AddAsset(reward);
                }
            }
        }
        #endregion

        // Must run after all three loot lists are filled, because emptyLootsCount is derived from
        // them.
        for (int i = 0; i < emptyLootsCount; i++)
        {
            loots.Add(new Loot());
        }

        expData = new ExpData(resultData);
    }
}
