/*
 * Sets up and runs a ghost enemy, a Monster that takes no healing and no direct damage. setup
 * copies a GhostServerData record into the inherited fields. It sizes the body and collider,
 * resets buff and status state, rolls a random round counter and places the object at its spawn
 * point. LoadData rebuilds such a record from saved CommonObjectData, calls setup, and then
 * restores the saved round counter. ProgressMonsterAttack collects the living, active heroes in
 * range, plays the camera and attack animation, and hands the target count to AfterAttack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Ghost : Monster
{
    /// <summary>
    /// Reads every value from data first, then writes the fields. Later steps depend on earlier
    /// ones: the display controller is cast before SetRange and UpdateRemainRound use it, and the
    /// position is set last.
    /// </summary>
    public void setup(GhostServerData data)
    {
        float tempSearchDistance = (float)data.detectRange;
        float tempRoundFactor = (float)data.cooldown;
        int attack = (int)data.attack;
        Coins.AttackType mAtkType = data.attackType;
        float tempRangeFactor = data.attackRange.range1;
        float tempRangeFactor2 = data.attackRange.range2;
        Nature.Element theElement = data.element;
        int size = (int)(float)data.size;
        int theCharacterID = (int)data.monsterNo;
        float movement = (float)data.movement;
        int ai = (int)data.monsterAI;

        List<SkillServerData> pasSkill = data.passiveSkill;

        Vector2 pos = data.spawnpoint;
        mCollider = GetComponent<Collider2D>();
        mRigiBody = GetComponent<Rigidbody2D>();

        mElement = theElement;

        // mCSize keeps the raw coin size value, while mSize holds the factor BattleDefine returns
        // for it, which drives scale, mass and collider radius.
        mCSize = (ObscuredInt)size;  // coin size
        mSize = (ObscuredFloat)BattleDefine.GetCoinSizeFactor((BattleDefine.CoinSize)size); // size factor
        objectDisplay.localScale = new Vector3((float)mSize, (float)mSize, 1);
        // Mass grows with the size factor, for example a factor of 1 gives 1 * 5 + 2 = 7.
        SetMass((float)mSize * 5 + 2);
        mSizeFriction = (ObscuredFloat)BattleDefine.GetCoinSizeFriction((BattleDefine.CoinSize)size);
        mCoinStatuFriction = (ObscuredFloat)(0); // coin status friction
        ((CircleCollider2D)mCollider).radius = (float)mSize / 4f;
        mCharacterID = (ObscuredInt)theCharacterID;
        // A character ID of -1 skips setting the normal face.
        if (theCharacterID != -1)
        {
            displayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
        }

        this.mAtkType = mAtkType;
        mRangeFactor = (ObscuredFloat)tempRangeFactor;
        mRangeFactor2 = (ObscuredFloat)tempRangeFactor2;
        mAtk = (ObscuredFloat)attack;
        mCriticalChance = (ObscuredFloat)(0);
        tempAttackAnimator.SetUp();

        // Reduce range
        damageReduce = new List<float>(7);
        ResetReduce();

        // setting passive skill
        mPasSkill = new List<SkillServerData>();
        mPasSkill.AddRange(pasSkill);

        mPassiveList = new List<PassiveSkills>();

        // status
        mStatusList = new List<CoinsStatus>();

        // ai
        mAI = (AItype)ai;
        if (AI == AItype.StayPosition)
        {
            mStayPosition = (Vector3)transform.position;
        }

        // attack cooldown
        mRoundFactor = (ObscuredFloat)tempRoundFactor;


        if ((float)skillCDFactor <= 0)
        {
            mSkillCDFactor = (ObscuredFloat)tempRoundFactor;
        }
        mSkillCDFactor = skillCDFactor;


        // coin display
        mDisplayController = displayController as MonsterDisplayControl;
        mDisplayController.SetRange((Coins.AttackType)mAtkType,
                                    (float)mRangeFactor,
                                    (float)mRangeFactor2,
                                    (Monster)this);
        mDisplayController.SetUp(SceneResources.GetInstance().GetMovingParticle());

        // round
        ResetRemainRound();
        // The remaining-round counter is randomized here, which is why LoadData overwrites it
        // after calling setup. The check below clamps any result under 1 up to 1.
        int randomRemund = TempSceneController.GetInstance().getRandomRange(1, 4);
        mRemainRound = (ObscuredInt)randomRemund;

        if ((int)mRemainRound < 1)
        {
            mRemainRound = (ObscuredInt)1;
        }
        mDisplayController.UpdateRemainRound((int)mRemainRound);



        // scene
        mBattleScene = TempSceneController.GetInstance();

        // AI && other
        attackHerosList = new List<BattleObject>();
        mSearchDistance = (ObscuredFloat)tempSearchDistance;
        dropReward = null;
        isBoss = (ObscuredBool)false;

        // [ Passive Effect ]
        this.movement = (ObscuredFloat)movement;

        // [ Passive Buff Init ]
        ResetPassiveBuff();
        // [ Single Round Passive Buff Init ]
        resetRoundPassiveBuff();

        // [ Link Effect Init ]
        ResetLinkBuff();

        // [ deBuff Init ]
        resetDeBuff();

        // [ Special state init ]
        SetUpPassive();
        ResetMagicCircleEffect();

        // [ Normal setting ]
        mCriticalChance = (ObscuredFloat)5;
        mCriticalDamage = (ObscuredFloat)1.25f;


        // x and y are set first so that GetDepth, which receives this transform, sees the spawn
        // position. The second assignment then applies the returned depth as z.
        this.gameObject.transform.position = new Vector3(pos.x, pos.y, 0);
        this.gameObject.transform.position = new Vector3(pos.x, pos.y, TempSceneController.GetInstance().GetDepth(this.gameObject.transform));

    }
    /// <summary>
    /// Converts each saved passive skill entry into a SkillServerData and packs the saved fields
    /// and local position into a GhostServerData, so loading follows the same path as a fresh
    /// spawn.
    /// </summary>
    public override void LoadData(CommonObjectData data)
    {
        List<SkillServerData> skillList1 = new List<SkillServerData>();
        foreach (SkillServerDataData child1 in data.mPasSkill)
        {
            SkillServerData childData1 = new SkillServerData();
            childData1.LoadData(child1);
            skillList1.Add(childData1);
        }
        GhostServerData ghostData = new GhostServerData(data.mSearchDistance,
                                                        data.mRoundFactor,
                                                        (int)data.mAtk,
                                                        (Coins.AttackType)data.attackType,
                                                        new EnermyAttackRangeServerData((Coins.AttackType)data.attackType, data.mRangeFactor, data.mRangeFactor2),
                                                        (Nature.Element)data.mElement,
                                                        data.mCSize,
                                                        data.mCharacterID,
                                                        data.movement,
                                                        data.ai,
                                                        skillList1,
                                                        new Vector2(data.mT.localPosition.x, data.mT.localPosition.y));
        setup(ghostData);
        // Must come after setup, which would otherwise leave the random round count it rolled.
        mRemainRound = data.mRemainRound;

        mDisplayController.UpdateRemainRound((int)mRemainRound);
    }

    #region Hp

    /// <summary>
    /// Empty override: a ghost ignores full heals.
    /// </summary>
    public override void ApplyHealFullHp(bool withSoundEffect = true)
    {
        
    }

    /// <summary>
    /// Empty override: healing has no effect on a ghost.
    /// </summary>
    public override void ApplyHeal(float healingValue, bool withSoundEffect = true)
    {
        
    }
    /// <summary>
    /// Empty override: Heal does nothing and shows no text.
    /// </summary>
    public override void Heal(float healPoint, bool showHealText = true)
    {
        
    }

    /// 怪物的傷害
    /// <param name="attackPoint">傷害數值</param>
    /// <param name="gainSp">攻擊方是否取得Sp</param>
    /// <param name="damageType">訂正，暴擊，攻剋與剋屬</param>
    /// <returns>實際受到傷害</returns>
    public override float DirectDamage(float attackPoint, bool gainSp = false, DamageText.DamageType damageType = DamageText.DamageType.NORMAL)
    {
        // Always returns 0, so direct damage never reduces a ghost.
        return 0;
    }


    #endregion

    #region Battle_State
    // 敌人攻击
    protected override IEnumerator ProgressMonsterAttack(bool isActionAgain = false)
    {
        // Runs the magic circle and props pre-attack hooks only when those controllers exist,
        // before any targets are gathered.
        if (mBattleScene.magicCircleController != null)
        {
            mBattleScene.magicCircleController.onMonsterBeforeAttack(this);
        }

        if (mBattleScene.propsController != null)
        {
            mBattleScene.propsController.beforeAttack(this);
        }

        attackHerosList = new List<BattleObject>();
        List<Heros> tempEnemyList = mBattleScene.heroesList;
        // Skips null, dead or inactive heroes. Each hero in range is added once, again if
        // CheckInSweetDistance returns more than 1, and a third time if it returns more than 2.
        // For example, a return of 3 puts the same hero in the list three times.
        for (int i = 0; i < tempEnemyList.Count; i++)
        {
            if ((tempEnemyList[i] == null) ||
                (!tempEnemyList[i].surival) ||
                (!tempEnemyList[i].gameObject.activeSelf))
            {
                continue;
            }

            //if the enmy is in range, just put it in the atk list
            if (Ranger.CheckInRange(this, tempEnemyList[i]))
            {
                attackHerosList.Add(tempEnemyList[i]);
                int hitCount = Ranger.CheckInSweetDistance(this, tempEnemyList[i]);
                //使其在可攻擊到敵人數大於1與小於2時也能播放動畫，在法師特別有必要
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
        // Counts list entries, duplicates included, and is taken before the MAGE duplicate below
        // is added.
        numOfAttackEnemies = (ObscuredInt)attackHerosList.Count;

        // 避免法師與暴龍只有一個目標攻擊時，碰撞無傷害
        if (attackHerosList.Count == 1 && attackType == AttackType.MAGE)
        {
            // A MAGE with one entry gets a second copy of it, so attackCount then becomes 2.
            attackHerosList.Add(attackHerosList[0]);
        }

        //If there is any enemy, display the enemy on the screen
        if (attackHerosList.Count > 0)
        {
            int attackCount = attackHerosList.Count;

            BattleUIController.getInstance().setMonsterTurn(false);

            // stat
            StatisticController.GetInstance().AddToBattleStat(BattleStatName.Number_Of_BeingAttacked, attackHerosList.Count);
            if (isBoss)
            {
                StatisticController.GetInstance().AddToBattleStat(BattleStatName.Hit_By_Boss, attackHerosList.Count);
            }

            // Waits for however many seconds the camera's monsterAttack call returns before hiding
            // the range display.
            yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterAttack(this, attackHerosList));

            mDisplayController.HideCanAttack();

            // ATTACK ANIMATION 目前無此動畫
            yield return StartCoroutine(tempAttackAnimator.Gogogo(this, attackHerosList));
            // Skips a frame before polling so the animator's finish flag is read after it has been
            // reset, then spins until the attack animation reports done.
            yield return 0; // wait a frame for the flag to set to false
            while (!tempAttackAnimator.GetFinishAnimationAttack())
            {
                yield return 0;
            }

            attackHerosList = new List<BattleObject>(); // Check the list is empty
            // attackCount was captured before the list was replaced, so AfterAttack still gets the
            // number of entries that attacked.
            AfterAttack(attackCount);
        }
        else
        {
            // With no target the camera drops this object and a short fixed pause replaces the
            // attack sequence.
            BattleFieldCamera.getInstance().removeTarget(this);
            yield return new WaitForSeconds(0.2f);

            mDisplayController.HideCanAttack();
        }

        // When isActionAgain is true the action is left open, so the caller can continue the turn.
        if (!isActionAgain)
        {
            EndAction();
        }

    }
    #endregion

    protected override void setBattleObjectType()
    {
        battleObjectType = BattleObjectType.GHOST;
    }
}
