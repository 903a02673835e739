/*
 * Runs an NPC ally that fights on the heroes' side but is built on Monster. The props-based setup
 * reads its stats from a key-value dictionary and turns passive skill IDs into skill data. It then
 * forwards everything to the inherited SetUp and places the object. During its round it runs
 * status callbacks, attacks living monsters in range through the same targeting and animation
 * sequence enemies use, and always ends its action. When the last NPC in the scene's heroNpcToMove
 * list ends its round, the scene is told that all NPC actions are done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class HeroNpc : Monster
{
    public void setup(PropsServerData data)
    {
        #region deprecated setup data
        // Each stat is read by string key through the Common helpers. The reward list stays empty
        // and the NPC is never a boss.
        Dictionary<string, object> props = data.param;
        int theid = Common.getIntByKey(props, "id");
        float searchDist = Common.getFloatByKey(props, "searchDist");
        float roundFactor = Common.getFloatByKey(props, "roundFactor");
        int attack = Common.getIntByKey(props, "attack");
        Coins.AttackType attackType = (Coins.AttackType)Common.getIntByKey(props, "attackType");
        float rangeFactor = Common.getFloatByKey(props, "range1");
        float rangeFactor2 = Common.getFloatByKey(props, "range2");
        float theHP = Common.getFloatByKey(props, "hp");
        int theDef = Common.getIntByKey(props, "def");
        Nature.Element theElement = (Nature.Element)Common.getIntByKey(props, "element");
        int theSize = Common.getIntByKey(props, "size");
        int theCharacterID = Common.getIntByKey(props, "charNo");
        List<RewardServerData> rewardList = new List<RewardServerData>();
        float skillCDFactor = Common.getFloatByKey(props, "skillCDFactor");
        bool amIBoss = false;
        int theRecover = Common.getIntByKey(props, "rcv");
        float movement = Common.getFloatByKey(props, "movement");
        int theAI = Common.getIntByKey(props, "ai");
        List<SkillServerData> pasSkill = new List<SkillServerData>();
        List<object> skillList = Common.getListObjectByKey(props, "passiveSkill");

        if (skillList != null)
        {
            for (int i = 0; i < skillList.Count; i++)
            {
                // The cast needs each entry to be a boxed int. Each skill's param string comes
                // from the server's skill lookup by that ID, and the other constructor arguments
                // are fixed.
                int id = (int)skillList[i];
                string param = ServerConnection.GetInstance().GetSkillById(id).param;
                SkillServerData sk = new SkillServerData(id, 3, string.Empty, string.Empty, param, 1, 0);
                pasSkill.Add(sk);
            }
        }
        #endregion


        float x = data.x;
        float y = data.y;
        setup(theid,
            searchDist,
            roundFactor,
            attack,
            attackType,
            rangeFactor,
            rangeFactor2,
            theHP,
            theDef,
            theElement,
            theSize,
            theCharacterID,
            rewardList,
            skillCDFactor,
            amIBoss,
            theRecover,
            movement,
            theAI,
            pasSkill,
            x,
            y);
        setPosition(x, y);
    }

    public void setup(int theid,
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
                      float x,
                      float y)
    {
        // Forwards to the inherited SetUp with an empty parameter dictionary and fixed trailing
        // defaults.
        SetUp(theid, searchDist, roundFactor, attack, attackType, rangeFactor, rangeFactor2, theHP, theDef, theElement, theSize, theCharacterID,
              rewardList, skillCDFactor, amIBoss, theRecover, movement, theAI, pasSkill, new Dictionary<string, object>(), 0, string.Empty, string.Empty);
        setPosition(x, y);
    }

    public override void StartSelfRound()
    {
        // need to reset the passive skill
        if (!mSurival)
        {
            EndSelfRound();
            return;
        }


        List<CoinsStatus> tempStatusList = new List<CoinsStatus>();
        // Works on a snapshot so that status callbacks can change statusList without breaking the
        // loop.
        tempStatusList.AddRange(statusList);
        foreach (CoinsStatus statu in tempStatusList)
        {
            statu.OnStartRound();
        }
        StartMonsterAction();
    }

    public override void StartMonsterAction()
    {
        List<CoinsStatus> tempStatusList = new List<CoinsStatus>();
        tempStatusList.AddRange(statusList);

        foreach (CoinsStatus statu in tempStatusList)
        {
            statu.OnStartAction();
        }
        // Started by name with false as its argument, which lets it be stopped by name as well.
        StartCoroutine("MonsterAction", false);
    }

    // 敌人攻击
    protected override IEnumerator ProgressMonsterAttack(bool isActionAgain = false)
    {
        // Calls the magic circle's hero move-end hook rather than the monster pre-attack hook used
        // by enemies.
        if (mBattleScene.magicCircleController != null)
        {
            mBattleScene.magicCircleController.onHeroMoveEnd(this);
        }

        if (mBattleScene.propsController != null)
        {
            mBattleScene.propsController.beforeAttack(this);
        }
      
        attackHerosList = new List<BattleObject>();
        // Targets the scene's monsters. Entries are duplicated by the CheckInSweetDistance count
        // (up to three per monster), and a lone MAGE target is doubled, as in the enemy version.
        List<Monster> tempEnemyList = mBattleScene.monstersList;

        for (int i = 0; i < tempEnemyList.Count; i++)
        {
            if ((tempEnemyList[i] == null) ||
            (!tempEnemyList[i].surival) ||
            (!tempEnemyList[i].gameObject.activeSelf))
            {
                continue;
            }

            // if the enmy is in range, just put it in the atk list
            if (Ranger.CheckInRange(this, tempEnemyList[i]))
            {
                attackHerosList.Add(tempEnemyList[i]);

                int hitCount = Ranger.CheckInSweetDistance(this, tempEnemyList[i]);
                // 使其在可攻擊到敵人數大於1與小於2時也能播放動畫，在法師特別有必要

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
        numOfAttackEnemies = (ObscuredInt)attackHerosList.Count;

        // 避免法師與暴龍只有一個目標攻擊時，碰撞無傷害
        if (attackHerosList.Count == 1 && attackType == AttackType.MAGE)
        {
            attackHerosList.Add(attackHerosList[0]);
        }

        // If there is any enemy, display the enemy on the screen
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

            yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterAttack(this, attackHerosList));

            mDisplayController.HideCanAttack();

            // ATTACK ANIMATION 目前無此動畫
            yield return StartCoroutine(tempAttackAnimator.Gogogo(this, attackHerosList));

            yield return 0; // wait a frame for the flag to set to false
            while (!tempAttackAnimator.GetFinishAnimationAttack())
            {
                yield return 0;
            }

            attackHerosList = new List<BattleObject>(); // Check the list is empty
            AfterAttack(attackCount);
        }
        else
        {

            BattleFieldCamera.getInstance().removeTarget(this);

            yield return new WaitForSeconds(0.2f);

            mDisplayController.HideCanAttack();
        }


        // Runs on both branches: it releases the camera, restores the normal face, pauses briefly,
        // and calls EndAction whatever isActionAgain holds.
        BattleFieldCamera.getInstance().removeTarget(this);
        mDisplayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
        yield return new WaitForSeconds(0.2f);
        EndAction();
    }

    protected override Vector2 getMovePos()
    {
        // Movement target comes from coinsAI using this object's AI type with false.
        return coinsAI(mAI, false);
    }

    public override void EndSelfRound()
    {

        List<CoinsStatus> tempStatusList = new List<CoinsStatus>();
        tempStatusList.AddRange(statusList);
        // Notifies statuses, through a snapshot, and then every passive skill that its own round
        // has ended.
        foreach (CoinsStatus statu in tempStatusList)
        {
            statu.OnEndSelfRound();
        }
        for (int i = 0; i < mPassiveList.Count; i++)
        {
            mPassiveList[i].OnEndSelfRound();
        }


        // Removal happens before the count check, so only the NPC that empties the list starts the
        // report of all NPC actions ending.
        TempSceneController.GetInstance().heroNpcToMove.Remove(this);

        if ( TempSceneController.GetInstance().heroNpcToMove.Count == 0)
        {
            StartCoroutine(TempSceneController.GetInstance().ReportAllHeroNpcEndAction());
        }


    }

    public override void EndAction()
    {
        if (mBattleScene.magicCircleController != null)
        {
            // Notifies the magic circle that this hero-side object ended its action before the
            // base handling runs.
            MagicCircleController.getInstance().onHeroEndAction(this);
        }
        base.EndAction();
    }

    protected override ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint, bool isSuperSkill, Nature.Element element)
    {
        // Incoming damage passes through the magic circle's hero damage hook with the attacker's
        // element. Without a controller the value comes back unchanged.
        if (mBattleScene.magicCircleController != null)
        {
            attackPoint = mBattleScene.magicCircleController.onHeroBeforeDamage(this, (float)attackPoint, from.element);
        }
        return attackPoint;
    }


#region Some_Function

    protected override void setBattleObjectType()
    {
        battleObjectType = BattleObjectType.HERO_NPC;
    }

    protected override HpBar getNewHpBar()
    {
        // Uses a separate NPC hit-point bar prefab loaded from Resources.
        return Instantiate(Resources.Load<HpBar>("Prefabs/BattleUI/BattleNpcHpBar"));
    }

    public override void load(BattleObjectData data)
    {
        base.load(data);
        // Refreshes the hit-point bar so it shows the values just restored by the base load.
        HpBar.UpdateHpBar(this);
    }
#endregion
}
