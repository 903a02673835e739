/*
 * Keeps a battle coin's stats as ObscuredTypes values and layers them into the live attack,
 * defence and recover values. It also prepares the coin for battle, heals it after attacks through
 * passive skills, and moves it with a physics coroutine. SetUp must run before the other methods:
 * it resets the item multipliers, calls the base SetUp, sizes the collider, stores the core stats
 * and creates the status, passive-skill and passive lists. Both the heal and the movement read the
 * passive list for skill entries keyed by name. ToMove turns an angle or direction into a velocity
 * and starts Move. Move applies that velocity, steps once per fixed update until the body stops,
 * then calls AfterMove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract partial class Coins : BattleObject
{
    /// <summary>
    /// SetUp calls SetUp on this animator, so it must be assigned before SetUp runs.
    /// </summary>
    public CoinsAnimationController tempAttackAnimator;

    public ObscuredInt mCharacterID;

    public ObscuredInt OwnCharacterID;

    protected AttackType mAtkType;
    protected AttackRange mAtkRange;
    protected ObscuredFloat mRangeFactor;
    protected ObscuredFloat mRangeFactor2;
    protected ObscuredFloat mAtk;
    protected ObscuredFloat mRec;
    protected ObscuredFloat mCriticalChance;
    protected ObscuredFloat mCriticalDamage;

    public ObscuredFloat mMagicCircleBuffAtk;
    public ObscuredFloat mMagicCircleBuffRange;
    public ObscuredFloat mMagicCircleBuffRange2;

    public ObscuredFloat mPropsBuffAtk;
    public ObscuredFloat mPropsBuffDef;
    public ObscuredFloat mPropsBuffRcv;
    public ObscuredFloat mPropsBuffCri;
    public ObscuredFloat mPropsBuffCriDamage;

    /// <summary>
    /// Item buff multipliers start at 1.0 so they have no effect until changed, and SetUp sets them
    /// back to 1.0 each time it runs.
    /// </summary>
    [HideInInspector]
    public ObscuredFloat mPropsBuffAtkp = 1.0f;
    [HideInInspector]
    public ObscuredFloat mPropsBuffDefp = 1.0f;
    [HideInInspector]
    public ObscuredFloat mPropsBuffRcvp = 1.0f;
    [HideInInspector]
    public ObscuredFloat mPropsBuffRange1p = 1.0f;
    [HideInInspector]
    public ObscuredFloat mPropsBuffRange2p = 1.0f;
    [HideInInspector]
    public ObscuredFloat mPropsBuffCrip = 1.0f;
    [HideInInspector]
    public ObscuredFloat mPropsBuffCriDamagep = 1.0f;

    //道具攻防rec buff
    public ObscuredFloat mFPAtk = 1.0f;
    public ObscuredFloat mFPDef = 1.0f;
    public ObscuredFloat mFPRec = 1.0f;

    public ObscuredFloat mFPBug = 0.0f;

    /// <summary>
    /// The status factors scale their stat and default to 1.0, while the soul link values below are
    /// added afterwards and default to 0.
    /// </summary>
    public ObscuredFloat statusAttackFactor = 1.0f;
    public ObscuredFloat statusDefenceFactor = 1.0f;
    public ObscuredFloat statusCriFactor = 1.0f;
    public ObscuredFloat StatusSoulLinkAttackFactor = 0.0f;
    public ObscuredFloat StatusSoulLinkDefenceFactor = 0.0f;
    public ObscuredFloat StatusSoulLinkrecoverFactor = 0.0f;
    public ObscuredFloat statusHealSuckDown = 0.0f;

    protected Race mRace;
    //黑洞  
    public bool blackHole;

    protected float rangeCritical;

    public CoinsDisplayControl displayController;

    public List<PassiveSkills> mPassiveList;

    /// <summary>
    /// SetUp replaces this with a new list each time it runs.
    /// </summary>
    public List<float> damageReduce;

    //新技能系統
    public ObscuredInt numOfAttackEnemies = 0;
    public ObscuredFloat mAfterKilledBuffAtk = 1.0f;
    public ObscuredFloat mAfterKilledBuffDef = 1.0f;
    public ObscuredFloat mAfterKilledBuffRcv = 1.0f;
    protected List<SkillServerData> mPasSkill;

    public List<CoinsStatus.status> damageBounceStatusList;

    protected ObscuredFloat mEquipHp;
    protected ObscuredFloat mEquipAtk;
    protected ObscuredFloat mEquipDef;
    protected ObscuredFloat mEquipRcv;

    protected ObscuredFloat mEquipCriticalChance;

    public ObscuredFloat mPassiveBuffHP;
    public ObscuredFloat mPassiveBuffAtk;
    public ObscuredFloat mPassiveBuffDef;
    public ObscuredFloat mPassiveBuffRec;
    public ObscuredFloat mPassiveBuffRange;
    public ObscuredFloat mPassiveBuffRange2;
    public ObscuredFloat mPassiveBuffCriticalChance;
    public ObscuredFloat mPassiveBuffCriticalDamage;
    public ObscuredFloat mPassiveAttackBounce;

    public ObscuredFloat mPassiveBuffHPPercent;
    public ObscuredFloat mPassiveBuffAtkPercent;
    public ObscuredFloat mPassiveBuffDefPercent;
    public ObscuredFloat mPassiveBuffRecPercent;
    public ObscuredFloat mPassiveBuffRangePercent;
    public ObscuredFloat mPassiveBuffRange2Percent;
    public ObscuredFloat mPassiveBuffCriticalChancePercent;
    public ObscuredFloat mPassiveBuffCriticalDamagePercent;
    public ObscuredFloat mPassiveAttackBouncePercent;
    
    public ObscuredFloat mPassiveAttackHitPercent;
    public ObscuredFloat mPassiveIgnoreAttackPercent;

    public ObscuredFloat mPassiveBuffHPPercent_Hyper;
    public ObscuredFloat mPassiveBuffAtkPercent_Hyper;
    public ObscuredFloat mPassiveBuffDefPercent_Hyper;
    public ObscuredFloat mPassiveBuffRecPercent_Hyper;
    public ObscuredFloat mPassiveBuffRangePercent_Hyper;
    public ObscuredFloat mPassiveBuffRange2Percent_Hyper;
    [HideInInspector]
    public ObscuredFloat mRoundPassiveBuffAtk;
    [HideInInspector]
    public ObscuredFloat mRoundPassiveBuffDef;
    [HideInInspector]
    public ObscuredFloat mRoundPassiveBuffRec;
    [HideInInspector]
    public ObscuredFloat mRoundPassiveBuffRange;
    [HideInInspector]
    public ObscuredFloat mRoundPassiveBuffRange2;
    [HideInInspector]
    public ObscuredFloat mRoundPassiveBuffCriticalChance;
    [HideInInspector]
    public ObscuredFloat mRoundPassiveBuffCriticalDamage;
    [HideInInspector]
    public List<ObscuredFloat> mRoundPassiveBuffDamageReduce;

    [HideInInspector]
    public ObscuredFloat deBuffAtk;
    [HideInInspector]
    public ObscuredFloat deBuffDef;
    [HideInInspector]
    public ObscuredFloat deBuffRec;
    [HideInInspector]
    public ObscuredFloat deBuffRange;
    [HideInInspector]
    public ObscuredFloat deBuffRange2;
    [HideInInspector]
    public ObscuredFloat deBuffCriticalChance;
    [HideInInspector]
    public ObscuredFloat deBuffCriticalDamage;

    public ObscuredFloat deBuffRealAtk;
    public ObscuredFloat deBuffRealDef;
    public ObscuredFloat deBuffRealRec;

    public List<ObscuredFloat> deBuffDamageReduce;
    public ObscuredFloat deTotalPassiveSkillDuffDamge = 0;
    public ObscuredFloat deblocknum;
    public List<ObscuredFloat> deblocknumArray = new List<ObscuredFloat>();

    public List<Monster> passiveMonsterChainList = new List<Monster>();
    public List<Heros> passiveHeroChainList = new List<Heros>();

    public List<float> blocknumArray = new List<float>();
    public ObscuredFloat blocknum=0;

    [HideInInspector]
    public ObscuredFloat mLinkBuffHP;
    public ObscuredFloat mLinkBuffAtk;
    public ObscuredFloat mLinkBuffDef;
    public ObscuredFloat mLinkBuffRec;
    public ObscuredFloat mLinkBuffRange;
    public ObscuredFloat mLinkBuffRange2;
    public ObscuredFloat mLinkBuffCriticalChance;
    public ObscuredFloat mLinkBuffCriticalDamage;
    public ObscuredFloat mLinkDamageReduce;
    public ObscuredFloat mLinkAttackBounce;
    public ObscuredBool mLinkStatus;
    public ObscuredFloat mLinkDamageDown;
    //真實數值
    public ObscuredFloat mRealNumAtk;
    public ObscuredFloat mRealNumDef;
    public ObscuredFloat mRealNumRec;

    /// <summary>
    /// Returns this same object, so code that is handed a derived type can reach it as Coins.
    /// </summary>
    public Coins coin
    {
        get { return this; }
    }
    public ObscuredInt characterID
    {
        get { return mCharacterID; }
    }
    public Race race
    {
        get { return mRace; }
    }

    public virtual AttackType attackType
    {
        get { return mAtkType; }
    }
    public virtual ObscuredFloat rangeFactor
    {
        get { return mRangeFactor; }
    }
    public virtual ObscuredFloat rangeFactor2
    {
        get { return mRangeFactor2; }
    }
    public virtual ObscuredFloat attack
    {
        // Example: mAtk 100, mMagicCircleBuffAtk 20, statusAttackFactor 1.5 and
        // StatusSoulLinkAttackFactor 10 give (100 + 20) * 1.5 + 10 = 190.
        get { return (mAtk + mMagicCircleBuffAtk) * statusAttackFactor + StatusSoulLinkAttackFactor; }
    }
    public override ObscuredFloat defence
    {
        // mDef comes from the base class, and only the status factor and the soul link value
        // adjust it here.
        get { return mDef * statusDefenceFactor + StatusSoulLinkDefenceFactor; }
    }
    public virtual ObscuredFloat recover
    {
        // Recover gets only the additive soul link value, with no status multiplier.
        get { return mRec + StatusSoulLinkrecoverFactor; }
    }
    public virtual ObscuredFloat criticalChance
    {
        get { return mCriticalChance; }
    }
    public virtual ObscuredFloat criticalDamage
    {
        get { return mCriticalDamage; }
    }
    //命中
    public virtual ObscuredFloat attackHit
    {
        get { return mPassiveAttackHitPercent; }
    }
    //無視被攻擊
    public virtual ObscuredFloat ignoreAttck
    {
        get { return mPassiveIgnoreAttackPercent; }
    }

    /// <summary>
    /// These orig accessors return the stored base fields with no buffs applied, even where the
    /// matching virtual property is overridden.
    /// </summary>
    public ObscuredFloat origMaxHP
    {
        get { return mMaxHP; }
    }
    public ObscuredFloat origAttack
    {
        get { return mAtk; }
    }
    public ObscuredFloat origDefence
    {
        get { return mDef; }
    }
    public ObscuredFloat origRecover
    {
        get { return mRec; }
    }
    public ObscuredFloat origRangeFactor
    {
        get { return mRangeFactor; }
    }
    public ObscuredFloat origRangeFactor2
    {
        get { return mRangeFactor2; }
    }
    public ObscuredFloat origCriticalChance
    {
        get { return mCriticalChance; }
    }
    public ObscuredFloat origCriticalDamage
    {
        get { return mCriticalDamage; }
    }

    public ObscuredFloat currentFriction
    {
        get { return mCurrentFriction; }
    }
    public List<PassiveSkills> passiveList
    {
        get
        {
            // Created on first read, so AfterAttack and ToMove can loop over the list without
            // checking for null.
            if (mPassiveList == null)
            {
                mPassiveList = new List<PassiveSkills>();
            }
            return mPassiveList;
        }
    }
    public List<SkillServerData> passiveSkill
    {
        // Null until SetUp runs; after that it is a list that may be empty.
        get { return mPasSkill; }
    }

    //狀態
    protected List<CoinsStatus> mStatusList;
    public List<CoinsStatus> statusList
    {
        // Null until SetUp creates the list.
        get { return mStatusList; }
    }

    private GameObject burningEffect;
    protected int turnComboHitCount;
    protected int passiveBuffCd;
    protected bool isDieAfterAttacked;
    protected float aaHealExtraDamageValue;

    protected List<Coins> infectedFireCoinList = new List<Coins>();

    public bool isFlying;
    public bool spawned;
    public bool spawned2;
    public bool isTeleporting;

    public List<int> attackIdList;

    public List<HiddenCoinValue> hiddenCoinValueList;

    public bool checkSp;
    public bool amAddStatus;
    public bool fullfullcounter;
    public bool Removestatus;

    public bool IsThreeHit;
    public bool threeCriDmgNull;
    public bool threeHitArm;
    public int threeCriCount;
    public bool weinrandatk;

    public Heros SIXMOVE;
    public float SIXHeal;
    public float sixDamageDown;
    public float sixDamageUp;

    public bool damagenull;
    public float TotalPassiveSkillDuffDamge;

    public float Plinkdmgbuff;

    public int Ccount;
    public int CountRound;
    public int threeHittimes; 
    public int doubleHittimes;
    public int currentthreeHittimes;
    public int currentdoubleHittimes;
    public int missHittimes;
    public int currentmissHittimes;
    public bool monsterinrangedie;
    public float atkk; public float crii;
    public List<Transform> CTarget = new List<Transform>();
    public List<Transform> CtargetBattoject = new List<Transform>();
    public List<BattleObject> CBaobject = new List<BattleObject>();
    public List<float> Cdamage = new List<float>();

    public float calATk = 1;
    public float calCri = 1;

    /// <summary>
    /// The arguments are the base stats; the base SetUp gets id, HP, defence, element and size, and
    /// the rest are stored here.
    /// </summary>
    protected void SetUp(int theid, ObscuredInt attack, Coins.AttackType attackType, ObscuredFloat rangeFactor, ObscuredFloat rangeFactor2, ObscuredFloat theHP, ObscuredInt theDef, Nature.Element theElement, ObscuredInt theSize, int theCharacterID, ObscuredInt theRecover, List<SkillServerData> pasSkill)
    {
        // Reset first, so buffs left over from an earlier setup on a reused object do not carry
        // over.
        mPropsBuffAtkp = 1.0f;
        mPropsBuffDefp = 1.0f;
        mPropsBuffRcvp = 1.0f;
        mPropsBuffRange1p = 1.0f;
        mPropsBuffRange2p = 1.0f;
        mPropsBuffCrip = 1.0f;
        mPropsBuffCriDamagep = 1.0f;
        SetUp(theid, theHP, theDef, theElement, theSize); //BobjectSetUp
        // Sized after the base SetUp has been given theSize, at a quarter of mSize: a size of 8
        // gives a circle radius of 2 or a 2 by 2 box; any other collider type is left as it is.
        if (mCollider is CircleCollider2D)
        {
            (mCollider as CircleCollider2D).radius = ((float)mSize / 4.0f);
        }
        if (mCollider is BoxCollider2D)
        {
            (mCollider as BoxCollider2D).size = new Vector2((float)mSize / 4.0f, (float)mSize / 4.0f);
        }
        mCharacterID = theCharacterID;
        // OwnCharacterID holds a copy of the ID assigned here, separate from mCharacterID.
        OwnCharacterID = mCharacterID;
        mAtkType = attackType;
        mRangeFactor = rangeFactor;
        mRangeFactor2 = rangeFactor2;
        mAtk = attack;
        // Critical chance starts at zero no matter what the caller passes.
        mCriticalChance = 0.0f;
        mRec = theRecover;
        mStatusList = new List<CoinsStatus>();

        tempAttackAnimator.SetUp();

        // The capacity of 7 only reserves space, so the list is still empty when ResetReduce runs
        // next.
        damageReduce = new List<float>(7);
        ResetReduce();
        displayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);

        // The caller's skills are copied into a new list, so later changes to pasSkill do not
        // reach this coin; a null pasSkill leaves the list empty.
        mPasSkill = new List<SkillServerData>();
        if (pasSkill != null)
            mPasSkill.AddRange(pasSkill);
        // Any passives added before this call are dropped.
        mPassiveList = new List<PassiveSkills>();

    }

    protected virtual void BeforeAttack()
    { }
    /// <summary>
    /// Does nothing when attackCount is zero or less; otherwise it adds up the afterAttackHeal
    /// factors of all passives as percents and heals by that share of recover.
    /// </summary>
    protected virtual void AfterAttack(int attackCount)
    {
        if (attackCount > 0)
        {
            float restorePercent = 0;
            foreach (var skill in passiveList)
            {
                // Each passive's param is expected to be a string-keyed dictionary, and each
                // afterAttackHeal entry must hold a factor key.
                var param = skill.param as Dictionary<string, object>;
                if (param.ContainsKey("afterAttackHeal"))
                {
                    var p = (Dictionary<string, object>)param["afterAttackHeal"];
                    float percent = Parser.JsonParse<float>(p["factor"]) / 100.0f;
                    restorePercent += percent;
                }
            }

            // Example: factors 10 and 5 give 0.15, and with recover 200 the heal is 0.15 * 200 =
            // 30; without a matching skill no heal is applied.
            if (restorePercent > 0)
            {
                restorePercent *= (float)this.recover;
                this.ApplyHeal(restorePercent, true);
            }
        }
    }
    /// <summary>
    /// The angle is in degrees: 0 gives the direction (0, 1), and 90 gives (-1, 0), because the
    /// first component (named angleY) is -sin and the second is cos.
    /// </summary>
    public void ToMove(ObscuredFloat angle, ObscuredFloat force)
    {
        float angleY = (-Mathf.Sin(angle * Mathf.Deg2Rad));
        float angleX = (Mathf.Cos(angle * Mathf.Deg2Rad));
        Vector2 direction = new Vector2(angleY, angleX);
        ToMove(direction, force);
    }
    public virtual void ToMove(Vector2 direction, ObscuredFloat force, bool selfMove = false)
    {
        // Each addMoveSpeed passive multiplies the force by (1 + vect), so the effects compound:
        // vect values 0.2 and 0.1 give force * 1.2 * 1.1 = 1.32 times the force, and a missing
        // vect adds nothing.
        foreach (var skill in passiveList)
        {
            var param = skill.param as Dictionary<string, object>;

            if (param.ContainsKey("addMoveSpeed"))
            {
                var p = (Dictionary<string, object>)param["addMoveSpeed"];
                float spdUp = Parser.JsonParse<float>(p.ContainsKey("vect") ? p["vect"] : 0);
                force = force + force * spdUp;
            }
        }
        // For heroes and non-ranged monsters this force is the speed that is used.
        float mlock = force;
        // 如果是怪物
        if (this is Monster && attackType == AttackType.RANGE)
        {
            // (999, 999) marks that no point is locked; when a point is locked, the speed is
            // mmovement times the distance to it, so the force is ignored.
            if ((this as Monster).mlockP != new Vector2(999, 999))
            {
                mlock = (this as Monster).mmovement * Vector2.Distance((this as Monster).mlockP, this.transform.position);
            }
            else if ((this as Monster).mlockon != null)
            {
                float distance = Vector2.Distance((this as Monster).mlockon.transform.position, this.transform.position);
                // Builds a band of distances from the two range factors. Example: rangeFactor 10
                // and rangeFactor2 2 give hh 5, ll 1, mindis 1, farmax 4 and farmin 2. At distance
                // 6 the speed is 2 * mmovement toward the target; at distance 1 the direction
                // flips and the speed is 1 * mmovement; inside the band the speed is 1.
                float hh = (float)rangeFactor / 2;
                float ll = (float)rangeFactor2 / 2;
                float mindis = (hh - ll) / 2;
                float farmax = (hh) - mindis;
                float farmin = (ll) + mindis;
                if (distance > farmax)
                {
                    mlock = (distance - farmax) * (this as Monster).mmovement;
                }
                else if (distance < farmin)
                {
                    //小于最小距离后 反向位移  ->
                    direction *= -1f;
                    mlock = (farmin - distance) * (this as Monster).mmovement;
                }
                else
                {
                    mlock = 1;
                }
            }
            (this as Monster).lockp.Clear();
        }
        // A direction of length 1 gives a speed equal to mlock.
        Vector2 movement = direction * mlock;
        StartCoroutine(Move(movement, selfMove));
    }

    /// <summary>
    /// Empty here, so only types that override it respond to a flick with a time value.
    /// </summary>
    public virtual void ToMove(Vector2 direction, ObscuredFloat force, 
        ObscuredFloat flickTime, ObscuredBool leftUp, bool holdFlick = false) { }

    /// <summary>
    /// BeforeMove runs first, and AfterMove runs at the end in both branches, including the
    /// teleport branch and a stopped coin.
    /// </summary>
    IEnumerator Move(Vector2 movement, bool selfMove)
    {
        BeforeMove();
        // Any of these statuses zeroes the movement, but the coroutine still runs its full
        // move-and-wait sequence.
        bool isStopStatus = CheckContainStatus(CoinsStatus.status.Stopped)
    || CheckContainStatus(CoinsStatus.status.Stopped_Dark)
    || CheckContainStatus(CoinsStatus.status.Stopped_Light)
        || CheckContainStatus(CoinsStatus.status.Confusion)
        || CheckContainStatus(CoinsStatus.status.heartControl);

        if (isStopStatus)
        {
            movement = new Vector2(0, 0);
        }
        Rigidbody2D rb = GetComponent<Rigidbody2D>();

        // A hunter boss is made non-kinematic for the move so the velocity acts on it, and it is
        // set back to kinematic after the loop.
        if (this is CommonBoss && (this as CommonBoss).isHunterBoss)
        {
            rb.isKinematic = false;
        }

        // Teleport AI monsters that move on their own wait for teleport instead of sliding; when
        // stopped, they skip it and go straight to AfterMove.
        if (this is Monster && selfMove && (this as Monster).AI == Monster.AItype.Teleport)
        {
            if (!isStopStatus)
            {
                yield return StartCoroutine(teleport(movement, false));
            }
        }
        else
        {
            var hero = this as Heros;
            var monster = this as Monster;
            if (!isStopStatus)
            {
                mRigiBody.velocity = movement;
                if (hero != null)
                {
                    hero.canFlyMod = true;
                }
            }
            else
            {
                // When stopped, heroes and monsters get the zero velocity, which halts any motion
                // left over, and a hero loses canFlyMod.
                if (hero != null)
                {
                    hero.canFlyMod = false;
                    mRigiBody.velocity = movement;
                }

                if (monster != null)
                {
                    mRigiBody.velocity = movement;
                }
            }

            // Waits one physics step before the loop checks the body's velocity.
            yield return new WaitForFixedUpdate();

            // The loop ends only when the velocity is exactly zero and blackHole is false, calling
            // OnMove and updateZ once per physics step until then.
            while (rb.velocity.magnitude != 0 || blackHole)
            {
                OnMove();
                updateZ();
                yield return new WaitForFixedUpdate();
            }

            if (this is CommonBoss && (this as CommonBoss).isHunterBoss)
            {
                rb.isKinematic = true;
            }
        }
        AfterMove();
    }
};
