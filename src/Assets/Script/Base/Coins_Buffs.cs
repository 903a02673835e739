/*
 * Partial Coins logic that turns passive-skill data into combat numbers: reset methods put round,
 * passive and after-kill buff fields back to neutral values, HpAtkEffect and HpDefEffect build
 * attack and defence multipliers from HP, SP and hero-count conditions, Damage scales incoming
 * hits before handing them to the base class, AttackPassive and AfterAttackPassive adjust outgoing
 * damage, add statuses and drain HP, and passiveBuff adds onto the round fields that
 * resetRoundPassiveBuff clears. Each passive skill's param is a string-keyed dictionary whose
 * entries are read with Parser.JsonParse, with a default when a key is absent. Chance rolls go
 * through mBattleScene, and many values use the anti-cheat Obscured types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using CodeStage.AntiCheat.ObscuredTypes;
using Random = UnityEngine.Random;

public abstract partial class Coins : BattleObject
{
    #region    Buff

    /// <summary>
    /// Buff = Passive + SuperSkill + Skill (Actually Status only)
    /// </summary>
    #region    RoundPassiveBuff

    /// <summary>
    /// SuperSkill
    /// </summary>
    public virtual void resetRoundPassiveBuff()
    {
        //SuperSkill之類的特效每關都會重置
        mRoundPassiveBuffAtk = 1.0f;
        // Round multipliers go back to 1 so they are neutral when multiplied; passiveBuff adds
        // onto these same fields during a round, so skipping this reset would carry those
        // additions into the next stage.
        mRoundPassiveBuffDef = 1.0f;
        mRoundPassiveBuffRec = 1.0f;
        mRoundPassiveBuffRange = 1.0f;
        mRoundPassiveBuffRange2 = 1.0f;
        mRoundPassiveBuffCriticalChance = 1.0f;
        mRoundPassiveBuffCriticalDamage = 1.0f;
        Plinkdmgbuff = 0;

        //抵銷傷害的效果
        blocknum = 0;
        //抵銷攻擊的效果
        blocknumArray.Clear();

        // Flat stat bonuses from passiveBuff's atkReal and defReal collect here and are zeroed for
        // the new round.
        mRealNumAtk = 0;
        mRealNumDef = 0;
        mRealNumRec = 0;

        //降低X%所受的傷害
        for (int i = 0; i < mRoundPassiveBuffDamageReduce.Count; i++)
        {
            // The slots are zeroed in place rather than removed, so the list keeps its length;
            // passiveBuff only fills six zero slots when the list is empty, and Damage indexes it
            // by element.
            mRoundPassiveBuffDamageReduce[i] = 0;
        }
    }

    #endregion

    #region    PassiveBuff

    /// <summary>
    /// Passive
    /// 在Battle Init時好像是呼叫兩次函數是因為，第一次是呼叫Action了的助戰中有我，所以把自己的Passive吃進去，然後再重置，因為Key不同
    /// 像是組隊引發特殊效果就還在。
    /// </summary>
    public void ResetPassiveBuff()
    {
        // Flat passive bonuses reset to 0 because they are added to stats.
        mPassiveBuffHP = 0;
        mPassiveBuffAtk = 0;
        mPassiveBuffDef = 0;
        mPassiveBuffRec = 0;
        mPassiveBuffRange = 0;
        mPassiveBuffRange2 = 0;
        mPassiveBuffCriticalChance = 0;
        mPassiveBuffCriticalDamage = 0;
        mPassiveAttackBounce = 0;
        // Percent passive fields reset to 1 because they act as multipliers.
        mPassiveBuffHPPercent = 1;
        mPassiveBuffAtkPercent = 1;
        mPassiveBuffDefPercent = 1;
        mPassiveBuffRecPercent = 1;
        mPassiveBuffRangePercent = 1;
        mPassiveBuffRange2Percent = 1;
        mPassiveBuffCriticalChancePercent = 1;
        mPassiveBuffCriticalDamagePercent = 1;
        mPassiveAttackBouncePercent = 1;

        // Hit percent goes back to 1 and ignore-attack percent to 0, so neither changes an attack
        // until a passive sets it again.
        mPassiveAttackHitPercent = 1;
        mPassiveIgnoreAttackPercent = 0;
        mRealNumAtk = 0;
        mRealNumDef = 0;
        mRealNumRec = 0;

        // Round and hit counters are cleared along with the buffs.
        CountRound = 0;
        threeHittimes = 0;
        doubleHittimes = 0;
        missHittimes = 0;
    }

    /// <summary>
    /// 目前用於TeamCharacterButtonHud的CallTeamSkill，有組隊技時呼叫
    /// </summary>
    public void ResetPassiveBuff_CallTeamSkill()
    {
        // The reset has to run before the reinstall loop so each Install adds onto clean values;
        // in the reverse order the reset would wipe what the passives just installed.
        ResetPassiveBuff();
        for (int i = 0; i < mPassiveList.Count; i++)
        {
            mPassiveList[i].Install();
        }
    }

    /// <summary>
    /// 移除戰敗對方的Buff
    /// </summary>
    public void ResetAfterKilledBuff()
    {
        // Buffs gained from defeating an opponent are multipliers, so 1 removes their effect.
        mAfterKilledBuffAtk = 1;
        mAfterKilledBuffDef = 1;
        mAfterKilledBuffRcv = 1;
    }

    /// <summary>
    /// Pasive處理效果
    /// </summary>
    public ObscuredFloat HpAtkEffect()
    {
        // Starts at 1 and each matching passive adds a fraction, so a result of 1.2 means attack
        // is raised by 20%.
        float hpAtkEffectValue = 1.0f;
        foreach (PassiveSkills passiveSkill in passiveList)
        {
            // Several keys can be present in one skill's dictionary, and each is checked in the
            // order below.
            var param = (Dictionary<string, object>)passiveSkill.param;
            //每損失＊％的ＨＰ，ＡＴＫ會上升,損失％之效果應該，吃起來比較自然
            if (param.ContainsKey("lostHpBuffAtk"))
            {
                Dictionary<string, object> lostHpBuffAtk = (Dictionary<string, object>)param["lostHpBuffAtk"];
                float hpDown = Parser.JsonParse<float>((lostHpBuffAtk.ContainsKey("HPDown")) ? lostHpBuffAtk["HPDown"] : 0);
                float atkPerUp = Parser.JsonParse<float>((lostHpBuffAtk.ContainsKey("ATKPerUP")) ? lostHpBuffAtk["ATKPerUP"] : 0);

                float param1 = hpDown;//每下降的血量比例
                // Example: maxHP 1000 and mHP 600 give hpMinusPer 0.4; with HPDown 0.1 that is 4
                // steps, and with ATKPerUP 0.05 the value rises by 0.2.
                float hpMinus = (float)maxHP - (float)mHP;//損失的血量
                float hpMinusPer = hpMinus / (float)maxHP;//算出血量損失比
                float reTime = hpMinusPer / param1;//要算幾次攻擊力上升;
                float buffATK = reTime * atkPerUp;//算出攻擊力要上升幾％，
                hpAtkEffectValue += buffATK;
            }
            //在超級技的有意作用時期中攻擊上升
            if (param.ContainsKey("maxSpBuff"))
            {
                Dictionary<string, object> maxSpBuff = (Dictionary<string, object>)param["maxSpBuff"];
                float maxSpBuffP = Parser.JsonParse<float>((maxSpBuff.ContainsKey("buffAtkP")) ? maxSpBuff["buffAtkP"] : 0);
                if (checkSp)
                {
                    // This multiplies the running total instead of adding to it, so it also scales
                    // what earlier skills and earlier keys added: a total of 1.2 with buffAtkP 0.5
                    // becomes 1.8.
                    hpAtkEffectValue += hpAtkEffectValue * maxSpBuffP;
                }
            }
            // This key and the three below form an else-if chain, so only the first of them
            // present in a skill is applied.
            if (param.ContainsKey("lowHPAtkBuff"))
            {
                Dictionary<string, object> lowHPAtkBuff = (Dictionary<string, object>)param["lowHPAtkBuff"];
                float factor = Parser.JsonParse<float>((lowHPAtkBuff.ContainsKey("factor")) ? lowHPAtkBuff["factor"] : 0);
                float param1 = Parser.JsonParse<float>((lowHPAtkBuff.ContainsKey("param1")) ? lowHPAtkBuff["param1"] : 0);
                // Example: hP 200 of maxHP 1000 is 0.2, which is below param1 30 / 100, so factor
                // 25 adds 0.25.
                if (((float)hP / (float)maxHP) < (param1 / 100.0f))
                {
                    hpAtkEffectValue += factor / 100.0f;
                }
            }
            else if (param.ContainsKey("maxHPAtkBuff"))
            {
                Dictionary<string, object> maxHPAtkBuff = (Dictionary<string, object>)param["maxHPAtkBuff"];
                float factor = Parser.JsonParse<float>((maxHPAtkBuff.ContainsKey("factor")) ? maxHPAtkBuff["factor"] : 0);
                Race race = (Race)Parser.JsonParse<int>((maxHPAtkBuff.ContainsKey("Race2")) ? maxHPAtkBuff["Race2"] : -1);
                // The buff applies if checkCanApplyPassive passes or if this object's race equals
                // Race2 (-1 when the key is absent); either way it still needs full HP.
                if (checkCanApplyPassive(this, maxHPAtkBuff) || mRace == race)//以免清血技超出MaxHp
                {
                    // Only exactly full HP counts, so any lost HP disables this bonus.
                    if (hP == maxHP)
                    {
                        hpAtkEffectValue += factor / 100.0f;
                    }
                }
            }
            else if (param.ContainsKey("atkUpByHpp"))//攻擊力會因自身HP量越高提升至生命比例上限的比值
            {
                Dictionary<string, object> atkUpByHpp = (Dictionary<string, object>)param["atkUpByHpp"];
                // max is given in percent and defaults to 100, which becomes 1.0.
                float max = Parser.JsonParse<float>((atkUpByHpp.ContainsKey("max")) ? atkUpByHpp["max"] : 100.0f) / 100.0f;
                float hppNow = ((float)hP / (float)maxHP);
                // The HP ratio is capped at max: with max 50 and HP at 80%, only 0.5 is added.
                hppNow = (hppNow > max) ? max : hppNow;
                hpAtkEffectValue += hppNow;
            }
            else if (param.ContainsKey("atkUpByHeroCount"))//攻擊力會因角色在場上人數越多提升至上限的比值
            {
                Dictionary<string, object> atkUpByHeroCount = (Dictionary<string, object>)param["atkUpByHeroCount"];
                float max = Parser.JsonParse<float>((atkUpByHeroCount.ContainsKey("max")) ? atkUpByHeroCount["max"] : 100.0f) / 100.0f;

                // Only entries that are not null and not dead are counted.
                int livedHeroes = 0;
                List<Heros> heroes = mBattleScene.heroesList;
                for (int i = 0; i < heroes.Count; i++)
                {
                    if (heroes[i] != null && !heroes[i].isDie())
                    {
                        livedHeroes++;
                    }
                }

                // max is split into fifths per living hero: with max 100 and 3 living heroes the
                // value rises by 0.6.
                float buff = max / 5f * (float)livedHeroes;
                hpAtkEffectValue += buff;
            }
        }
        return hpAtkEffectValue;
    }
    /// <summary>
    /// Pasive處理效果
    /// </summary>
    public ObscuredFloat HpDefEffect()
    {
        // Same pattern as HpAtkEffect, but maxSpBuff is checked before the lost-HP rule in this
        // loop.
        float hpDefEffectValue = 1.0f;
        foreach (PassiveSkills passiveSkill in passiveList)
        {
            var param = (Dictionary<string, object>)passiveSkill.param;
            if (param.ContainsKey("maxSpBuff"))
            {
                Dictionary<string, object> maxSpBuff = (Dictionary<string, object>)param["maxSpBuff"];
                float maxSpBuffP = Parser.JsonParse<float>((maxSpBuff.ContainsKey("buffDefP")) ? maxSpBuff["buffDefP"] : 0);
                if (checkSp)
                {
                    // Because this runs first for each skill, the compounding covers earlier
                    // skills' additions but not this skill's lost-HP bonus.
                    hpDefEffectValue += hpDefEffectValue * maxSpBuffP;
                }
            }
            //每損失＊％的ＨＰ，ＤＥＦ會上升,損失％之效果應該，吃起來比較自然
            if (param.ContainsKey("lostHpBuffDef"))
            {
                Dictionary<string, object> lostHpBuffDef = (Dictionary<string, object>)param["lostHpBuffDef"];
                float hpDown = Parser.JsonParse<float>((lostHpBuffDef.ContainsKey("HPDown")) ? lostHpBuffDef["HPDown"] : 0);
                float defPerUp = Parser.JsonParse<float>((lostHpBuffDef.ContainsKey("DEFPerUP")) ? lostHpBuffDef["DEFPerUP"] : 0);

                float param1 = hpDown;//每下降的血量比例
                // Example: losing 300 of 1000 HP with HPDown 0.1 and DEFPerUP 0.02 adds 0.06.
                float hpMinus = (float)maxHP - (float)mHP;//損失的血量
                float hpMinusPer = hpMinus / (float)maxHP;//算出血量損失比
                float reTime = hpMinusPer / param1;//要算幾次防禦力上升;
                float buffDEF = reTime * defPerUp;//算出防禦力要上升幾％，
                hpDefEffectValue += buffDEF;
            }
            // As for attack, lowHPDefBuff and maxHPDefBuff are exclusive within one skill.
            if (param.ContainsKey("lowHPDefBuff"))
            {
                Dictionary<string, object> lowHPDefBuff = (Dictionary<string, object>)param["lowHPDefBuff"];
                float factor = Parser.JsonParse<float>((lowHPDefBuff.ContainsKey("factor")) ? lowHPDefBuff["factor"] : 0);
                float param1 = Parser.JsonParse<float>((lowHPDefBuff.ContainsKey("param1")) ? lowHPDefBuff["param1"] : 0);
                if (((float)hP / (float)maxHP) < (param1 / 100.0f))
                {
                    hpDefEffectValue += factor / 100.0f;
                }
            }
            else if (param.ContainsKey("maxHPDefBuff"))
            {
                Dictionary<string, object> maxHPDefBuff = (Dictionary<string, object>)param["maxHPDefBuff"];
                float factor = Parser.JsonParse<float>((maxHPDefBuff.ContainsKey("factor")) ? maxHPDefBuff["factor"] : 0);
                // Unlike the attack version, there is no race alternative: only
                // checkCanApplyPassive decides.
                if (checkCanApplyPassive(this, maxHPDefBuff))//以免清血技超出MaxHp
                {
                    if (hP == maxHP)
                    {
                        hpDefEffectValue += factor / 100.0f;
                    }
                }
            }
        }
        return hpDefEffectValue;
    }
    #endregion

    #endregion
    #region    BattleObject

    public override ObscuredInt Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL, Nature.Element element = Nature.Element.NO, Coins from = null, bool countCombo = true, bool fixDamage = false)
    {
        // Fixed damage skips every reduction, the one-HP survival and bounce below.
        if (fixDamage)  //固定傷害(暴怒的傷害技、角色自殺...etc)
            return base.Damage(attackPoint, damageType, element, from, countCombo, fixDamage);
        // 用普攻傷害來算
        float attackDamage = (float)attackPoint;
        float damageReduce_percent = 1f;

        // Each branch ends up with the product of the element's slot and slot 6, since a slot
        // equal to 1 drops out: 0.8 and 0.5 give 0.4.
        if (damageReduce[(int)element] != 1f && damageReduce[6] != 1f)
            damageReduce_percent = damageReduce[(int)element] * damageReduce[6];
        else if (damageReduce[(int)element] != 1f && damageReduce[6] == 1f)
            damageReduce_percent = damageReduce[(int)element];
        else if (damageReduce[6] != 1f && damageReduce[(int)element] == 1)
            damageReduce_percent = damageReduce[6];
        else
            damageReduce_percent = 1f;

        float rounddamageReduce_percent = 0;
        // The list stays empty until passiveBuff records a damageDown; slot 0 is added for every
        // element, so it acts on all of them.
        if (mRoundPassiveBuffDamageReduce != null && mRoundPassiveBuffDamageReduce.Count > 0)
        {
            rounddamageReduce_percent = (float)mRoundPassiveBuffDamageReduce[(int)element] + (float)mRoundPassiveBuffDamageReduce[0];
        }
        // Example: 1000 attack, combined reduction 0.4, mLinkDamageDown 0.1 and round reduction
        // 0.1 + 0.2 give 1000 × 0.4 × 0.9 × 0.7 = 252.
        attackDamage = attackDamage * damageReduce_percent * (1 - mLinkDamageReduce) * (1 - rounddamageReduce_percent);

        foreach (PassiveSkills passiveSkill in passiveList)
        {
            Dictionary<string, object> param = (Dictionary<string, object>)passiveSkill.param;
            //前一击不死
            if (param.ContainsKey("hpRemain1"))
            {
                Dictionary<string, object> hpRemain1 = (Dictionary<string, object>)param["hpRemain1"];
                float factor = Parser.JsonParse<float>((hpRemain1.ContainsKey("factor")) ? hpRemain1["factor"] : 0);
                // Applies only when hP is above 1, the HP ratio is at least factor percent and the
                // hit would kill: hP 500 of 1000 with factor 50 and damage 800 becomes 499.
                if (((float)hP > 1) && ((float)hP / (float)maxHP >= factor / 100.0f) && (float)hP < attackDamage)
                {
                    //傷害減到只剩１血
                    attackDamage = ((float)hP - 1);
                }
            }
        }

        // Passive and link bounce add together into the share of damage sent back.
        float finalAttackBounce = (float)mPassiveAttackBounce + (float)mLinkAttackBounce;
        if (from != null && finalAttackBounce > 0)
        {
            // With an attacker and bounce 0.3, 252 damage sends 75.6 back to the attacker and this
            // object takes 176.4; without an attacker nothing is sent back.
            from.DirectDamage(attackDamage * finalAttackBounce, true, DamageText.DamageType.NORMAL);
            return base.Damage(attackDamage * (1 - finalAttackBounce), damageType, element, from, countCombo, false);
        }
        return base.Damage(attackDamage, damageType, element, from, countCombo, false);
    }

    #endregion

    //在攻擊目標後做使用攻擊者本身的Passive功能
    public float AfterAttackPassive(BattleObject target, Coins source, ObscuredFloat damage)
    {
        // Drain fractions from every applying bloodSuck skill add together; -1 marks a target
        // whose statuses block draining.
        float suckP = 0;
        //當我為Hero時，去看有沒有連線技能存在且攻擊到目標
        List<Heros> ChainLinkObjects = TempSceneController.GetInstance().ChainLink;
        // Stays 1 unless a chain-drain skill applies to a hero with linked heroes, so splitting by
        // it never divides by 0.
        int ChainLinkNumber = 1;
        bool ChainSuckBool = false;
        if (target is Coins)
        {
            {
                //去跑Passive迴圈
                foreach (PassiveSkills passiveSkill in passiveList)
                {
                    Dictionary<string, object> param = (Dictionary<string, object>)passiveSkill.param;
                    //吸收對方生命（累加所有吸收的％數
                    if (param.ContainsKey("bloodSuck"))
                    {
                        Dictionary<string, object> bloodSuck = (Dictionary<string, object>)param["bloodSuck"];

                        // Any one of the three listed statuses on a monster or hero target makes
                        // the drain blocked.
                        bool isTargetCanBeSuck = true;
                        if (target is Monster)
                        {
                            for (int i = 0; i < ((Monster)target).statusList.Count; i++)
                            {
                                if (((Monster)target).statusList[i].theStatus == CoinsStatus.status.AttackTypeDamageDown
                                    || ((Monster)target).statusList[i].theStatus == CoinsStatus.status.ElementNoDamage
                                    || ((Monster)target).statusList[i].theStatus == CoinsStatus.status.AttackNoDamage)
                                {
                                    isTargetCanBeSuck = false;
                                }
                            }
                        }
                        else if (target is Heros)
                        {
                            for (int i = 0; i < ((Heros)target).statusList.Count; i++)
                            {
                                if (((Heros)target).statusList[i].theStatus == CoinsStatus.status.AttackTypeDamageDown
                                    || ((Heros)target).statusList[i].theStatus == CoinsStatus.status.ElementNoDamage
                                    || ((Heros)target).statusList[i].theStatus == CoinsStatus.status.AttackNoDamage)
                                {
                                    isTargetCanBeSuck = false;
                                }
                            }
                        }

                        //當BOSS進入無敵門的時後，就不能吸血
                        if (target is CommonBoss && !(target as CommonBoss).getCanAttack())
                        {
                            // A boss or props object that reports it cannot be attacked also
                            // blocks draining.
                            isTargetCanBeSuck = false;
                        }
                        else if (target is PropsHpObject && !(target as PropsHpObject).getCanAttack())
                        {
                            isTargetCanBeSuck = false;
                        }

                        //計算吸血技能成功，觸發與否
                        if (checkCanApplyPassive(this, bloodSuck, target as Coins) == true)
                        {
                            // factor is in percent, so 20 adds 0.2 to suckP.
                            float factor = Parser.JsonParse<float>((bloodSuck.ContainsKey("factor")) ? bloodSuck["factor"] : 0);//此吸血技的吸血％數

                            if (isTargetCanBeSuck)//吸血
                            {
                                suckP += factor / 100.0f;
                            }
                            else//例外狀態
                            {
                                // A blocked target sets the marker rather than adding, so the end
                                // of the method drains a fixed 1 HP.
                                suckP = -1;
                            }
                            bool ischainsuck = Parser.JsonParse<bool>((bloodSuck.ContainsKey("isChainSuck")) ? bloodSuck["isChainSuck"] : false);
                            // When several bloodSuck skills apply, the last one decides whether
                            // the drain is shared across the chain.
                            ChainSuckBool = ischainsuck;
                            if (ischainsuck && this is Heros && ChainLinkObjects != null && ChainLinkObjects.Count != 0)
                            { ChainLinkNumber = ChainLinkObjects.Count; }
                        }
                    }
                }
                // The drained amount is damage × suckP: 450 damage with suckP 0.2 drains 90.
                if (suckP > 0)
                {
                    float ttdamage = (float)damage;
                    ttdamage *= suckP;
                    // Any positive drain heals at least 1 HP.
                    if (ttdamage <= 1)
                    {
                        ttdamage = 1;
                    }
                    // Props targets give nothing, although suckHp is still called with 0.
                    if (target.battleObjectType == BattleObjectType.PROPS)
                    {
                        ttdamage = 0;
                    }

                    // The drain is split only when the attacker is in the current chain and the
                    // deciding skill allows chain draining; otherwise the attacker keeps it all.
                    if (ChainLinkObjects != null && ChainLinkObjects.Count != 0)
                    {
                        if (ChainLinkObjects.Contains(this as Heros))
                        {
                            if (ChainSuckBool)
                            {
                                foreach (Heros o in ChainLinkObjects)
                                {
                                    // Each linked hero gets an equal share of at least 1: 90
                                    // across 3 heroes gives 30 each.
                                    float SplitSuck = (float)ttdamage / (float)ChainLinkNumber;
                                    if (SplitSuck <= 1)
                                        SplitSuck = 1;
                                    o.suckHp(target.GetComponent<Coins>(), SplitSuck);
                                }
                            }
                            else
                            {
                                suckHp(target.GetComponent<Coins>(), ttdamage);
                            }
                        }
                        else
                        {
                            suckHp(target.GetComponent<Coins>(), ttdamage);
                        }
                    }
                    else
                    {
                        suckHp(target.GetComponent<Coins>(), ttdamage);
                    }
                }
                else if (suckP < 0)
                {
                    // A blocked target still yields the fixed 1 HP drain.
                    suckHp(target.GetComponent<Coins>(), 1);
                }
            }
        }

        // Draining never changes the damage value, which is returned as given.
        return (float)damage;
    }


    //在攻擊目標時做使用攻擊者的Passive功能
    public float AttackPassive(BattleObject target, Coins source, ObscuredFloat damage)
    {
        // Non-Coins targets get the damage back unchanged; every passive key below can act on one
        // hit, in the order listed.
        if (target is Coins)
        {
            foreach (PassiveSkills passiveSkill in passiveList)
            {
                //判斷Passive是否符合條件做影響
                Dictionary<string, object> param = (Dictionary<string, object>)passiveSkill.param;

                if (param.ContainsKey("chainBuff"))
                {
                    Dictionary<string, object> chainBuff = (Dictionary<string, object>)param["chainBuff"];


                    // Here factor defaults to 1 and is compared with the roll directly, while
                    // atkStatus2 divides its factor by 100 first.
                    float factor = (chainBuff.ContainsKey("factor")) ? Parser.JsonParse<float>(chainBuff["factor"]) : 1;
                    float atk = (chainBuff.ContainsKey("atk")) ? Parser.JsonParse<float>(chainBuff["atk"]) : 0;
                    float buffDownNext = (chainBuff.ContainsKey("buffDownNext")) ? Parser.JsonParse<float>(chainBuff["buffDownNext"]) : 0;


                    if ((checkCanApplyPassive(this, chainBuff, target as Coins))
                        && mBattleScene.getRandomValue() <= factor)
                    {
                        passiveChainDamage(target, atk, buffDownNext, (float)damage);
                    }
                }
                if (param.ContainsKey("MissAtk"))
                {
                    Dictionary<string, object> MissAtk = (Dictionary<string, object>)param["MissAtk"];

                    float factor = Parser.JsonParse<float>((MissAtk.ContainsKey("factor")) ? MissAtk["factor"] : 0);
                    if (mBattleScene.getRandomValue() <= factor)
                    {
                        // A miss sets damage to 1, but later keys or skills in this loop, such as
                        // ExtraFixDamageByDef, can still add to it.
                        damage = 1f;
                    }
                }
                //攻擊時的狀態追加
                if (param.ContainsKey("atkStatus2"))
                {
                    Dictionary<string, object> atkStatus2 = (Dictionary<string, object>)param["atkStatus2"];
                    float factor = Parser.JsonParse<float>((atkStatus2.ContainsKey("factor")) ? atkStatus2["factor"] : 0);

                    bool buff = false;

                    //計算狀態施放機率
                    buff = (mBattleScene.getRandomValue() <= factor / 100.0f);
                    // The chance roll happens before checkCanApplyPassive, which here gets the
                    // target first and this object as the third argument.
                    if (buff)
                    {
                        //取得param值
                        List<object> status = Parser.JsonParse<List<object>>((atkStatus2.ContainsKey("status")) ? atkStatus2["status"] : null);
                        Coins tcoins = target as Coins;
                        if (!checkCanApplyPassive(tcoins, atkStatus2, this))
                        {
                            // continue skips the rest of this skill's keys, so its
                            // ExtraFixDamageByDef, wildHyperPassive and amAddStatus are not
                            // applied on this hit.
                            continue;
                        }
                        if (status != null)
                        {
                            for (int p = 0; p < status.Count; p++)
                            {
                                Dictionary<string, object> skill = (Dictionary<string, object>)status[p];
                                // param1 to param4 map to status, status type, count and strength
                                // in percent.
                                CoinsStatus.status theStatus = (CoinsStatus.status)Parser.JsonParse<int>((skill.ContainsKey("param1")) ? skill["param1"] : 0);
                                SuperSkillStatusType types = (SuperSkillStatusType)Parser.JsonParse<int>((skill.ContainsKey("param2")) ? skill["param2"] : 0);
                                int count = Parser.JsonParse<int>((skill.ContainsKey("param3")) ? skill["param3"] : 0);
                                float param4 = Parser.JsonParse<float>((skill.ContainsKey("param4")) ? skill["param4"] : 0);
                                // Each listed status is added to the target with param4 turned
                                // into a fraction and no element.
                                tcoins.AddStatus(this, theStatus, new SuperSkillStatus(types, count, param4 / 100.0f, Nature.Element.NO, 0f));
                            }
                        }
                    }
                }
                if (param.ContainsKey("ExtraFixDamageByDef"))
                {
                    Dictionary<string, object> buffDamageByDef = (Dictionary<string, object>)param["ExtraFixDamageByDef"];
                    float percentDamage = Parser.JsonParse<float>((buffDamageByDef.ContainsKey("percentDamage")) ? buffDamageByDef["percentDamage"] : 0);
                    // Adds a share of this object's own DEF: mDef 400 with percentDamage 0.5 adds
                    // 200.
                    damage += mDef * percentDamage;
                }
                if (param.ContainsKey("wildHyperPassive"))
                {
                    Dictionary<string, object> wildHyperPassive = (Dictionary<string, object>)param["wildHyperPassive"];
                    float factor1 = Parser.JsonParse<float>((wildHyperPassive.ContainsKey("factor1")) ? wildHyperPassive["factor1"] : 0);
                    float factor2 = Parser.JsonParse<float>((wildHyperPassive.ContainsKey("factor2")) ? wildHyperPassive["factor2"] : 0);
                    // Multiplies the damage by hyperPassive_wild's result for the target and the
                    // two factors.
                    damage *= hyperPassive_wild(target, factor1, factor2);
                }
                if (param.ContainsKey("amAddStatus"))
                {
                    Dictionary<string, object> amAddStatus = (Dictionary<string, object>)param["amAddStatus"];
                    // The dictionary is only read when this object's amAddStatus field is true.
                    if (this.amAddStatus)
                    {
                        float chance = Parser.JsonParse<float>((amAddStatus.ContainsKey("chance")) ? amAddStatus["chance"] : 0);
                        CoinsStatus.status theStatus = (CoinsStatus.status)Parser.JsonParse<int>((amAddStatus.ContainsKey("param1")) ? amAddStatus["param1"] : 0);
                        SuperSkillStatusType types = (SuperSkillStatusType)Parser.JsonParse<int>((amAddStatus.ContainsKey("param2")) ? amAddStatus["param2"] : 0);
                        int count = Parser.JsonParse<int>((amAddStatus.ContainsKey("param3")) ? amAddStatus["param3"] : 0);
                        float param4 = Parser.JsonParse<float>((amAddStatus.ContainsKey("param4")) ? amAddStatus["param4"] : 0);
                        bool randomStatus = Parser.JsonParse<bool>((amAddStatus.ContainsKey("randomStatus")) ? amAddStatus["randomStatus"] : false);
                        if (mBattleScene.getRandomValue() <= chance)
                        {
                            Coins tcoins = target as Coins;

                            if (randomStatus)
                            {
                                // In random mode the status, its strength (Theper from
                                // getRandomRange(1, 100), divided by 100) and its count all come
                                // from rolls instead of param1 to param4.
                                int Status2 = RandStatus();
                                int Theper = mBattleScene.getRandomRange(1, 100);
                                int[] weakStatus = { 1, 3, 4, 5, 6, 7, 12, 13, 15, 20, 21, 22, 25, 26 };
                                // The count is 3 when the rolled status is in weakStatus and 1
                                // otherwise.
                                int rc = 1;
                                for (int am = 0; am < weakStatus.Length; am++)
                                {
                                    if (Status2 == weakStatus[am])
                                    {
                                        rc = 3;
                                    }
                                }
                                CoinsStatus.status status1 = (CoinsStatus.status)Status2;
                                if (status1 == CoinsStatus.status.Marking)
                                {
                                    // Marking also gets an element rolled from getRandomRange(1,
                                    // 6); other random statuses get none.
                                    int rd = mBattleScene.getRandomRange(1, 6);
                                    tcoins.AddStatus(this, status1, new SuperSkillStatus(types, rc, Theper / 100.0f, (Nature.Element)rd, 0f));
                                }
                                else
                                {
                                    tcoins.AddStatus(this, status1, new SuperSkillStatus(types, rc, Theper / 100.0f, Nature.Element.NO, 0f));
                                }
                            }
                            else
                            {
                                // Fixed mode uses param1 to param4 as atkStatus2 does.
                                tcoins.AddStatus(this, theStatus, new SuperSkillStatus(types, count, param4 / 100.0f, Nature.Element.NO, 0f));
                            }
                        }
                    }
                }
            }
            //依目標的連線減傷降低傷害
            if ((float)((Coins)target as Coins).mLinkDamageDown != 0f)
            {
                // The target's link damage reduction is applied last, after all passives: 200 with
                // mLinkDamageDown 0.25 becomes 150.
                damage = damage - damage * (float)((Coins)target as Coins).mLinkDamageDown;
            }
        }
        // The returned value carries every change above, so callers should use it and not the
        // damage they passed in.
        return damage;
    }

    public int RandStatus()
    {
        // Starting at 0 forces at least one draw; values in the excluded set are drawn again until
        // another comes up.
        int i = 0;
        while (i == 0 || i == 9 || i == 8 || i == 23 || i == 27 || i == 28 || i == 29 || i == 30 || i == 31)
        {
            i = mBattleScene.getRandomRange(1, 32);
        }
        return i;
    }

    public virtual void criPassive()
    {
        // Every passive with afterCriBuff runs passiveBuff once, and each makes its own chance
        // roll.
        foreach (PassiveSkills passiveSkill in passiveList)
        {
            Dictionary<string, object> param = (Dictionary<string, object>)passiveSkill.param;
            if (param.ContainsKey("afterCriBuff"))
            {
                Dictionary<string, object> skill = (Dictionary<string, object>)param["afterCriBuff"];
                passiveBuff(skill);
            }
        }
    }

    public bool passiveBuff(Dictionary<string, object> pSkill, int param = 1)
    {
        // factor defaults to 1 and is compared with the battle roll; when the roll fails nothing
        // changes and false is returned.
        float factor = (pSkill.ContainsKey("factor")) ? Parser.JsonParse<float>(pSkill["factor"]) : 1;
        if (mBattleScene.getRandomValue() <= factor)
        {
            // Every value is multiplied by param: atk 0.1 with param 2 adds 0.2 to the round
            // attack multiplier.
            float atk = ((pSkill.ContainsKey("atk")) ? Parser.JsonParse<float>(pSkill["atk"]) : 0) * param;
            float def = ((pSkill.ContainsKey("def")) ? Parser.JsonParse<float>(pSkill["def"]) : 0) * param;
            float rcv = ((pSkill.ContainsKey("rcv")) ? Parser.JsonParse<float>(pSkill["rcv"]) : 0) * param;
            float cri = ((pSkill.ContainsKey("cri")) ? Parser.JsonParse<float>(pSkill["cri"]) : 0) * param;
            float criDamage = ((pSkill.ContainsKey("criDamage")) ? Parser.JsonParse<float>(pSkill["criDamage"]) : 0) * param;
            float range = ((pSkill.ContainsKey("range")) ? Parser.JsonParse<float>(pSkill["range"]) : 0) * param;
            float heal = ((pSkill.ContainsKey("heal")) ? Parser.JsonParse<float>(pSkill["heal"]) : 0) * param;
            float healFix = ((pSkill.ContainsKey("healFix")) ? Parser.JsonParse<float>(pSkill["healFix"]) : 0) * param;
            float damageDown = ((pSkill.ContainsKey("damageDown")) ? Parser.JsonParse<float>(pSkill["damageDown"]) : 0) * param;
            float damageBuff = ((pSkill.ContainsKey("damageBuff")) ? Parser.JsonParse<float>(pSkill["damageBuff"]) : 0) * param;
            float deBlock = ((pSkill.ContainsKey("deBlock")) ? Parser.JsonParse<float>(pSkill["deBlock"]) : 0) * param;
            float atkReal = ((pSkill.ContainsKey("atkReal")) ? Parser.JsonParse<float>(pSkill["atkReal"]) : 0) * param;
            float defReal = ((pSkill.ContainsKey("defReal")) ? Parser.JsonParse<float>(pSkill["defReal"]) : 0) * param;
            int SP = ((pSkill.ContainsKey("SP")) ? Parser.JsonParse<int>(pSkill["SP"]) : 0) * param;

            // Flat bonuses go to the real-number fields that both reset methods zero.
            mRealNumAtk += atkReal;
            mRealNumDef += defReal;
            showStatusIcon(0, atkReal, defReal, 0, 0, 0, 0);

            mRoundPassiveBuffAtk += atk;
            mRoundPassiveBuffDef += def;
            mRoundPassiveBuffRec += rcv;
            mRoundPassiveBuffRange += range;
            // One range value raises both range multipliers.
            mRoundPassiveBuffRange2 += range;
            // Critical chance is stored scaled by 100: cri 0.05 with param 2 adds 10.
            mRoundPassiveBuffCriticalChance += cri * 100;
            mRoundPassiveBuffCriticalDamage += criDamage;
            deTotalPassiveSkillDuffDamge += damageBuff;
            // A positive deBlock is kept as its own entry in blocknumArray; otherwise the value is
            // added to blocknum.
            if (deBlock > 0)
            {
                blocknumArray.Add(deBlock);
            }
            else
            {
                blocknum += deBlock;
            }
            if (damageDown > 0)
            {
                // The reduction list is created on demand and given six zero slots before the
                // first write.
                if (mRoundPassiveBuffDamageReduce == null)
                {
                    mRoundPassiveBuffDamageReduce = new List<ObscuredFloat>();
                }
                if (mRoundPassiveBuffDamageReduce.Count == 0)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        mRoundPassiveBuffDamageReduce.Add(0);
                    }
                }
                // element defaults to 0, the slot Damage adds for every element.
                int element = (pSkill.ContainsKey("element")) ? Parser.JsonParse<int>(pSkill["element"]) : 0;
                //降全屬/指定屬的所受傷害%數
                mRoundPassiveBuffDamageReduce[element] += damageDown;
            }
            // SP goes through the Heros GainSP call.
            if (SP != 0)
            {
                (this as Heros).GainSP(SP, true, true);
            }

            showStatusIcon(0, atk, def, rcv, cri, criDamage, range);
            //範圍如果有變動過
            if (range != 0)
            {
                // The displayed range is refreshed only when range actually changed.
                UpdateDisplayRange();
            }
            //被動治癒
            if (heal > 0)
            {
                // Percent healing is scaled by recover; healFix is a flat amount used only when
                // heal is not positive.
                ApplyHeal(heal * recover, true);
            }
            else if (healFix > 0)
            {
                ApplyHeal(healFix, true);
            }
            // true tells the caller the roll passed and the buff was applied.
            return true;
        }
        return false;
    }
}
