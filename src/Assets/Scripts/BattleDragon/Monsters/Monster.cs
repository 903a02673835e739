/*
 * Runs one enemy coin in a turn-based physics battle. SetUp builds its stats, AI type, HP bar and
 * a countdown of rounds from a JSON-style parameter dictionary, and the stat getters fold buffs
 * into capped rates. Each StartSelfRound lowers the countdown, and at zero StartMonsterAction asks
 * coinsAI for a move vector, pushes the body, waits until every monster is steady and then lets
 * ProgressMonsterAttack hit the targets in range. The lockon field is shared by the search
 * methods, coinsAI and the damage callbacks. Status stacking, save/load of the countdown, and
 * feature and spawn conditions read from the same dictionary complete the class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using MiniJSON;

/**
 * 
 * Monster
 * 
 * Monster Game Object Class
 * 
**/

public class Monster : Coins
{
    /// <summary>
    /// Under the Taunt status, SearchCloestHero replaces its whole candidate list with this one
    /// object, so it must be set before Taunt takes effect.
    /// </summary>
    public BattleObject linktarget; //被連結目標
    /// <summary>
    /// Filled in DieAnim from the "propsType" key of paramData, then compared against
    /// PropsHpObject.type to pick which props the death blast destroys.
    /// </summary>
    public float PPtype; // 彈彈樂 寶物類型

    /// <summary>
    /// Chooses the branch taken in coinsAI. SetUp casts the integer AI argument straight into this
    /// enum, so the numbers in the data must match these values. Values without their own case in
    /// coinsAI (Normal, IcePellets, Immunity and the hunter boss parts) use the default
    /// nearest-target branch unless a subclass overrides getMovePos.
    /// </summary>
    public enum AItype
    {
        Normal = 0,
        Flee = 1,
        KillWeak = 2,
        Ranger = 3,
        StayPosition = 4,
        FleeIfDanger = 5,
        AttackNpc = 6,
        Teleport = 7,
        IcePellets = 8,
        FindDisappearProps = 9,
        littleHunterBoss = 10,
        HunterBossPart_Transform = 11,
        HunterBossPart_PoolMaster = 12,
        HunterBossPart_CoralCrab = 13,
        HunterBossPart_FireDragon = 14,
        Immunity = 15,
        HunterBossPart_LavaBabu = 16,
        HunterBossPart_ClapGirl = 17,
        /// <summary>
        /// Counts the defined values (18); it is not an AI behaviour.
        /// </summary>
        COUNT
    }

    /// <summary>
    /// Rounds left before the monster acts; StartSelfRound starts the action when this reaches
    /// zero.
    /// </summary>
    public ObscuredInt remainRound
    {
        get
        {
            return mRemainRound;
        }
    }

    public ObscuredFloat skillCDFactor
    {
        get
        {
            return mSkillCDFactor;
        }
    }

    public MonsterDisplayControl monsterDisplayController
    {
        get
        {
            return mDisplayController;
        }
    }

    public BattleObject mlockon  //為啥用private時，在Pirate_Boss_Skill2_Range看不到值?
    {
        get{

            return lockon;

        }
    }

    /// <summary>
    /// Front of lockp, which the Ranger branch sorts nearest first. When the list is empty it
    /// returns (999, 999), and coinsAI compares against that same value to tell that no candidate
    /// point exists.
    /// </summary>
    public Vector2 mlockP
    {
        get
        {
            if (lockp.Count <= 0)
            {
                return new Vector2(999, 999);
            }

            return lockp[0]; ;

        }
    }
    /// <summary>
    /// Back of lockp, the farthest candidate after the Ranger sort. It needs at least one entry,
    /// because it indexes Count - 1 directly.
    /// </summary>
    public Vector2 mlockPLong
    {
        get
        {

            return lockp[lockp.Count - 1];

        }
    }
    /// <summary>
    /// Countdown value read and written by StartSelfRound, the reset methods, save and load; the
    /// remainRound property exposes the same field.
    /// </summary>
    public ObscuredInt mRemainRound; // 剩餘回合數

    /// <summary>
    /// Countdown base per hero. ResetRemainRound multiplies it by the number of living heroes, or
    /// uses it directly when FixCD is set.
    /// </summary>
    protected ObscuredFloat mRoundFactor;
    /// <summary>
    /// Factor that ResetRemainSkillCD multiplies by the number of living heroes. With FixCD true,
    /// SetUp sets it equal to roundFactor.
    /// </summary>
    protected ObscuredFloat mSkillCDFactor;
    /// <summary>
    /// Radius used by every target search and as the normaliser in the move-power formula of
    /// MonsterMove.
    /// </summary>
    protected ObscuredFloat mSearchDistance;
    protected MonsterDisplayControl mDisplayController;
    /// <summary>
    /// Current target, shared by the search methods, coinsAI, the move code and OnAttacked. The
    /// search methods clear it once it is dead, and OnAttacked fills it with the first hero that
    /// hits the monster while it has no target.
    /// </summary>
    protected BattleObject lockon;
    /// <summary>
    /// Rebuilt on every attack. A target can appear in it up to three times, once for each hit
    /// granted by Ranger.CheckInSweetDistance.
    /// </summary>
    protected List<BattleObject> attackHerosList;

    /// <summary>
    /// Parameter dictionary from SetUp. Keys read in this class are status, FixCD, propsType,
    /// DieBomb, showDes, spawn4, feature, spawn, autoSpawn and callMonster. Later methods call
    /// ContainsKey on it without a null check, so SetUp must receive a non-null param.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, object> paramData;

    public List<RewardServerData> dropReward;
    /// <summary>
    /// Candidate points built by the Ranger AI, sorted nearest first before mlockP reads them.
    /// </summary>
    public List<Vector2> lockp = new List<Vector2>();
    /// <summary>
    /// Child transform that the spawn scale animation plays on. It is also the origin for angle
    /// sorting and for the circle-range distance of teammates.
    /// </summary>
    public Transform MonsterObject;

    protected AItype mAI;
    protected ObscuredFloat movement;
    /// <summary>
    /// Anchor for the StayPosition AI, captured once in SetUp.
    /// </summary>
    protected Vector3 mStayPosition;
    /// <summary>
    /// Selects the boss spawn animation, adds boss statistics when attacking, and is passed on when
    /// move ends are reported.
    /// </summary>
    public ObscuredBool isBoss = false;
    [HideInInspector]
    public bool revived; //被復活過
    /// <summary>
    /// When set, the monster plays a flee effect, deactivates and ends its round, either at the
    /// start of its round or before its attack.
    /// </summary>
    public bool willDisappear; //怪物自己走掉
    [HideInInspector]
    public bool untilStartEffect;

    [HideInInspector]
    public Dictionary<Heros, int> attackedMeDict = new Dictionary<Heros, int>();
    public List<int> killMeUserIDList;
    public bool checkKilled;

    /// <summary>
    /// Snapshot of the SetUp arguments, built only when the id is -1. save writes it and load
    /// restores it for that same id.
    /// </summary>
    private SpawnMonsterData spawnMonsterData;

    public int rarity;
    protected EnermyServerData serverData = null;

    /// <summary>
    /// Marks that the current hero's hit already counted as an overkill, so the effect fires once
    /// until resetDamageFromCurrentHero clears it.
    /// </summary>
    private bool isOverPower;
    /// <summary>
    /// Effect object returned when an overkill is detected. DieAnim hides it and drops the
    /// reference.
    /// </summary>
    private Transform overKillEffect;

    /// <summary>
    /// Name and description shown by showDes; both are empty unless SetUp is given them.
    /// </summary>
    private string monsterName = string.Empty;
    private string monsterDes = string.Empty;

    public void setServerData(EnermyServerData sD){
        serverData = sD;
    }

    /// <summary>
    /// Factory that SetUp calls once per monster. Subclasses can override it to use a different HP
    /// bar prefab.
    /// </summary>
    protected virtual HpBar getNewHpBar(){
        HpBar newHpBar = Instantiate(Resources.Load<HpBar>("Prefabs/BattleUI/BattleMonsterHpBar"));
        return newHpBar;
    }
    /// <summary>
    /// Applies the statuses listed under "status" in paramData. Each entry supplies id, round,
    /// param and param2, with 0 for any missing key. StartEffect calls this after the spawn
    /// animation, so statuses appear once the monster is visible.
    /// </summary>
    protected void setupDefaultStatus(){
        if (paramData != null && paramData.ContainsKey("status"))
        {
            List<object> listStatus = Common.getListObjectByKey(paramData, "status");
            for (int i = 0; i < listStatus.Count; i++)
            {
                Dictionary<string, object> status = (Dictionary<string, object>)listStatus[i];
                int id = Common.getIntByKey(status, "id", 0);
                int round = Common.getIntByKey(status, "round", 0);
                float param = Common.getFloatByKey(status, "param", 0);
                float param2 = Common.getFloatByKey(status, "param2", 0);

                SuperSkillData superSkillData = new SuperSkillData();
                // The real status type comes from id; the ATKDOWN type inside SuperSkillStatus is
                // only a carrier. param2 is used three ways: as param2, and cast both to an
                // element for the status and for the element argument. Adder is null, so cases
                // that need an attacker fall back to the monster itself, as the poison case does
                // with its own attack.
                AddStatus(null, (CoinsStatus.status)id, new SuperSkillStatus(SuperSkillStatusType.ATKDOWN, round, param, (Nature.Element)(int)param2, param2), (Nature.Element)(int)param2);
            }
        }
    }

    public ObscuredFloat roundFactor
    {
        get
        {
            return mRoundFactor;
        }
    }

    public ObscuredFloat searchDistance
    {
        get
        {
            return mSearchDistance;
        }
    }

    public AItype AI
    {
        get
        {
            return mAI;
        }
    }

    public ObscuredFloat mmovement
    {
        get
        {
            return movement;
        }
    }

    public Vector3 StayPosition
    {
        get
        {
            return mStayPosition;
        }
    }

    /// <summary>
    /// Maximum HP is the hidden bonus plus (base + equipment + flat passive) times the link,
    /// passive-percent and status multipliers. For example, base 1000 with link 1.2 and the other
    /// factors at 1 gives 1200 plus the hidden value.
    /// </summary>
    public override ObscuredFloat maxHP
    {
        get
        {
            return HiddenCoinValue.getHp(hiddenCoinValueList) + ( (float)mMaxHP + (float)mEquipHp + (float)mPassiveBuffHP ) * (float)mLinkBuffHP * (float)mPassiveBuffHPPercent * inStatusValueUp_hpp();
        }
    }

    /// <summary>
    /// Attack builds a buff rate: tempAdd is 1 plus flat passive attack over base attack, and
    /// tempMulti adds up how far each percentage multiplier is above 1. For example, link 1.2 and
    /// passive 1.1 with no flat bonus give tempMulti 0.3 and a rate of 1.3. Summing the parts keeps
    /// two +10% buffs at +20% rather than compounding them.
    /// </summary>
    public override ObscuredFloat attack
    {
        get
        {
            float tempAdd = 1 + (float)mPassiveBuffAtk / (float)mAtk;
            float tempMulti = ((float)mLinkBuffAtk - 1) + ((float)mPassiveBuffAtkPercent  - 1) + ((float)mRoundPassiveBuffAtk - 1)
                + (inStatusValueUp_atkp() - 1) + ((float)HpAtkEffect() - 1) + ((float)deBuffAtk - 1);
            float tempRate = tempAdd * (1 + tempMulti);
            // The rate is capped at 5, so tempAdd 2 with tempMulti 2 (rate 6) is cut to 5.
            if (tempRate >= 5) {
                tempRate = 5;
            }

			// The sum of base, magic circle, equipment and props attack is scaled by the FP,
			// status, props-percent and after-kill factors and by the capped rate. The hidden
			// bonus is added without scaling.
			float tempFinal = HiddenCoinValue.getAtk(hiddenCoinValueList) + ( (float)mAtk + (float)mMagicCircleBuffAtk + (float)mEquipAtk + (float)mPropsBuffAtk )
                * (float)mFPAtk * (float) statusAttackFactor * (float) mPropsBuffAtkp * (float) mAfterKilledBuffAtk * tempRate;

            // Flat real-number, soul-link and debuff values are added after every multiplier, so
            // no buff scales them. The final result is raised to at least 1.
            tempFinal += (float)mRealNumAtk;
            tempFinal += (float)StatusSoulLinkAttackFactor;
            tempFinal += (float)deBuffRealAtk;
            return tempFinal < 1 ? 1 : tempFinal;
        }
    }

    /// <summary>
    /// Defence uses the same rate scheme as attack. It also multiplies by 0.7 while Frozen, so a
    /// raw 100 becomes 70 before the rate. The floor of 1 matters because KillWeak and the
    /// dodge-return formulas divide by defence.
    /// </summary>
    public override ObscuredFloat defence
    {
        get
        {
            float tempAdd = 1 + (float)mPassiveBuffDef / (float)mDef;
            float tempMulti = ((float)mLinkBuffDef - 1) + ((float)mPassiveBuffDefPercent - 1) + ((float)mRoundPassiveBuffDef - 1)
                + (inStatusValueUp_defp() - 1) + ((float)HpDefEffect() - 1) + ((float)deBuffDef - 1);
            float tempRate = tempAdd * (1 + tempMulti);
            if (tempRate >= 5) {
                tempRate = 5;
            }

           float tempFinal = HiddenCoinValue.getDef (hiddenCoinValueList) + ((float)mDef + (float)mEquipDef + (float)mPropsBuffDef) * (float)mFPDef
                * (float)statusDefenceFactor * (float) mPropsBuffDefp * (CheckStatus(CoinsStatus.status.Frozen) ? 0.7f : 1f) * (float) mAfterKilledBuffDef * tempRate;

            tempFinal += (float)mRealNumDef;
            tempFinal += (float)StatusSoulLinkDefenceFactor;

            tempFinal += (float)deBuffRealDef;
            return tempFinal < 1 ? 1 : tempFinal;
        }
    }

    /// <summary>
    /// Recovery uses the same rate scheme, without an HP-effect term. Unlike attack and defence,
    /// the result is not raised to a minimum.
    /// </summary>
    public override ObscuredFloat recover
    {
        get
        {
            float tempAdd = 1 + (float)mPassiveBuffRec / (float)mRec;
            float tempMulti = ((float)mLinkBuffRec - 1) + ((float)mPassiveBuffRecPercent - 1) + ((float)mRoundPassiveBuffRec - 1)
                + (inStatusValueUp_rcvp() - 1) + ((float)deBuffRec - 1);
            float tempRate = tempAdd * (1 + tempMulti);
            if (tempRate >= 5) {
                tempRate = 5;
            }

            float tempFinal = HiddenCoinValue.getRcv(hiddenCoinValueList) + ((float)mRec + (float)mEquipRcv + (float)mPropsBuffRcv)
                * (float)mFPRec * (float)mPropsBuffRcvp * (float)mAfterKilledBuffRcv * tempRate;

            tempFinal += (float)mRealNumRec;
            tempFinal += (float)StatusSoulLinkrecoverFactor;
            tempFinal += (float)deBuffRealRec;
            return tempFinal;
        }
    }

    /// <summary>
    /// Both range factors are plain products of their multipliers with no cap. Ranger.CheckInRange
    /// and the display range read them.
    /// </summary>
    public override ObscuredFloat rangeFactor
    {
        get
        {
            return (float)mRangeFactor * (float)mLinkBuffRange * (float)mPassiveBuffRangePercent * (float)mPropsBuffRange1p 
                * (float)mRoundPassiveBuffRange * inStatusValueUp_rangep() * (float)deBuffRange;
        }
    }

    public override ObscuredFloat rangeFactor2
    {
        get
        {
            return (float)mRangeFactor2 * (float)mLinkBuffRange2 * (float)mPassiveBuffRange2Percent * (float)mPropsBuffRange2p
                * (float)mRoundPassiveBuffRange2 * inStatusValueUp_rangep() * (float)deBuffRange2;
        }
    }

    /// <summary>
    /// Critical chance adds its flat parts first and then multiplies by every percentage factor. A
    /// flat sum of 0 therefore stays 0 whatever the buffs are.
    /// </summary>
    public override ObscuredFloat criticalChance
    {
        get
        {
            return ( (float)mCriticalChance + (float)mPassiveBuffCriticalChance + (float)mEquipCriticalChance + (float)mPropsBuffCri + (float)statusCriFactor)
                    * (float)mLinkBuffCriticalChance * (float)mPassiveBuffCriticalChancePercent * (float)mPropsBuffCrip * (float)mRoundPassiveBuffCriticalChance * inStatusValueUp_cri() * (float)deBuffCriticalChance;
        }
    }

    public override ObscuredFloat criticalDamage
    {
        get
        {
            return ( (float)mCriticalDamage + (float)mPassiveBuffCriticalDamage + (float)mPropsBuffCriDamage)
                    * (float)mLinkBuffCriticalDamage * (float)mPassiveBuffCriticalDamagePercent * (float)mPropsBuffCriDamagep * (float)mRoundPassiveBuffCriticalDamage * inStatusValueUp_criDamage() * (float)deBuffCriticalDamage;
        }
    }

