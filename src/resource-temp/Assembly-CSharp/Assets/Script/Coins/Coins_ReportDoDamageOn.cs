/*
 * Works out and applies the damage of one hit by this unit on a target, with each passive skill
 * read from a dictionary of parameters in which a missing key falls back to a default. The hit
 * first rolls miss and dodge checks, any of which can end it early with 0. Base damage is the
 * square of the attacker's attack divided by five times the target's defence and capped at this
 * unit's attack, then reshaped by the attack type. Passive entries add fractions onto
 * TotalPassiveSkillDuffDamge, which starts at 1, scales the damage and is put back to 1 at the
 * end. Critical, element, status, block, bonus and splash steps follow, then target.Attacked and
 * the after-attack passives.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract partial class Coins : BattleObject
{
    /// <summary>
    /// Returns the damage reported by target.Attacked after AfterAttackPassive, or 0 when the hit
    /// misses, is dodged, or goes down the fixed-damage path. isDoubleHit above 1 marks a double
    /// hit, and several checks test for exactly 2. isDoubleHitFirstHit gates the double-hit buffs,
    /// and isFirst multiplies melee damage by 1.5.
    /// </summary>
    public virtual int ReportDoDamageOn(BattleObject target, Coins source, int isDoubleHit, bool isDoubleHitFirstHit, bool checkHyperAttackSkill = false, bool isFirst = false)
    {
        // The multiplier must start at 1 because every later passive adds onto it. An early return
        // below skips the reset at the end, so this reset is what keeps a leftover value from
        // carrying into the next call.
        this.TotalPassiveSkillDuffDamge = 1;

        // While the source hero's weinrandatk flag is set, each passive of the source holding
        // randomAtkbuffPer adds its atk (default 0) onto this unit's mRoundPassiveBuffAtk. Nothing
        // here clears that value, so it grows by the same amount on every call.
        if (source is Heros && (source as Heros).weinrandatk)
        {
            foreach (PassiveSkills item in source.passiveList)
            {
                // The explicit cast requires every passive's param to be a Dictionary<string,
                // object>; any other type throws here, and the same holds for every loop below.
                Dictionary<string, object> data = (Dictionary<string, object>)item.param;

                if (data.ContainsKey("randomAtkbuffPer"))
                {
                    Dictionary<string, object> data2 = (Dictionary<string, object>)data["randomAtkbuffPer"];

                    float atk = Parser.JsonParse<float>(data2.ContainsKey("atk") ? data2["atk"] : 0);

                    this.mRoundPassiveBuffAtk += atk;
                }
            }
        }

        // This unit's own ISMEmissAttacked passive can make its attack miss. A roll below percent
        // plays the miss effect and returns 0 before any damage work; for example, percent 0.2
        // with a roll of 0.1 misses.
        foreach (PassiveSkills item in passiveList)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)item.param;
            if (data.ContainsKey("ISMEmissAttacked"))
            {
                Dictionary<string, object> data2 = (Dictionary<string, object>)data["ISMEmissAttacked"];

                float per = Parser.JsonParse<float>(data2.ContainsKey("percent") ? data2["percent"] : 0);
                if (this.mBattleScene.getRandomValue() < per)
                {
                    this.attackEffectController.playMissEffect(target.transform);
                    return 0;
                }
            }
        }
        // The hit-chance, dodge and chanceAtkBuff steps run only when the target is a Coins.
        if (target is Coins)
        {
            // A hit percent of 1 or more never misses. Below 1, a roll under 1 - hitPer misses;
            // with hitPer 0.85, a roll of 0.1 is under 0.15 and returns 0.
            float hitPer = (float)mPassiveAttackHitPercent;
            if (hitPer < 1)
            {
                if (this.mBattleScene.getRandomValue() < 1 - hitPer)
                {
                    attackEffectController.playMissEffect(target.transform);
                    return 0;
                }
            }

            if (target is Coins)
            {
                // The target's missAttacked passive lets the target dodge. checkCanApplyPassive
                // receives the target as the owner and this unit as the other side.
                foreach (PassiveSkills item in (target as Coins).passiveList)
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)item.param;

                    if (data.ContainsKey("missAttacked"))
                    {
                        Dictionary<string, object> data2 = (Dictionary<string, object>)data["missAttacked"];

                        float per = Parser.JsonParse<float>(data2.ContainsKey("percent") ? data2["percent"] : 0);
                        if (checkCanApplyPassive((target as Coins), data2, this))
                        {

                            if (this.mBattleScene.getRandomValue() < per)
                            {
                                this.attackEffectController.playMissEffect(target.transform);

                                // ignoreReturn turns a dodge into a counterattack. returnP
                                // defaults to 1 and returnDmg to 0, so a missing returnDmg makes
                                // the counter deal 0 before later adjustments.
                                bool ignoreReturn = data2.ContainsKey("ignoreReturn") ? Parser.JsonParse<bool>(data2["ignoreReturn"]) : false;
                                if (ignoreReturn)
                                {
                                    float returnPer = data2.ContainsKey("returnP") ? Parser.JsonParse<float>(data2["returnP"]) : 1;
                                    float returnDmg = data2.ContainsKey("returnDmg") ? Parser.JsonParse<float>(data2["returnDmg"]) : 0;

                                    if (this.mBattleScene.getRandomValue() <= returnPer)
                                    {
                                        // Counter damage is the target's attack times returnDmg,
                                        // squared over five times this unit's defence, and capped
                                        // at the unsquared amount. Example: attack 1000 and
                                        // returnDmg 0.5 give 500; with defence 200 that becomes
                                        // 250000/1000 = 250, while defence 50 would give 1000,
                                        // which is cut back to 500.
                                        float returnAtkDmgP = (target as Coins).attack * returnDmg;

                                        returnAtkDmgP = returnAtkDmgP * returnAtkDmgP / (this.defence * 5);
                                        if (returnAtkDmgP > (target as Coins).attack * returnDmg)
                                        {
                                            returnAtkDmgP = (target as Coins).attack * returnDmg;
                                        }
                                        // The counter is scaled by the target's element against
                                        // this unit's element before it lands.
                                        returnAtkDmgP = Nature.elementEffectDamage(target.element, this.element, returnAtkDmgP);

                                        // The counter damages the attacker itself, and this unit's
                                        // own block roll is passed along.
                                        this.Attacked(target.element, returnAtkDmgP, false, isBlock(), true);
                                        this.attackEffectController.playMissReturn(transform, 0.2f);
                                    }
                                }
                                // A successful dodge ends the hit with 0 whether or not a counter
                                // fired.
                                return 0;
                            }
                        }
                    }
                }
            }


            // The source's chanceAtkBuff passive, on a roll at or under Chance, runs passiveBuff
            // and adds BuffATK onto this unit's mRealNumAtk. Nothing here takes that amount back
            // off.
            foreach (PassiveSkills item in source.passiveList)
            {
                Dictionary<string, object> data = (Dictionary<string, object>)item.param;

                if (data.ContainsKey("chanceAtkBuff"))
                {
                    Dictionary<string, object> data2 = (Dictionary<string, object>)data["chanceAtkBuff"];

                    float Chance = Parser.JsonParse<float>(data2.ContainsKey("Chance") ? data2["Chance"] : 0);
                    float BuffATK = Parser.JsonParse<float>(data2.ContainsKey("BuffATK") ? data2["BuffATK"] : 0);

                    if (checkCanApplyPassive(this, data2, (target as Coins)))
                    {
                        if (mBattleScene.getRandomValue() <= Chance)
                        {
                            passiveBuff(data2);

                            this.mRealNumAtk += BuffATK;
                        }
                    }
                }
            }
        }

        // A hero source hitting anything other than a PROPS object advances its combo by 1 and its
        // hyper attack count on every call, before the damage is known.
        if ((source is Heros) && target.battleObjectType != BattleObjectType.PROPS)
        {
            Heros hero = source as Heros;
            hero.applyCombo(1, target);
            hero.onAttackCount_hyper();

            // With aaHealExtraFixDamage, the target takes the fixed aaHealExtraDamageValue and the
            // method returns 0 at once. The normal formula, criticals and after-attack passives
            // are all skipped.
            foreach (PassiveSkills item in passiveList)
            {
                Dictionary<string, object> data = (Dictionary<string, object>)item.param;
                if (data.ContainsKey("aaHealExtraFixDamage"))
                {
                    target.Attacked(this, aaHealExtraDamageValue, false, false, true);
                    return 0;
                }
            }
        }
        // defIgnore multiplies the target's defence in the damage divisor, so a smaller value
        // means more damage. A mage source starts at 0.8, which means 80% of the defence counts.
        float defIgnore = 1;
        bool boolblock = false;
        if(source.attackType == AttackType.MAGE)
        {
            defIgnore *= 0.8f;
        }
        foreach (PassiveSkills item in passiveList)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)item.param;

            // The check here receives the top-level param dictionary itself, not the defIgnore
            // entry inside it.
            if (checkCanApplyPassive(this,data,target as Coins))
            {
                if (data.ContainsKey("defIgnore"))
                {
                    Dictionary<string, object> data2 = (Dictionary<string, object>)data["defIgnore"];

                    float factor = Parser.JsonParse<float>(data2.ContainsKey("factor") ? data2["factor"] : 0);
                    bool boolblock2 = data2.ContainsKey("boolblock") ? Parser.JsonParse<bool>(data2["boolblock"]) : false;

                    // factor is a percentage: 50 halves the defence that counts, and several
                    // matching passives multiply together. A missing factor reads as 0, which
                    // zeroes the divisor, and the cap on the next lines then holds the float
                    // result at this unit's attack.
                    defIgnore *= factor / 100;
                    // The last matching passive decides boolblock. When it is true, the target's
                    // block roll is skipped later on.
                    boolblock = boolblock2;
                }
            }
        }
        // The source's attack is read first and then adjusted by sourceAttackPassive against this
        // target, before it is squared.
        float sourceAtk = getAtk(source);
        sourceAtk = sourceAttackPassive(target, source, sourceAtk);
        // Example: attack 1000, defence 200 and defIgnore 1 give 1000000/1000 = 1000. With defence
        // 100 the result is 2000, which the next check cuts to this unit's attack.
        float totalValue = sourceAtk * sourceAtk / (5 * target.defence * defIgnore);
        if (totalValue > attack)
        {
            totalValue = attack;
        }
        // For hero sources, the capped value then passes through attackDamage_link.
        if (source is Heros)
        {
            Heros hero = source as Heros;
             totalValue = hero.attackDamage_link(totalValue);
        }
        // Melee hits add their passive fractions to the multiplier before CaluateMeleeDamage runs.
        // Range and mage hits add none at this stage.
        if (source.attackType == AttackType.MELEE)
        {

            foreach (PassiveSkills item in passiveList)
            {
                Dictionary<string, object> data = (Dictionary<string, object>)item.param;
                // atkBuffOnOneHitCount is skipped only when isDoubleHit is exactly 2. Its param
                // defaults to 1, so a missing param doubles the multiplier's base.
                if (isDoubleHit != 2)
                {
                    if (data.ContainsKey("atkBuffOnOneHitCount"))
                    {
                        Dictionary<string, object> data2 = (Dictionary<string, object>)data["atkBuffOnOneHitCount"];
                        if (checkCanApplyPassive(this, data2, target as Coins))
                        {
                            float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 1);

                            TotalPassiveSkillDuffDamge += param;
                        }
                    }
                }

                if (this is Heros)
                {
                    // atkBuffOnOneTarget needs exactly one target in range, or two on a double
                    // hit. Heroes count through getTargetInRange and monsters through
                    // getHeroInRange, and a missing param adds 0.
                    if ((this as Heros).getTargetInRange().Count == 1 || (isDoubleHit == 2 && (this as Heros).getTargetInRange().Count == 2))
                    {
                        if (data.ContainsKey("atkBuffOnOneTarget"))
                        {
                            Dictionary<string, object> data2 = (Dictionary<string, object>)data["atkBuffOnOneTarget"];
                            if (checkCanApplyPassive(this, data2, target as Coins))
                            {
                                float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 0);

                                TotalPassiveSkillDuffDamge += param;
                            }
                        }
                    }
                }

                if (this is Monster)
                {
                    if ((this as Monster).getHeroInRange().Count == 1 || (isDoubleHit == 2 && (this as Monster).getHeroInRange().Count == 2))
                    {
                        if (data.ContainsKey("atkBuffOnOneTarget"))
                        {
                            Dictionary<string, object> data2 = (Dictionary<string, object>)data["atkBuffOnOneTarget"];

                            if (checkCanApplyPassive(this, data2, target as Coins))
                            {
                                float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 0);

                                TotalPassiveSkillDuffDamge += param;
                            }
                        }
                    }
                }
            }

            // The melee result, not the capped base value, becomes the damage from here on.
            // isFirst then raises it by half, so 400 becomes 600.
            totalValue = CaluateMeleeDamage(target, source, totalValue);

            if (isFirst)
            {
                totalValue = totalValue * 1.5f;
            }
        }
        else if (source.attackType == AttackType.RANGE)
        {
            // rangeCritical is set to 0 before every range calculation so that no earlier value is
            // carried in.
            this.rangeCritical = 0;
            totalValue = CaluateRangeDamage(target, source, totalValue);
        }
        else if (source.attackType == AttackType.MAGE)
        {
            // The mage calculation also receives numOfAttackEnemies.
            totalValue = CaluateMageDamage(target, source, totalValue, numOfAttackEnemies);
        }

        // For targetInMarkingBuff, each Marking status on the target whose element equals MarkEle
        // (default 0) runs passiveBuff with that mark's level. Hero targets are read as
        // StatusMarking and monsters as MonsterStatusMarking.
        foreach (PassiveSkills item in passiveList)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)item.param;

            if (data.ContainsKey("targetInMarkingBuff"))
            {
                Dictionary<string, object> data2 = (Dictionary<string, object>)data["targetInMarkingBuff"];
                Nature.Element element = (Nature.Element)Parser.JsonParse<int>(data2.ContainsKey("MarkEle") ? data2["MarkEle"] : 0);

                if (target is Coins)
                {
                    Coins tarCoin = target as Coins;

                    if (tarCoin.CheckStatus(CoinsStatus.status.Marking))
                    {
                        if (target is Heros)
                        {
                            foreach (CoinsStatus item2 in tarCoin.statusList)
                            {
                                if (item2.theStatus == CoinsStatus.status.Marking && (item2 as StatusMarking).curElement == element)
                                {
                                    passiveBuff(data2, (item2 as StatusMarking).level);
                                }
                            }
                        }
                        else if (target is Monster)
                        {
                            foreach (CoinsStatus item2 in tarCoin.statusList)
                            {
                                if (item2.theStatus == CoinsStatus.status.Marking && (item2 as MonsterStatusMarking).curElement == element)
                                {
                                    passiveBuff(data2, (item2 as MonsterStatusMarking).level);
                                }
                            }
                        }
                    }
                }

            }
        }

        foreach (PassiveSkills item in passiveList)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)item.param;

            // targetInStatusDamageUp checks up to three statuses on the target. Each status the
            // target has adds its param, param2 or param3 divided by 100, so 20 adds 0.2.
            if (data.ContainsKey("targetInStatusDamageUp"))
            {
                Dictionary<string, object> data2 = (Dictionary<string, object>)data["targetInStatusDamageUp"];

                CoinsStatus.status status = (CoinsStatus.status)Parser.JsonParse<int>(data2.ContainsKey("status") ? data2["status"] : 0);
                CoinsStatus.status status2 = (CoinsStatus.status)Parser.JsonParse<int>(data2.ContainsKey("status2") ? data2["status2"] : 0);
                CoinsStatus.status status3 = (CoinsStatus.status)Parser.JsonParse<int>(data2.ContainsKey("status3") ? data2["status3"] : 0);
                Nature.Element element = (Nature.Element)Parser.JsonParse<int>(data2.ContainsKey("element") ? data2["element"] : 0);
                CoinsStatus.status AStatus = (CoinsStatus.status)Parser.JsonParse<int>(data2.ContainsKey("AStatus") ? data2["AStatus"] : 0);
                Nature.Element MarkEle = (Nature.Element)Parser.JsonParse<int>(data2.ContainsKey("MarkEle") ? data2["MarkEle"] : 0);
                // CLV makes a matching Marking count by its level. With param 20 and a level-3
                // mark, the multiplier gains 0.6 instead of 0.2.
                bool CLV = Parser.JsonParse<bool>(data2.ContainsKey("CLV") ? data2["CLV"] : false);

                if (target is Coins)
                {
                    Coins tar = target as Coins;

                    if (tar.CheckStatus(status))
                    {
                        // When the first status is Marking and element is not NO, only marks of
                        // that element count, once per matching mark.
                        if (status == CoinsStatus.status.Marking && element != Nature.Element.NO)
                        {
                            if (target is Heros)
                            {
                                foreach (CoinsStatus item2 in tar.statusList)
                                {
                                    if (item2.theStatus == CoinsStatus.status.Marking && (item2 as StatusMarking).curElement == element)
                                    {
                                        float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 0);

                                        if (!CLV)
                                        {
                                            TotalPassiveSkillDuffDamge += param / 100;
                                        }
                                        else
                                        {
                                            TotalPassiveSkillDuffDamge += (param / 100) * (item2 as StatusMarking).level;
                                        }
                                    }
                                }
                            }
                            else if (target is Monster)
                            {
                                foreach (CoinsStatus item2 in tar.statusList)
                                {
                                    if (item2.theStatus == CoinsStatus.status.Marking && (item2 as MonsterStatusMarking).curElement == element)
                                    {
                                        float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 0);

                                        if (!CLV)
                                        {
                                            TotalPassiveSkillDuffDamge += param / 100;
                                        }
                                        else
                                        {
                                            TotalPassiveSkillDuffDamge += (param / 100) * (item2 as MonsterStatusMarking).level;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 0);

                            TotalPassiveSkillDuffDamge += param / 100;
                        }
                    }
                    if (tar.CheckStatus(status2))
                    {
                        // The Marking branch here is picked by the first status field, and it
                        // reads param rather than param2.
                        if (status == CoinsStatus.status.Marking && element != Nature.Element.NO)
                        {
                            if (target is Heros)
                            {
                                foreach (CoinsStatus item2 in tar.statusList)
                                {
                                    if (item2.theStatus == CoinsStatus.status.Marking && (item2 as StatusMarking).curElement == element)
                                    {
                                        float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 0);

                                        if (!CLV)
                                        {
                                            TotalPassiveSkillDuffDamge += param / 100;
                                        }
                                        else
                                        {
                                            TotalPassiveSkillDuffDamge += (param / 100) * (item2 as StatusMarking).level;
                                        }
                                    }
                                }
                            }
                            else if (target is Monster)
                            {
                                foreach (CoinsStatus item2 in tar.statusList)
                                {
                                    if (item2.theStatus == CoinsStatus.status.Marking && (item2 as MonsterStatusMarking).curElement == element)
                                    {
                                        float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 0);

                                        if (!CLV)
                                        {
                                            TotalPassiveSkillDuffDamge += param / 100;
                                        }
                                        else
                                        {
                                            TotalPassiveSkillDuffDamge += (param / 100) * (item2 as MonsterStatusMarking).level;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside the Marking branch the second status uses param2.
                            float param = Parser.JsonParse<float>(data2.ContainsKey("param2") ? data2["param2"] : 0);

                            TotalPassiveSkillDuffDamge += param / 100;
                        }
                    }
                    if (tar.CheckStatus(status3))
                    {
                        // As with the second status, this branch is picked by the first status
                        // field and reads param.
                        if (status == CoinsStatus.status.Marking && element != Nature.Element.NO)
                        {
                            if (target is Heros)
                            {
                                foreach (CoinsStatus item2 in tar.statusList)
                                {
                                    if (item2.theStatus == CoinsStatus.status.Marking && (item2 as StatusMarking).curElement == element)
                                    {
                                        float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 0);

                                        if (!CLV)
                                        {
                                            TotalPassiveSkillDuffDamge += param / 100;
                                        }
                                        else
                                        {
                                            TotalPassiveSkillDuffDamge += (param / 100) * (item2 as StatusMarking).level;
                                        }
                                    }
                                }
                            }
                            else if (target is Monster)
                            {
                                foreach (CoinsStatus item2 in tar.statusList)
                                {
                                    if (item2.theStatus == CoinsStatus.status.Marking && (item2 as MonsterStatusMarking).curElement == element)
                                    {
                                        float param = Parser.JsonParse<float>(data2.ContainsKey("param") ? data2["param"] : 0);
                                        if (!CLV)
                                        {
                                            TotalPassiveSkillDuffDamge += param / 100;
                                        }
                                        else
                                        {
                                            TotalPassiveSkillDuffDamge += (param / 100) * (item2 as MonsterStatusMarking).level;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside the Marking branch the third status uses param3.
                            float param = Parser.JsonParse<float>(data2.ContainsKey("param3") ? data2["param3"] : 0);

                            TotalPassiveSkillDuffDamge += param / 100;
                        }
                    }

                    // When any of the three statuses is present, the target gains AStatus and
                    // passiveBuff runs once, however many of them matched.
                    if (tar.CheckStatus(status) || tar.CheckStatus(status2) || tar.CheckStatus(status3))
                    {
                        if (AStatus == CoinsStatus.status.Marking)
                        {
                            (target as Coins).AddStatus(this, CoinsStatus.status.Marking, new SuperSkillStatus(SuperSkillStatusType.MARKING, 0, 0, MarkEle, 1, ""), Nature.Element.NO);
                        }
                        else
                        {
                            // A non-Marking AStatus is added with the value 3.
                            tar.AddStatus(this, AStatus, 3);
                        }

                        passiveBuff(data2);
                    }
                }
            }
        }

        // Each passive supplies at most one hit-damage entry. An AllHitDamage entry replaces the
        // entry for the attack type, param1 is added on single hits and param2 on double hits.
        foreach (PassiveSkills item in passiveList)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)item.param;

            Dictionary<string, object> data2 = null;

            if (source.attackType == AttackType.MELEE)
            {
                if (data.ContainsKey("MeleeHitDamage"))
                {
                    data2 = (Dictionary<string, object>)data["MeleeHitDamage"];
                }
            }
            else if (source.attackType == AttackType.RANGE)
            {
                if (data.ContainsKey("RangeHitDamage"))
                {
                    data2 = (Dictionary<string, object>)data["RangeHitDamage"];
                }
            }
            else if (source.attackType == AttackType.MAGE)
            {
                if (data.ContainsKey("MageHitDamage"))
                {
                    data2 = (Dictionary<string, object>)data["MageHitDamage"];
                }
            }
            if (data.ContainsKey("AllHitDamage"))
            {
                data2 = (Dictionary<string, object>)data["AllHitDamage"];
            }



            if (data2 != null)
            {
                float atk = data2.ContainsKey("param1") ? Parser.JsonParse<float>(data2["param1"]) : 0;
                float dmg = data2.ContainsKey("param2") ? Parser.JsonParse<float>(data2["param2"]) : 0;

                if (isDoubleHit > 1)
                {
                    TotalPassiveSkillDuffDamge += dmg;
                }
                else
                {
                    TotalPassiveSkillDuffDamge += atk;
                }
            }
        }

        // The target's returnEleDmg passive can reflect part of this hit back onto this unit. The
        // check receives this unit as owner, and a missing returnEle key throws.
        if (target is Coins)
        {
            foreach (PassiveSkills item in (target as Coins).passiveList)
            {
                Dictionary<string, object> data = (Dictionary<string, object>)item.param;

                if (data.ContainsKey("returnEleDmg"))
                {
                    Dictionary<string, object> data2 = (Dictionary<string, object>)data["returnEleDmg"];

                    if (checkCanApplyPassive(this, data2, target as Coins))
                    {
                        float chance = Parser.JsonParse<float>(data2.ContainsKey("chance") ? data2["chance"] : 0);
                        if (mBattleScene.getRandomValue() <= chance)
                        {
                            float atkDmgPer = Parser.JsonParse<float>(data2.ContainsKey("atkDmgPer") ? data2["atkDmgPer"] : 0);
                            Nature.Element Eelement = (Nature.Element)Parser.JsonParse<int>(data2["returnEle"]);
                            // The reflected amount uses the damage before the passive multiplier,
                            // criticals and blocks. For example, 500 times atkDmgPer 0.3 gives 150
                            // before element scaling.
                            float value = totalValue;
                            value *= atkDmgPer;
                            value = Nature.elementEffectDamage(Eelement, element, value);
                            Attacked(Eelement, value, false, isBlock(), true);
                        }
                    }
                }
            }
        }
        // A hero attacker with damagenull hitting a Coins adds sixDamageUp to the multiplier.
        if (target is Coins && this is Heros && damagenull)
            TotalPassiveSkillDuffDamge += this.sixDamageUp;



        // deTotalPassiveSkillDuffDamge and the source's Plinkdmgbuff are added last, so they take
        // part in the cap check below.
        TotalPassiveSkillDuffDamge += deTotalPassiveSkillDuffDamge;

        if (source.Plinkdmgbuff != 0)
            TotalPassiveSkillDuffDamge += source.Plinkdmgbuff;

        // Damage is capped at five times this unit's attack. Example: 800 × 1.5 = 1200 against an
        // attack of 200 gives 1000.
        if (TotalPassiveSkillDuffDamge * totalValue >= attack * 5)
        {
            totalValue = attack * 5;
        }
        else
        {
            totalValue *= TotalPassiveSkillDuffDamge;
        }

        // The critical roll can only be switched on below, never off.
        bool _isCriticalHit = isCriticalHit(source);

        foreach (PassiveSkills item in passiveList)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)item.param;
            if (data.ContainsKey("LowHighHPCRI"))
            {
                Dictionary<string, object> data2 = (Dictionary<string, object>)data["LowHighHPCRI"];
                int LowHigh = Parser.JsonParse<int>(data2.ContainsKey("LowHigh") ? data2["LowHigh"] : 0);
                float HpPer = Parser.JsonParse<float>(data2.ContainsKey("HpPer") ? data2["HpPer"] : 0);
                // The cast keeps the HP ratio fractional.
                float temP = (float)target.hP / target.maxHP;
                // LowHigh 0 forces a critical at or below HpPer, and any other value at or above
                // it. With HpPer 0.3 and 250/1000 HP, the ratio 0.25 forces a critical for LowHigh
                // 0.
                if (LowHigh == 0)
                {
                    if (temP <= HpPer)
                    {
                        _isCriticalHit = true;
                    }
                }
                else
                {
                    if (temP >= HpPer)
                    {
                        _isCriticalHit = true;
                    }
                }

            }
        }


        if (_isCriticalHit)
        {
            // CriticalHit scales the damage, and criPassive runs only when a critical happens.
            totalValue = CriticalHit(totalValue);

            criPassive();
        }
        // After element scaling, each status on this unit may reshape the damage in list order,
        // with each one receiving the previous result.
        totalValue = Nature.ElementEffectDamage(source, target, totalValue);
        for (int i = 0; i < statusList.Count; ++i)
        {
            totalValue = statusList[i].OnFinalizeDamage(target, source, totalValue);
        }

        bool blockValue = false;

        if (target is Coins)
        {

            // A true boolblock from the defIgnore passive means the target never blocks this hit.
            // Otherwise the target's own isBlock roll decides.
            if (boolblock)
            {
                blockValue = false;
            }
            else
            {
                blockValue = (bool)((Coins)target).isBlock();
            }
        }

        if (blockValue && target is Coins)
        {
            // A block halves the damage before the target's block passives run.
            totalValue = totalValue * 0.5f;
            //加強防禦加成優先計算 start
            foreach (PassiveSkills item in (target as Coins).passiveList)
            {
                Dictionary<string, object> data = (Dictionary<string, object>)item.param;

                if (data.ContainsKey("eleBlock"))
                {
                    Dictionary<string, object> data2 = (Dictionary<string, object>)data["eleBlock"];

                    if (checkCanApplyPassive(target as Coins, data2, this))
                    {
                        float chanceR = Parser.JsonParse<float>(data2.ContainsKey("isReturnPer") ? data2["isReturnPer"] : 0);
                        float defDmg = Parser.JsonParse<float>(data2.ContainsKey("defDmgPer") ? data2["defDmgPer"] : 0);
                        int dmgEle = Parser.JsonParse<int>(data2.ContainsKey("dmgEle") ? data2["dmgEle"] : 0);


                        // isReturnPer is a percentage, so 30 means a roll at or under 0.3.
                        if (mBattleScene.getRandomValue() <= (chanceR / 100))
                        {
                            // Reflected damage is based on the target's defence. Defence 300 with
                            // defDmgPer 50 gives 150; squared over five times this unit's defence
                            // of 100 that is 22500/500 = 45, under the cap of 150.
                            float value = target.defence * (defDmg / 100);

                            value = value * value / (this.defence * 5);
                            if (value > target.defence * (defDmg / 100))
                            {
                                value = target.defence * (defDmg / 100);
                            }

                            value = Nature.elementEffectDamage((Nature.Element)dmgEle, element, value);
                            this.Attacked((Nature.Element)dmgEle, value, false, isBlock(), true);
                        }
                    }
                }
                // healBlock heals teammates by the blocking target's recover times healValue, and
                // the heal is the same for each of them.
                if (data.ContainsKey("healBlock"))
                {
                    Dictionary<string, object> data2 = (Dictionary<string, object>)data["healBlock"];

                    float healValue = Parser.JsonParse<float>(data2.ContainsKey("healValue") ? data2["healValue"] : 0);
                    bool noself = Parser.JsonParse<bool>(data2.ContainsKey("noself") ? data2["noself"] : false);
                    float heal = (target as Coins).recover * healValue;
                    // This unit's teammates are the default list, replaced by the target's own
                    // teammates when the target is a hero or monster. noself leaves the target
                    // out.
                    List<Coins> tlist = this.GetTeamateInRange();
                    if (target is Heros)
                        tlist = (target as Heros).GetTeamateInRange();
                    else if (target is Monster)
                        tlist = (target as Monster).GetTeamateInRange();

                    if (tlist != null)
                    {



                        foreach (Coins c in tlist)
                        {
                            if (noself)
                            {
                                if (c != target as Coins)
                                {

                                    c.ApplyHeal(heal, true);
                                }
                            }
                            else
                            {
                                c.ApplyHeal(heal, true);
                            }
                        }
                    }
                }
            }
            //加強防禦加成優先計算 end
        }
        // No hit that gets this far deals less than 1 before AttackPassive adjusts it.
        if (totalValue < 1)
            totalValue = 1;

        totalValue = AttackPassive(target, source, totalValue);

        if (isDoubleHit > 1 && isDoubleHitFirstHit)
        {
            // turnComboHitCount rises on every first hit of a double hit and is not reset here.
            // The melee buff applies only while it equals 1.
            turnComboHitCount++;
            foreach (PassiveSkills item in passiveList)
            {
                Dictionary<string, object> data = (Dictionary<string, object>)item.param;
                Dictionary<string, object> data3 = null;

                if (source.attackType == AttackType.MELEE && data.ContainsKey("meleeDoubleHitBuff"))
                {
                    if (turnComboHitCount == 1)
                    {
                        data3 = (Dictionary<string, object>)data["meleeDoubleHitBuff"];
                    }
                }
                else if (source.attackType == AttackType.RANGE && data.ContainsKey("rangeDoubleHitBuff"))
                {
                    data3 = (Dictionary<string, object>)data["rangeDoubleHitBuff"];
                }
                else if (source.attackType == AttackType.MAGE && data.ContainsKey("mageDoubleHitBuff"))
                {
                    data3 = (Dictionary<string, object>)data["mageDoubleHitBuff"];
                }

                if (data3 != null)
                {
                    if (checkCanApplyPassive(this, data3, target as Coins))
                    {
                        // moveAgain is honored only when passiveBuff reports success, the unit is
                        // a hero acting on its own turn, and ReportMoveAgain(false) accepts it.
                        if (passiveBuff(data3))
                        {
                            bool _moveAgain = data3.ContainsKey("moveAgain") ? Parser.JsonParse<bool>(data3["moveAgain"]) : false;

                            if (_moveAgain && this is Heros && (this as Heros).selfAction)
                            {
                                if (this.mBattleScene.ReportMoveAgain(false))
                                    (this as Heros).moveAgain = true;
                            }
                        }
                    }
                }
            }
        }




        // A hero target's threeHitArm cancels this hit to 0 and clears both of its flags, so it
        // absorbs just one hit.
        if (target is Heros&&(target as Coins).threeHitArm)
        {
            totalValue = 0f;
            (target as Coins).threeHitArm = false;
            (target as Coins).threeCriDmgNull = false;
        }

        // On-attack passives see the damage before the SmartTarget bonus and splash steps change
        // it.
        PassiveSkill_onAttack(target, totalValue, _isCriticalHit, isDoubleHit > 1, isDoubleHitFirstHit);

        if (this is Heros)
        {

            // For each SmartTarget entry equal to the target, the bonus block runs once. The bonus
            // starts at 0.3, and AdvanBuff factors and suckPer values add to it.
            if ((this as Heros).SmartTarget != null)
            {
                for (int i = 0; i < (this as Heros).SmartTarget.Count; ++i)
                {
                    if ((Coins)target == (this as Heros).SmartTarget[i])
                    {
                        if ((this as Heros).isHyper)
                        {
                            (this as Heros).hitCount = 30;
                        }
                        float value1 = 0.3f;
                        float value2 = 0;
                        foreach (PassiveSkills item in passiveList)
                        {
                            Dictionary<string, object> data = (Dictionary<string, object>)item.param;

                            if (data.ContainsKey("AdvanBuff"))
                            {
                                Dictionary<string, object> data2 = (Dictionary<string, object>)data["AdvanBuff"];

                                if (checkCanApplyPassive(this, data2, target as Coins))
                                {
                                    float factor = Parser.JsonParse<float>(data2.ContainsKey("factor") ? data2["factor"] : 0);
                                    int GainSp = Parser.JsonParse<int>(data2.ContainsKey("GainSp") ? data2["GainSp"] : 0);
                                    float MoveAgain = Parser.JsonParse<float>(data2.ContainsKey("MoveAgain") ? data2["MoveAgain"] : 0);
                                    float suckPer = Parser.JsonParse<float>(data2.ContainsKey("suckPer") ? data2["suckPer"] : 0);

                                    value1 += factor;

                                    value2 += suckPer;

                                    (this as Heros).GainSP(GainSp, true, true);
                                    // This roll uses TempSceneController's random value, not
                                    // mBattleScene's.
                                    if (TempSceneController.GetInstance().getRandomValue() <= MoveAgain && this is Heros && (this as Heros).selfAction)
                                    {
                                        if (this.mBattleScene.ReportMoveAgain(false))
                                            (this as Heros).moveAgain = true;
                                    }
                                }
                            }
                        }

                        if (value2 > 0)
                        {
                            // Lifesteal is capped at 100% of the boosted damage and never drains
                            // less than 1. Damage 400 with value1 0.5 and value2 0.5 drains (400 +
                            // 200) × 0.5 = 300.
                            if (value2 > 1)
                            {
                                value2 = 1;
                            }

                            float suckV = (totalValue + totalValue * value1) * value2;
                            if (suckV < 1)
                            {
                                suckV = 1;
                            }
                            suckHp(target.GetComponent<Coins>(), suckV);
                        }

                        (this as Heros).GainSP(50, true, true);
                        // Each match raises damage by value1, so 400 with 0.3 becomes 520, and the
                        // hero also gains 50 SP per match.
                        totalValue += totalValue * value1;
                    }
                }
            }



            // HyperBuff adds its factor to the hero's hitCount on every hit, after the SmartTarget
            // block may have set it to 30.
            foreach (PassiveSkills item in passiveList)
            {
                Dictionary<string, object> data = (Dictionary<string, object>)item.param;
                if (data.ContainsKey("HyperBuff"))
                {
                    Dictionary<string, object> data2 = (Dictionary<string, object>)data["HyperBuff"];

                    int factor = Parser.JsonParse<int>(data2.ContainsKey("factor") ? data2["factor"] : 0);

                    (this as Heros).hitCount += factor;
                }
            }
        }

        // circlebounceDamage splashes around the target using active units of the target's side. A
        // unit counts when its distance plus a quarter of its size is within half of range
        // (default 5), so the target itself always counts.
        foreach (PassiveSkills item in passiveList)
        {
            Dictionary<string, object> data = (Dictionary<string, object>)item.param;
            if (data.ContainsKey("circlebounceDamage"))
            {
                Dictionary<string, object> data2 = (Dictionary<string, object>)data["circlebounceDamage"];
                float atkP = Parser.JsonParse<float>(data2.ContainsKey("atkP") ? data2["atkP"] : 0);
                float range = Parser.JsonParse<float>(data2.ContainsKey("getrange") ? data2["getrange"] : 5);
                float closeDmg = Parser.JsonParse<float>(data2.ContainsKey("closeDmg") ? data2["closeDmg"] : 1);
                bool CalStatus = Parser.JsonParse<bool>(data2.ContainsKey("CalStatus") ? data2["CalStatus"] : false);
                CoinsStatus.status status = (CoinsStatus.status)Parser.JsonParse<int>(data2.ContainsKey("status") ? data2["status"] : 0);
                float factor2 = Parser.JsonParse<float>(data2.ContainsKey("factor") ? data2["factor"] : 0);

                if (checkCanApplyPassive(this, data2, target as Coins))
                {
                    List<Coins> TargetList = new List<Coins>();
                    List<Coins> TargetSelectList = new List<Coins>();
                    if (target is Monster)
                    {
                        List<Monster> monsterList = TempSceneController.GetInstance().getActiveMonsterList();
                        foreach (var item2 in monsterList)
                        {
                            TargetList.Add(item2);
                        }
                    }
                    else if (target is Heros)
                    {
                        List<Heros> heroList = TempSceneController.GetInstance().getActiveHeroList();
                        foreach (var item2 in heroList)
                        {
                            TargetList.Add(item2);
                        }
                    }
                    if (TargetList.Count > 0)
                    {
                        foreach (Coins c in TargetList)
                        {
                            Vector2 v2 = new Vector2(target.transform.position.x, target.transform.position.y);
                            Vector2 v3 = new Vector2(c.transform.position.x, c.transform.position.y);
                            float distance = Vector2.Distance(v2, v3);

                            if ((distance + ((float)c.coinSize / 4)) <= (range / 2))
                            {
                                TargetSelectList.Add(c);
                            }
                        }


                        if (TargetSelectList.Count > 0)
                        {
                            foreach (Coins cc in TargetSelectList)
                            {
                                // The splash base is the final hit value times atkP. In CalStatus
                                // mode, each caught unit takes that base times its status count,
                                // or times 1 when it has none.
                                float atk = totalValue * atkP;
                                if (CalStatus)
                                {
                                    float counterDmg = 0;
                                    if (cc.statusList.Count > 0)
                                    {
                                        counterDmg = atk * cc.statusList.Count;
                                    }
                                    else
                                    {
                                        counterDmg = atk * 1;
                                    }
                                    counterDmg = Nature.elementEffectDamage(element, cc.element, counterDmg);
                                    cc.Attacked(this, counterDmg, false, cc.isBlock(), true);
                                    this.attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/skillFireCircle5_M", target.transform.position);
                                }
                                else if (status != CoinsStatus.status.no)
                                {
                                    // In status mode, each of the target's statuses equal to
                                    // status is copied to the caught unit with the value 3 when a
                                    // roll is at or under factor.
                                    foreach (CoinsStatus item3 in (target as Coins).statusList)
                                    {
                                        if (status == item3.theStatus && mBattleScene.getRandomValue() <= factor2)
                                        {
                                            cc.AddStatus(this, item3.theStatus, 3);
                                        }
                                    }
                                    this.attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/skillFireCircle5_M", target.transform.position);

                                }
                                else
                                {
                                    // Falloff runs from closeDmg at the target's centre down to
                                    // 0.5 at the edge l. With range 5, size 2 and distance 1.5, l
                                    // = 3 and the scale is 0.5 × (closeDmg - 0.5) + 0.5, which is
                                    // 0.75 for closeDmg 1.
                                    float l = (range / 2) + ((float)cc.coinSize / 4);

                                    Vector2 v1 = new Vector2(cc.transform.position.x, cc.transform.position.y);
                                    Vector2 v2 = new Vector2(target.transform.position.x, target.transform.position.y);
                                    float distance = Vector2.Distance(v1, v2);
                                    float value2 = ((l - distance) / l) * (closeDmg - 0.5f) + 0.5f;

                                    float value = atk * value2;
                                    value = Nature.elementEffectDamage(element, cc.element, value);

                                    cc.Attacked(this, value, false, cc.isBlock(), true);
                                    this.attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/skillFireCircle5_M", target.transform.position);


                                }
                            }
                        }
                    }
                }
            }
        }

        // A hero target with damagenull takes its sixDamageDown fraction off the hit, so 0.2
        // leaves 80%.
        if (target is Heros && (target as Coins).damagenull)
        {
            totalValue *= (1 - (target as Coins).sixDamageDown);
        }
        // The target's HP is read before the hit so that overkill can be measured.
        float MtotalValue = (float)target.mHP;
        int didDmg = target.Attacked(this, totalValue, _isCriticalHit, blockValue, true);
        float bossDidDmg = didDmg;
        // On overkill, AfterAttackPassive receives the HP the target actually had, while didDmg
        // keeps the reported value. Otherwise didDmg is replaced by the truncated result of
        // AfterAttackPassive.
        if (didDmg > MtotalValue)
        {
            bossDidDmg = MtotalValue;
            bossDidDmg = (int)AfterAttackPassive(target, source, bossDidDmg);
        }
        else
        {
            didDmg = (int)AfterAttackPassive(target, source, didDmg);
        }


        if (target is Coins)
        {
            // The after-damage hook runs only for Coins targets, and it receives the critical and
            // block results.
            afterReportDoDamageOn(target, _isCriticalHit, blockValue);


        }

      



        // Resetting to 1 leaves a neutral multiplier for anything that reads it between calls.
        TotalPassiveSkillDuffDamge = 1;
        return didDmg;
    }
}
