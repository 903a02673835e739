/*
 * Applies passive-skill effects between a unit and an opposing unit during battle.
 * sourceAttackPassive walks this unit's passiveList when it hits a target. It fires extra Attacked
 * hits and raises this unit's TotalPassiveSkillDuffDamge, then returns the damage argument. The
 * four range methods read every passive that has a "buffTargetInRange" entry, sum its values, and
 * add the sums onto the target's debuff fields, block modifiers and status icon. The Monster
 * overloads act on monsters that pass a range check against this unit. The Heros overloads act on
 * heroes whose getMonsterInRange() contains this unit as a Monster. Every write adds onto the
 * target's existing values, and nothing here clears or undoes an earlier application.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract partial class Coins : BattleObject {

    /// <summary>
    /// Runs this unit's on-hit passives against target, with source as the attacker; a target that
    /// is not Coins skips everything. Missing parameter keys default to 0, or to 1 for "param". The
    /// effects land as separate hits on the target or as increases to this unit's
    /// TotalPassiveSkillDuffDamge, and the figure passed in comes back as the return value.
    /// </summary>
    public float sourceAttackPassive(BattleObject target, Coins source, ObscuredFloat damage) {
        if (target is Coins) {
            float Multipliyer = 0f;
            // Each passive is checked against all four keys independently. One passive entry can
            // trigger several effects in the same call, and two passives with the same key both
            // fire.
            foreach (PassiveSkills passive in passiveList) {
                Dictionary<string, object> para = passive.param as Dictionary<string, object>;

                // Gated by checkCanApplyPassive with this unit as the first argument and the
                // target as the third.
                if (para.ContainsKey("lowerHpExtraAttack")) {
                    Dictionary<string, object> _cpara = para["lowerHpExtraAttack"] as Dictionary<string, object>;
                    if (checkCanApplyPassive(this, _cpara, target as Coins)) {
                        float lowerHp = Parser.JsonParse<float>(_cpara.ContainsKey("lowerHp") ? _cpara["lowerHp"] : 0);
                        float pCent = Parser.JsonParse<float>(_cpara.ContainsKey("percentDamage") ? _cpara["percentDamage"] : 0);
                        // Compares the target's remaining HP fraction with the threshold. Example:
                        // hP 200 of maxHP 1000 gives 0.2, which passes for lowerHp 0.25. With the
                        // default lowerHp of 0, it passes only once hP is 0 or below.
                        if ((float)target.hP / (float)target.maxHP <= lowerHp) {
                            // The bonus scales with the target's maximum HP, not its current HP or
                            // this unit's attack: maxHP 1000 with percentDamage 0.1 deals 100.
                            float _damage = target.maxHP * pCent;
                            // Dealt as a separate Nature.Element.NO hit, passing the target's own
                            // isBlock() result; the returned damage is not changed.
                            target.Attacked(Nature.Element.NO, _damage, false, (target as Coins).isBlock(), true);
                        }
                    }
                }
                // Raises this unit's TotalPassiveSkillDuffDamge by param once for each status
                // currently on the target.
                if (para.ContainsKey("atkBuffByTargetStatusCount")) {
                    Dictionary<string, object> _cpara = para["atkBuffByTargetStatusCount"] as Dictionary<string, object>;
                    if (checkCanApplyPassive(this, _cpara, target as Coins)) {
                        // Unlike the other values in this method, "param" defaults to 1 when
                        // absent.
                        float param = Parser.JsonParse<float>(_cpara.ContainsKey("param") ? _cpara["param"] : 1);
                        if (target is Coins && (target as Coins).statusList != null && (target as Coins).statusList.Count > 0) {
                            for (int i = 0; i < (target as Coins).statusList.Count; i++) {
                                // Example: three statuses on the target with param 0.05 add 0.15
                                // in total. A null or empty statusList adds nothing.
                                TotalPassiveSkillDuffDamge += param;
                            }
                        }
                    }
                }

                // A flat increase of TotalPassiveSkillDuffDamge by buffPer when the check passes.
                if (para.ContainsKey("eleDamageBuff")) {
                    Dictionary<string, object> _cpara = para["eleDamageBuff"] as Dictionary<string, object>;
                    // The arguments are reversed compared with the other branches: the target goes
                    // first and this unit third.
                    if (checkCanApplyPassive(target as Coins, _cpara, this)) {
                        float param = Parser.JsonParse<float>(_cpara.ContainsKey("buffPer") ? _cpara["buffPer"] : 0);
                        TotalPassiveSkillDuffDamge += param;
                    }
                }

                // A chance-based extra hit of a configured element, sized from the attacker's
                // attack.
                if (para.ContainsKey("ignoreDefDmg")) {
                    Dictionary<string, object> _cpara = para["ignoreDefDmg"] as Dictionary<string, object>;
                    if (checkCanApplyPassive(this, _cpara, target as Coins)) {
                        // "eleDmg" is read without a ContainsKey guard, so the entry must carry
                        // it; its integer is cast straight to Nature.Element.
                        Nature.Element ele = (Nature.Element)Parser.JsonParse<int>(_cpara["eleDmg"]);
                        float chance = Parser.JsonParse<float>(_cpara.ContainsKey("chance") ? _cpara["chance"] : 0);
                        float dmgPer = Parser.JsonParse<float>(_cpara.ContainsKey("dmgPer") ? _cpara["dmgPer"] : 0);
                        // Fires when the battle scene's random value is at most chance. With the
                        // default chance of 0, only a roll of 0 or below passes.
                        if (mBattleScene.getRandomValue() <= chance) {
                            // getAtk is called with source, so the hit reflects the attacking unit
                            // passed in rather than the target.
                            float _damage = getAtk(source);
                            // Example: an attack of 500 with dmgPer 0.2 gives 500 + 100 = 600.
                            _damage += _damage * dmgPer;
                            target.Attacked(ele, _damage, false, (target as Coins).isBlock(), true);
                        }
                    }
                }
            }
            if (Multipliyer > 0f) {
                damage = (float)damage + (float)damage * (target as Monster).statusList.Count * Multipliyer;
            }
        }
        return damage;
    }

    /// <summary>
    /// Applies this hero's in-range passives to each living monster in targets that appears in
    /// getMonsterInRange(). Monsters out of range or dead, or a null targets list, receive nothing.
    /// </summary>
    public void inMonsterRangeBuffPassive(List<Monster> targets) {
        if (targets != null) {
            foreach (Monster monster in targets) {
                if ((this as Heros).getMonsterInRange().Contains(monster)) {
                    if (!monster.isDie()) {
                        if (this is Heros) {
                            // Running totals for the current monster only; they restart at zero
                            // and passiveList is re-read for each monster.
                            float deAtk = 0f, deDef = 0f, deRec = 0f, deRange = 0f;
                            float deCriC = 0f, deCriD = 0f;
                            float deRAtk = 0f, deRDef = 0f, deRRec = 0f;
                            float deTDamge = 0f;
                            bool Taunt = false;
                            foreach (PassiveSkills passive in passiveList) {
                                Dictionary<string, object> para = passive.param as Dictionary<string, object>;

                                // Only passives with a "buffTargetInRange" entry contribute. Every
                                // key inside is optional and reads as 0, or false for Taunt, when
                                // absent.
                                if (para.ContainsKey("buffTargetInRange")) {
                                    Dictionary<string, object> _cpara = para["buffTargetInRange"] as Dictionary<string, object>;
                                    float buffAtk = _cpara.ContainsKey("atk") ? Parser.JsonParse<float>(_cpara["atk"]) : 0;
                                    float buffDef = _cpara.ContainsKey("def") ? Parser.JsonParse<float>(_cpara["def"]) : 0;
                                    float buffRec = _cpara.ContainsKey("rec") ? Parser.JsonParse<float>(_cpara["rec"]) : 0;
                                    float buffRange = _cpara.ContainsKey("range") ? Parser.JsonParse<float>(_cpara["range"]) : 0;
                                    float buffCri = _cpara.ContainsKey("cri") ? Parser.JsonParse<float>(_cpara["cri"]) : 0;
                                    float buffCriD = _cpara.ContainsKey("criD") ? Parser.JsonParse<float>(_cpara["criD"]) : 0;

                                    float buffRAtk = _cpara.ContainsKey("Ratk") ? Parser.JsonParse<float>(_cpara["Ratk"]) : 0;
                                    float buffRDef = _cpara.ContainsKey("Rdef") ? Parser.JsonParse<float>(_cpara["Rdef"]) : 0;
                                    float buffRRec = _cpara.ContainsKey("Rrcv") ? Parser.JsonParse<float>(_cpara["Rrcv"]) : 0;
                                    float buffTDamge = _cpara.ContainsKey("Dmg") ? Parser.JsonParse<float>(_cpara["Dmg"]) : 0;
                                    float buffblock = _cpara.ContainsKey("deBlock") ? Parser.JsonParse<float>(_cpara["deBlock"]) : 0;
                                    bool buffTaunt = _cpara.ContainsKey("Taunt") ? Parser.JsonParse<bool>(_cpara["Taunt"]) : false;
                                    // Taunt is overwritten rather than combined, so the last
                                    // "buffTargetInRange" passive in passiveList decides whether
                                    // taunt is applied.
                                    Taunt = buffTaunt;
                                    // Block modifiers are applied per passive, not summed. Each
                                    // positive deBlock is appended to deblocknumArray as its own
                                    // entry, while zero or negative values are added straight onto
                                    // deblocknum.
                                    if (buffblock > 0) {
                                        monster.deblocknumArray.Add((ObscuredFloat)buffblock);
                                    }
                                    else {
                                        monster.deblocknum = (ObscuredFloat)((float)monster.deblocknum + buffblock);
                                    }
                                    // The other values are summed across passives and written once
                                    // after the loop. Example: two passives with atk -0.1 and
                                    // -0.05 give deAtk -0.15.
                                    deAtk += buffAtk;
                                    deDef += buffDef;
                                    deRec += buffRec;
                                    deRange += buffRange;
                                    deCriC += buffCri;
                                    deCriD += buffCriD;

                                    deRAtk += buffRAtk;
                                    deRDef += buffRDef;
                                    deRRec += buffRRec;
                                    deTDamge += buffTDamge;

                                }
                            }
                            // Adds the Taunt status with this hero as its source, passing 3 and 0
                            // as the remaining AddStatus arguments.
                            if (Taunt) {
                                monster.AddStatus(this, CoinsStatus.status.Taunt, 3, 0);
                            }
                            // The sums are added to the monster's existing debuff fields rather
                            // than replacing them, so calling this again for the same monster
                            // stacks the values a second time.
                            monster.deBuffAtk = (ObscuredFloat)((float)monster.deBuffAtk + deAtk);
                            monster.deBuffDef = (ObscuredFloat)((float)monster.deBuffDef + deDef);
                            monster.deBuffRec = (ObscuredFloat)((float)monster.deBuffRec + deRec);
                            // Ranged attackers have the range change split evenly over deBuffRange
                            // and deBuffRange2; other monsters take all of it on deBuffRange.
                            // Example: range -2 gives -1 on each field for a ranged monster.
                            if (monster.attackType == AttackType.RANGE) {
                                monster.deBuffRange = (ObscuredFloat)((float)monster.deBuffRange + deRange / 2f);
                                monster.deBuffRange2 = (ObscuredFloat)((float)monster.deBuffRange2 + deRange / 2f);
                            }else {
                                monster.deBuffRange = (ObscuredFloat)((float)monster.deBuffRange + deRange);
                            }

                            // Critical chance is multiplied by 100 on the way in, so cri 0.1
                            // becomes 10; critical damage is added unscaled.
                            monster.deBuffCriticalChance = (ObscuredFloat)((float)monster.deBuffCriticalChance + deCriC * 100f);
                            monster.deBuffCriticalDamage = (ObscuredFloat)((float)monster.deBuffCriticalDamage + deCriD);

                            // The real values come from the "Ratk", "Rdef" and "Rrcv" keys and go
                            // to their own fields, separate from the atk, def and rec sums above.
                            monster.deBuffRealAtk = (ObscuredFloat)((float)monster.deBuffRealAtk + deRAtk);
                            monster.deBuffRealDef = (ObscuredFloat)((float)monster.deBuffRealDef + deRDef);
                            monster.deBuffRealRec = (ObscuredFloat)((float)monster.deBuffRealRec + deRRec);

                            // The summed "Dmg" values go to the monster's
                            // deTotalPassiveSkillDuffDamge.
                            monster.deTotalPassiveSkillDuffDamge = (ObscuredFloat)((float)monster.deTotalPassiveSkillDuffDamge + deTDamge);

                            // The icon receives only this call's sums, not the monster's
                            // accumulated totals. For attack, defence and recovery it gets the
                            // smaller of the plain and real sums; for example, atk -0.1 with Ratk
                            // 0 shows -0.1.
                            monster.showStatusIcon(0f, Mathf.Min(deAtk, deRAtk), Mathf.Min(deDef, deRDef), Mathf.Min(deRec, deRRec), deCriC, deCriD, deRange);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Single-monster form of the method above, with the same summing and writes. It is gated on
    /// target.CheckAllHeroinrange(this), the target being alive, and the target being Coins,
    /// instead of this unit's own range list.
    /// </summary>
    public void inMonsterRangeBuffPassive(Monster target) {
        float deAtk = 0f, deDef = 0f, deRec = 0f, deRange = 0f;
        float deCriC = 0f, deCriD = 0f;
        float deRAtk = 0f, deRDef = 0f, deRRec = 0f;
        float deTDamge = 0f;
        bool Taunt = false;
        // The null test comes first, so the other tests never run on a null target; if any test
        // fails, nothing is written.
        if (target != null && target.CheckAllHeroinrange(this) && !target.isDie() && target is Coins) {
            foreach (PassiveSkills passive in passiveList) {
                Dictionary<string, object> para = passive.param as Dictionary<string, object>;

                // Same key set and defaults as the list overload. deBlock is read before the real
                // values here but is handled the same way.
                if (para.ContainsKey("buffTargetInRange")) {
                    Dictionary<string, object> _cpara = para["buffTargetInRange"] as Dictionary<string, object>;
                    float buffAtk = _cpara.ContainsKey("atk") ? Parser.JsonParse<float>(_cpara["atk"]) : 0;
                    float buffDef = _cpara.ContainsKey("def") ? Parser.JsonParse<float>(_cpara["def"]) : 0;
                    float buffRec = _cpara.ContainsKey("rec") ? Parser.JsonParse<float>(_cpara["rec"]) : 0;
                    float buffRange = _cpara.ContainsKey("range") ? Parser.JsonParse<float>(_cpara["range"]) : 0;
                    float buffCri = _cpara.ContainsKey("cri") ? Parser.JsonParse<float>(_cpara["cri"]) : 0;
                    float buffCriD = _cpara.ContainsKey("criD") ? Parser.JsonParse<float>(_cpara["criD"]) : 0;
                    float buffblock = _cpara.ContainsKey("deBlock") ? Parser.JsonParse<float>(_cpara["deBlock"]) : 0;
                    float buffRAtk = _cpara.ContainsKey("Ratk") ? Parser.JsonParse<float>(_cpara["Ratk"]) : 0;
                    float buffRDef = _cpara.ContainsKey("Rdef") ? Parser.JsonParse<float>(_cpara["Rdef"]) : 0;
                    float buffRRec = _cpara.ContainsKey("Rrcv") ? Parser.JsonParse<float>(_cpara["Rrcv"]) : 0;
                    float buffTDamge = _cpara.ContainsKey("Dmg") ? Parser.JsonParse<float>(_cpara["Dmg"]) : 0;
                    bool buffTaunt = _cpara.ContainsKey("Taunt") ? Parser.JsonParse<bool>(_cpara["Taunt"]) : false;
                    // As in the list overload, the last matching passive decides Taunt.
                    Taunt = buffTaunt;
                    // Each positive deBlock value becomes a separate entry in deblocknumArray;
                    // other values adjust deblocknum directly.
                    if (buffblock > 0) {
                        target.deblocknumArray.Add((ObscuredFloat)buffblock);
                    }
                    else {
                        target.deblocknum = (ObscuredFloat)((float)target.deblocknum + buffblock);
                    }
                    deAtk += buffAtk;
                    deDef += buffDef;
                    deRec += buffRec;
                    deRange += buffRange;
                    deCriC += buffCri;
                    deCriD += buffCriD;

                    deRAtk += buffRAtk;
                    deRDef += buffRDef;
                    deRRec += buffRRec;
                    deTDamge += buffTDamge;
                }
            }
            if (Taunt) {
                target.AddStatus(this, CoinsStatus.status.Taunt, 3, 0);
            }
            // Adds onto the target's existing debuff values, so repeated calls stack.
            target.deBuffAtk = (ObscuredFloat)((float)target.deBuffAtk + deAtk);
            target.deBuffDef = (ObscuredFloat)((float)target.deBuffDef + deDef);
            target.deBuffRec = (ObscuredFloat)((float)target.deBuffRec + deRec);
            // Same half-and-half split of the range change for ranged targets.
            if (target.attackType == AttackType.RANGE) {
                target.deBuffRange = (ObscuredFloat)((float)target.deBuffRange + deRange / 2f);
                target.deBuffRange2 = (ObscuredFloat)((float)target.deBuffRange2 + deRange / 2f);
            }
            else {
                target.deBuffRange = (ObscuredFloat)((float)target.deBuffRange + deRange);
            }

            // Critical chance is scaled by 100 here too, so cri 0.2 becomes 20.
            target.deBuffCriticalChance = (ObscuredFloat)((float)target.deBuffCriticalChance + deCriC * 100f);
            target.deBuffCriticalDamage = (ObscuredFloat)((float)target.deBuffCriticalDamage + deCriD);

            target.deBuffRealAtk = (ObscuredFloat)((float)target.deBuffRealAtk + deRAtk);
            target.deBuffRealDef = (ObscuredFloat)((float)target.deBuffRealDef + deRDef);
            target.deBuffRealRec = (ObscuredFloat)((float)target.deBuffRealRec + deRRec);

            target.deTotalPassiveSkillDuffDamge = (ObscuredFloat)((float)target.deTotalPassiveSkillDuffDamge + deTDamge);

            // The icon shows only this call's sums, using the smaller of each plain and real pair.
            target.showStatusIcon(0f, Mathf.Min(deAtk, deRAtk), Mathf.Min(deDef, deRDef), Mathf.Min(deRec, deRRec), deCriC, deCriD, deRange);
        }
    }

    /// <summary>
    /// Mirror of the monster list overload for heroes. It treats this unit as a Monster and applies
    /// its in-range passives to each non-null, living, spawned hero whose getMonsterInRange()
    /// contains it. No Taunt key is read on this path.
    /// </summary>
    public void inHeroRangeBuffPassive(List<Heros> heros) {
        if (heros != null) {
            foreach (Heros hero in heros) {
                // Heroes that are not yet spawned are skipped, along with dead ones and those
                // without this unit in range.
                if (hero != null && hero.getMonsterInRange().Contains(this as Monster) && !hero.isDie() && hero.spawned) {
                    // Totals restart at zero for every hero in the list.
                    float deAtk = 0f, deDef = 0f, deRec = 0f, deRange = 0f;
                    float deCriC = 0f, deCriD = 0f;
                    float deRAtk = 0f, deRDef = 0f, deRRec = 0f;
                    float deTDamge = 0f;

                    foreach (PassiveSkills passive in passiveList) {
                        Dictionary<string, object> para = passive.param as Dictionary<string, object>;

                        if (para.ContainsKey("buffTargetInRange")) {
                            Dictionary<string, object> _cpara = para["buffTargetInRange"] as Dictionary<string, object>;
                            float buffAtk = _cpara.ContainsKey("atk") ? Parser.JsonParse<float>(_cpara["atk"]) : 0;
                            float buffDef = _cpara.ContainsKey("def") ? Parser.JsonParse<float>(_cpara["def"]) : 0;
                            float buffRec = _cpara.ContainsKey("rec") ? Parser.JsonParse<float>(_cpara["rec"]) : 0;
                            float buffRange = _cpara.ContainsKey("range") ? Parser.JsonParse<float>(_cpara["range"]) : 0;
                            float buffCri = _cpara.ContainsKey("cri") ? Parser.JsonParse<float>(_cpara["cri"]) : 0;
                            float buffCriD = _cpara.ContainsKey("criD") ? Parser.JsonParse<float>(_cpara["criD"]) : 0;

                            float buffRAtk = _cpara.ContainsKey("Ratk") ? Parser.JsonParse<float>(_cpara["Ratk"]) : 0;
                            float buffRDef = _cpara.ContainsKey("Rdef") ? Parser.JsonParse<float>(_cpara["Rdef"]) : 0;
                            float buffRRec = _cpara.ContainsKey("Rrcv") ? Parser.JsonParse<float>(_cpara["Rrcv"]) : 0;
                            float buffTDamge = _cpara.ContainsKey("Dmg") ? Parser.JsonParse<float>(_cpara["Dmg"]) : 0;
                            float buffblock = _cpara.ContainsKey("deBlock") ? Parser.JsonParse<float>(_cpara["deBlock"]) : 0;
                            // Block handling matches the monster side: positive values are
                            // appended per passive, and zero or negative ones are added to
                            // deblocknum.
                            if (buffblock > 0) {
                                hero.deblocknumArray.Add((ObscuredFloat)buffblock);
                            }
                            else {
                                hero.deblocknum = (ObscuredFloat)((float)hero.deblocknum + buffblock);
                            }
                            deAtk += buffAtk;
                            deDef += buffDef;
                            deRec += buffRec;
                            deRange += buffRange;
                            deCriC += buffCri;
                            deCriD += buffCriD;

                            deRAtk += buffRAtk;
                            deRDef += buffRDef;
                            deRRec += buffRRec;
                            deTDamge += buffTDamge;
                        }
                    }

                    // Adds onto the hero's existing debuff fields, so repeated calls for the same
                    // hero stack.
                    hero.deBuffAtk = (ObscuredFloat)((float)hero.deBuffAtk + deAtk);
                    hero.deBuffDef = (ObscuredFloat)((float)hero.deBuffDef + deDef);
                    hero.deBuffRec = (ObscuredFloat)((float)hero.deBuffRec + deRec);
                    // Ranged heroes split the range change between deBuffRange and deBuffRange2.
                    // Example: range 3 adds 1.5 to each field.
                    if (hero.attackType == AttackType.RANGE) {
                        hero.deBuffRange = (ObscuredFloat)((float)hero.deBuffRange + deRange / 2f);
                        hero.deBuffRange2 = (ObscuredFloat)((float)hero.deBuffRange2 + deRange / 2f);
                    }
                    else {
                        hero.deBuffRange = (ObscuredFloat)((float)hero.deBuffRange + deRange);
                    }
                    
                    // cri is scaled by 100 here as well, so 0.05 becomes 5.
                    hero.deBuffCriticalChance = (ObscuredFloat)((float)hero.deBuffCriticalChance + deCriC * 100f);
                    hero.deBuffCriticalDamage = (ObscuredFloat)((float)hero.deBuffCriticalDamage + deCriD);

                    hero.deBuffRealAtk = (ObscuredFloat)((float)hero.deBuffRealAtk + deRAtk);
                    hero.deBuffRealDef = (ObscuredFloat)((float)hero.deBuffRealDef + deRDef);
                    hero.deBuffRealRec = (ObscuredFloat)((float)hero.deBuffRealRec + deRRec);

                    hero.deTotalPassiveSkillDuffDamge = (ObscuredFloat)((float)hero.deTotalPassiveSkillDuffDamge + deTDamge);

                    // The icon uses this call's sums, passing the smaller of each plain and real
                    // pair for attack, defence and recovery.
                    hero.showStatusIcon(0f, Mathf.Min(deAtk, deRAtk), Mathf.Min(deDef, deRDef), Mathf.Min(deRec, deRRec), deCriC, deCriD, deRange);
                }
            }
        }
    }

    /// <summary>
    /// Single-hero form of the list overload, with the same null, range, alive and spawned checks
    /// and the same writes.
    /// </summary>
    public void inHeroRangeBuffPassive(Heros hero) {
        float deAtk = 0f, deDef = 0f, deRec = 0f, deRange = 0f;
        float deCriC = 0f, deCriD = 0f;
        float deRAtk = 0f, deRDef = 0f, deRRec = 0f;
        float deTDamge = 0f;
        // If any check fails, the hero is left untouched.
        if (hero != null && hero.getMonsterInRange().Contains(this as Monster) && !hero.isDie() && hero.spawned) {
            foreach (PassiveSkills passive in passiveList) {
                Dictionary<string, object> para = passive.param as Dictionary<string, object>;

                if (para.ContainsKey("buffTargetInRange")) {
                    Dictionary<string, object> _cpara = para["buffTargetInRange"] as Dictionary<string, object>;
                    float buffAtk = _cpara.ContainsKey("atk") ? Parser.JsonParse<float>(_cpara["atk"]) : 0;
                    float buffDef = _cpara.ContainsKey("def") ? Parser.JsonParse<float>(_cpara["def"]) : 0;
                    float buffRec = _cpara.ContainsKey("rec") ? Parser.JsonParse<float>(_cpara["rec"]) : 0;
                    float buffRange = _cpara.ContainsKey("range") ? Parser.JsonParse<float>(_cpara["range"]) : 0;
                    float buffCri = _cpara.ContainsKey("cri") ? Parser.JsonParse<float>(_cpara["cri"]) : 0;
                    float buffCriD = _cpara.ContainsKey("criD") ? Parser.JsonParse<float>(_cpara["criD"]) : 0;

                    float buffRAtk = _cpara.ContainsKey("Ratk") ? Parser.JsonParse<float>(_cpara["Ratk"]) : 0;
                    float buffRDef = _cpara.ContainsKey("Rdef") ? Parser.JsonParse<float>(_cpara["Rdef"]) : 0;
                    float buffRRec = _cpara.ContainsKey("Rrcv") ? Parser.JsonParse<float>(_cpara["Rrcv"]) : 0;
                    float buffTDamge = _cpara.ContainsKey("Dmg") ? Parser.JsonParse<float>(_cpara["Dmg"]) : 0;
                    float buffblock = _cpara.ContainsKey("deBlock") ? Parser.JsonParse<float>(_cpara["deBlock"]) : 0;
                    // Positive deBlock values are stored per passive; the rest adjust deblocknum.
                    if (buffblock > 0) {
                        hero.deblocknumArray.Add((ObscuredFloat)buffblock);
                    }
                    else {
                        hero.deblocknum = (ObscuredFloat)((float)hero.deblocknum + buffblock);
                    }
                    deAtk += buffAtk;
                    deDef += buffDef;
                    deRec += buffRec;
                    deRange += buffRange;
                    deCriC += buffCri;
                    deCriD += buffCriD;

                    deRAtk += buffRAtk;
                    deRDef += buffRDef;
                    deRRec += buffRRec;
                    deTDamge += buffTDamge;
                }
            }

            // Stacks onto the hero's current debuff values rather than replacing them.
            hero.deBuffAtk = (ObscuredFloat)((float)hero.deBuffAtk + deAtk);
            hero.deBuffDef = (ObscuredFloat)((float)hero.deBuffDef + deDef);
            hero.deBuffRec = (ObscuredFloat)((float)hero.deBuffRec + deRec);
            // Range split for ranged heroes, as in the list overload.
            if (hero.attackType == AttackType.RANGE) {
                hero.deBuffRange = (ObscuredFloat)((float)hero.deBuffRange + deRange / 2f);
                hero.deBuffRange2 = (ObscuredFloat)((float)hero.deBuffRange2 + deRange / 2f);
            }
            else {
                hero.deBuffRange = (ObscuredFloat)((float)hero.deBuffRange + deRange);
            }
            
            // Critical chance is multiplied by 100 before it is added.
            hero.deBuffCriticalChance = (ObscuredFloat)((float)hero.deBuffCriticalChance + deCriC * 100f);
            hero.deBuffCriticalDamage = (ObscuredFloat)((float)hero.deBuffCriticalDamage + deCriD);

            hero.deBuffRealAtk = (ObscuredFloat)((float)hero.deBuffRealAtk + deRAtk);
            hero.deBuffRealDef = (ObscuredFloat)((float)hero.deBuffRealDef + deRDef);
            hero.deBuffRealRec = (ObscuredFloat)((float)hero.deBuffRealRec + deRRec);

            hero.deTotalPassiveSkillDuffDamge = (ObscuredFloat)((float)hero.deTotalPassiveSkillDuffDamge + deTDamge);

            // The icon reflects only the sums from this call.
            hero.showStatusIcon(0f, Mathf.Min(deAtk, deRAtk), Mathf.Min(deDef, deRDef), Mathf.Min(deRec, deRRec), deCriC, deCriD, deRange);
        }

    }

}