    /// <summary>
    /// Configures the monster from stage or server data. The order matters: the save snapshot is
    /// taken first, and paramData and the AI are set before the base SetUp. The HP bar and display
    /// range come next, then the countdown, which needs paramData and the range and round factors.
    /// Buffs are reset before passives are set up, and features are parsed last.
    /// </summary>
    public virtual void SetUp(
    int theid,
    ObscuredFloat searchDist,
	ObscuredFloat roundFactor,
	ObscuredInt attack,
    Coins.AttackType attackType,
	ObscuredFloat rangeFactor,
    ObscuredFloat rangeFactor2,

	ObscuredFloat theHP,
	ObscuredInt theDef,
	Nature.Element theElement,
	ObscuredInt theSize,
	int theCharacterID,
	List<RewardServerData> rewardList,

    ObscuredFloat skillCDFactor,
    ObscuredBool amIBoss,
    ObscuredInt theRecover,
    float movement,
    int theAI,

    List<SkillServerData> pasSkill,

    Dictionary<string, object> param,
        int rarity = 0,

    string name = "",
    string des = "")
    {
        monsterName = name;
        monsterDes = des;
				// Only a monster with id -1 copies every argument into spawnMonsterData. param is
				// stored as a JSON string, and rewards and passive skills are stored in their
				// WriteData form, so the monster can be rebuilt after load.
				if (theid == -1) {
						spawnMonsterData = new SpawnMonsterData ();
						spawnMonsterData.theid = theid;
						spawnMonsterData.searchDist = searchDist;
						spawnMonsterData.roundFactor = roundFactor;
						spawnMonsterData.rangeFactor = rangeFactor;
						spawnMonsterData.rangeFactor2 = rangeFactor2;
						spawnMonsterData.theHP = theHP;
						spawnMonsterData.skillCDFactor = skillCDFactor;
						spawnMonsterData.movement = movement;
						spawnMonsterData.attack = attack;
						spawnMonsterData.theDef = theDef;
						spawnMonsterData.theSize = theSize;
						spawnMonsterData.theAI = theAI;
						spawnMonsterData.theCharacterID = theCharacterID;
						spawnMonsterData.theRecover = theRecover;
						spawnMonsterData.amIBoss = amIBoss;
						spawnMonsterData.param = MiniJSON.Json.Serialize (param);
						spawnMonsterData.attackType = attackType;
						spawnMonsterData.theElement = theElement;
						spawnMonsterData.rewardList = new List<RewardServerDataData> ();
						if (rewardList != null) {
								for (int i = 0; i < rewardList.Count; i++) {
										spawnMonsterData.rewardList.Add (rewardList [i].WriteData ());
								}
						}
						spawnMonsterData.pasSkill = new List<SkillServerDataData> ();
						if (pasSkill != null) {
								for (int i = 0; i < pasSkill.Count; i++) {
										spawnMonsterData.pasSkill.Add (pasSkill [i].WriteData ());
								}
						}
				}
        paramData=param;
        this.rarity = rarity;
        mAI=(AItype)theAI;
        // A littleHunterBoss AI on a CommonBoss marks it as a hunter boss. The countdown code
        // below then skips its random jitter, and StartEffect hides its plain sprite.
        if (mAI == AItype.littleHunterBoss && this is CommonBoss)
        {
            (this as CommonBoss).isHunterBoss = true;
        }

        // The base overload sets id, attack, range factors, HP, defence, element, size and
        // passives. mRangeFactor and mAtkType, used just below, come from this call.
        SetUp(theid, attack, attackType, rangeFactor, rangeFactor2, theHP, theDef, theElement, theSize, theCharacterID, theRecover, pasSkill);

        this.HpBar = getNewHpBar();

        // StayPosition remembers where the monster is at SetUp time, so it must already be placed
        // in the scene.
        if(AI == AItype.StayPosition)
        {
            mStayPosition = transform.position;
        }

        // Critical damage is fixed at 1.25 here, overriding whatever the base SetUp left.
        mCriticalDamage = 1.25f;

        mRoundFactor = roundFactor;

        // displayController must be a MonsterDisplayControl, because the following lines call it
        // without a null check.
        mDisplayController = displayController as MonsterDisplayControl;

        mDisplayController.SetRange( mAtkType, (float)mRangeFactor, (float)mRangeFactor2, this);

        mDisplayController.SetUp(SceneResources.GetInstance().GetMovingParticle());
        // With FixCD true, the countdown is roundFactor truncated and at least 1, and the skill CD
        // factor becomes roundFactor, so every reset gives the same number. For example, 2.7 gives
        // 2 and 0.5 gives 1.
        if (paramData.ContainsKey("FixCD"))
        {
            if((bool)paramData["FixCD"])
            {
                SetRemainRound((int)((float)roundFactor));
                if ((int)mRemainRound<1)
                {
                    mRemainRound = 1;
                }
                mSkillCDFactor = roundFactor;
            }
            else
            {
                // Without a fixed CD, the count comes from ResetRemainRound and then gets a jitter
                // of (int)(4r - 2), truncated toward zero: r = 0.1 gives -1, r = 0.5 gives 0 and r
                // = 0.9 gives 1. The result is kept at 1 or more, so monsters placed together do
                // not all act in the same round.
                ResetRemainRound();
                if (!(this is CommonBoss) || !(this as CommonBoss).isHunterBoss)
                {
                    int timeDiffer = (int)(mBattleScene.getRandomValue() * 4 - 2);
                    mRemainRound += (int)timeDiffer;
                    if ((int)mRemainRound < 1)
                    {
                        mRemainRound = 1;
                    }
                }
                mSkillCDFactor = skillCDFactor;
            }
        }
        else
        {
            // Same path as the non-fixed branch above, used when paramData has no FixCD key.
            ResetRemainRound();
            if (!(this is CommonBoss) || !(this as CommonBoss).isHunterBoss)
            {
                int timeDiffer = (int)(mBattleScene.getRandomValue() * 4 - 2);
                mRemainRound += (int)timeDiffer;
                if ((int)mRemainRound < 1)
                {
                    mRemainRound = 1;
                }
            }
            mSkillCDFactor = skillCDFactor;
        }

        // SetRemainRound is virtual, so a boss subclass can react to its starting countdown here.
        if (this.battleObjectType == BattleObject.BattleObjectType.BOSS)
        {
            SetRemainRound(mRemainRound);
        }

        mDisplayController.UpdateRemainRound((int)mRemainRound);

		mBattleScene = TempSceneController.GetInstance();
        attackHerosList = new List<BattleObject>();
        mSearchDistance = searchDist;

        // dropReward stays null when no reward list is given, rather than becoming an empty list.
        dropReward = null;
        if (rewardList != null)
        {
            dropReward = rewardList;
        }

        isBoss = amIBoss;

        this.movement = movement;

        // Every buff bucket is reset before SetUpPassive, so passives start from base values
        // rather than values left over from earlier use.
        ResetPassiveBuff();
        resetRoundPassiveBuff();
        ResetLinkBuff();
        resetDeBuff();
        SetUpPassive();

        HpBar.transform.SetParent(transform);
        HpBar.setup(this);
        // The bar stays hidden until StartEffect turns it on after the spawn animation.
        HpBar.gameObject.SetActive(false);

        ResetMagicCircleEffect();

        // Features are parsed last because feature 3 reparents a tip object onto the coin sprite,
        // which must already exist.
        setup_feature(param);

        killMeUserIDList = null;
    }

    protected override void setBattleObjectType()
    {
        battleObjectType = BattleObjectType.MONSTER;
    }

