/*
 * Handles the passive-skill side of combat for battle units. After a hit is reported, it walks the
 * unit's passive list, reads each passive's parameter dictionary by key, and applies follow-ups
 * such as extra actions, status infliction, three-crit shields, bounce attacks and markings. The
 * same keyed-dictionary pattern drives team-range buffs, post-move healing, and the melee and
 * ranged distance scaling of damage. checkCanApplyPassive is the shared filter that most branches
 * call, and it defers to checkTargetWithstatus when a target is passed. Chain damage recurses
 * through teammates of the struck unit, collecting hops in shared fields until the chain ends,
 * then hands them to the effect controller and clears them.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

//This is our base class. it contains the core notion of hp, attack, defense, owner, and id
//any properties that all classes have
public abstract partial class Coins : BattleObject
{
    /// <summary>
    /// Runs after a hit on target has been reported. It walks passiveList in several separate
    /// passes, one per group of keys, so later passes see state changed by earlier ones, such as
    /// weinrandatk or threeCriCount. isCri is used only by threeHitShidel. target is cast with "as
    /// Coins" for the filters, so when it is not a Coins the status part of checkCanApplyPassive
    /// sees null and is skipped.
    /// </summary>
    protected virtual void afterReportDoDamageOn(BattleObject target, bool isCri, bool isBlock)
    {
        //因為 被動技 "大激走，奧義CD回復1次"
        //會套在所有dameg類型的攻擊上，所以歸零要在 然後，
        //這樣就不用每個damage類型都執行 轉換類型/正負 和 判斷大於0轉否決mChainCount
        //改成放這裡
        if (mRealNumAtk > 0)
        {
            mRealNumAtk = 0;
        }

        foreach (PassiveSkills passiveData in passiveList)
        {
            // Each passive's param must be a Dictionary<string, object>; the hard cast throws
            // InvalidCastException otherwise, and the same holds for every sub-dictionary read by
            // key below.
            Dictionary<string, object> param = (Dictionary<string, object>)passiveData.param;
            if (param.ContainsKey("HyperMoveAgain"))
            {
                Dictionary<string, object> tempData = (Dictionary<string, object>)param["HyperMoveAgain"];
                // The filter receives the struck unit as target, so a CheckStatus list on this
                // passive tests the target's statuses, not this unit's. An extra turn is
                // considered only for a Heros in hyper state whose ReportMoveAgain(false) returns
                // true.
                if (checkCanApplyPassive(this, tempData, target as Coins))
                {
                    //發動被動"超級攻擊 再行動1次" 
                    if (this is Heros && ((Heros)this).isHyper && mBattleScene.ReportMoveAgain(false))
                    {
                        List<Monster> monsterTargetList = ((Heros)this).getMonsterInRange();
                        foreach (Monster monster in monsterTargetList)
                        {
                            // Only an exact mHP of 0 counts as dead. Any such monster sets
                            // monsterinrangedie, and moveAgain also needs selfAction plus another
                            // ReportMoveAgain(false) returning true for that monster.
                            if (monster.mHP == 0)
                            {
                                monsterinrangedie = true;

                                if (this is Heros && ((Heros)this).selfAction && mBattleScene.ReportMoveAgain(false))
                                {
                                    ((Heros)this).moveAgain = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        foreach (PassiveSkills passiveData in passiveList)
        {
            Dictionary<string, object> param = (Dictionary<string, object>)passiveData.param;
            if (param.ContainsKey("valueBuffAddStatus"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["valueBuffAddStatus"];
                // factor is compared directly against getRandomValue, with no division by 100,
                // while atkStatus below divides its factor first. The same config number therefore
                // gives different odds under the two keys. statusId is cast straight to
                // CoinsStatus.status.
                float damage = Parser.JsonParse<float>(subData.ContainsKey("factor") ? subData["factor"] : 0);
                int checkstatus = Parser.JsonParse<int>(subData.ContainsKey("statusId") ? subData["statusId"] : 0);

                // The filter runs before the roll, so no random value is drawn when the filter
                // fails. The target is hard-cast to Coins on the next line.
                if (checkCanApplyPassive(this, subData, target as Coins) && 
                    mBattleScene.getRandomValue() <= damage)
                {
                    ((Coins)target).AddStatus
                      (this, (CoinsStatus.status)checkstatus, 3, 0);//大概他sp壓3回合
                }
            }

            if (param.ContainsKey("RanAddStatus"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["RanAddStatus"];
                // RanAddStatus does not call checkCanApplyPassive, so the ele, size, race, type,
                // ID and CheckStatus filters do not apply and only the chance roll decides.
                // Missing keys default to 0 or false.
                float RanAddStatusChance = Parser.JsonParse<float>(subData.ContainsKey("chance") ? subData["chance"] : 0);//被動可加的DEBUFF機率
                CoinsStatus.status Status= (CoinsStatus.status)Parser.JsonParse<int>(subData.ContainsKey("param1") ? subData["param1"] : 0);
                SuperSkillStatusType StatusType = (SuperSkillStatusType)Parser.JsonParse<int>(subData.ContainsKey("param2") ? subData["param2"] : 0);
                int StatusRound = Parser.JsonParse<int>(subData.ContainsKey("param3") ? subData["param3"] : 0);
                float StatusFactor = Parser.JsonParse<float>(subData.ContainsKey("param4") ? subData["param4"] : 0);
                bool randomStatus = Parser.JsonParse<bool>(subData.ContainsKey("randomStatus") ? subData["randomStatus"] : false);
               
                if (mBattleScene.getRandomValue() <= RanAddStatusChance)
                {
                    Coins targetBattleObject = target as Coins;
                    // With randomStatus set, param1, param3 and param4 are ignored. The status id
                    // comes from RandStatus, the factor from getRandomRange(1, 100) divided by
                    // 100, and the round count from the table below. param2 still supplies the
                    // status type.
                    if (randomStatus)
                    {
                        int randomID=RandStatus();
                        int ranstatusFactor=mBattleScene.getRandomRange(1, 100);

                        int randomStatusRound=1;
                        // Random ids listed in this table last 3 rounds and all others last 1.
                        // Example: an id of 12 gives 3 rounds, an id of 2 gives 1.
                        int[] longroundStatus = new int[]{1,3,4,5,6,7,12,13,15,20,21,22,25,26};
                        for (int i=0;i<longroundStatus.Length;i++)
                        {
                            if (randomID==longroundStatus[i])
                            {
                                randomStatusRound=3;
                            }
                        }
                        CoinsStatus.status theStatus = (CoinsStatus.status)randomID;
                        if (theStatus == CoinsStatus.status.Marking)//如果是雷龍的狀態，是要可以決定種的屬性
                        {
                            // A Marking status carries an element, so one is drawn with
                            // getRandomRange(1, 6) and cast to Nature.Element. Every other random
                            // status gets Nature.Element.NO.
                            int generateProperty=mBattleScene.getRandomRange(1, 6);
                            targetBattleObject.AddStatus(this, theStatus, new SuperSkillStatus(StatusType, randomStatusRound, ranstatusFactor / 100f, (Nature.Element)generateProperty, 0, "", 0, 0, 0, 0, 0, 0), Nature.Element.NO, false);
                        }
                        else
                        {
                            targetBattleObject.AddStatus(this, theStatus, new SuperSkillStatus(StatusType, randomStatusRound, ranstatusFactor / 100f, Nature.Element.NO, 0, "", 0, 0, 0, 0, 0, 0), Nature.Element.NO, false);
                        }
                    }
                    else
                    {
                        // On the fixed path param4 is given in percent and divided by 100, so 50
                        // becomes a factor of 0.5.
                        targetBattleObject.AddStatus(this, Status, new SuperSkillStatus(StatusType, StatusRound, StatusFactor / 100f, Nature.Element.NO, 0, "", 0, 0, 0, 0, 0, 0), Nature.Element.NO, false);
                    }
                }
            }
        }

        // Undoes a random attack buff once the hit is done. Each randomAtkbuffPer passive
        // subtracts its atk value from mRoundPassiveBuffAtk and the flag is cleared. The flag is
        // tested only before the loop, so if several passives carry the key, all of them subtract
        // in this same pass.
        if (this is Heros && ((Heros)this).weinrandatk)
        {
            foreach (PassiveSkills passiveData in passiveList)
            {
                Dictionary<string, object> param = (Dictionary<string, object>)passiveData.param;
                if (param.ContainsKey("randomAtkbuffPer"))
                {
                    Dictionary<string, object> subData = (Dictionary<string, object>)param["randomAtkbuffPer"];
                    float buffper = Parser.JsonParse<float>(subData.ContainsKey("atk") ? subData["atk"] : 0);
                    mRoundPassiveBuffAtk -= buffper;
                    weinrandatk = false;
                }
            }
        }
        
        foreach (PassiveSkills passiveData in passiveList)
        {
            Dictionary<string, object> param = (Dictionary<string, object>)passiveData.param;
            if (param.ContainsKey("threeHitShidel"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["threeHitShidel"];
                // Defaults here differ from the status branches: a missing factor falls back to
                // 1.0 and both flags fall back to false.
                float threeDef = subData.ContainsKey("factor") ? Parser.JsonParse<float>(subData["factor"]) : 1.0f;
                bool withDamage = subData.ContainsKey("WithDmg") ? Parser.JsonParse<bool>(subData["WithDmg"]) : false;
                bool threeCri = subData.ContainsKey("isCri") ? Parser.JsonParse<bool>(subData["isCri"]) : false;

                // threeCriCount and threeCriDmgNull are fields shared by every threeHitShidel
                // passive, so each matching entry advances the counter on the same hit. A critical
                // hit increments the count, and a non-critical hit resets both the count and the
                // once-only guard.
                if (checkCanApplyPassive(this, subData, target as Coins) && IsThreeHit)
                {
                    if (isCri)
                    {
                        //這邊加入如果withDamge是true就有給傷害
                        threeCriCount++;
                        if (threeCriCount == 3)
                        {
                            if (withDamage)
                            {
                                // Extra damage is (attack × factor)² / (target defence × 5),
                                // capped at the target's attack, then scaled by element and
                                // optionally by criticalDamage. Example: attack 100 with factor
                                // 1.2 gives 120, squared 14400. Defence 40 gives 14400 / 200 = 72,
                                // and a target attack of 60 caps it to 60.
                                float dealdamage = attack * threeDef;
                                dealdamage = dealdamage * dealdamage / (target.defence * 5);
                                if (dealdamage > ((Coins)target).attack)
                                {
                                    dealdamage = ((Coins)target).attack;
                                }
                                dealdamage = Nature.elementEffectDamage(element, target.element, dealdamage);
                                if (threeCri)
                                {
                                    //有3連技爆到的話，又是爆擊的話會提高傷害
                                    dealdamage = dealdamage * criticalDamage;
                                }
                                // The configured isCri flag, not the hit's own isCri, sets the
                                // crit argument passed to Attacked. The block argument comes from
                                // the target's own isBlock roll.
                                target.Attacked(element, dealdamage, threeCri, ((Coins)target).isBlock(), true);
                            }
                            // The guard effect and threeHitArm happen only once until a
                            // non-critical hit clears threeCriDmgNull, while the extra damage
                            // above fires on every third crit. threeHitArm is set only for the
                            // variant without damage.
                            if (!threeCriDmgNull)
                            {
                                threeCriDmgNull = true;
                                if (!withDamage)
                                {
                                    threeHitArm = true;
                                }
                                AttackEffectController.getInstance().playGuardEffect(transform.position, attackType);
                            }
                            // The count restarts after firing, so the next trigger needs three
                            // more consecutive crits.
                            threeCriCount = 0;
                        }
                    }
                    else
                    {
                        threeCriCount = 0;
                        threeCriDmgNull = false;
                    }
                }
            }

            if (param.ContainsKey("randomAttackInTargetRange"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["randomAttackInTargetRange"];

                if (checkCanApplyPassive(this, subData, target as Coins))
                {
                    float factor = subData.ContainsKey("factor") ? Parser.JsonParse<float>(subData["factor"]) : 1.0f;//機率參數
                    float atk = subData.ContainsKey("atk") ? Parser.JsonParse<float>(subData["atk"]) : 1.0f;//攻擊參數

                    if (mBattleScene.getRandomValue() <= factor)
                    {
                        List<Coins> targetInRangeList = new List<Coins>();


                        // Candidates are the struck unit's own teammates within the MIDDLE circle.
                        // For any other object type the list stays empty and nothing happens. The
                        // struck unit is then removed from the candidates.
                        if (target.battleObjectType == BattleObjectType.HERO)
                        {
                            targetInRangeList = ((Heros)target).getTeamateInCircleRange(SuperSkillRange.MIDDLE);
                        }
                        else if (target.battleObjectType == BattleObjectType.MONSTER || target.battleObjectType == BattleObjectType.BOSS)
                        {
                            targetInRangeList = ((Monster)target).getTeamateInCircleRange(SuperSkillRange.MIDDLE);
                        }

                        targetInRangeList.Remove(target as Coins);

                        if (targetInRangeList.Count > 0)
                        {
                            Coins targetEnemy = targetInRangeList[0];

                            // This is a linear search for the candidate nearest to this attacker,
                            // not to the struck unit, starting from the first. On a tie the
                            // earlier candidate is kept.
                            for (int i = 0; i < targetInRangeList.Count; i++)
                            {
                                float orignialDis = Vector2.Distance(targetEnemy.transform.position, transform.position);//原本距離自己最近的敵人
                                float nowDis = Vector2.Distance(targetInRangeList[i].transform.position, transform.position);//判斷中的敵人算出距離

                                if (nowDis < orignialDis)
                                {
                                    targetEnemy = targetInRangeList[i];
                                }
                            }


                            // Bounce damage is this unit's attack times atk, with no element, crit
                            // or block, and does not depend on the original hit's damage. Example:
                            // attack 400 and atk 0.3 deal 120.
                            float damage = attack * atk;//要給予敵人的攻擊
                            targetEnemy.Attacked(Nature.Element.NO, damage, false, false, true);
                            // The lightning effect runs as a coroutine from the struck unit to the
                            // bounce target, and the camera is told to include the new target.
                            StartCoroutine(AttackEffectController.getInstance().playLightingBallEffect(target.transform.position, targetEnemy.transform.position, 20f));
                            BattleFieldCamera.getInstance().addTarget(targetEnemy.transform);
                        }
                    }
                }
            }

            if (param.ContainsKey("percentCanMarking"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["percentCanMarking"];
                // atkPercent serves only as the roll threshold and is compared raw. markingFactor
                // becomes the status factor unchanged, without division by 100, and markingElement
                // becomes the marking's element.
                float damagePercent = Parser.JsonParse<float>(subData.ContainsKey("atkPercent") ? subData["atkPercent"] : 0);//打幾%攻擊
                float statusFactor = Parser.JsonParse<float>(subData.ContainsKey("markingFactor") ? subData["markingFactor"] : 0);//可給予狀態機率
                int MarkingElement = Parser.JsonParse<int>(subData.ContainsKey("markingElement") ? subData["markingElement"] : 0);//種印記時給的屬性

                if (checkCanApplyPassive(this, subData, target as Coins) && 
                    mBattleScene.getRandomValue() <= damagePercent)
                {
                    ((Coins)target).AddStatus(this, CoinsStatus.status.Marking, new SuperSkillStatus(SuperSkillStatusType.MARKING, 0, statusFactor, (Nature.Element)MarkingElement, 1, "", 0, 0, 0, 0, 0, 0),Nature.Element.NO, false);
                }
            }
            
            if (param.ContainsKey("atkStatus"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["atkStatus"];
                float damagePercent = Parser.JsonParse<float>(subData.ContainsKey("factor") ? subData["factor"] : 0);//給予狀態機率
                CoinsStatus.status status = (CoinsStatus.status)Parser.JsonParse<int>(subData.ContainsKey("param1") ? subData["param1"] : 0);//給予狀態
                SuperSkillStatusType statusType = (SuperSkillStatusType)Parser.JsonParse<int>(subData.ContainsKey("param2") ? subData["param2"] : 0);//給予狀態分類
                int statusround = Parser.JsonParse<int>(subData.ContainsKey("param3") ? subData["param3"] : 0);//持續回合數
                float statusFactor = Parser.JsonParse<float>(subData.ContainsKey("param4") ? subData["param4"] : 0);//給予狀態機率
                
                // factor is given in percent: 25 becomes 0.25 before the roll, and param4 is
                // likewise divided by 100 when the status is built.
                float realP = damagePercent / 100;//真正機率
                // The roll is drawn before checkCanApplyPassive runs, so a random value is
                // consumed even when the filter rejects the passive.
                float checkValue = mBattleScene.getRandomValue();//隨機值
                bool ran = checkValue <= realP;
                if (checkCanApplyPassive(this, subData, target as Coins) && 
                    ran)
                {
                    Coins targetBattleObject = target as Coins;
                    targetBattleObject.AddStatus(this, status, new SuperSkillStatus(statusType, statusround, statusFactor / 100f, Nature.Element.NO, 0, "", 0, 0, 0, 0, 0, 0), Nature.Element.NO, false);
                }
            }
        }
    }
    //用damge 將第一次的攻擊當作傳遞下去的倍率
    //buffDownNext 減緩用的係數
    public void passiveChainDamage(BattleObject target, float atk, float buffDownNext,float damge)
    {
       
        // Recursive chain. Each call picks the next unchained teammate of target, records one hop
        // in the shared CTarget, CtargetBattoject, CBaobject, Cdamage and Ccount buffers, and
        // recurses from that teammate with reduced damage. When no hop is possible, the buffers go
        // to playChainBuffEffect and are cleared. A null or dead target ends the call without
        // playing or clearing anything.
        if (target!= null)
        {
            if (target.surival)
            {
                if (target.battleObjectType == BattleObjectType.MONSTER || target.battleObjectType== BattleObjectType.BOSS)
                {
                    Monster teamate = null;

                    // The loop stops at the first teammate not yet in passiveMonsterChainList. If
                    // every one is already chained, teamate is left as the last of them, and an
                    // empty list leaves it null.
                    List<Monster> list = ((Monster)target).GetTeamateInRangeChain();
                    for (int i = 0; i < list.Count; i++)
                    {
                        teamate = list[i];

                        if (passiveMonsterChainList.Contains(teamate) == false)
                        {
                            break;
                        }
                    }
                    // A hop needs a teammate, fewer than four entries already chained, and a chain
                    // list whose size differs from the candidate list's size. The hop's damage is
                    // damge × atk, and the next call receives that times buffDownNext, so atk
                    // applies again at every hop. Example: damge 100, atk 0.5 and buffDownNext 0.8
                    // give hops of 50, 20 and 8.
                    if (teamate != null && passiveMonsterChainList.Count < 4 && list.Count != passiveMonsterChainList.Count)
                    {
                        
                        float damageFactor_after = damge * atk;

                        // Each hop stores its source transform, destination transform, destination
                        // object and damage at the same index across the four lists, which
                        // playChainBuffEffect receives together with Ccount.
                        CTarget.Add(target.transform);
                        CtargetBattoject.Add((teamate.transform));
                        CBaobject.Add(teamate as BattleObject);
                        Cdamage.Add(damageFactor_after);
                        Ccount++;
                        
                        damageFactor_after *= buffDownNext;
                        // The teammate is added before recursing so the deeper call skips it when
                        // picking its own next hop.
                        passiveMonsterChainList.Add(teamate);
                        
                       
                        passiveChainDamage(teamate, atk, buffDownNext, damageFactor_after);
                    }
                    else
                    {
                        attackEffectController.playChainBuffEffect(CTarget, CtargetBattoject, CBaobject, Cdamage, Ccount);
                        CTarget.Clear();
                        CtargetBattoject.Clear();
                        CBaobject.Clear();
                        Cdamage.Clear();
                        Ccount = 0;
                    }

                    //因為自己也會算攻擊範圍，所以直接在自己身上執行就好
                    BattleFieldCamera.getInstance().objectAttack(this, Common.convertMonsterToBattleObject(passiveMonsterChainList));

                    passiveMonsterChainList.Clear();
                }

                else if (target.battleObjectType == BattleObjectType.HERO ||target.battleObjectType== BattleObjectType.SUMMON)
                {
                    Heros teamate = null;

                    // HERO and SUMMON targets follow the same steps as the monster branch, using
                    // Heros.GetTeamateInRangeChain and passiveHeroChainList.
                    List<Heros> list = ((Heros)target).GetTeamateInRangeChain();
                    for (int i = 0; i < list.Count; i++)
                    {
                        teamate = list[i];

                        if (passiveHeroChainList.Contains(teamate) == false)
                        {
                            break;
                        }
                    }
                    
                    
                    // This applies the same four-entry cap and per-hop damage trace as the monster
                    // branch.
                    if (teamate != null && passiveHeroChainList.Count < 4 && list.Count != passiveHeroChainList.Count)
                    {
                        float damageFactor_after = damge * atk;

                        CTarget.Add(target.transform);
                        CtargetBattoject.Add((teamate.transform));
                        CBaobject.Add(teamate as BattleObject);
                        Cdamage.Add(damageFactor_after);
                        Ccount++;

                        damageFactor_after *= buffDownNext;


                        passiveHeroChainList.Add(teamate);

                        

                        passiveChainDamage(teamate, atk, buffDownNext, damageFactor_after);
                    }
                    else
                    {
                        attackEffectController.playChainBuffEffect(CTarget, CtargetBattoject, CBaobject, Cdamage, Ccount);
                        CTarget.Clear();
                        CtargetBattoject.Clear();
                        CBaobject.Clear();
                        Cdamage.Clear();
                        Ccount = 0;
                    }

                    //因為自己也會算攻擊範圍，所以直接在自己身上執行就好
                    BattleFieldCamera.getInstance().objectAttack(this, Common.convertHeroToBattleObject(passiveHeroChainList));

                    // This applies the same post-recursion camera report and clearing as the
                    // monster branch, on passiveHeroChainList.
                    passiveHeroChainList.Clear();
                }
            }
        }
    }

    public virtual List<Coins> getTeamateInCircleRange(SuperSkillRange rangeSize)
    {
        // The base version returns null rather than an empty list, so callers that iterate the
        // result depend on a derived type supplying one.
        return null;
    }

    //檢查自己有沒有數值可以檢查的
    public bool checkMeWithStatus(Coins coin,Dictionary<string,object> data)
    {
        // This is an any-match test of coin's current statuses against the "mCheckStatus" list.
        // With no key it returns true, and a key holding an empty list returns false. Example:
        // statuses {3, 7} and mCheckStatus [5, 7] return true.
        List<CoinsStatus.status> statuslist = new List<CoinsStatus.status>();

        foreach(CoinsStatus status in coin.statusList)
        {
            statuslist.Add(status.theStatus);
        }

        //確認數值只要有符合其中一個都可以
        if(data.ContainsKey("mCheckStatus"))
        {
            foreach(object obj in (List<object>)data["mCheckStatus"])
            {
                CoinsStatus.status status=(CoinsStatus.status)Parser.JsonParse<int>(obj);
                if(statuslist.Contains(status))
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            return true;
        }
    }

    //檢查自己有沒有數值可以檢查的
    public bool checkTargetWithstatus(Coins coin, Dictionary<string, object> data)
    {
        // Same rule as checkMeWithStatus but reads the "CheckStatus" key. checkCanApplyPassive
        // calls it on the passed target, so a passive can keep its own condition (mCheckStatus)
        // separate from the other side's condition (CheckStatus).
        List<CoinsStatus.status> statuslist = new List<CoinsStatus.status>();

        foreach (CoinsStatus status in coin.statusList)
        {
            statuslist.Add(status.theStatus);
        }

        //確認數值只要有符合其中一個都可以
        if (data.ContainsKey("CheckStatus"))
        {
            foreach (object obj in (List<object>)data["CheckStatus"])
            {
                CoinsStatus.status status = (CoinsStatus.status)Parser.JsonParse<int>(obj);
                if (statuslist.Contains(status))
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            return true;
        }
    }

    public bool checkCanApplyPassive(Coins coin, Dictionary<string, object> data, Coins target = null)
    {
        //數值定義:
        //如果字串定義不相同的話，return false
        //如果數值是0的話，return true
        //ele => int
        //race => int
        //type => int
        //ID => List<object>
        //mcheckstatus => List<object>


         //屬性定義(spotlight沒有)
        if (data.ContainsKey("ele"))   
        {
            // Filters run in order and the first mismatch returns false. ele, race and type treat
            // NO as a wildcard. They are all checked against coin, while CheckStatus is checked
            // against target.
            Nature.Element element = (Nature.Element)Parser.JsonParse<int>(data["ele"]);
            // 0=>none  1=>fire 2=>water 3=>wood 4=>metal 5=>soil 
            if (element != Nature.Element.NO && coin.element != element)
            {
                return false;
            }
        }

        //體積定義
        if (data.ContainsKey("size"))
        {
            // size has no wildcard and must equal (int)coin.cSize exactly, so a size of 0 matches
            // only a cSize of 0.
            int size = Parser.JsonParse<int>(data["size"]);
            // 0=>none  1=>小隻 2=>中隻 3=>大隻
            if (size != (int)coin.cSize)
            {
                return false;
            }
        }
        //種族定義 (spotlight是body type)
        if (data.ContainsKey("race"))
        {
            Coins.Race race = (Coins.Race)Parser.JsonParse<int>(data["race"]);
            //0=>none 1=>人型 2=>野獸 3=>妖精 4=>飛行 5=>龍 6=>神 7=>惡魔 8=>能量體
            if(race != Coins.Race.NO && race != coin.race)
            {
                return false;
            }
        }

        //攻擊類型(Spotlight沒有)
        if (data.ContainsKey("type"))
        {
            Coins.AttackType Attacktype = (Coins.AttackType)Parser.JsonParse<int>(data["type"]);
            //0=>none, 1 => physical, 2=>Magical
            if(Attacktype != Coins.AttackType.NO && Attacktype!=coin.attackType)
            {
                return false;
            }
        }

        //角色ID(spotlight沒有
        if (data.ContainsKey("ID"))
        {
            // The ID list returns at once. A matching id returns true and skips the CheckStatus
            // test on target, and no match returns false. Example: ID [101, 205] with mCharacterID
            // 205 returns true.
            foreach (object obj in (List<object>)data["ID"])
            {
                if (coin.mCharacterID == Parser.JsonParse<int>(obj))
                {
                    return true;
                }
            }
            return false;
        }

        //chainarmour這邊舊的passive沒有做到傷害是本人，數值是對方的判斷，
        //所以在這邊要加上去，才能做 數值是敵人的判斷，
        //他這弄成 如果沒有target 就是 target是自己，因為某些狀況的passive已經傳入target了
        // 那這邊就會是用那個做判斷
        if(target == null)
        {
            // With no target the CheckStatus test is skipped entirely, so only the attribute
            // filters above decide.
            return true;
        }
        else   
        {
            //扣血傷害時，我會把目標當作東道主，傷害源當作target傳進來，所以我們要判斷"目標"而非"某意義上的targetBattleobject" 
            return checkTargetWithstatus(target, data);
        }

    }
    //事件模組都會去檢查被動是否會符合

    public void checkTeamInRangeBuffPassive()
    {
        // The teammate list is fetched once and shared by every branch below. Most loops skip null
        // entries and this unit itself.
        List<Coins> list = GetTeamateInRange();

        foreach (PassiveSkills passiveData in passiveList)
        {
            Dictionary<string, object> param = (Dictionary<string, object>)passiveData.param;



            // Counts teammates passing the filter and passes that count to passiveBuff, including
            // 0 when none qualify. Example: three teammates with two passing give
            // passiveBuff(subData, 2).
            if (param.ContainsKey("teamInRangeBuff"))//存在範圍內隊友才作用
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["teamInRangeBuff"];//找到引索

                List<Coins> temp_list = new List<Coins>();

                
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && list[i] != this && checkCanApplyPassive(list[i], subData))
                    {
                        temp_list.Add(list[i]);
                    }
                }

                passiveBuff(subData, temp_list.Count);
            }

            if (param.ContainsKey("noteamInRangeBuff"))//不存在範圍內隊友才作用
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["noteamInRangeBuff"];//找到引索

                List<Coins> temp_list = new List<Coins>();


                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && list[i] != this && checkCanApplyPassive(list[i], subData))
                    {
                        temp_list.Add(list[i]);
                    }
                }

                // This is the inverse case: it buffs once with strength 1, and only when no
                // teammate passes the filter.
                if (temp_list.Count == 0)
                {
                    passiveBuff(subData, 1);
                }
            }

            // Counts distinct enemies in range, skipping duplicates with Contains, without any
            // checkCanApplyPassive filter. It buffs by that count only when the count is above 0.
            // A unit that is neither Heros nor Monster counts none.
            if (param.ContainsKey("EnemyInRangeBuff"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["EnemyInRangeBuff"];//找到引索

                List<BattleObject> temp_list_battleobject = new List<BattleObject>();

                if (this is Heros)
                {
                    foreach (BattleObject target in ((Heros)this).getTargetInRange())
                    {
                        //後面有符合條件執行
                        if (temp_list_battleobject.Contains(target) == false)
                        {
                            temp_list_battleobject.Add(target);
                        }
                    }
                }
                else if (this is Monster)
                {
                    foreach (Heros target in ((Monster)this).getHeroInRange())
                    {
                        if (temp_list_battleobject.Contains(target) == false)
                        {
                            temp_list_battleobject.Add(target as BattleObject);
                        }
                    }
                }

                if (temp_list_battleobject.Count > 0)
                {
                    passiveBuff(subData, temp_list_battleobject.Count);
                }
            }

            if (param.ContainsKey("buffTeamInRange"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["buffTeamInRange"];
                // The branch is gated on this unit's own statuses via mCheckStatus. The
                // checkCanApplyPassive call below passes no target, so CheckStatus affects
                // teammates only through RuleBuff.
                if (checkMeWithStatus(this, subData))
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != null && list[i] != this && checkCanApplyPassive(list[i], subData) && Ranger.CheckInRange(this, list[i]))
                        {
                            //比較奇怪的攻擊(加sp)
                            int addsp= Parser.JsonParse<int>(subData.ContainsKey("addSP") ? subData["addSP"] : 0);
                            
                            // addSP defaults to 0, while power and Rpower default to 1.
                            int checkvalue=Parser.JsonParse<int>(subData.ContainsKey("power") ? subData["power"] : 1);
                            int checkvalue2 = Parser.JsonParse<int>(subData.ContainsKey("Rpower") ? subData["Rpower"] : 1);
                            bool RuleBuff = subData.ContainsKey("RuleBuff") ? Parser.JsonParse<bool>(subData["RuleBuff"]) : false;
                            // With RuleBuff set, a teammate holding one of the CheckStatus
                            // statuses gets Rpower and the others get power. Without RuleBuff,
                            // everyone gets power. Example: power 1 and Rpower 2 give a teammate
                            // holding a listed status passiveBuff(subData, 2).
                            if (RuleBuff)
                            {
                                if (checkTargetWithstatus(list[i], subData))
                                {
                                    list[i].passiveBuff(subData, checkvalue2);
                                }
                                else
                                {
                                    list[i].passiveBuff(subData, checkvalue);
                                }
                            }
                            else
                            {
                                list[i].passiveBuff(subData, checkvalue);
                            }
                            // SP goes only to Heros that are not Summon, and GainSP is called even
                            // when addsp is 0.
                            if (list[i] is Heros && !(list[i] is Summon))
                            {
                                (list[i] as Heros).GainSP(addsp, true, true);
                            }
                        }
                    }
                }
            }

            if (param.ContainsKey("getValueFromTeamate"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["getValueFromTeamate"];

                float atk = Parser.JsonParse<float>(subData.ContainsKey("atk") ? subData["atk"] : 0);
                float def = Parser.JsonParse<float>(subData.ContainsKey("def") ? subData["def"] : 0);
                float rcv = Parser.JsonParse<float>(subData.ContainsKey("rcv") ? subData["rcv"] : 0);
                float hp = Parser.JsonParse<float>(subData.ContainsKey("hp") ? subData["hp"] : 0);
                float buffAtk= Parser.JsonParse<float>(subData.ContainsKey("buffAtk") ? subData["buffAtk"] : 0);
                float buffDef = Parser.JsonParse<float>(subData.ContainsKey("buffDef") ? subData["buffDef"] : 0);
               float  finalValue = 0.0f;

                // Sums percentages of each eligible teammate's stats into one value. That value
                // times buffAtk and buffDef is then added onto this unit's passive buffs. Example:
                // atk 10 with teammates of attack 500 and 300 gives 50 + 30 = 80, and buffAtk 0.5
                // then adds 40 to mPassiveBuffAtk.
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && list[i] != this && checkCanApplyPassive(list[i], subData) && Ranger.CheckInRange(this, list[i]))
                    {
                        if (atk > 0)
                        {
                            finalValue += list[i].attack * (atk / 100);
                        }

                        if (def > 0)
                        {
                            finalValue += list[i].defence * (def / 100);
                        }

                        if (rcv > 0)
                        {
                            finalValue += list[i].recover * (rcv / 100);
                        }

                        if (hp > 0)
                        {
                            finalValue += list[i].hP * (hp / 100);
                        }
                    }
                        
                }

                // Nothing is applied and no icon is shown when the sum is exactly 0. Otherwise the
                // amounts add onto the existing mPassiveBuffAtk and mPassiveBuffDef rather than
                // replacing them.
                if (finalValue != 0)
                {
                    mPassiveBuffAtk += finalValue * buffAtk;
                    mPassiveBuffDef += finalValue * buffDef;
                    showStatusIcon(0, buffAtk, buffDef, 0, 0, 0, 0);
                }
            }

            if (param.ContainsKey("setValueToTeamate"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["setValueToTeamate"];

                float atk = Parser.JsonParse<float>(subData.ContainsKey("atk") ? subData["atk"] : 0);
                float def = Parser.JsonParse<float>(subData.ContainsKey("def") ? subData["def"] : 0);
                float rcv = Parser.JsonParse<float>(subData.ContainsKey("rcv") ? subData["rcv"] : 0);
                float hp = Parser.JsonParse<float>(subData.ContainsKey("hp") ? subData["hp"] : 0);
                float buffAtk = Parser.JsonParse<float>(subData.ContainsKey("buffAtk") ? subData["buffAtk"] : 0);
                float buffDef = Parser.JsonParse<float>(subData.ContainsKey("buffDef") ? subData["buffDef"] : 0);
                float finalValue = 0.0f;

               // This mirrors getValueFromTeamate: the value is computed once from this unit's own
               // stats, then the same amount is added to every eligible teammate. Example: hp 5
               // with hP 2000 gives 100, and buffDef 0.1 adds 10 to each teammate's
               // mPassiveBuffDef.
               if (atk > 0)
               {
                   finalValue += attack * (atk / 100);
               }

               if (def > 0)
               {
                   finalValue += defence * (def / 100);
               }

               if (rcv > 0)
               {
                   finalValue += recover * (rcv / 100);
               }

               if (hp > 0)
               {
                   finalValue += hP * (hp / 100);
               }

                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null && list[i] != this && checkCanApplyPassive(list[i], subData) && Ranger.CheckInRange(this, list[i]))
                    {
                        list[i].mPassiveBuffAtk += finalValue * buffAtk;
                        list[i].mPassiveBuffDef += finalValue * buffDef;
                        list[i].showStatusIcon(0, buffAtk, buffDef, 0, 0, 0, 0);
                    }
                }
            }
        }
    }

    public List<BattleObject> checkTeamInRangeBuffPassiveAfterMove()
    {
        // Sums healInRangeAfterMove factors per teammate in value, which is kept index-parallel to
        // list. It then heals each teammate whose total is positive and returns the healed units.
        // Example: two passives with factor 0.5 give a total of 1.0.
        List<Coins> list = GetTeamateInRange();
        List<BattleObject> list_battle = new List<BattleObject>();
        List<float> value = new List<float>();

        for(int i = 0; i < list.Count; i++)
        {
            value.Add(0);
        }



        foreach (PassiveSkills passiveData in passiveList)
        {
            Dictionary<string, object> param = (Dictionary<string, object>)passiveData.param;

            

            if (param.ContainsKey("healInRangeAfterMove"))//存在範圍內隊友 且自己不是被動發動者
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["healInRangeAfterMove"];

                float factor = Parser.JsonParse<float>(subData.ContainsKey("factor") ? subData["factor"] : 0);

                // The filter is applied to this unit, so it decides whether the passive works at
                // all. Recipients only need to be non-null, not this unit, and in Ranger range.
                if (checkCanApplyPassive(this, subData))
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] != null && list[i] != this && Ranger.CheckInRange(this, list[i]))
                        {
                            value[i]+= factor;
                            
                        }
                    }
                    
                }
            }
            
        }

        for (int i = 0; i < value.Count; i++)
        {
            if(value[i]>0)
            {
                if (list[i] != this)
                {
                    // The heal combines the recipient's recover with this unit's recover. Example:
                    // recover 200 and 300 with a total of 1.0 heal 500.
                    list[i].ApplyHeal((list[i].recover + recover) * value[i], true);
                }
                else
                {
                    list[i].ApplyHeal(list[i].recover * value[i], true);
                }

                list_battle.Add(list[i] as BattleObject);
            }
        }

        return list_battle;
    }



    //Spotlight 判斷如果有攻擊多個倍率敵人，可以有被動加強
    public float checkMultiAttackPassive_DAMAGE(float damage)
    {
        // Returns damage unchanged; its only effect is adding the multi-target bonus to
        // TotalPassiveSkillDuffDamge.
        float tempFactor = 0;

        foreach (PassiveSkills passiveData in passiveList)
        {
            Dictionary<string, object> param = (Dictionary<string, object>)passiveData.param;//只存在自己身上

           

            if (param.ContainsKey("attackMultiDamage"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["attackMultiDamage"];

                if (checkCanApplyPassive(this, subData))
                {
                    float factor = Parser.JsonParse<float>(subData.ContainsKey("param") ? subData["param"] : 0);
                    
                    tempFactor += factor;


                }
            }
        }

        // Example: two passives of 0.1 each and numOfAttackEnemies 3 give 0.2 × 2 + 1 = 1.4, so
        // 0.4 is added. One enemy adds nothing, and 0 enemies add −0.2.
        tempFactor = tempFactor * (numOfAttackEnemies - 1) + 1;


        TotalPassiveSkillDuffDamge += tempFactor - 1;

        return damage;
    }   

    public ObscuredFloat CaluateMeleeDamage(BattleObject target,Coins source, ObscuredFloat damage)
    {
        // Scales damage by the gap between the two bodies, which is the centre distance minus a
        // quarter of each mSize. value is 1 − gap × realDamageF, floored at 0.2. Example: a gap of
        // 2 with the default 0.10 gives 0.8, a gap of 10 gives 0 raised to 0.2, and a negative gap
        // from overlap gives more than 1.
        Vector2 v_this = new Vector2(source.transform.position.x, source.transform.position.y);
        Vector2 v_target = new Vector2(target.transform.position.x, target.transform.position.y);

        float dis = Vector2.Distance(v_this, v_target);
        float pixel_target = target.mSize / 4.0f;
        float pixel_source = source.mSize / 4.0f;

        float maxFalldown = 0.2f;



        float factorDamage = 0;
        float factor = 0;

        bool isEffect = false;

        float realDamageF = 0.10f;

        foreach (PassiveSkills passiveData in passiveList)
        {
            Dictionary<string, object> param = (Dictionary<string, object>)passiveData.param;

            if (param.ContainsKey("meleeRangeDamage"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["meleeRangeDamage"];
                // meleeRangeDamage multiplies the slope without a filter check and reads "param"
                // without a ContainsKey guard, so the key has to be present. Example: 0.5 halves
                // the slope to 0.05, and a gap of 2 then gives 0.9.
                float _damageReduce = Parser.JsonParse<float>(subData["param"]);

                realDamageF *= _damageReduce;
            }
            
            if (param.ContainsKey("atkBuffByMeleeDistance"))
            {
                Dictionary<string, object> subData = (Dictionary<string, object>)param["atkBuffByMeleeDistance"];

                // atkBuffByMeleeDistance factors are summed, and gap × sum is added to
                // TotalPassiveSkillDuffDamge instead of changing damage here. Example: a gap of 3
                // and a factor of 0.05 add 0.15.
                if (checkCanApplyPassive(this,subData, target as Coins))
                {
                    float _atkFactor = Parser.JsonParse<float>(subData["param"]);

                    factor += _atkFactor;
                    isEffect = true;

                }
            }
        }

        if (isEffect)
        {
            factorDamage = (dis - pixel_target - pixel_source) * factor ;

            TotalPassiveSkillDuffDamge += factorDamage;
        }




        

        float value = 1.0f - (dis - pixel_target - pixel_source) * realDamageF;

        if (value < maxFalldown)
        {
            value = maxFalldown;
        }

        damage *= value;

        // Statuses adjust the scaled damage in statusList order, and the multi-attack passive runs
        // last.
        for (int i = 0; i < statusList.Count; i++)
        {
            damage = statusList[i].OnCaluateMeleeDamage(target, source, damage);
        }

        damage = checkMultiAttackPassive_DAMAGE(damage);

        return damage;
    }

    public ObscuredFloat CaluateRangeDamage(BattleObject target,Coins source, ObscuredFloat damage)
    {
        // Scales damage by how close dis is to the ideal range realrange, which is a quarter of
        // rangeFactor plus rangeFactor2. reduceFinalFactor is 1 at the ideal distance and 0 when
        // the deviation equals failFactor. final maps those to 1.1 and 0.9 and goes below 0.9 when
        // the deviation is larger, since there is no floor.
        float realrange=(source.rangeFactor+source.rangeFactor2)/4f;
        Vector2 v_this = new Vector2(source.transform.position.x,source.transform.position.y);
        Vector2 v_target = new Vector2(target.transform.position.x,target.transform.position.y);
       
        float dis = Vector2.Distance(v_this,v_target);
        float damageReduceFactor = Mathf.Abs(realrange- dis);
        float failFactor=Mathf.Abs((source.rangeFactor / 2f + target.mSize / 4f) - realrange);
        float reduceFinalFactor=1-(damageReduceFactor/failFactor);
        // Example: rangeFactor 4, rangeFactor2 4 and target mSize 4 give realrange 2 and
        // failFactor |2 + 1 − 2| = 1. At distance 2.5, reduceFinalFactor is 0.5, final is 1.0 and
        // rangeCritical is 15.
        float final=(reduceFinalFactor*(0.20000005f))+(0.9f);            //最大和最小的差距為20%
        // rangeCritical is set on this unit as a side effect, reaching 30 at the ideal distance.
        rangeCritical = 30.0f * reduceFinalFactor;
        damage *= final;
        for (int i = 0; i < statusList.Count; i++)
        {
            damage = statusList[i].OnCaluateRangeDamage(target, source, damage);
        }

        damage = checkMultiAttackPassive_DAMAGE(damage);

        return damage;
    }
}