    /// <summary>
    /// While AttackNoDamage is active, any incoming hit is set to 1 point before the base class
    /// processes it.
    /// </summary>
    protected override ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint, bool isSuperSkill, Nature.Element element)
    {
        if (CheckContainStatus (CoinsStatus.status.AttackNoDamage)) {
                attackPoint = 1;
        }
        attackPoint = base.BeforeAttacked(from, attackPoint, isSuperSkill, element);
        return attackPoint;
    }

    /// <summary>
    /// The first hero to hit a monster that has no target becomes its lockon. Later hits do not
    /// change an existing target.
    /// </summary>
    protected override void OnAttacked(Coins from, bool isCri, bool isBlock)
    {
        base.OnAttacked(from, isCri, isBlock);

        if (from != null && lockon == null && from.GetComponent<Heros>() != null)
		{
			lockon = from.GetComponent<Heros>();
		}
    }

    protected override void BeforeKilled()
    {

        base.BeforeKilled();
    }

    /// <summary>
    /// The monster is recorded once in the scene's killed list. A kill during the hero skill phase
    /// also triggers the current hero's kill bonus and the hunter score.
    /// </summary>
    protected override void AfterKilled()
    {
        base.AfterKilled();
				if (!TempSceneController.GetInstance().killedMonsterList.Contains (this)) {
						TempSceneController.GetInstance ().killedMonsterList.Add (this);
				}
        if (mBattleScene.roundState == BattleProcess.RoundStates.HEROSKILLUSE)
        {
            mBattleScene.heroesList[(int)mBattleScene.currentHeroID].onSkillKillEmeny_hyper();
            mBattleScene.hunterScore_kill(mBattleScene.heroesList[(int)mBattleScene.currentHeroID], this);
        }
    }

    protected override void OnMove()
    {
        base.OnMove();

        MoveFrictionTrace();
    }

    /// <summary>
    /// Dust starts only when the monster is not already moving, so repeated move calls do not
    /// restart the effect.
    /// </summary>
    protected override void CallMoved()
    {
        if(!moving)
        {
            mDisplayController.StartDust();
        }
        base.CallMoved();
    }


    protected override void AfterMoved()
    {
        base.AfterMoved();

        mDisplayController.StopDust();

        CheckInLava();
    }

    /// <summary>
    /// Runs after a move even when AfterMoved did not, so the dust is stopped and the after-move
    /// passives run once.
    /// </summary>
    protected override void AfterMove()
    {
        mDisplayController.StopDust();

        AfterMovePassive();
    }

    /// <summary>
    /// Round start runs in this order: leave or skip when gone, let statuses tick, lower the
    /// countdown, then either act or just end the round.
    /// </summary>
    public override void StartSelfRound()
    {
        base.StartSelfRound();
        // A monster flagged to leave plays the flee effect, deactivates and ends its round without
        // acting.
        if(willDisappear && surival)
        {
            attackEffectController.playFleeEffect(transform.position);
            gameObject.SetActive(false);
            mSurival = false;
            EndSelfRound();
            return;
        }
        if(!mSurival)
        {
            EndSelfRound();
            return;
        }

		// The loop runs over a copy, so OnStartRound can add or remove statuses without breaking
		// the enumeration of statusList.
		List<CoinsStatus> statusTempList = new List<CoinsStatus> ();
		statusTempList.AddRange (statusList);
		foreach (CoinsStatus status in statusTempList) {
			status.OnStartRound ();
		}

        // The countdown never goes below 0. At 1 it drops to 0 and the monster acts this round;
        // while Stunned or Frozen it stays where it was.
        if (!CheckStatus(CoinsStatus.status.Stunned) && !CheckStatus(CoinsStatus.status.Frozen) && (int)mRemainRound > 0)
        {///因為控制所以跳過的話不會扣CD回合
            mRemainRound--;
            mDisplayController.UpdateRemainRound((int)mRemainRound);
        }

		// At zero the monster acts. Otherwise the magic circle and props hear of a round without
		// an attack, and SkillCDAction ends the round.
		if ((int)mRemainRound == 0) {
			// Action
			StartMonsterAction ();
		} else {
            if (mBattleScene.magicCircleController)
            {
                mBattleScene.magicCircleController.onMonsterStartSelfRoundButNoAttack(this);
            }
            if(mBattleScene.propsController != null)
            {
                mBattleScene.propsController.onMonsterStartSelfRoundButNoAttack(this);
            }
            StartCoroutine(SkillCDAction());
        }
    }

    /// <summary>
    /// Hook for a round without an attack. By default it ends the round at once; subclasses can do
    /// more before calling EndSelfRound.
    /// </summary>
    protected virtual IEnumerator SkillCDAction()
    {
        EndSelfRound();
        yield return 0;
    }

    /// <summary>
    /// Counts the move, adds one to actionCount (which feature_1 reads) and lets each status react.
    /// MonsterAction is started by name, so it can also be stopped by name.
    /// </summary>
    public virtual void StartMonsterAction()
    {
        StatisticController.GetInstance().AddToBattleStat(BattleStatName.Enemies_Moved, 1);
        actionCount++;
        List<CoinsStatus> statusTempList = new List<CoinsStatus> ();
        statusTempList.AddRange (statusList);
        foreach (CoinsStatus status in statusTempList) {
            status.OnStartAction();
        }
        StartCoroutine("MonsterAction", false);
    }

    /// <summary>
    /// Same as the plain overload, except that a CommonBoss is sent to MonsterActionDictator
    /// together with the string, which the base coroutine does not read.
    /// </summary>
    public virtual void StartMonsterAction(string Dictator)
    {
        StatisticController.GetInstance().AddToBattleStat(BattleStatName.Enemies_Moved, 1);
        actionCount++;
        List<CoinsStatus> statusTempList = new List<CoinsStatus> ();
        statusTempList.AddRange (statusList);
        foreach (CoinsStatus status in statusTempList) {
            status.OnStartAction();
        }

        if (this is CommonBoss)
        {
            StartCoroutine(MonsterActionDictator(false, Dictator));
        }
        else
        {
            StartCoroutine(MonsterAction(false));
        }
    }

    /// <summary>
    /// Acts again without the opening delay. ProgressMonsterAttack will not call EndAction, so
    /// whoever asked for the extra action keeps control of the round.
    /// </summary>
    public override void actionAgain()
    {
        StartCoroutine("MonsterAction", true);
    }

    /// <summary>
    /// Waits half a second on a normal action, then moves if coinsAI gives a non-zero vector and
    /// otherwise attacks in place. The magic circle is notified as soon as the move or attack
    /// coroutine has started, not when it finishes.
    /// </summary>
    protected virtual IEnumerator MonsterAction(bool isActionAgain=false)
    {
        if(!isActionAgain)
        {
            yield return new WaitForSeconds(0.5f);
        }

        Vector2 movePos = getMovePos();
        if(movePos != Vector2.zero)
        {
            BattleUIController.getInstance().setMonsterTurn(true);
            mDisplayController.DisplayCanAttack();
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(MonsterMove(0.1f, movePos, isActionAgain));
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(ProgressMonsterAttack(isActionAgain));
        }
        MagicCircleController.getInstance().onHeroMoveEnd_monster(this);
    }

    /// <summary>
    /// Same flow as MonsterAction. The Dictator string is not read here, so only subclasses that
    /// override this give it a meaning.
    /// </summary>
    protected virtual IEnumerator MonsterActionDictator(bool isActionAgain = false, string Dictator="")
    {
        if (!isActionAgain)
        {
            yield return new WaitForSeconds(0.5f);
        }

        Vector2 movePos = getMovePos();
        if (movePos != Vector2.zero)
        {
            BattleUIController.getInstance().setMonsterTurn(true);
            mDisplayController.DisplayCanAttack();
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(MonsterMove(0.1f, movePos, isActionAgain));
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(ProgressMonsterAttack(isActionAgain));
        }

        MagicCircleController.getInstance().onHeroMoveEnd_monster(this);
    }

    /// <summary>
    /// Moves with a given AI type and never attacks afterwards. A non-zero targetDir is used as the
    /// move vector directly, bypassing coinsAI.
    /// </summary>
    protected IEnumerator MonsterMove(bool displayAttackRange, AItype ai, Vector2 targetDir)
    {
        Vector2 movePos = Vector2.zero;

        if(targetDir != Vector2.zero)
        {
            movePos = targetDir;
        }
        else
        {
            movePos = getMovePos(ai);
        }

        if(movePos != Vector2.zero)
        {
            if(displayAttackRange)
            {
                mDisplayController.DisplayCanAttack();
                yield return new WaitForSeconds(0.2f);
            }

            float startCheck = 0.1f;
            Vector2 moveDir2 = movePos;
            BattleFieldCamera.getInstance().objectMove(this);
            yield return new WaitForSeconds(startCheck);

            AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_swipe");
            MoveFrictionTrace();

            float movePower = 1;
            Vector2 moveDir3 = moveDir2;
            if(ai != AItype.Teleport)
            {
                // moveFactor rises with distance past one unit, scaled by searchDistance: with x =
                // (d - 1)/(searchDistance - 1) it is 0.5x² + 0.5x plus a jitter of about ±0.01.
                // For searchDistance 11 and d 6, x is 0.5 and the factor is 0.375. A negative
                // value becomes 0.
                float moveFactor = Mathf.Pow(Mathf.Max(0, moveDir2.magnitude - 1) / Mathf.Max(0.1f, searchDistance - 1), 2) *
                    0.5f + Mathf.Max(0, moveDir2.magnitude - 1) / Mathf.Max(0.1f, searchDistance - 1) * 0.5f
                        + mBattleScene.getRandomValue() * 0.02f - 0.01f; //may be 0
                if (moveFactor < 0)
                {
                    moveFactor = 0;
                }
                // Power is moveFactor × drag × 10, capped at 4 × movement. For example, 0.375 with
                // drag 2 gives 7.5, and movement 10 caps it at 40.
                movePower = moveFactor * mRigiBody.drag * 0.25f * 40;
                if (movePower > 40 * ((float)movement * 0.1f))
                {
                    movePower = 40 * ((float)movement * 0.1f);
                }

                // Only the direction is kept, so the size of the push comes from movePower alone.
                // For Teleport the raw vector is passed through with power 1.
                moveDir3 = moveDir3.normalized;
            }
            ToMove(moveDir3, movePower, true);

            yield return new WaitForSeconds(0.1f);

            // The coroutine polls every 0.2 seconds until every monster has stopped, so the next
            // step never starts while bodies are still sliding.
            while (!mBattleScene.CheckAllSteadyMonsterMove())
            {
                yield return new WaitForSeconds(0.2f);
            }

            moveEndUpdate(isBoss);
        }
    }

    /// <summary>
    /// Reports the end of this monster's move to the scene, along with whether it is a boss.
    /// </summary>
    protected void moveEndUpdate(bool isBoss = false){
        mBattleScene.checkMonsterMoveEnd(-1, isBoss);
    }

    /// <summary>
    /// Virtual so subclasses can replace target choice. The base version sends the monster's own AI
    /// type to coinsAI.
    /// </summary>
    protected virtual Vector2 getMovePos()
    {
        return coinsAI(mAI, true);
    }

    protected virtual Vector2 getMovePos(AItype aIType)
    {
        return coinsAI(aIType, true);
    }

    /// <summary>
    /// Returns a move vector for the chosen AI, or zero for "do not move", in which case the caller
    /// attacks in place. Most branches also update lockon. Under heartControl the monster targets
    /// other monsters instead of heroes.
    /// </summary>
    protected Vector2 coinsAI(AItype aIType, bool attackHero)
    {
        for(int i = 0; i < statusList.Count; i++)
        {
            if (statusList != null && statusList[i].theStatus == CoinsStatus.status.heartControl)
            {
                attackHero = false;
            }
        }

        switch(aIType) {
            //逃跑類型
            case AItype.Flee:
                // Flee sums the vectors to every threat within searchDistance and reverses the
                // sum. Its length is max(searchDistance - distance to the nearest target, 0) + 7:
                // with searchDistance 10 and the nearest target 4 away, that is 13 units away from
                // the threats. Without a living lockon it returns zero.
                List<BattleObject> monsterList = GetCoinInDetect(attackHero);

                if(monsterList.Count > 0)
                {
                    Vector2 moveDir = new Vector2(0, 0);
                    Vector2 me = new Vector2(transform.position.x, transform.position.y);

                    for(int i = 0; i < monsterList.Count; i++)
                    {
                        Vector2 p = new Vector2(monsterList[i].transform.position.x, monsterList[i].transform.position.y);
                        moveDir += p - me;
                    }
                    Vector2 dir = moveDir.normalized * -1f;

                    if (attackHero == true)
                    {
                        SearchCloestHero();
                    }
                    else
                    {
                        SearchCloestMonster();
                    }

                    if(lockon != null && lockon.surival == true)
                    {
                        Vector3 jumpDir3 = lockon.transform.position - transform.position;
                        Vector2 jumpDir2 = new Vector2(jumpDir3.x, jumpDir3.y);
                        float jumpPower2 = Mathf.Max((float)searchDistance - jumpDir2.magnitude, 0);
                        jumpPower2 = jumpPower2 + 7;
                        return jumpPower2 * dir;
                    }
                }
                break;
            case AItype.KillWeak:
                // KillWeak estimates damage as attack²/2/defence, kept between 1 and attack and
                // adjusted for element, and divides it by the target's maxHP. The target with the
                // highest fraction wins. For example, attack 100 against defence 200 gives 25,
                // which is 0.5 of a 50 HP target and beats 100 damage on 400 HP (0.25).
                List<BattleObject> killWeakList = GetCoinInDetect(attackHero);

                if(killWeakList.Count > 0)
                {
                    float lastKillPercent = 0;
                    for(int i = 0; i < killWeakList.Count; i++)
                    {
                        float efendsGate = killWeakList[i].defence;
                        float healBarCount = killWeakList[i].maxHP;

                        float damagePoint = (float)attack * (float)attack / 2 / efendsGate;
                        if (damagePoint < 1)
                        {
                            damagePoint = 1;
                        }
                        else if(damagePoint > (float)attack)
                        {
                            damagePoint = (float)attack;
                        }
                        damagePoint = Nature.ElementEffectDamage(this, killWeakList[i], damagePoint);
                        float killPercent = damagePoint / healBarCount;
                        if (i == 0 || lastKillPercent < killPercent)
                        {
                            lastKillPercent = killPercent;
                            lockon = killWeakList[i];
                        }
                    }

                    Vector3 jumpDir3 = lockon.transform.position - transform.position;
                    Vector2 jumpDir2 = new Vector2(jumpDir3.x, jumpDir3.y);
                    return jumpDir2;
                }
                break;
            case AItype.Ranger:

                // Ranger first refreshes lockon, then looks for points from which two heroes could
                // be hit together.
                if (attackHero == true)
                {
                    SearchCloestHero();
                }
                else
                {
                    SearchCloestMonster();

                }

                List<Heros> geAllHero = TempSceneController.GetInstance().getActiveHeroList();

                float[] RIP = new float[geAllHero.Count];
                for (int i = 0; i < RIP.Length; i++)
                {
                    RIP[i] = Vector2.Distance(transform.position, geAllHero[i].transform.position);
                }

                for (int i = 0; i < RIP.Length - 1; ++i)
                {

                    int min = i;
                    for (int j = i + 1; j < RIP.Length; ++j)
                    {
                        if (RIP[min] > RIP[j])
                            min = j;
                    }
                    if (min != i)
                    {
                        float temp = RIP[min];
                        RIP[min] = RIP[i];
                        RIP[i] = temp;
                    }
                }

                List<Heros> Finallyy = geAllHero;

                for (int i = 0; i < RIP.Length; i++)
                {
                    for (int j = 0; j < geAllHero.Count; j++)
                    {
                        if (Vector2.Distance(transform.position, geAllHero[i].transform.position) == RIP[i])
                        {
                            Finallyy[i] = geAllHero[i];
                        }
                    }


                }

                // For each pair of heroes closer than mRangeFactor, the two points at distance r
                // from both heroes are found on their perpendicular bisector, with r = (range1 +
                // range2)/4 and an offset of sqrt(r² - (d/2)²). The one nearer the monster is
                // kept. For heroes 4 apart and r = 2.5, the offset is 1.5.
                lockp.Clear();
                Vector2 dirr = new Vector2(0, 0);

                foreach (var Point in Finallyy)
                {
                    foreach (var TotalHeros in TempSceneController.GetInstance().getActiveHeroList())
                    {

                        Vector2 MyPoint = new Vector2(Point.transform.position.x, Point.transform.position.y);
                        Vector2 targetPoint = new Vector2(TotalHeros.transform.position.x, TotalHeros.transform.position.y);

                        if (MyPoint != targetPoint)
                        {
                            float PointDistance = Vector2.Distance(MyPoint, targetPoint);
                            if (PointDistance < mRangeFactor)
                            {
                                Vector2 midPoint = (targetPoint - MyPoint) * 0.5f + MyPoint;

                                float radius = (((float)mRangeFactor / 2 + (float)mRangeFactor2 / 2 )/2);

                                Vector2 disMyPoint = (MyPoint - midPoint).normalized;
                                Vector2 disTargetPoint = (targetPoint - midPoint).normalized;


                                float centerOffset = Mathf.Sqrt(Mathf.Max(0, Mathf.Pow(radius, 2) - Mathf.Pow(Vector2.Distance(targetPoint, midPoint), 2)));

                                Vector2 center1 = new Vector2(disMyPoint.y * centerOffset + midPoint.x, disTargetPoint.x * centerOffset + midPoint.y);
                                Vector2 center2 = new Vector2(disTargetPoint.y * centerOffset + midPoint.x, disMyPoint.x * centerOffset + midPoint.y);

                                if (Vector2.Distance(transform.position, center1) < Vector2.Distance(transform.position, center2))
                                {
                                    dirr = center1;

                                }
                                else
                                {
                                    dirr = center2;
                                }


                                lockp.Add(dirr);
                            }
                        }

                    }
                }

                List<Vector2> Allmpp = lockp;

                float[] RIP2 = new float[Allmpp.Count];
                for (int i = 0; i < RIP2.Length; i++)
                {
                    RIP2[i] = Vector2.Distance(transform.position, Allmpp[i]);
                }

                for (int i = 0; i < RIP2.Length - 1; ++i)
                {

                    int min = i;
                    for (int j = i + 1; j < RIP2.Length; ++j)
                    {
                        if (RIP2[min] > RIP2[j])
                            min = j;
                    }
                    if (min != i)
                    {
                        float temp = RIP2[min];
                        RIP2[min] = RIP2[i];
                        RIP2[i] = temp;
                    }
                }

                // Candidate points ordered by distance from the monster, nearest first. lockp is
                // replaced by this list, so mlockP gives the nearest point.
                List<Vector2> FinallyMC = Allmpp.OrderBy(p => Vector2.Distance(transform.position, p)).ToList();

                for (int i = 0; i < RIP2.Length; i++)
                {
                    for (int j = 0; j < Allmpp.Count; j++)
                    {
                        if (Vector2.Distance(transform.position, Allmpp[i]) == RIP2[i])
                        {
                            FinallyMC[i] = Allmpp[i];
                        }

                        lockp = FinallyMC;

                    }

                }




                // With a candidate point, the monster heads to the nearest one; otherwise it heads
                // straight for a living lockon. Normalising and multiplying by the length returns
                // the plain vector.
                if (lockp != null && mlockP != new Vector2(999, 999))
                {

                    Vector2 att = transform.position;
                    Vector2 jumpPowerr = mlockP - att;
                    float jumpPower2 = jumpPowerr.magnitude;
                    return jumpPowerr.normalized * jumpPower2;
                }
                if (lockon != null && lockon.surival == true)
                {
                    Vector2 att = transform.position;
                    Vector2 jumpPowerr = (Vector2)lockon.transform.position - att;
                    float jumpPower2 = jumpPowerr.magnitude;
                    return jumpPowerr.normalized * jumpPower2;
                }
                break;
            case AItype.StayPosition:
                // StayPosition always steers back to its anchor. Once there the vector is zero, so
                // the monster attacks without moving.
                Vector3 stayDir3 = mStayPosition - transform.position;
                Vector2 stayDir2 = new Vector2(stayDir3.x, stayDir3.y);
                return stayDir2;
            case AItype.FleeIfDanger:
                // Below 30% of maximum HP the monster flees, otherwise it uses the normal branch.
                // For example, 250 of 1000 HP is 0.25 and leads to fleeing.
                float percent = (float)hP / (float)maxHP;
                if(percent < 0.3f)
                {//flee
                    return coinsAI(AItype.Flee, attackHero);
                }
                else
                {//normal
                    return coinsAI(AItype.Normal, attackHero);
                }

            case AItype.AttackNpc:
                // The NPC search runs only while attacking heroes. Under heartControl the monster
                // keeps whatever lockon it already has.
                if (attackHero == true)
                {
                    SearchCloestHeroNpc();
                }
                if(lockon != null && lockon.surival == true)
                {
                    Vector3 jumpDir33 = lockon.transform.position - transform.position;
                    Vector2 jumpDir22 = new Vector2(jumpDir33.x, jumpDir33.y);
                    return jumpDir22;
                }
                break;
            case AItype.Teleport:
                // Teleport returns a world position one unit short of the target along the line
                // from the monster, not a displacement. The move code passes it through
                // unnormalised with power 1 for this AI.
                if (attackHero)
                {
                    SearchCloestHero();
                }
                else
                {
                    SearchCloestMonster();
                }

                if(lockon != null && lockon.surival == true)
                {
                    Vector3 jumpDir33 = lockon.transform.position - transform.position;
                    jumpDir33 = jumpDir33.normalized;

                    Vector2 jumpPos = new Vector2(lockon.transform.position.x - jumpDir33.x, lockon.transform.position.y - jumpDir33.y);
                    return jumpPos;
                }
                break;
            case AItype.FindDisappearProps:
                {
                    // Picks the nearest active prop of type MONSTER_DISAPPEAR and returns the
                    // vector from the monster to it.
                    List<Props> propsCandidate = PropsController.getInstance().propsList;

                    Vector2 dir = Vector2.zero;
                    float distance = 9999999;
                    for(int i = 0; i < propsCandidate.Count; i++)
                    {
                        if(propsCandidate[i].gameObject.activeSelf && propsCandidate[i].propsType == Stage.PropsType.MONSTER_DISAPPEAR)
                        {
                            float distanceCheck = Vector2.Distance(propsCandidate[i].transform.position, transform.position);
                            if(distanceCheck < distance)
                            {
                                distance = distanceCheck;
                                dir = propsCandidate[i].transform.position;
                            }
                        }
                    }
                    return dir - (Vector2)transform.position;
                }


                //AItype.Normal

            default:
                // Default branch, also used by Normal: the vector to the nearest living target
                // within searchDistance, or zero if there is none.
                if (attackHero == true)
                {
                    SearchCloestHero();
                }
                else
                {
                    SearchCloestMonster();
                }

                if(lockon != null && lockon.surival == true)
                {
                    Vector3 jumpDir3 = lockon.transform.position - transform.position;
                    Vector2 jumpDir2 = new Vector2(jumpDir3.x, jumpDir3.y);
                    return jumpDir2;
                }
                break;
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Move step of a normal action. It uses the same force formula as the other MonsterMove, based
    /// on the monster's own AI, and after every monster settles it attacks.
    /// </summary>
    protected virtual IEnumerator MonsterMove(float startCheck, Vector2 moveDir2, bool isActionAgain=false)
    {
        BattleFieldCamera.getInstance().objectMove(this);
        yield return new WaitForSeconds(startCheck);

        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_swipe");
        MoveFrictionTrace();

        float movePower = 1;
        Vector2 moveDir3 = moveDir2;
        if(mAI != AItype.Teleport)
        {
            float moveFactor = Mathf.Pow(Mathf.Max(0, moveDir2.magnitude - 1) / Mathf.Max(0.1f, searchDistance - 1), 2) * 0.5f + Mathf.Max(0, moveDir2.magnitude - 1) / Mathf.Max(0.1f, searchDistance - 1) * 0.5f + mBattleScene.getRandomValue() * 0.02f - 0.01f; //may be 0
            if (moveFactor < 0)
            {
                moveFactor = 0;
            }
            movePower = moveFactor * mRigiBody.drag * 0.25f * 40;
            if (movePower > 40 * ((float)movement * 0.1f))
            {
                movePower = 40 * ((float)movement * 0.1f);
            }

            moveDir3 = moveDir3.normalized;
        }
        ToMove(moveDir3, movePower, true);

        yield return new WaitForSeconds(0.1f);

        while (!mBattleScene.CheckAllSteadyMonsterMove())
        {
            yield return new WaitForSeconds(0.2f);
        }

        moveEndUpdate(isBoss);

        // 原始攻擊
        MonsterAttack(isActionAgain);
    }

    /// <summary>
    /// Entry point that lets other code start the attack step without the move.
    /// </summary>
    public void MonsterAttack(bool isActionAgain = false)
    {
        StartCoroutine(ProgressMonsterAttack(isActionAgain));
    }

    /// <summary>
    /// Resolves one attack. It leaves if the monster is flagged to go, waits for all bodies to
    /// settle, runs magic circle and props hooks, collects targets, plays the camera and attack
    /// animation, and ends the action unless this is an extra action.
    /// </summary>
    protected virtual IEnumerator ProgressMonsterAttack(bool isActionAgain=false)
    {
        if (willDisappear && surival)
        {
            attackEffectController.playFleeEffect(transform.position);
            gameObject.SetActive(false);
            mSurival = false;
            EndSelfRound();
            yield break;
        }
        // A second settle wait covers attacks that start without a move.
        while (!mBattleScene.CheckAllSteadyMonsterMove())
        {
            yield return new WaitForSeconds(0.2f);
        }

        //機關與魔法陣效果
        if (mBattleScene.magicCircleController != null)
        {
            // Magic circle and props hooks run before targets are collected, so changes they make
            // to stats or positions count for this attack.
            mBattleScene.magicCircleController.onMonsterBeforeAttack(this);
        }
        if (mBattleScene.propsController != null)
        {
            mBattleScene.propsController.beforeAttack(this);
        }

        checkTeamInRangeBuffPassive();

        // A dead, stunned or frozen monster skips target collection and goes straight to the
        // cleanup branch at the end.
        bool skipAction = false;
        //被昏迷
        if (mHP <= 0 || CheckStatus(CoinsStatus.status.Stunned) || CheckStatus(CoinsStatus.status.Frozen))
        {
            skipAction = true;
        }
        if (!skipAction)
        {
            // A fresh list per attack, so duplicates from earlier attacks cannot carry over.
            attackHerosList = new List<BattleObject>();

            List<Heros> tempEnemyList = mBattleScene.heroesList;
            inHeroRangeBuffPassive(tempEnemyList);
            for (int i = 0; i < tempEnemyList.Count; i++)
            {
                if (tempEnemyList[i] == null || tempEnemyList[i].surival == false || tempEnemyList[i].gameObject.activeSelf == false)
                {
                    continue;
                }

                // A hero in range may dodge: with chance mPassiveIgnoreAttackPercent it is
                // skipped, and each ignoreReturn passive may then hurt this monster. returnP
                // defaults to 1 and returnDmg to 0, so with attack 200 and returnDmg 0.5 the
                // monster takes 100 in the hero's element. A hero that does not dodge is added
                // once, twice or three times according to the sweet-distance hit count.
                if (Ranger.CheckInRange(this, tempEnemyList[i]))
                {
                    tempEnemyList[i].inMonsterRangeBuffPassive(this);

                    if (tempEnemyList[i].mPassiveIgnoreAttackPercent > 0 && mBattleScene.getRandomValue() < tempEnemyList[i].mPassiveIgnoreAttackPercent)
                    {
                        foreach (PassiveSkills skill in tempEnemyList[i].passiveList)
                        {
                            Dictionary<string, object> skillParam = (Dictionary<string, object>)skill.param;
                            if (skillParam.ContainsKey("ignoreReturn")) {
                                Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["ignoreReturn"]);
                                float ignoreP = pSkill.ContainsKey("returnP") ? Parser.JsonParse<float>(pSkill["returnP"]) : 1f;
                                float returnDmg = pSkill.ContainsKey("returnDmg") ? Parser.JsonParse<float>(pSkill["returnDmg"]) : 0f;

                                if (mBattleScene.getRandomValue() <= ignoreP)
                                {
                                    float thisDmg = (float)attack * returnDmg;
                                    Attacked(tempEnemyList[i].element, thisDmg, false, isBlock(), true);
                                }
                            }
                        }
                    }
                    else
                    {
                        attackHerosList.Add(tempEnemyList[i]);
                        int hitCount = Ranger.CheckInSweetDistance(this, tempEnemyList[i]);
                        if (hitCount > 1)
                        {
                            attackHerosList.Add(tempEnemyList[i]);
                            if (hitCount > 2)
                            {
                                attackHerosList.Add(tempEnemyList[i]);
                            }
                        }
                    }
                }
            }

            // Hero NPCs use the same range, dodge and hit-count rules as heroes, without the
            // range-buff call.
            List<HeroNpc> heroNpcList = TempSceneController.GetInstance().heroNpcList;
            for (int i = 0; i < heroNpcList.Count; i++)
            {
                if (heroNpcList[i] == null || heroNpcList[i].surival == false || heroNpcList[i].gameObject.activeSelf == false)
                {
                    continue;
                }

                if (Ranger.CheckInRange(this, heroNpcList[i]))
                {
                    if (heroNpcList[i].mPassiveIgnoreAttackPercent > 0 && mBattleScene.getRandomValue() < heroNpcList[i].mPassiveIgnoreAttackPercent)
                    {
                        foreach (PassiveSkills skill in heroNpcList[i].passiveList)
                        {
                            Dictionary<string, object> skillParam = (Dictionary<string, object>)skill.param;
                            if (skillParam.ContainsKey("ignoreReturn")) {
                                Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["ignoreReturn"]);
                                float ignoreP = pSkill.ContainsKey("returnP") ? Parser.JsonParse<float>(pSkill["returnP"]) : 1f;
                                float returnDmg = pSkill.ContainsKey("returnDmg") ? Parser.JsonParse<float>(pSkill["returnDmg"]) : 0f;

                                if (mBattleScene.getRandomValue() <= ignoreP)
                                {
                                    float thisDmg = (float)attack * returnDmg;
                                    Attacked(heroNpcList[i].element, thisDmg, false, isBlock(), true);
                                }
                            }
                        }
                    }
                    else
                    {
                        attackHerosList.Add(heroNpcList[i]);
                        int hitCount = Ranger.CheckInSweetDistance(this, heroNpcList[i]);
                        if (hitCount > 1)
                        {
                            attackHerosList.Add(heroNpcList[i]);
                            if (hitCount > 2)
                            {
                                attackHerosList.Add(heroNpcList[i]);
                            }
                        }
                    }
                }
            }

            // Summons in range are notified through inMonsterRangeBuffPassive and added with the
            // same sweet-distance multiplicity.
            List<Summon> summonsList = TempSceneController.GetInstance().summonsList;
            for (int i = 0; i < summonsList.Count; i++)
            {
                if (summonsList[i] == null || summonsList[i].surival == false || summonsList[i].gameObject.activeSelf == false)
                {
                    continue;
                }

                if (Ranger.CheckInRange(this, summonsList[i]))
                {
                    summonsList[i].inMonsterRangeBuffPassive(this);

                    if (mPassiveIgnoreAttackPercent > 0 && mBattleScene.getRandomValue() < mPassiveIgnoreAttackPercent)
                    {
                        foreach (PassiveSkills skill in summonsList[i].passiveList)
                        {
                            Dictionary<string, object> skillParam = (Dictionary<string, object>)skill.param;
                            if (skillParam.ContainsKey("ignoreReturn")) {
                                Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["ignoreReturn"]);
                                float ignoreP = pSkill.ContainsKey("returnP") ? Parser.JsonParse<float>(pSkill["returnP"]) : 1f;
                                float returnDmg = pSkill.ContainsKey("returnDmg") ? Parser.JsonParse<float>(pSkill["returnDmg"]) : 0f;

                                if (mBattleScene.getRandomValue() <= ignoreP)
                                {
                                    float thisDmg = (float)attack * returnDmg;
                                    Attacked(summonsList[i].element, thisDmg, false, isBlock(), true);
                                }
                            }
                        }
                    }
                    else
                    {
                        attackHerosList.Add(summonsList[i]);
                        int hitCount = Ranger.CheckInSweetDistance(this, summonsList[i]);
                        if (hitCount > 1)
                        {
                            attackHerosList.Add(summonsList[i]);
                            if (hitCount > 2)
                            {
                                attackHerosList.Add(summonsList[i]);
                            }
                        }
                    }
                }
            }

            // Attackable props come from the props controller. Return damage is checked only for
            // props that are Coins, since only those have passives.
            if (TempSceneController.GetInstance().propsController != null)
            {
                List<BattleObject> propsList = TempSceneController.GetInstance().propsController.enemyCanAttackList;
                for (int i = 0; i < propsList.Count; i++)
                {
                    if (propsList[i] == null || propsList[i].isDie() || propsList[i].gameObject.activeSelf == false)
                    {
                        continue;
                    }
                    if (Ranger.CheckInRange(this, propsList[i]))
                    {
                        if (mPassiveIgnoreAttackPercent > 0 && mBattleScene.getRandomValue() < mPassiveIgnoreAttackPercent)
                        {
                            if (propsList[i] is Coins)
                            foreach (PassiveSkills skill in (propsList[i] as Coins).passiveList)
                            {
                                Dictionary<string, object> skillParam = (Dictionary<string, object>)skill.param;
                                if (skillParam.ContainsKey("ignoreReturn")) {
                                    Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["ignoreReturn"]);
                                    float ignoreP = pSkill.ContainsKey("returnP") ? Parser.JsonParse<float>(pSkill["returnP"]) : 1f;
                                    float returnDmg = pSkill.ContainsKey("returnDmg") ? Parser.JsonParse<float>(pSkill["returnDmg"]) : 0f;

                                    if (mBattleScene.getRandomValue() <= ignoreP)
                                    {
                                        float thisDmg = (float)attack * returnDmg;
                                        Attacked((propsList[i] as Coins).element, thisDmg, false, isBlock(), true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            attackHerosList.Add(propsList[i]);
                            int hitCount = Ranger.CheckInSweetDistance(this, propsList[i]);
                            if (hitCount > 1)
                            {
                                attackHerosList.Add(propsList[i]);
                                if (hitCount > 2)
                                {
                                    attackHerosList.Add(propsList[i]);
                                }
                            }
                        }
                    }
                }
            }

            // Status-driven targeting: Confusion adds other monsters in range alongside the
            // heroes, while heartControl clears the list and targets only other monsters. Under
            // heartControl a dodging monster is just skipped, with no return damage.
            if (CheckStatus(CoinsStatus.status.Frozen) == false)
            {
                foreach (CoinsStatus status in statusList)
                {
                    if (status.theStatus == CoinsStatus.status.Confusion)//令怪物混亂
                    {

                        List<Monster> tempMonsterList = mBattleScene.monstersList;
                        for (int i = 0; i < tempMonsterList.Count; i++)
                        {
                            if (tempMonsterList[i] != this)
                            {
                                if (tempMonsterList[i] == null || tempMonsterList[i].surival == false || tempMonsterList[i].gameObject.activeSelf == false)
                                {
                                    continue;
                                }

                                if (Ranger.CheckInRange(this, tempMonsterList[i]))
                                {
                                    if (tempMonsterList[i].mPassiveIgnoreAttackPercent > 0 && mBattleScene.getRandomValue() < tempMonsterList[i].mPassiveIgnoreAttackPercent)
                                    {
                                        foreach (PassiveSkills skill in tempMonsterList[i].passiveList)
                                        {
                                            Dictionary<string, object> skillParam = (Dictionary<string, object>)skill.param;
                                            if (skillParam.ContainsKey("ignoreReturn")) {
                                                Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["ignoreReturn"]);
                                                float ignoreP = pSkill.ContainsKey("returnP") ? Parser.JsonParse<float>(pSkill["returnP"]) : 1f;
                                                float returnDmg = pSkill.ContainsKey("returnDmg") ? Parser.JsonParse<float>(pSkill["returnDmg"]) : 0f;

                                                if (mBattleScene.getRandomValue() <= ignoreP)
                                                {
                                                    float thisDmg = (float)attack * returnDmg;
                                                    Attacked(tempMonsterList[i].element, thisDmg, false, isBlock(), true);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        attackHerosList.Add(tempMonsterList[i]);
                                        int hitCount = Ranger.CheckInSweetDistance(this, tempMonsterList[i]);
                                        if (hitCount > 1)
                                        {
                                            attackHerosList.Add(tempMonsterList[i]);
                                            if (hitCount > 2)
                                            {
                                                attackHerosList.Add(tempMonsterList[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (status.theStatus == CoinsStatus.status.heartControl)
                    {
                        attackHerosList.Clear();
                        List<Monster> tempMonsterList = mBattleScene.monstersList;
                        for (int i = 0; i < tempMonsterList.Count; i++)
                        {
                            if (tempMonsterList[i] != this)
                            {
                                if (tempMonsterList[i] == null || tempMonsterList[i].surival == false || tempMonsterList[i].gameObject.activeSelf == false)
                                {
                                    continue;
                                }

                                if (Ranger.CheckInRange(this, tempMonsterList[i]))
                                {
                                    if (tempMonsterList[i].mPassiveIgnoreAttackPercent > 0 && mBattleScene.getRandomValue() < tempMonsterList[i].mPassiveIgnoreAttackPercent)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        attackHerosList.Add(tempMonsterList[i]);
                                        int hitCount = Ranger.CheckInSweetDistance(this, tempMonsterList[i]);
                                        if (hitCount > 1)
                                        {
                                            attackHerosList.Add(tempMonsterList[i]);
                                            if (hitCount > 2)
                                            {
                                                attackHerosList.Add(tempMonsterList[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }

            // The count includes sweet-distance duplicates and is taken before the mage doubling
            // below.
            numOfAttackEnemies = attackHerosList.Count;

            // A mage with a single target has that target added twice, so the list goes from 1
            // entry to 2.
            if (attackHerosList.Count == 1 && attackType == AttackType.MAGE)
            {
                attackHerosList.Add(attackHerosList[0]);
            }

            if (attackHerosList.Count > 0)
            {
                int attackCount = attackHerosList.Count;
                BattleUIController.getInstance().setMonsterTurn(false);
                StatisticController.GetInstance().AddToBattleStat(BattleStatName.Number_Of_BeingAttacked, attackHerosList.Count);
                if (isBoss)
                {
                    StatisticController.GetInstance().AddToBattleStat(BattleStatName.Hit_By_Boss, attackHerosList.Count);
                }

                // The camera call returns how long its framing takes, and the attack waits that
                // long before animating.
                yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterAttack(this, attackHerosList));

                mDisplayController.HideCanAttack();
                // Waits for the Gogogo coroutine and then for the animator's finish flag, polling
                // once per frame.
                yield return StartCoroutine(tempAttackAnimator.Gogogo(this, attackHerosList));
                while (!tempAttackAnimator.GetFinishAnimationAttack())
                {
                    yield return 0;
                }

                attackHerosList = new List<BattleObject>();

                // The count passed on is taken before the list is cleared and includes duplicates
                // and the mage doubling.
                AfterAttack(attackCount);

            }
            else
            {
                mDisplayController.HideCanAttack();
                yield return new WaitForSeconds(0.25f);
            }

            // An extra action skips EndAction, so the round is not reported as ended twice.
            if (!isActionAgain)
            {
                EndAction();
            }

            yield break;
        }
        // Cleanup for a skipped action: the camera stops following, the face returns to normal and
        // the attack base is hidden before the round ends.
        BattleFieldCamera.getInstance().removeTarget(this);
        mDisplayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
        yield return new WaitForSeconds(0.2f);
        mDisplayController.HideCanAttack();
        if (!isActionAgain)
        {
            EndAction();
        }
    }

    /// <summary>
    /// Statuses receive OnEndAction through a copied list, so they can change statusList safely,
    /// and then the round ends.
    /// </summary>
    public virtual void EndAction()
    {
		List<CoinsStatus> statusTempList = new List<CoinsStatus> ();
		statusTempList.AddRange (statusList);
		foreach (CoinsStatus status in statusTempList) {
			status.OnEndAction();
		}
        StartCoroutine(_EndSelfRound());
    }

    /// <summary>
    /// The round is ended before the magic circle effect is reset.
    /// </summary>
    protected virtual IEnumerator _EndSelfRound()
    {
        EndSelfRound();
        ResetMagicCircleEffect();
        yield return 0;
    }

    public override void resetRoundPassiveBuff()
    {
        base.resetRoundPassiveBuff();
    }

    /// <summary>
    /// Sets lockon to the nearest hero NPC within searchDistance, counting the boundary itself. A
    /// dead lockon is cleared first. When no NPC is in range the method returns and lockon stays as
    /// it is, which may be null.
    /// </summary>
    public virtual void SearchCloestHeroNpc()
    {
        List<HeroNpc> heroNpcList = mBattleScene.heroNpcList;
        int targetIndex = -1;
        float closestDistance = 90000;

        if (lockon != null && lockon.surival == false)
        {
            lockon = null;
        }

        for (int i = 0; i < heroNpcList.Count; i++)
        {

            Vector2 p1 = new Vector2(heroNpcList[i].transform.position.x, heroNpcList[i].transform.position.y);

            Vector2 p2 = new Vector2(transform.position.x, transform.position.y);

            float distance = Vector2.Distance(p1, p2);

            if (distance > searchDistance)
            {
                continue;
            }

            if (targetIndex == -1)
            {
                closestDistance = distance;
                targetIndex = i;
            }
            else
            {
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    targetIndex = i;
                }
            }

        }		
        if (targetIndex == -1)
        {
            return;
        }

        HeroNpc heroNpc = heroNpcList[targetIndex];

        // Both branches set lockon to the nearest NPC, so a new target always replaces the old
        // one.
        if (lockon != null && lockon != heroNpc)
        {
            lockon = heroNpc;
        }
        else if (lockon == null)
        {
            lockon = heroNpc;
        }
    }

    /// <summary>
    /// Same as the NPC search but over monsters other than this one. Distance is the only filter
    /// applied.
    /// </summary>
    public virtual void SearchCloestMonster()
    {
        List<Monster> monsterList = mBattleScene.monstersList;
        int targetIndex = -1;
        float closestDistance = 90000;

        if (lockon != null && lockon.surival == false)
        {
            lockon = null;
        }

        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i] != this)
            {
                Vector2 p1 = new Vector2(monsterList[i].transform.position.x, monsterList[i].transform.position.y);
                Vector2 p2 = new Vector2(transform.position.x, transform.position.y);

                float distance = Vector2.Distance(p1, p2);

                if (distance > searchDistance)
                {
                    continue;
                }

                if (targetIndex == -1)
                {
                    closestDistance = distance;
                    targetIndex = i;
                }
                else
                {
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        targetIndex = i;
                    }
                }
            }


        }

        if (targetIndex == -1)
        {
            return;
        }

        Monster monster = monsterList[targetIndex];

        if (lockon != null && lockon != monster)
        {
            lockon = monster;
        }
        else if (lockon == null)
        {
            lockon = monster;
        }
    }

    /// <summary>
    /// Sets lockon to the nearest attackable hero within searchDistance. A dead lockon is cleared
    /// first, and when nothing is in range lockon stays as it is.
    /// </summary>
    public virtual void SearchCloestHero()
    {
        List<BattleObject> heroList = mBattleScene.getCanAttackHeroList();
        
        BattleObject target = null; 
        BattleObject antiCody = null;
        float closestDistance = 90000;

        if (lockon != null && lockon.surival == false)
        {
            lockon = null;
        }

        // Taunt narrows the candidates to the linked object alone, so the distance test below
        // decides only whether it is close enough.
        if (CheckStatus(CoinsStatus.status.Taunt))
        {
            BattleObject monster = linktarget;
            heroList.Clear();
            heroList.Add(monster);
        }
			


        if (heroList.Count > 0)
        {
            // Heroes whose passive has a "lastTarget" key are passed over: the first such hero
            // found is remembered and removed, and the search runs again. It falls back to that
            // hero only when no other is in range. For example, hero A (2 away, lastTarget) and
            // hero B (5 away) lead to B; A alone leads to A.
            do {
                for (int i = 0; i < heroList.Count; i++)
                {
                    if (heroList [i] == null)
                        continue;
                    Vector2 me = new Vector2 (heroList [i].transform.position.x, heroList [i].transform.position.y);
                    Vector2 target_2 = new Vector2 (transform.position.x, transform.position.y);

                    float distance = Vector2.Distance (me, target_2);

                    if (distance > searchDistance) {
                        continue;
                    }

                    if (target == null) {
                        closestDistance = distance;
                        target = heroList [i];

                    } else {

                        if (distance < closestDistance) {
                            closestDistance = distance;
                            target = heroList [i];
                        }
                    }
                }

                if (target == null){
                    break;
                }else if (target is Coins) {
                    foreach (PassiveSkills skill in ((Coins)target).passiveList)
                    {
                        Dictionary<string, object> skillParam = (Dictionary<string, object>)skill.param;
                        if (skillParam.ContainsKey("lastTarget")) {
                            if (antiCody == null) {
                                antiCody = target;
                            }
                            heroList.Remove (target);
                            target = null;
                        }
                    }
                }
            } while (heroList.Count > 0 && target == null);

            if (target == null && antiCody != null) {
                target = antiCody;
            }
        }

        if (target == null){
            return;
        }

        BattleObject hero = target;

        if (lockon != null && lockon != hero)
        {
            lockon = hero;
        }
        else if (lockon == null)
        {
            lockon = hero;
        }
    }

    /// <summary>
    /// Besides the base end, this tells the scene that one more monster has finished and clears the
    /// per-round damage record.
    /// </summary>
    public override void EndSelfRound()
    {
        base.EndSelfRound();
        mBattleScene.ReportOneMonsterEndAction();
        attackedMeDict.Clear();
    }

    /// <summary>
    /// Sets the countdown and refreshes the display when a display controller exists.
    /// </summary>
    public virtual void SetRemainRound(ObscuredInt targetRound)
    {
        mRemainRound = targetRound;
        if (mDisplayController != null)
        {
            mDisplayController.UpdateRemainRound((int)mRemainRound);
        }
    }

    /// <summary>
    /// Works like ResetRemainRound but uses mSkillCDFactor. The result may be 0 and the display is
    /// not refreshed; UpdateRemainSkillCD does that. A FixCD monster other than a Ghost gets
    /// roundFactor truncated, at least 1.
    /// </summary>
    public void ResetRemainSkillCD()
    {
        if(!(this is Ghost))
        {
            if(paramData.ContainsKey("FixCD"))
            {
                if((bool)paramData["FixCD"])
                {
                    SetRemainRound((int)(float)roundFactor);
                    if ((int)mRemainRound<1)
                    {
                        mRemainRound = 1;
                    }
                    return;
                }
            }
        }
        else {
            mRemainRound = 1;
        }
        // The count of living heroes scales the countdown, so a full party gives the monster more
        // rounds before it acts.
        TempSceneController tempScene = TempSceneController.GetInstance();
        int activeHeroCount = 0;
        List<Heros> list = tempScene.heroesList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].surival)
            {
                activeHeroCount++;
            }
        }
        // If every hero is dead, all non-null heroes are counted instead, so the count does not
        // collapse to zero.
        if (activeHeroCount == 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    activeHeroCount++;
                }
            }
        }
        // For example, a factor of 1.5 with 3 living heroes gives (int)4.5, which is 4. Anything
        // under 1 becomes 0 here, whereas ResetRemainRound uses 1.
        mRemainRound = (int)((float)mSkillCDFactor * activeHeroCount);
        if ((int)mRemainRound<1)
        {
            mRemainRound = 0;
        }
    }

    /// <summary>
    /// Pushes the current countdown to the display, for use after ResetRemainSkillCD, which does
    /// not.
    /// </summary>
    public void UpdateRemainSkillCD()
    {
        if (mDisplayController != null)
        {
            mDisplayController.UpdateRemainRound((int)mRemainRound);
        }
    }

    /// <summary>
    /// Sets the countdown to roundFactor times the number of living heroes, truncated and at least
    /// 1, and updates the display. With FixCD true (not for a Ghost) it is roundFactor alone. For
    /// example, 2 × 3 heroes gives 6, and 0.2 × 3 = 0.6 truncates to 0 and is raised to 1.
    /// </summary>
    public virtual void ResetRemainRound()
    {
        if (!(this is Ghost))
        {
            if (paramData.ContainsKey("FixCD"))
            {
                if ((bool)paramData["FixCD"])
                {
                    SetRemainRound((int)(float)roundFactor);
                    if ((int)mRemainRound < 1)
                    {
                        mRemainRound = 1;
                    }
                    return;
                }
            }
        }
        else {
            mRemainRound = 1;
        }
        TempSceneController tempScene = TempSceneController.GetInstance();
        int activeHeroCount = 0;
        List<Heros> list = tempScene.heroesList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].surival)
            {
                activeHeroCount++;
            }
        }
        if (activeHeroCount == 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    activeHeroCount++;
                }
            }
        }
        mRemainRound = (int)((float)roundFactor * activeHeroCount);
        if ((int)mRemainRound<1)
        {
            mRemainRound = 1;
        }
        if (mDisplayController != null)
        {
            mDisplayController.UpdateRemainRound((int)mRemainRound);
        }
    }

    /// <summary>
    /// Adds to the countdown with no clamp and no display update. theState is not read.
    /// </summary>
    public void AddRemainRound(int number, CoinsStatus theState)
    {
        mRemainRound += number;
    }

    /// <summary>
    /// Plays the death: an overkill plays its own animation and soul effect toward the current
    /// hero. The optional props type and death blast are then read from paramData, the visuals are
    /// restored for reuse, and the object is deactivated.
    /// </summary>
    protected override IEnumerator DieAnim()
    {
        if(mBattleScene.overKillMonsterList.Contains(this))
        {
            GetComponent<Animation>().Play("OverKillDieAnim");
            overKillEffect.gameObject.SetActive(false);
            overKillEffect = null;

            attackEffectController.playOverPowerSoul(this, mBattleScene.heroesList[(int)mBattleScene.currentHeroID]);
        }
        else
        {
            GetComponent<Animation>().Play("MonsterDie");
        }

        SetHurtFace();
        yield return new WaitForSeconds(0.5f);
        // PPtype must be read before the blast, because the blast compares prop types against it.
        if(paramData.ContainsKey("propsType")){
            PPtype = Convert.ToSingle(paramData["propsType"]);
        }
        if(paramData.ContainsKey("DieBomb")){
            
             // DieBomb is a multiplier on base attack. Each hero caught takes mAtk × Dmg, so base
             // attack 50 with DieBomb 2 gives 100 per hero.
             float Dmg = Convert.ToSingle(paramData["DieBomb"]);
            float ownrange = mRangeFactor;

            // The range is widened to 10 so getHeroInRange reaches far, and restored at the end of
            // this block. getHeroInRange can also roll dodges and trigger return damage.
            mRangeFactor = 10;
            List<Heros> herorange = getHeroInRange();
            List<BattleObject> Pprops = isCollideTarget;

            if (herorange != null) {
                mDisplayController.DisplayCanAttack();
                yield return new WaitForSeconds(0.2f);
                for (int i = 0; i < herorange.Count; i++)
                {
                    if (herorange[i]!=null &&  Dmg > 0){
                        herorange[i].Attacked(this, (float)mAtk * Dmg , false, herorange[i].isBlock(), false);

                        if (Pprops != null)
                        {
                            for (int pp = 0; pp < Pprops.Count; pp++)
                            {
								// Only PropsHpObject props whose type equals PPtype are hit, with
								// 1000 damage and realDamage turned off first.
								if (Pprops [pp] is PropsHpObject && (Pprops [pp] as PropsHpObject).type == PPtype){
                                    ((PropsHpObject)Pprops[pp]).realDamage = false;
                                    Pprops[pp].Damage(1000f, DamageText.DamageType.NORMAL, Nature.Element.NO, null, true, false);
                                }

                            }
                        }
                    }
                }
            }

            mRangeFactor = ownrange;
        }

        // Scale, collider, HP bar and colours are reset so the pooled object is ready for Revive
        // or reuse before it is switched off.
        transform.localScale = new Vector3(1,1,1);
        
        GetComponent<CircleCollider2D>().enabled = true;
        HpBar.gameObject.SetActive(true);
        displayController.CoinFaceSprite.color= new Color(1, 1, 1, 1);
        objectDisplay.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// For a surviving monster, StartEffect is started with waveEnter true, so the scene hears of
    /// the wave entry when it finishes. This coroutine returns without waiting for it.
    /// </summary>
    public virtual IEnumerator BeforeStartEffect(bool waveEnter = false, float delay = 0)
    {
        if (surival)
        {
            StartCoroutine(StartEffect(true));
        }
        yield return 0;
    }

    /// <summary>
    /// Spawn appearance. An optional delay hides the monster at scale zero. Bosses and normal
    /// monsters then play different scale animations, the HP bar and icon are shown, the default
    /// statuses are applied, and the after-effect and wave report follow.
    /// </summary>
    public virtual IEnumerator StartEffect(bool waveEnter = false, float delay = 0)
    {
        updateZ();
        if (delay>0)
        {
            Vector3 fromScale = transform.localScale;
            transform.localScale = new Vector3(0, 0, 0);
            yield return new WaitForSeconds(delay);
            transform.localScale = fromScale;
        }
        if (isBoss)
        {
            // The boss sequence pops out of the ground for 0.5 seconds, then plays the appear
            // animation and jump sound. After 0.65 seconds it shakes the camera and plays the
            // landing, then waits another 0.85 seconds.
            Boss_Start_Effect_BasePop();
            float STARTEFFECTDELAY = 0.35f;
            float STARTEFFECTTIME = 0.5f;
            MonsterObject.gameObject.SetActive(true);
            // A hunter boss hides its plain sprite, leaving the parts a CommonBoss shows.
            if (this is CommonBoss && (this as CommonBoss).isHunterBoss)
            {
                objectDisplay.GetComponent<SpriteRenderer>().enabled = false;
            }
            if (this is CommonBoss)
            {
                (this as CommonBoss).SetShapeMaterial();
            }
            Animation anim = MonsterObject.GetComponent<Animation>();
            float fromScaleX = MonsterObject.localScale.x;
            float fromScaleY = MonsterObject.localScale.y;
            float fromScaleZ = MonsterObject.localScale.z;
            // Target scales are forced to 1, whatever scale the object had.
            fromScaleX = 1;
            fromScaleY = 1;
            fromScaleZ = 1;
            AnimationCurve curveScaleX = new AnimationCurve();
            AnimationCurve curveScaleY = new AnimationCurve();
            AnimationCurve curveScaleZ = new AnimationCurve();
            // The boss curve grows from 0 to 1.2 at 0.28 seconds and settles at 1 at 0.35 seconds.
            curveScaleX.AddKey(0, 0);
            curveScaleX.AddKey(STARTEFFECTDELAY * 0.8f, fromScaleX * 1.2f);
            curveScaleX.AddKey(STARTEFFECTDELAY, fromScaleX);
            curveScaleY.AddKey(0, 0);
            curveScaleY.AddKey(STARTEFFECTDELAY * 0.8f, fromScaleY * 1.2f);
            curveScaleY.AddKey(STARTEFFECTDELAY, fromScaleY);
            curveScaleZ.AddKey(0, fromScaleZ);
            curveScaleZ.AddKey(STARTEFFECTDELAY * 0.8f, fromScaleZ * 1.2f);
            curveScaleZ.AddKey(STARTEFFECTDELAY, fromScaleZ);
            AnimationClip clip = new AnimationClip();
            clip.legacy = true;
            clip.SetCurve("", typeof(RectTransform), "localScale.x", curveScaleX);
            clip.SetCurve("", typeof(RectTransform), "localScale.y", curveScaleY);
            clip.SetCurve("", typeof(RectTransform), "localScale.z", curveScaleX);
            anim.AddClip(clip, "anim");
            anim.Play("anim");
            displayController.CoinFaceSprite.enabled = false;
            yield return new WaitForSeconds(0.5f);
            displayController.CoinFaceSprite.enabled = true;
			tempAttackAnimator.CoinSprite.Play ("BossAppear");
            Boss_Start_Effect_Jump();
            yield return new WaitForSeconds(0.65f);
            BattleFieldCamera.getInstance().shake(0.2f);
            Boss_Start_Effect_JumpOnGround();
            attackEffectController.playBossSpawnEffect((Vector2)transform.position);
            yield return new WaitForSeconds(STARTEFFECTDELAY + STARTEFFECTTIME);
        }
        else
        {
            ///spawn effect here
            float STARTEFFECTDELAY = 0.35f;
            float STARTEFFECTTIME = 0.5f;
            // A normal monster appears later and squashes: it stays at 0 until 0.35 seconds, x
            // reaches 1 at 0.65 and 1.2 at 0.75, y overshoots to 1.2 at 0.65 and dips to 0.9 at
            // 0.75, and both end at 1 at 0.85.
            MonsterObject.gameObject.SetActive(true);
            Animation anim = MonsterObject.GetComponent<Animation>();
            float fromScaleX = MonsterObject.localScale.x;
            float fromScaleY = MonsterObject.localScale.y;
            float fromScaleZ = MonsterObject.localScale.z;
            fromScaleX = 1;
            fromScaleY = 1;
            fromScaleZ = 1;
            AnimationCurve curveScaleX = new AnimationCurve();
            AnimationCurve curveScaleY = new AnimationCurve();
            AnimationCurve curveScaleZ = new AnimationCurve();
            curveScaleX.AddKey(0, 0);
            curveScaleX.AddKey(STARTEFFECTDELAY, 0);
            curveScaleX.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME * 0.6f, fromScaleX);
            curveScaleX.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME * 0.8f, fromScaleX * 1.2f);
            curveScaleX.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME, fromScaleX);
            curveScaleY.AddKey(0, 0);
            curveScaleY.AddKey(STARTEFFECTDELAY, 0);
            curveScaleY.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME * 0.6f, fromScaleY * 1.2f);
            curveScaleY.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME * 0.8f, fromScaleY * 0.9f);
            curveScaleY.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME, fromScaleY);
            curveScaleZ.AddKey(0, fromScaleZ);
            curveScaleZ.AddKey(STARTEFFECTDELAY, fromScaleZ);
            curveScaleZ.AddKey(STARTEFFECTDELAY + STARTEFFECTTIME, fromScaleZ);
            AnimationClip clip = new AnimationClip();
            clip.legacy = true;
            clip.SetCurve("", typeof(RectTransform), "localScale.x", curveScaleX);
            clip.SetCurve("", typeof(RectTransform), "localScale.y", curveScaleY);
            clip.SetCurve("", typeof(RectTransform), "localScale.z", curveScaleX);
            anim.AddClip(clip, "anim");
            anim.Play("anim");
            BattleFieldUICamera.GetInstance().PlayHeroSpawnEffect(new Vector2(transform.position.x, transform.position.y));
            yield return new WaitForSeconds(STARTEFFECTDELAY + STARTEFFECTTIME);
        }
        // A CommonBoss keeps its own bar hidden; other monsters show theirs now that they are
        // visible.
        if (this is CommonBoss)
        {
            HpBar.gameObject.SetActive(false);
        }
        else
        {
            HpBar.gameObject.SetActive(true);
        }


        // Feature 3 shows the special icon once the monster has appeared.
        if(specialIcon != null && featureId == 3)
        {
            specialIcon.SetActive(true);
        }

        // Default statuses are applied only after the appearance, so their effects are shown on a
        // visible monster.
        setupDefaultStatus();

        // untilStartEffect makes the wave report wait for _AfterStartEffect. Otherwise the
        // after-effect runs alongside.
        if (untilStartEffect)
        {
            yield return StartCoroutine(_AfterStartEffect());
        }
        else
        {
            StartCoroutine(_AfterStartEffect());
        }

        // The wave report is last, so the scene counts this monster only after its appearance and
        // setup are done.
        if (waveEnter)
        {
            mBattleScene.ReportOneMonsterEnteredWave();
        }
    }

    public virtual void Boss_Start_Effect_BasePop()
    {
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/BossSpawn/boss_chess_pop_from_ground");
    }
    public virtual void Boss_Start_Effect_Jump()
    {
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/BossSpawn/boss_jump", 0.2f);
    }
    public virtual void Boss_Start_Effect_JumpOnGround()
    {
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/BossSpawn/boss_drop_on_ground");
    }

    public virtual IEnumerator _AfterStartEffect()
    {
        AfterStartEffect();
        yield return 0;
    }
    /// <summary>
    /// Empty hook for subclasses, run after the spawn effect.
    /// </summary>
    public virtual void AfterStartEffect()
    {

    }

    /// <summary>
    /// Adds a status by id with a round count. AntiStatus can reject it first. Most types are
    /// ignored while already present, and some ids are accepted with no effect. The HP bar icons
    /// are refreshed only when no early return happens.
    /// </summary>
    public override void AddStatus(Coins Adder, CoinsStatus.status statuID, int remain = 3, float param = 0)
    {
        if (AntiStatus(statuID))
        {
            return;
        }

        switch (statuID)
        {
            case CoinsStatus.status.Posion:

                if (CheckStatus(CoinsStatus.status.Posion))
                {
                    return;
                }

                // Poison takes its strength from Adder's attack, so Adder must be non-null for
                // this case.
                CoinsStatus posionStatus = new MonsterStatusPoison(this, (float)Adder.attack, remain);
                InstallStatus(posionStatus);
                break;
            case CoinsStatus.status.Frozen:

                if (CheckStatus(CoinsStatus.status.Frozen))
                {
                    return;
                }

                // Frozen always lasts 2 rounds here, whatever remain is passed.
                CoinsStatus frozenStatus = new MonsterStatusFrozen(this, 2);
                InstallStatus(frozenStatus);
                break;
            case CoinsStatus.status.Fire:

                if (CheckStatus(CoinsStatus.status.Fire))
                {
                    return;
                }

                CoinsStatus fireStatus = new MonsterStatusFire(this, remain);
                InstallStatus(fireStatus);
                break;
            case CoinsStatus.status.Stunned:

                if (CheckStatus(CoinsStatus.status.Stunned))
                {
                    return;
                }

                // A plain stun always lasts 1 round here.
                CoinsStatus stunStatus = new MonsterStatusStun(this, 1);
                InstallStatus(stunStatus);
                break;

            case CoinsStatus.status.BossStunned:
                if (CheckStatus(CoinsStatus.status.BossStunned))
                {
                    return;
                }

                CoinsStatus bossStunStatus = new MonsterStatusBossStun(this, remain);
                InstallStatus(bossStunStatus);
                break;
            case CoinsStatus.status.Marking:

                if (CheckStatus(CoinsStatus.status.Marking))
                {
                    return;
                }
                    
                // The mark uses the monster's own element.
                CoinsStatus markingStatus = new MonsterStatusMarking(this, element);
                InstallStatus(markingStatus);
                break;
            case CoinsStatus.status.Confusion:

                // Confusion cannot be added while heartControl is active, because the two would
                // fight over the target list in ProgressMonsterAttack.
                if (CheckStatus(CoinsStatus.status.Confusion) || CheckStatus(CoinsStatus.status.heartControl))
                {
                    return;
                }

                CoinsStatus confusionStatus = new MonsterStatusConfusion(this, remain);
                InstallStatus(confusionStatus);
                break;
            case CoinsStatus.status.Bleeding:

                if (CheckStatus(CoinsStatus.status.Bleeding))
                {
                    return;
                }

                CoinsStatus bleedingStatus = new MonsterStatusBleeding(this, 0.01f, 0.5f, remain);
                InstallStatus(bleedingStatus);
                break;
            case CoinsStatus.status.MissAttack:
                if (CheckStatus(CoinsStatus.status.MissAttack))
                {
                    return;
                }

                CoinsStatus missAttackStatus = new MonsterStatusMissAttack(this, 0.5f, remain);
                InstallStatus(missAttackStatus);
                break;
            case CoinsStatus.status.Stopped:///冰雷斬停止進度

                // Any of the three stop variants blocks a new Stopped.
                if (CheckStatus(CoinsStatus.status.Stopped) ||
                    CheckStatus(CoinsStatus.status.Stopped_Dark) ||
                    CheckStatus(CoinsStatus.status.Stopped_Light))
                {
                    return;
                }

                CoinsStatus stoppedStatus = new MonsterStatusStopped(this, remain);
                InstallStatus(stoppedStatus);
                break;
            case CoinsStatus.status.Stopped_Light:///光斬停止進度
                break;
            case CoinsStatus.status.Stopped_Dark:///暗斬停止進度
                break;
            case CoinsStatus.status.AtkUp:///檄文
                break;
            case CoinsStatus.status.AtkDown:///落花箭
                if (CheckStatus(CoinsStatus.status.AtkDown))
                {
                    return;
                }

                CoinsStatus atkDownBuff = new MonsterStatusAtkDownBuff(this, 0.5f, remain);
                InstallStatus(atkDownBuff);
                break;
            case CoinsStatus.status.DefUp:///魔紋
                break;
            case CoinsStatus.status.DefDown:
                if (CheckStatus(CoinsStatus.status.DefDown))
                {
                    return;
                }

                CoinsStatus defDownBuff = new MonsterStatusDefDownBuff(this, 0.5f, remain);
                InstallStatus(defDownBuff);
                break;


            case CoinsStatus.status.AttackTypeDamageDown:
                if (!CheckStatus(CoinsStatus.status.AttackTypeDamageDown))
                {
                    // param is cast to an attack type, and the status lasts 99999 rounds.
                    CoinsStatus attackTypeDamageDown = new MonsterStatusAttackTypeDeduction(this, (AttackType)(int)param, 0, 99999);
                    InstallStatus(attackTypeDamageDown);
                }
                break;


            case CoinsStatus.status.ElementDamageDown://屬性牌的type

                break;

            case CoinsStatus.status.ElementNoDamage://屬性免疫牌

                if (!CheckStatus(CoinsStatus.status.ElementDamageDown))
                {
                    CoinsStatus elementNoDamage = new MonsterStatusElementDeduction(this, Nature.Element.AllElement, 0, 99999, false);
                    InstallStatus(elementNoDamage);
                }
                break;



            case CoinsStatus.status.AttackNoDamage://牌格1-6雙方無傷害
                if (!CheckStatus(CoinsStatus.status.AttackNoDamage))
                {
                    CoinsStatus elementAttackNoDamage = new MonsterStatusElementDeduction(this, Nature.Element.AllElement, 0, remain, true);
                    InstallStatus(elementAttackNoDamage);
                }
                break;
            case CoinsStatus.status.Bug:

                break;
            case CoinsStatus.status.FlowerPowder:

                break;
            //0527 薑絲熊
            case CoinsStatus.status.heartControl:
                if (CheckStatus(CoinsStatus.status.heartControl))
                {
                    return;
                }

                // heartControl replaces an existing Confusion, so at most one of the two is
                // installed through this method.
                if (CheckStatus(CoinsStatus.status.Confusion))
                {
                    RemoveStatus(CoinsStatus.status.Confusion);
                }

                CoinsStatus heartControlBuff = new MonsterStatusheartControl(this, remain);
                InstallStatus(heartControlBuff);
                break;
            case CoinsStatus.status.HealSuckDown:

                if (CheckStatus(CoinsStatus.status.HealSuckDown))
                {
                    return;
                }

                CoinsStatus HealSuckDownBuff = new MonsterStatusHealSuckDown(this, 0.5f, remain);
                InstallStatus(HealSuckDownBuff);
                break;
            case CoinsStatus.status.Taunt:
                // Taunt is always refreshed: the old one is removed and a new one linked to Adder
                // is installed.
                RemoveStatus(CoinsStatus.status.Taunt);

                CoinsStatus TAUNT = new MonsterStatusTaunt(this, Adder, remain);
                InstallStatus(TAUNT);
                break;
        }

        this.HpBar.UpdateCoinStatus(statusList);
    }
    /// <summary>
    /// Rebuilds a status from saved data, with no duplicate checks, at the given index in the
    /// status list. Ids without a case are ignored, and the HP bar is not refreshed here.
    /// </summary>
    public override void AddStatus(CoinsStatusData data, int index = -1)
    {
        if (AntiStatus(data.mStatus))
        {
            return;
        }

        CoinsStatus aStatus = null;
        switch (data.mStatus)
        {
            case CoinsStatus.status.Posion:
                aStatus = new MonsterStatusPoison(this, data);
                break;
            case CoinsStatus.status.Stunned:
                aStatus = new MonsterStatusStun(this, data);
                break;
            case CoinsStatus.status.BossStunned:
                aStatus = new MonsterStatusBossStun(this, data);
                break;
            case CoinsStatus.status.Stopped:
                aStatus = new MonsterStatusStopped(this, data);
                break;
            case CoinsStatus.status.Stopped_Dark:
                aStatus = new MonsterStatusStoppedDark(this, data);
                break;
            case CoinsStatus.status.Stopped_Light:
                aStatus = new MonsterStatusStoppedLight(this, data);
                break;
            case CoinsStatus.status.Frozen:
                aStatus = new MonsterStatusFrozen(this, data);
                break;
            case CoinsStatus.status.AtkUp:
                aStatus = new MonsterStatusAtkUpBuff(this, data);
                break;
            case CoinsStatus.status.AtkDown:
                aStatus = new MonsterStatusAtkDownBuff(this, data);
                break;
            case CoinsStatus.status.DefUp:
                aStatus = new MonsterStatusDefUpBuff(this, data);
                break;
            case CoinsStatus.status.DefDown:
                aStatus = new MonsterStatusDefDownBuff(this, data);
                break;
            case CoinsStatus.status.FlowerPowder:
                aStatus = new MonsterStatusFlowerPowder(this, data);
                break;
            case CoinsStatus.status.Bug:
                aStatus = new MonsterStatusBug(this, data);
                break;
            case CoinsStatus.status.ElementDamageDown:
            case CoinsStatus.status.AttackNoDamage:
                aStatus = new MonsterStatusElementDeduction(this, data);
                break;
            case CoinsStatus.status.ElementNoDamage:
                aStatus = new MonsterStatusElementDeduction(this, data);
                break;
            case CoinsStatus.status.Fire:
                aStatus = new MonsterStatusFire(this, data);
                break;
            case CoinsStatus.status.RaceDamageDown:
                aStatus = new MonsterStatusRaceDeduction(this, data);
                break;
            case CoinsStatus.status.AttackTypeDamageDown:
                aStatus = new MonsterStatusAttackTypeDeduction(this, data);
                break;
            case CoinsStatus.status.Marking:
                aStatus = new MonsterStatusMarking(this, data);
                break;
            case CoinsStatus.status.Confusion:
                aStatus = new MonsterStatusConfusion(this, data);
                break;
            case CoinsStatus.status.Bleeding:
                aStatus = new MonsterStatusBleeding(this, data);
                break;
            case CoinsStatus.status.MissAttack:
                aStatus = new MonsterStatusMissAttack(this, data);
                break;
            case CoinsStatus.status.heartControl:
                aStatus = new MonsterStatusheartControl(this, data);
                break;
            case CoinsStatus.status.HealSuckDown:
                aStatus = new MonsterStatusHealSuckDown(this, data);
                break;
            case CoinsStatus.status.Taunt:
                aStatus = new MonsterStatusTaunt(this, data);
                break;
        }

        if(aStatus != null)
        {
            InstallStatus(aStatus, false, index);
        }
    }

    /// <summary>
    /// Adds a status from a skill. AntiStatus is checked first. Poison and Fire replace any
    /// existing copy, and the up/down pairs of attack and defence replace each other. An existing
    /// mark is updated in place, and most other types are ignored while already present.
    /// </summary>
    public override void AddStatus(Coins Adder, CoinsStatus.status statuID, SuperSkillStatus superSkillStatus, Nature.Element element = Nature.Element.NO, bool ignoreEffect = false)
    {
        if (AntiStatus(statuID))
        {
            return;
        }

        switch (statuID)
        {
            case CoinsStatus.status.Posion:
                
                RemoveStatus(CoinsStatus.status.Posion);
                
                // With no Adder, for example from setupDefaultStatus, the poison uses the
                // monster's own attack.
                CoinsStatus posionStatus = new MonsterStatusPoison(this, Adder != null ? Adder.attack : attack, superSkillStatus.remain);
                InstallStatus(posionStatus, ignoreEffect);
                break;
            case CoinsStatus.status.Stunned:///昏迷
                
                if (CheckStatus(CoinsStatus.status.Stunned))
                {
                    return;
                }

                CoinsStatus stunStatus = new MonsterStatusStun(this, superSkillStatus.remain);
                InstallStatus(stunStatus, ignoreEffect);
                break;
            case CoinsStatus.status.BossStunned:
                if (CheckStatus(CoinsStatus.status.BossStunned))
                {
                    return;
                }

                CoinsStatus bossStunStatus = new MonsterStatusBossStun(this, superSkillStatus.remain);
                InstallStatus(bossStunStatus, ignoreEffect);
                break;
            case CoinsStatus.status.Stopped:

                if (CheckStatus(CoinsStatus.status.Stopped) ||
                    CheckStatus(CoinsStatus.status.Stopped_Dark) ||
                    CheckStatus(CoinsStatus.status.Stopped_Light))
                {
                    return;
                }

                CoinsStatus stopStatus = new MonsterStatusStopped(this, superSkillStatus.remain);
                InstallStatus(stopStatus, ignoreEffect);
                break;

            case CoinsStatus.status.Stopped_Dark:

                if (CheckStatus(CoinsStatus.status.Stopped) ||
                    CheckStatus(CoinsStatus.status.Stopped_Dark) ||
                    CheckStatus(CoinsStatus.status.Stopped_Light))
                {
                    return;
                }

                CoinsStatus stopStatus2 = new MonsterStatusStoppedDark(this, superSkillStatus.remain);
                InstallStatus(stopStatus2, ignoreEffect);
                break;

            case CoinsStatus.status.Stopped_Light:

                if (CheckStatus(CoinsStatus.status.Stopped) ||
                    CheckStatus(CoinsStatus.status.Stopped_Dark) ||
                    CheckStatus(CoinsStatus.status.Stopped_Light))
                {
                    return;
                }

                CoinsStatus stopStatus3 = new MonsterStatusStoppedLight(this, superSkillStatus.remain);
                InstallStatus(stopStatus3, ignoreEffect);
                break;

            case CoinsStatus.status.Frozen:///冰凍狀態

                if (CheckStatus(CoinsStatus.status.Frozen))
                {
                    return;
                }

                CoinsStatus frozenStatus = new MonsterStatusFrozen(this, superSkillStatus.remain);
                InstallStatus(frozenStatus, ignoreEffect);
                break;
            case CoinsStatus.status.AtkUp:///檄文
			// Before installing, an existing AtkUp is removed, or else an existing AtkDown, so the
			// monster carries at most one of the two.
			if (CheckStatus(CoinsStatus.status.AtkUp)){
					RemoveStatus(CoinsStatus.status.AtkUp);
			}else if(CheckStatus(CoinsStatus.status.AtkDown)){
					RemoveStatus(CoinsStatus.status.AtkDown);
			}
                CoinsStatus atkUpBuff = new MonsterStatusAtkUpBuff(this, superSkillStatus.param, superSkillStatus.remain);
                InstallStatus(atkUpBuff, ignoreEffect);
                break;
            case CoinsStatus.status.AtkDown:///落花箭
			if (CheckStatus(CoinsStatus.status.AtkUp)){
					RemoveStatus(CoinsStatus.status.AtkUp);
			}else if(CheckStatus(CoinsStatus.status.AtkDown)){
					RemoveStatus(CoinsStatus.status.AtkDown);
			}
                CoinsStatus atkDownBuff = new MonsterStatusAtkDownBuff(this, superSkillStatus.param, superSkillStatus.remain);
                InstallStatus(atkDownBuff, ignoreEffect);
                break;
            case CoinsStatus.status.DefUp:///魔紋
			// Defence buffs follow the same rule: one of DefUp or DefDown at a time, the newest
			// winning.
			if (CheckStatus(CoinsStatus.status.DefUp)){
					RemoveStatus(CoinsStatus.status.DefUp);
			}else if(CheckStatus(CoinsStatus.status.DefDown)){
					RemoveStatus(CoinsStatus.status.DefDown);
			}
                CoinsStatus defUpBuff = new MonsterStatusDefUpBuff(this, superSkillStatus.param, superSkillStatus.remain);
                InstallStatus(defUpBuff, ignoreEffect);
                break;
            case CoinsStatus.status.DefDown:

			if (CheckStatus(CoinsStatus.status.DefUp)){
					RemoveStatus(CoinsStatus.status.DefUp);
			}else if(CheckStatus(CoinsStatus.status.DefDown)){
					RemoveStatus(CoinsStatus.status.DefDown);
			}
                CoinsStatus defDownBuff = new MonsterStatusDefDownBuff(this, superSkillStatus.param, superSkillStatus.remain);
                InstallStatus(defDownBuff, ignoreEffect);
                break;
            case CoinsStatus.status.FlowerPowder:///23蒲公英

                if (!CheckStatus(CoinsStatus.status.FlowerPowder))
                {
                    CoinsStatus flowerPowder = new MonsterStatusFlowerPowder(this, 0.5f);
                    InstallStatus(flowerPowder, ignoreEffect);
                }
                break;
            case CoinsStatus.status.Bug:///3蟲

                if (!CheckStatus(CoinsStatus.status.Bug))
                {
                    CoinsStatus bug = new MonsterStatusBug(this, 0.5f);
                    InstallStatus(bug, ignoreEffect);
                }
                break;
            case CoinsStatus.status.ElementDamageDown://屬性牌的type

                if (!CheckStatus(CoinsStatus.status.ElementDamageDown))
                {
                    CoinsStatus elementDamageDown = new MonsterStatusElementDeduction(this, element, superSkillStatus.param, superSkillStatus.remain, false);
                    InstallStatus(elementDamageDown, ignoreEffect);
                }
                break;

            case CoinsStatus.status.ElementNoDamage://屬性免疫牌

                if (!CheckStatus(CoinsStatus.status.ElementNoDamage))
                {
                    CoinsStatus elementDamageDown = new MonsterStatusElementDeduction(this, element, superSkillStatus.param, superSkillStatus.remain, false);
                    InstallStatus(elementDamageDown, ignoreEffect);
                }
                break;



            case CoinsStatus.status.AttackNoDamage://牌格1-6雙方無傷害
                if (!CheckStatus(CoinsStatus.status.AttackNoDamage))
                {
                    CoinsStatus elementAttackNoDamage = new MonsterStatusElementDeduction(this, element, superSkillStatus.param, superSkillStatus.remain, true);
                    InstallStatus(elementAttackNoDamage, ignoreEffect);
                }
                break;
            case CoinsStatus.status.Fire:///火System

                RemoveStatus(CoinsStatus.status.Fire);

                CoinsStatus fireStatus = new MonsterStatusFire(this, superSkillStatus.remain);
                InstallStatus(fireStatus, ignoreEffect);
                break;
            case CoinsStatus.status.RaceDamageDown://種族類 20牌
                if (!CheckStatus(CoinsStatus.status.RaceDamageDown))
                {
                    // param2 is cast to the race the reduction applies to, and param is the
                    // amount.
                    CoinsStatus raceDamageDown = new MonsterStatusRaceDeduction(this, (Race)(int)superSkillStatus.param2, superSkillStatus.param, superSkillStatus.remain);
                    InstallStatus(raceDamageDown, ignoreEffect);
                }
                break;
            case CoinsStatus.status.AttackTypeDamageDown:

                if (!CheckStatus(CoinsStatus.status.AttackTypeDamageDown))
                {
                    CoinsStatus attackTypeDamageDown = new MonsterStatusAttackTypeDeduction(this, (AttackType)(int)superSkillStatus.param2, superSkillStatus.param, superSkillStatus.remain);
                    InstallStatus(attackTypeDamageDown, ignoreEffect);
                }
                break;
            case CoinsStatus.status.Marking:

                if (!CheckStatus(CoinsStatus.status.Marking))
                {
                    CoinsStatus markingStatus = new MonsterStatusMarking(this, superSkillStatus.element);
                    InstallStatus(markingStatus, ignoreEffect);
                }
                else
                {
                    // A second mark does not stack; the existing mark is updated with the new
                    // element.
                    foreach(CoinsStatus status in statusList)
                    {
                        if(status.theStatus == CoinsStatus.status.Marking)
                        {
                            (status as MonsterStatusMarking).updateMarking(this, superSkillStatus.element);
                        }
                    }
                }
                break;
            case CoinsStatus.status.Confusion:

                // heartControl blocks Confusion here too.
                if (CheckStatus(CoinsStatus.status.heartControl))
                {
                    return;
                }

                if (!CheckStatus(CoinsStatus.status.Confusion))
                {
                    CoinsStatus confusionStatus = new MonsterStatusConfusion(this, superSkillStatus.remain);
                    InstallStatus(confusionStatus, ignoreEffect);
                }
                break;
            case CoinsStatus.status.Bleeding:
                if (!CheckStatus(CoinsStatus.status.Bleeding))
                {
                    CoinsStatus bleedingStatus = new MonsterStatusBleeding(this, superSkillStatus.param, superSkillStatus.param2, superSkillStatus.remain);
                    InstallStatus(bleedingStatus, ignoreEffect);
                }
                break;
            case CoinsStatus.status.MissAttack:
                if (!CheckStatus(CoinsStatus.status.MissAttack))
                {
                    CoinsStatus missAttackStatus = new MonsterStatusMissAttack(this, superSkillStatus.param, superSkillStatus.remain);
                    InstallStatus(missAttackStatus, ignoreEffect);
                }
                break;
                //0527 薑絲熊
            case CoinsStatus.status.heartControl:


                // heartControl removes Confusion before checking for itself, so Confusion is
                // removed even when heartControl is already present.
                if (CheckStatus(CoinsStatus.status.Confusion))
                {
                    RemoveStatus(CoinsStatus.status.Confusion);
                }

                if (!CheckStatus(CoinsStatus.status.heartControl))
                {
                    CoinsStatus heartControlBuff = new MonsterStatusheartControl(this, superSkillStatus.remain);
                    InstallStatus(heartControlBuff, ignoreEffect);
                }
                break;

                //0621新卡
            case CoinsStatus.status.HealSuckDown:
                if (!CheckStatus(CoinsStatus.status.HealSuckDown))
                {
                    CoinsStatus HealSuckDownBuff = new MonsterStatusHealSuckDown(this, 0.5f, superSkillStatus.remain);
                    InstallStatus(HealSuckDownBuff, ignoreEffect);
                }
                break;
            case CoinsStatus.status.Taunt:
                if (!CheckStatus(CoinsStatus.status.Taunt))
                {
                    CoinsStatus TAUNT = new MonsterStatusTaunt(this, Adder, superSkillStatus.remain);
                    InstallStatus(TAUNT, ignoreEffect);
                }
                break;
        }

        this.HpBar.UpdateCoinStatus(statusList);
    }

    public virtual IEnumerator beforeMonsterStartSelfRound(){
        yield break;
    }

    /// <summary>
    /// A kinematic body ignores knockback. The push goes through base.ToMove, so any override of
    /// ToMove in a subclass is skipped.
    /// </summary>
    public override void KnockedBack(Vector2 direction, ObscuredFloat force)
    {
        if (GetComponent<Rigidbody2D>().isKinematic)
        {
            return;
        }

        mDisplayController.StartDust();

        base.ToMove(direction, force, false);
    }

    /// <summary>
    /// Only during the monster loop: touching another monster or boss triggers link passives, and
    /// touching a hero or hero NPC triggers the enemy link passives.
    /// </summary>
    protected override void OnColiEffect(Collision2D coll)
    {
        base.OnColiEffect(coll);

        Coins coin = coll.gameObject.GetComponent<Coins>();

        if (coin != null)
        {
            if (mBattleScene.roundState == BattleProcess.RoundStates.MONSTERLOOP)
            {
                if (coin.battleObjectType == BattleObject.BattleObjectType.MONSTER ||
                    coin.battleObjectType == BattleObject.BattleObjectType.BOSS)
                {
                    LinkPassive(coin);
                }
                else if(coin.battleObjectType == BattleObject.BattleObjectType.HERO || coin.battleObjectType == BattleObject.BattleObjectType.HERO_NPC)
                {
                    LinkPassive_enemy(coin);
                }
            }
        }
    }


    /// <summary>
    /// Returns active, living monsters inside this monster's attack range, sorted by angle around
    /// MonsterObject.
    /// </summary>
    protected override List<Coins> GetTeamateInRange()
    {
        List<Monster> monsterList = TempSceneController.GetInstance().monstersList;
        List<Coins> list = new List<Coins>();

        for (int i = 0; i < monsterList.Count; i++)
        {
            if(!monsterList[i].gameObject.activeSelf || monsterList[i].surival == false)
            {
                continue;
            }

            if (Ranger.CheckInRange(this, monsterList[i]))
            {
                list.Add(monsterList[i]);
            }

        }

        list = sortTargetAngle(MonsterObject, list);

        return list;
    }

    /// <summary>
    /// Orders monsters in the middle circle range by distance from MonsterObject, nearest first, by
    /// repeatedly taking the closest one left. For example, distances 3, 1 and 2 come out as 1, 2,
    /// 3.
    /// </summary>
    public List<Monster> GetTeamateInRangeChain()
    {
        List<Monster> monsterList = Common.convertCoinToMonster(getTeamateInCircleRange(SuperSkillRange.MIDDLE));
        List<Monster> sortMonsterList = new List<Monster>();

        while (monsterList.Count > 0)
        {
            Monster tempMonster = monsterList[0];
            for (int i = 0; i < monsterList.Count; i++)
            {
                Vector2 pos = new Vector2(monsterList[i].transform.position.x, monsterList[i].transform.position.y);
                Vector2 tempPos = new Vector2(tempMonster.transform.position.x, tempMonster.transform.position.y);
                Vector2 myPos = new Vector2(MonsterObject.transform.position.x, MonsterObject.transform.position.y);

                if (Vector2.Distance(myPos, pos) < Vector2.Distance(myPos, tempPos))
                {
                    tempMonster = monsterList[i];
                }
            }

            sortMonsterList.Add(tempMonster);
            monsterList.Remove(tempMonster);
        }
        return sortMonsterList;
    }

    /// <summary>
    /// A monster counts when its centre lies within half the circle diameter plus a quarter of its
    /// own coin size. For a diameter of 8 and size 4, that is within 5 units.
    /// </summary>
    public override List<Coins> getTeamateInCircleRange(SuperSkillRange rangeSize)
    {
        List<Monster> monsterList = TempSceneController.GetInstance().monstersList;
        List<Coins> list = new List<Coins>();

        for (int i = 0; i < monsterList.Count; i++)
        {
            if(!monsterList[i].gameObject.activeSelf || monsterList[i].surival == false)
            {
                continue;
            }

            if (Vector2.Distance(new Vector2(MonsterObject.position.x, MonsterObject.position.y),
                    new Vector2(monsterList[i].transform.position.x, monsterList[i].transform.position.y)) <=
                    SuperSkillDefine.GetSuperSkillRange(SuperSkillRangeType.CIRCLE, rangeSize) / 2 + (float)monsterList[i].coinSize / 4) {
                list.Add(monsterList[i]);
            }

        }

        return list;
    }

    /// <summary>
    /// Tells whether a hero or summon is attackable now. It calls getHeroInRange or
    /// getSummonInRange, which roll dodges and can apply return damage to this monster as a side
    /// effect.
    /// </summary>
    public bool CheckAllHeroinrange(Coins coin){


        bool heroincoin = false;
        bool summoncoin = false;

        if (coin is Heros)
        {
            if (getHeroInRange().Contains(coin as Heros))
            {
                heroincoin = true;
            }
        }
        if (coin is Summon)
        {
            if (getSummonInRange().Contains(coin as Summon))
            {
                summoncoin = true;
            }
        }
        if (heroincoin || summoncoin) {
            return  true;
        }
        return false;
    }

		public List<Summon> getSummonInRange()
		{
				// Summons in attack range, with sweet-distance duplicates, sorted by angle around
				// MonsterObject. Dodging summons are left out and may reflect damage.
				List<Summon> heroList = mBattleScene.summonsList;
				List<Summon> list = new List<Summon>();

				for (int i = 0; i < heroList.Count; i++)
				{
						if (heroList[i] == null || heroList[i].surival == false || heroList[i].gameObject.activeSelf == false)
						{
								continue;
						}

						if (Ranger.CheckInRange(this, heroList[i]))
						{
								if (heroList[i].mPassiveIgnoreAttackPercent > 0 && mBattleScene.getRandomValue() < heroList[i].mPassiveIgnoreAttackPercent)
								{
										foreach (PassiveSkills skill in heroList[i].passiveList)
										{
												Dictionary<string, object> skillParam = (Dictionary<string, object>)skill.param;
												if (skillParam.ContainsKey("ignoreReturn")) {
														Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["ignoreReturn"]);
														float ignoreP = pSkill.ContainsKey("returnP") ? Parser.JsonParse<float>(pSkill["returnP"]) : 1f;
														float returnDmg = pSkill.ContainsKey("returnDmg") ? Parser.JsonParse<float>(pSkill["returnDmg"]) : 0f;

														if (mBattleScene.getRandomValue() <= ignoreP)
														{

																// Return damage here is (summon attack × returnDmg)²
																// / this defence × 5, then element-adjusted. For
																// example, attack 100 and returnDmg 0.2 give 20, and
																// 20² / 50 × 5 = 40.
																float thisDmg = heroList[i].attack * returnDmg;

																thisDmg = thisDmg * thisDmg / defence * 5;

																thisDmg = Nature.elementEffectDamage(heroList[i].element, element, thisDmg);

																Attacked(heroList[i].element, thisDmg, false, isBlock(), true);
														}
												}
										}
								}
								else
								{
										list.Add(heroList[i]);
										int hitCount = Ranger.CheckInSweetDistance(this, heroList[i]);
										if (hitCount > 1)
										{
												list.Add(heroList[i]);
												if (hitCount > 2)
												{
														list.Add(heroList[i]);
												}
										}
								}
						}
				}

				list = sortTargetAngle(MonsterObject, list);

				return list;
		}
    /// <summary>
    /// Heroes in attack range, built like getSummonInRange: dodges can reflect damage with the same
    /// squared formula, and the result is sorted by angle.
    /// </summary>
    public List<Heros> getHeroInRange()
    {
        List<Heros> heroList = mBattleScene.heroesList;
        List<Heros> list = new List<Heros>();

        for (int i = 0; i < heroList.Count; i++)
        {
            if (heroList[i] == null || heroList[i].surival == false || heroList[i].gameObject.activeSelf == false)
            {
                continue;
            }

            if (Ranger.CheckInRange(this, heroList[i]))
            {
                if (heroList[i].mPassiveIgnoreAttackPercent > 0 && mBattleScene.getRandomValue() < heroList[i].mPassiveIgnoreAttackPercent)
                {
                    foreach (PassiveSkills skill in heroList[i].passiveList)
                    {
                        Dictionary<string, object> skillParam = (Dictionary<string, object>)skill.param;
						if (skillParam.ContainsKey("ignoreReturn")) {
							Dictionary<string, object> pSkill = (Dictionary<string, object>)(skillParam["ignoreReturn"]);
							float ignoreP = pSkill.ContainsKey("returnP") ? Parser.JsonParse<float> (pSkill ["returnP"]) : 1f;
							float returnDmg = pSkill.ContainsKey("returnDmg") ? Parser.JsonParse<float> (pSkill ["returnDmg"]) : 0f;

							if (mBattleScene.getRandomValue () <= ignoreP) {											

								float thisDmg = heroList [i].attack * returnDmg;

								thisDmg = thisDmg * thisDmg / defence * 5;

								thisDmg = Nature.elementEffectDamage (heroList [i].element, element, thisDmg);

								Attacked (heroList [i].element, thisDmg, false, isBlock(), true);
							}
						}
                    }
                }
                else
                {
                    list.Add(heroList[i]);
                    int hitCount = Ranger.CheckInSweetDistance(this, heroList[i]);
                    if (hitCount > 1)
                    {
                        list.Add(heroList[i]);
                        if (hitCount > 2)
                        {
                            list.Add(heroList[i]);
                        }
                    }
                }
            }
        }

        list = sortTargetAngle(MonsterObject, list);

        return list;
    }

    /// <summary>
    /// A critical hit doubles the knockback and a block halves it, so both together leave it
    /// unchanged: 10 becomes 20, then 10. A confused or heart-controlled monster pushes any target,
    /// otherwise only heroes, summons and hero NPCs move.
    /// </summary>
    public void knockBackHero(float force, bool isCri, bool isBlock, BattleObject target)
    {
        if (isCri)
        {
            force = force * 2;
        }

        if (isBlock)
        {
            force = force * 0.5f;
        }

        Vector3 jumpDir3 = target.transform.position - transform.position;

        if (CheckStatus(CoinsStatus.status.Confusion) || CheckStatus(CoinsStatus.status.heartControl))
        {
            (target as Coins).ToMove(jumpDir3.normalized, force, false);
        }
        else if (target is Heros || target is Summon || target is HeroNpc)
        {
            (target as Coins).ToMove(jumpDir3.normalized, force, false);
        }
    }

    /***
     * 
     * if attack hero, get hero going to attack
     * if attack monster, get monster going to attack
     * 
     * */
	public List<BattleObject> GetCoinInDetect(bool attackHero){

		// Returns attackable heroes, or monsters when attackHero is false, strictly closer than
		// searchDistance, whereas the nearest-target searches also accept a target exactly at that
		// distance.
		List<BattleObject> list = new List<BattleObject> ();

        if (attackHero)
        {
		    List<BattleObject> heroList = mBattleScene.getCanAttackHeroList();
            Vector2 target = new Vector2(transform.position.x, transform.position.y);

            for (int i = 0; i < heroList.Count; i++)
            {
                Vector2 me = new Vector2(heroList[i].transform.position.x, heroList[i].transform.position.y);
                float distance = Vector2.Distance(me, target);

                if (distance < searchDistance)
                {
                    list.Add(heroList[i]);
                }
            }
		}else{
			List<BattleObject> monsterList = mBattleScene.getCanAttackMonsterList();
			Vector2 target = new Vector2(transform.position.x, transform.position.y);

			for (int i = 0; i < monsterList.Count; i++)
			{
				Vector2 me = new Vector2(monsterList[i].transform.position.x, monsterList[i].transform.position.y);
				float distance = Vector2.Distance(me, target);

				if (distance < searchDistance)
				{
					list.Add(monsterList[i]);
				}
			}
		}

		return list;
	}

    /// <summary>
    /// A burning monster spreads Fire to heroes and monsters it touches, except ghosts, hunter
    /// bosses and coins whose canInfectFire refuses. Restarting clearInfectFireList on each
    /// infection restarts its timing from the latest contact.
    /// </summary>
    protected override void OnCollisionEnter2D(Collision2D coll)
    {
        base.OnCollisionEnter2D(coll);

        Coins actThisCoin = coll.gameObject.GetComponent<Coins>();
        if (actThisCoin is Heros || actThisCoin is Monster)
        {
            if (!(actThisCoin is Ghost))
            {
                if (CheckStatus(CoinsStatus.status.Fire) && actThisCoin.canInfectFire(this))
                {
                    if(actThisCoin is CommonBoss && (actThisCoin as CommonBoss).isHunterBoss)
                    {
                        return;
                    }
                    actThisCoin.AddStatus(actThisCoin, CoinsStatus.status.Fire,
                        new SuperSkillStatus(SuperSkillStatusType.ATKDOWN, 3), Nature.Element.NO, false);
                    infectedFireCoinList.Add(actThisCoin);
                    StopCoroutine("clearInfectFireList");
                    StartCoroutine("clearInfectFireList");
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the attack range base when the monster is touched.
    /// </summary>
    public virtual void onTouchShowBase(bool show){
        if(show){
            displayController.DisplayCanAttack();
        }else{
            displayController.HideCanAttack();
        }
    }

    /// <summary>
    /// The description panel opens only when paramData has showDes set to true. It uses the name
    /// and description given to SetUp.
    /// </summary>
    public void showDes(bool show){
        if(paramData.ContainsKey("showDes")){
            if((bool)paramData["showDes"]){
                if(show){
                    BattleUIController.getInstance().showMonsterDes(monsterName, monsterDes);
                }else{
                    BattleUIController.getInstance().hideMonsterDes();
                }
            }
        }
    }

    /// <summary>
    /// Brings the monster back: the death coroutine and animation are stopped, scale and rotation
    /// reset, and the spawn effect replayed after 0.5 seconds without a wave report. The scene is
    /// also told of the revival.
    /// </summary>
    public override void Revive(float hp)
    {
        attackEffectController.playReviveEffect(transform.position);
        base.Revive(hp);
        //復活時呼叫停止下面函數來暫停動畫
        StopCoroutine("DieAnim");
        GetComponent<Animation>().Stop("HeroDie");

        displayController.CoinFaceSprite.transform.localScale = new Vector3(1, 1, 1);
        displayController.CoinFaceSprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        transform.localScale = new Vector3(1, 1, 1);
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        StartCoroutine(StartEffect(false, 0.5f));

        revived = true;
        mBattleScene.reportReviveMonster(this);
    }

    protected override void playReviveSound()
    {
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/light_circle");
    }

    protected List<BattleObject> GetHeroInBattleObject(){

        return mBattleScene.getCanAttackHeroList();
    }

    protected List<BattleObject> GetMonsterInBattleObject(){

        return mBattleScene.getCanAttackMonsterList();

    }

    /// <summary>
    /// An overkill needs overkill checking on, the attacker to be the current hero, and one hit of
    /// at least maxHP landing while the monster was at full HP, counted once per flag. For example,
    /// 600 damage on a full 500 HP monster qualifies. Every hero hit also adds its damage,
    /// truncated to int, to attackedMeDict.
    /// </summary>
    protected override void AfterAttacked(Coins from, float damage, float fromHp)
    {
        if (from is Heros)
        {
            Heros cast = from as Heros;
            if (TempSceneController.checkOP && cast == (Heros)TempSceneController.GetInstance().heroesList[(int)TempSceneController.GetInstance().currentHeroID] && damage >= maxHP && fromHp == maxHP && !isOverPower)
            {
                overKillEffect = attackEffectController.playOverKillEffect(this);
                mBattleScene.reportOverKillMonster(this);
                attackEffectController.playOverKillHitEffect(this);
                isOverPower = true;

                cast.onOverHit_hyper();
            }

            if (!attackedMeDict.ContainsKey(cast))
            {
                attackedMeDict.Add(cast, (int)damage);
            }
            else
            {
                attackedMeDict[cast] += (int)damage;
            }
        }
    }

    /// <summary>
    /// Clears the overkill flag so the next hero's hit can trigger it again.
    /// </summary>
    public void resetDamageFromCurrentHero()
    {
        isOverPower = false;
    }

    public bool isOverPowerDamage()
    {
        return isOverPower;
    }

    /// <summary>
    /// Whether an attacker may damage this monster is decided by the feature 2 id list.
    /// </summary>
    protected override bool checkAttackId(Coins fromCoin)
    {
        return feature_2(fromCoin);
    }

    /// <summary>
    /// Saves the countdown and revived flag as a single MonsterData entry, and the spawn snapshot
    /// only for id -1, matching what load reads.
    /// </summary>
    public override BattleObjectData save()
    {
        BattleObjectData data = base.save();

        data.monsterData = new List<MonsterData>();
        data.monsterData.Add(new MonsterData());
        data.monsterData[0].mRemainRound = mRemainRound;
        data.monsterData[0].revived = revived;

        if(id == -1){
            data.spawnMonsterData = new List<SpawnMonsterData>();
            data.spawnMonsterData.Add(spawnMonsterData);
        }

        return data;
    }
    /// <summary>
    /// The component is enabled before base.load when the data is active. load expects
    /// monsterData[0], and spawnMonsterData[0] for id -1, exactly as save wrote them.
    /// </summary>
    public override void load(BattleObjectData data)
    {
        if (data.active){
            enabled = true;
        }
        base.load(data);
        mRemainRound = data.monsterData[0].mRemainRound;
        revived = data.monsterData[0].revived;

        if(id == -1){
            spawnMonsterData = data.spawnMonsterData[0];
        }

        monsterDisplayController.UpdateRemainRound((int)mRemainRound);

    }

    /*
     * feature
     * */
    private System.Collections.Generic.List<object> spawnDataList;
    /// <summary>
    /// Each feature entry is a list whose first element is its id, followed by that feature's
    /// arguments.
    /// </summary>
    private System.Collections.Generic.List<object> featureDataList;
    /// <summary>
    /// True when paramData has no "autoSpawn" key. The presence of the key, whatever its value,
    /// turns it off.
    /// </summary>
    public bool isAutoSpawn;
    public int callMonsterID;
    /// <summary>
    /// Number of actions started. feature_1 compares it with a threshold.
    /// </summary>
    protected int actionCount;
    protected GameObject attackTips;
    protected GameObject attackTipsParticle;
    protected GameObject specialIcon;
    /// <summary>
    /// Holds the id of the last feature entry parsed, so with several entries only the last one
    /// decides the feature 3 icon in StartEffect.
    /// </summary>
    protected int featureId;

    /// <summary>
    /// Reads the feature list, the spawn conditions ("spawn": a list of alternatives, each a list
    /// of [type, args] conditions), the autoSpawn flag and the monster to call. One tips prefab is
    /// created for features 2 and 3 together, with its bubble, particle and icon hidden.
    /// </summary>
    protected void setup_feature(System.Collections.Generic.Dictionary<string, object> param)
    {
        if (param.ContainsKey("feature"))
        {
            featureDataList = (System.Collections.Generic.List<object>)param["feature"];
            GameObject tips = null;
            Vector3 posV3 = Vector3.zero;
            for (int i = 0; i < featureDataList.Count; i++)
            {
                System.Collections.Generic.List<object> singleData = (System.Collections.Generic.List<object>)featureDataList[i];
                featureId = (int)singleData[0];
                if (featureId == 2 || featureId == 3)
                {
                    if (tips == null)
                    {
                        tips = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/BattleUI/Monster_Tips"));
                        if (featureId != 3)
                        {
                            tips.transform.SetParent(transform);
                            tips.transform.localPosition = Vector3.zero;
                        }
                        attackTips = tips.transform.FindChild("popupBubble").gameObject;
                        attackTipsParticle = tips.transform.FindChild("Particle").gameObject;
                        specialIcon = tips.transform.FindChild("SpecialIcon").gameObject;
                        attackTips.SetActive(false);
                        attackTipsParticle.SetActive(false);
                        specialIcon.SetActive(false);
                    }
                }
                if (featureId == 2)
                {
                    // Feature 2 moves the bubble by the coin size: x becomes size/4 and y is
                    // scaled by size/4. Size 8 gives x = 2 and twice the original y.
                    posV3 = new Vector3((float)mSize / 4, attackTips.transform.localPosition.y * ((float)mSize / 4), 0);
                    attackTips.transform.localPosition = posV3;
                }
                if (featureId == 3)
                {
                    // Feature 3 attaches the tips to the coin sprite, half the sprite's height up,
                    // so the icon sits on top of the coin.
                    SpriteRenderer sr = tempAttackAnimator.CoinSprite.GetComponentInChildren<SpriteRenderer>();
                    tips.transform.SetParent(sr.transform);
                    tips.transform.localPosition = new Vector3(0, sr.bounds.size.y / 2, 0);
                    specialIcon.transform.localPosition = Vector3.zero;
                }
            }
        }

        if (param.ContainsKey("spawn"))
        {
            spawnDataList = (System.Collections.Generic.List<object>)param["spawn"];
        }

        isAutoSpawn = !param.ContainsKey("autoSpawn");

        // -1 means no monster to call.
        callMonsterID = param.ContainsKey("callMonster") ?
            Parser.JsonParse<int>(param["callMonster"]) : -1;
    }

    /// <summary>
    /// True if any alternative passes. All conditions in an alternative must pass, and evaluation
    /// stops at the first failure, so later random draws in it are skipped. An unknown type leaves
    /// canSpawn as it was. For example, [[1,...],[2,...]] needs both, while two separate
    /// alternatives need only one.
    /// </summary>
    public bool checkSpawn()
    {
        if (spawnDataList != null)
        {
            for (int i = 0; i < spawnDataList.Count; i++)
            {
                bool canSpawn = true;
                System.Collections.Generic.List<object> singleData = (System.Collections.Generic.List<object>)spawnDataList[i];
                for (int j = 0; j < singleData.Count && canSpawn; j++)
                {
                    System.Collections.Generic.List<object> singleData2 = (System.Collections.Generic.List<object>)singleData[j];
                    int type = (int)singleData2[0];
                    switch (type)
                    {
                        case 1:
                            canSpawn = checkSpawn_1(singleData2);
                            break;
                        case 2:
                            canSpawn = checkSpawn_2(singleData2);
                            break;
                        case 3:
                            canSpawn = checkSpawn_3(singleData2);
                            break;
                        case 4:
                            canSpawn = checkSpawn_4(singleData2);
                            break;
                        case 5:
                            canSpawn = checkSpawn_5(singleData2);
                            break;
                        case 6:
                            canSpawn = checkSpawn_6(singleData2);
                            break;
                        case 7:
                            canSpawn = checkSpawn_7(singleData2);
                            break;
                    }
                }
                if (canSpawn)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Condition [1, start, end, p]: the scene's move count must lie in start..end inclusive, and
    /// then a random draw must fall under p. [1, 3, 5, 0.4] gives a 40% chance on moves 3 to 5.
    /// </summary>
    private bool checkSpawn_1(System.Collections.Generic.List<object> data)
    {
        int startR = (int)data[1];
        int endR = (int)data[2];
        int current = mBattleScene.moveCount;
        if (current >= startR && current <= endR)
        {
            float probability = System.Convert.ToSingle(data[3]);
            if (mBattleScene.getRandomValue() < probability)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Condition [2, length]: true when any active hero teammate is within length of this monster,
    /// counting the boundary itself.
    /// </summary>
    private bool checkSpawn_2(System.Collections.Generic.List<object> data)
    {
        float length = System.Convert.ToSingle(data[1]);
        System.Collections.Generic.List<BattleObject> activeHeroTeammate = mBattleScene.getActiveHeroTeammate();
        for (int i = 0; i < activeHeroTeammate.Count; i++)
        {
            if (Vector2.Distance(activeHeroTeammate[i].transform.position, transform.position) <= length)
            {
                return true;
            }
        }
        return false;
    }

    private bool checkSpawn_3(System.Collections.Generic.List<object> data)
    {
        int id = (int)data[1];
        return PropsController.getInstance().isOnOffCircleOn(id);
    }

    /// <summary>
    /// Condition [4, id]: the first monster whose paramData has spawn4 equal to id decides, true
    /// when it is dead. With no such monster the result is false.
    /// </summary>
    private bool checkSpawn_4(System.Collections.Generic.List<object> data)
    {
        int id = (int)data[1];
        for (int i = 0; i < mBattleScene.monstersList.Count; i++)
        {


            if (mBattleScene.monstersList[i].paramData.ContainsKey("spawn4"))
            {
                int id4 = (int)mBattleScene.monstersList[i].paramData["spawn4"];

                if (id == id4)
                {
                    return mBattleScene.monstersList[i].isDie();
                }
            }
        }

        return false;
    }

    private bool checkSpawn_5(System.Collections.Generic.List<object> data)
    {
        int id = (int)data[1];
        return PropsController.getInstance().isHpObjectDie(id);
    }

    private bool checkSpawn_6(System.Collections.Generic.List<object> data)
    {
        int id = (int)data[1];
        return PropsController.getInstance().isOnOffTowerOn(id);
    }

    /// <summary>
    /// Condition [7, id]: true only when no active, living monster has characterID id, so a monster
    /// of that kind is not spawned while one is present.
    /// </summary>
    private bool checkSpawn_7(System.Collections.Generic.List<object> data)
    {
        int id = (int)data[1];
        List<Monster> monsters = TempSceneController.GetInstance().monstersList;
        for (int i = 0; i < monsters.Count; i++)
        {
            if (monsters[i] != null && monsters[i].gameObject.activeSelf && !monsters[i].isDie())
            {
                if ((int)monsters[i].characterID == id)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The first type 1 entry decides: [1, n] is true once the monster has started at least n
    /// actions, so [1, 3] turns true on the third action.
    /// </summary>
    public bool feature_1()
    {
        if (featureDataList != null)
        {
            for (int i = 0; i < featureDataList.Count; i++)
            {
                System.Collections.Generic.List<object> singleData = (System.Collections.Generic.List<object>)featureDataList[i];
                int type = (int)singleData[0];
                if (type == 1)
                {
                    int count = (int)singleData[1];
                    return actionCount >= count;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// An attacker with no coin passes. If any type 2 entry exists, the attacker must carry one of
    /// the listed ids in attackIdList; if it does not, the tips are shown and the hit is refused.
    /// With no type 2 entries every attacker passes.
    /// </summary>
    public bool feature_2(Coins fromCoin)
    {
        if (fromCoin == null)
        {
            return true;
        }

        if (featureDataList != null)
        {
            bool needCheck = true;
            for (int i = 0; i < featureDataList.Count; i++)
            {
                System.Collections.Generic.List<object> singleData = (System.Collections.Generic.List<object>)featureDataList[i];
                int type = (int)singleData[0];
                if (type == 2)
                {
                    needCheck = false;
                    int id = (int)singleData[1];
                    Debug.Log("attackId " + id);
                    if (fromCoin.attackIdList != null && fromCoin.attackIdList.Contains(id))
                    {
                        return true;
                    }
                }
            }
            if (!needCheck)
            {
                StartCoroutine(showTips());
            }
            return needCheck;
        }
        return true;
    }

    /// <summary>
    /// Shows the bubble and particles for one second when a hit is refused. Nothing happens if the
    /// feature tips were never created.
    /// </summary>
    private IEnumerator showTips()
    {
        if (attackTips != null && attackTipsParticle != null)
        {
            attackTips.gameObject.SetActive(true);
            attackTips.GetComponent<Animation>().Play("itemPopup");
            attackTipsParticle.SetActive(true);
            yield return new WaitForSeconds(1f);
            attackTips.SetActive(false);
            attackTipsParticle.SetActive(false);
        }
    }
}
