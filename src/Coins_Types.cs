/*
 * Holds the save/load, passive-skill and teardown logic for the Coins battle piece. save copies
 * the piece's buff, link, round and counter fields into numbered slots of a BattleObjectData, and
 * load reads the same slots back, so the two mappings must stay aligned. load also rebuilds the
 * status list around the base class's own load. MissBuff and PassiveSkill_onAttack apply
 * passive-skill effects, from the piece's own passive list and from mPassiveList respectively.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

public abstract partial class Coins : BattleObject
{
    public enum AttackRange
    {
        CIRCULAR,
        FAN,
        RECTANGLE,
        NO,
    }
    /// <summary>
    /// NO is the last member here, so default(AttackType) is MELEE, not NO.
    /// </summary>
    public enum AttackType
    {
        MELEE,
        RANGE,
        MAGE,
        NO,
    }
    /// <summary>
    /// NO is listed first, so it has value 0 and a fresh or default Race field reads as NO.
    /// </summary>
    public enum Race
    {
        NO,
        MYTHICAL,
        LEGEND,
        HERO,
        CHAOS,
        GROUP,
        WILD,
        EXP,
        EVO,
        STA,
        GOLD,
    }
    /// <summary>
    /// 谦虚技能
    /// </summary>
    public void MissBuff(Coins C)
    {
        // Bonuses are summed over every qualifying passive entry and applied once after the loop,
        // so several MissBuff entries stack into a single change.
        float atk = 0;
        float def = 0;
        float rcv = 0;
        float heal=0;
        foreach (PassiveSkills ps in passiveList)
        {
            Dictionary<string, object> param = (Dictionary<string, object>)ps.param;
            if (param.ContainsKey("MissBuff"))
            {
                Dictionary<string, object> tempDic1 = (Dictionary<string, object>)param["MissBuff"];
                // Missing keys fall back to 0 before parsing, so an entry without Max never passes
                // the missHittimes < Max test unless missHittimes is negative.
                float max = Parser.JsonParse<float>(tempDic1.ContainsKey("Max") ? tempDic1["Max"] : 0);
                float atkAdd = Parser.JsonParse<float>(tempDic1.ContainsKey("Atk") ? tempDic1["Atk"] : 0);
                float defAdd = Parser.JsonParse<float>(tempDic1.ContainsKey("Def") ? tempDic1["Def"] : 0);
                float rcvAdd = Parser.JsonParse<float>(tempDic1.ContainsKey("Rcv") ? tempDic1["Rcv"] : 0);
                float healAdd = Parser.JsonParse<float>(tempDic1.ContainsKey("Heal") ? tempDic1["Heal"] : 0);

                // The gate uses this piece as the subject and passes no target.
                if (checkCanApplyPassive(this, tempDic1, null))
                {
                    // For example, with Max 3, Atk 0.1 and Heal 0.05, missHittimes 1 adds 0.1 to
                    // atk and sets heal to 0.05; missHittimes 3 or more adds nothing.
                    if (missHittimes < max)
                    {
                        atk += atkAdd;
                        def += defAdd;
                        rcv += rcvAdd;

                        heal = healAdd * missHittimes;
                        
                    }

                }
            }
        }

        // Only positive totals trigger the update, so entries whose values are all zero or
        // negative change no buff and cause no heal.
        if (atk > 0 || def > 0 || rcv>0 || heal>0)
        {
            mPassiveBuffAtkPercent += atk;
            mPassiveBuffDefPercent += def;
            mPassiveBuffRecPercent += rcv;

            // The heal is scaled by recover, so heal 0.05 with recover 200 heals 10.
            Heal(recover * heal, true);
        }
    }

    public virtual void safeDestroy()
    {
        // Unity's overloaded equality makes this false once the object has been destroyed, which
        // guards against touching a dead component.
        if (this != null)
        {
            // The piece is deactivated and its component disabled rather than destroyed, so the
            // object itself is kept.
            if (gameObject != null) gameObject.SetActive(false);
            enabled = false;
        }
    }

    public override BattleObjectData save()
    {
        // The base class fills the shared fields first; the slots set here must match the ones
        // load reads, for example cf13 is mFPAtk in both.
        BattleObjectData data = base.save();
        data.CharaterData = mCharacterID;
        data.cf1 = mPropsBuffAtk;
        data.cf2 = mPropsBuffDef;
        data.cf3 = mPropsBuffRcv;
        data.cf4 = mPropsBuffCri;
        data.cf5 = mPropsBuffCriDamage;

        data.cf6 = mPropsBuffAtkp;
        data.cf7 = mPropsBuffDefp;
        data.cf8 = mPropsBuffRcvp;
        data.cf9 = mPropsBuffRange1p;
        data.cf10 = mPropsBuffRange2p;
        data.cf11 = mPropsBuffCrip;
        data.cf12 = mPropsBuffCriDamagep;

        data.cf13 = mFPAtk;
        data.cf14 = mFPDef;
        data.cf15 = mFPRec;
        data.cf16 = mFPBug;
        data.cf17 = statusAttackFactor;
        data.cf18 = statusDefenceFactor;
        data.cf19 = statusCriFactor;
        data.cf20 = rangeCritical;
        data.cfList1 = damageReduce;

        data.cf22 = mPassiveBuffHP;
        data.cf23 = mPassiveBuffAtk;
        data.cf24 = mPassiveBuffDef;
        data.cf25 = mPassiveBuffRec;
        data.cf26 = mPassiveBuffRange;
        data.cf27 = mPassiveBuffRange2;
        data.cf28 = mPassiveBuffCriticalChance;
        data.cf29 = mPassiveBuffCriticalDamage;
        data.cf30 = mPassiveAttackBounce;
        data.cf31 = mPassiveBuffHPPercent;
        data.cf32 = mPassiveBuffAtkPercent;
        data.cf33 = mPassiveBuffDefPercent;
        data.cf34 = mPassiveBuffRecPercent;
        data.cf35 = mPassiveBuffRangePercent;
        data.cf36 = mPassiveBuffRange2Percent;
        data.cf37 = mPassiveBuffCriticalChancePercent;
        data.cf38 = mPassiveBuffCriticalDamagePercent;
        data.cf39 = mPassiveAttackBouncePercent;
        data.cf40 = mPassiveAttackHitPercent;
        data.cf41 = mPassiveIgnoreAttackPercent;
        data.cf42 = mAfterKilledBuffAtk;
        data.cf43 = mAfterKilledBuffDef;
        data.cf44 = mAfterKilledBuffRcv;

        data.cf45 = mRoundPassiveBuffAtk;
        data.cf46 = mRoundPassiveBuffDef;
        data.cf47 = mRoundPassiveBuffRec;
        data.cf48 = mRoundPassiveBuffRange;
        data.cf49 = mRoundPassiveBuffRange2;
        data.cf50 = mRoundPassiveBuffCriticalChance;
        data.cf51 = mRoundPassiveBuffCriticalDamage;
        // A new list is built so later changes to mRoundPassiveBuffDamageReduce do not alter the
        // saved snapshot.
        data.cfList2 = new List<float>();
        foreach (var f in mRoundPassiveBuffDamageReduce)
        {
            data.cfList2.Add(f);
        }

        data.cf53 = mLinkBuffHP;
        data.cf54 = mLinkBuffAtk;
        data.cf55 = mLinkBuffDef;
        data.cf56 = mLinkBuffRec;
        data.cf57 = mLinkBuffRange;
        data.cf58 = mLinkBuffRange2;
        data.cf59 = mLinkBuffCriticalChance;
        data.cf60 = mLinkBuffCriticalDamage;
        data.cf61 = mLinkDamageReduce;
        data.cf62 = mLinkAttackBounce;
        data.cf63 = TotalPassiveSkillDuffDamge;
        data.cf64 = IsThreeHit;
        data.cf65 = SIXHeal;
        data.cf66 = StatusSoulLinkAttackFactor;
        data.cf67 = StatusSoulLinkDefenceFactor;
        data.cf68 = StatusSoulLinkrecoverFactor;
        data.cf69 = threeCriDmgNull;
        data.cf70 = threeHitArm;
        data.cf71 = mLinkDamageDown;
        data.cf72 = weinrandatk;
        data.cf73 = Plinkdmgbuff;
        data.cf74 = blocknum;
        data.blocknumArray = blocknumArray;
        data.cf75 = mRealNumAtk;
        data.cf76 = mRealNumDef;
        data.cf77 = mRealNumRec;
        data.cf78 = CountRound;
        data.cf79 = doubleHittimes;
        data.cf80 = threeHittimes;
        data.cf81 = missHittimes;

        // A null status list is saved as an empty list, so load can always iterate data.status.
        data.status = new List<CoinsStatusData>();
        if (mStatusList != null)
        {
            foreach (CoinsStatus s in mStatusList)
            {
                data.status.Add(s.save());
            }
        }

        data.spawned = spawned;
        data.spawned2 = spawned2;

        // Each hidden value saves itself; load rebuilds them from the remain, atk, def, rcv and hp
        // fields.
        data.hiddenCoinValue = new List<HiddenCoinValueData>();
        foreach (var t in hiddenCoinValueList)
        {
            data.hiddenCoinValue.Add(t.save());
        }
        
        return data;
    }


    public override void load(BattleObjectData data)
    {
        // The character ID is restored first because the cut-scene loading and face reset below
        // depend on it.
        mCharacterID = (int)data.CharaterData;
        UIResource.loadCutScene(mCharacterID);
        displayController.SetFace(CoinsDisplayControl.FaceType.NORMAL);
        // An active saved piece also reactivates the actor of any pending attack animator.
        if (data.active)
        {
            if (tempAttackAnimator != null)
            {
                tempAttackAnimator.actor.gameObject.SetActive(true);
            }
        }

        //--------------Status------start-----------------
        if (mStatusList == null)
        {
            // The list is created here so the removal and reload loops below can index it safely.
            mStatusList = new List<CoinsStatus>();
        }

        // remove old status
        for (int i = mStatusList.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < data.status.Count; j++)
            {
                if (mStatusList[i].theStatus == data.status[j].mStatus)
                {
                    break;
                }
            }
            RemoveStatus(mStatusList[i]);
        }

        // The base load runs between removing old statuses and adding saved ones.
        base.load(data);

        // load status data
        for (int i = 0; i < data.status.Count; i++)
        {
            // A saved status past the end of the current list is appended, with -1 as the
            // position.
            if (i >= mStatusList.Count)
            {
                AddStatus(data.status[i], -1);
            }
            else
            {
                // On a type mismatch at index i, an existing status of that type anywhere in the
                // list is reloaded in place; otherwise the saved one is inserted at position i.
                if (data.status[i].mStatus != mStatusList[i].theStatus)
                {
                    CoinsStatus s = getStatus(data.status[i].mStatus);
                    if (s == null)
                    {
                        AddStatus(data.status[i], i);
                    }
                    else
                    {
                        s.load(data.status[i]);
                    }
                }
                else
                {
                    mStatusList[i].load(data.status[i]);
                }
            }
        }

        //--------------Status------end-----------------

        mPropsBuffAtk = data.cf1;
        mPropsBuffDef = data.cf2;
        mPropsBuffRcv = data.cf3;
        mPropsBuffCri = data.cf4;
        mPropsBuffCriDamage = data.cf5;
        mPropsBuffAtkp = data.cf6;
        mPropsBuffDefp = data.cf7;
        mPropsBuffRcvp = data.cf8;
        mPropsBuffRange1p = data.cf9;
        mPropsBuffRange2p = data.cf10;
        mPropsBuffCrip = data.cf11;
        mPropsBuffCriDamagep = data.cf12;

        mFPAtk = data.cf13;
        mFPDef = data.cf14;
        mFPRec = data.cf15;
        mFPBug = data.cf16;
        statusAttackFactor = data.cf17;
        statusDefenceFactor = data.cf18;
        statusCriFactor = data.cf19;
        rangeCritical = data.cf20;
        damageReduce = data.cfList1;

        mPassiveBuffHP = data.cf22;
        mPassiveBuffAtk = data.cf23;
        mPassiveBuffDef = data.cf24;
        mPassiveBuffRec = data.cf25;
        mPassiveBuffRange = data.cf26;
        mPassiveBuffRange2 = data.cf27;
        mPassiveBuffCriticalChance = data.cf28;
        mPassiveBuffCriticalDamage = data.cf29;
        mPassiveAttackBounce = data.cf30;
        mPassiveBuffHPPercent = data.cf31;
        mPassiveBuffAtkPercent = data.cf32;
        mPassiveBuffDefPercent = data.cf33;
        mPassiveBuffRecPercent = data.cf34;
        mPassiveBuffRangePercent = data.cf35;
        mPassiveBuffRange2Percent = data.cf36;
        mPassiveBuffCriticalChancePercent = data.cf37;
        mPassiveBuffCriticalDamagePercent = data.cf38;
        mPassiveAttackBouncePercent = data.cf39;
        mPassiveAttackHitPercent = data.cf40;
        mPassiveIgnoreAttackPercent = data.cf41;
        mAfterKilledBuffAtk = data.cf42;
        mAfterKilledBuffDef = data.cf43;
        mAfterKilledBuffRcv = data.cf44;

        mRoundPassiveBuffAtk = data.cf45;
        mRoundPassiveBuffDef = data.cf46;
        mRoundPassiveBuffRec = data.cf47;
        mRoundPassiveBuffRange = data.cf48;
        mRoundPassiveBuffRange2 = data.cf49;
        mRoundPassiveBuffCriticalChance = data.cf50;
        mRoundPassiveBuffCriticalDamage = data.cf51;
        // The list is cleared and refilled rather than replaced, so any other holder of this list
        // sees the restored values.
        mRoundPassiveBuffDamageReduce.Clear();
        foreach (float f in data.cfList2)
        {
            mRoundPassiveBuffDamageReduce.Add(f);
        }

        mLinkBuffHP = data.cf53;
        mLinkBuffAtk = data.cf54;
        mLinkBuffDef = data.cf55;
        mLinkBuffRec = data.cf56;
        mLinkBuffRange = data.cf57;
        mLinkBuffRange2 = data.cf58;
        mLinkBuffCriticalChance = data.cf59;
        mLinkBuffCriticalDamage = data.cf60;
        mLinkDamageReduce = data.cf61;
        mLinkAttackBounce = data.cf62;
        TotalPassiveSkillDuffDamge = data.cf63;
        IsThreeHit = data.cf64;
        SIXHeal = data.cf65;
        StatusSoulLinkAttackFactor = data.cf66;
        StatusSoulLinkDefenceFactor=data.cf67;
        StatusSoulLinkrecoverFactor=data.cf68;
        threeCriDmgNull = data.cf69;
        threeHitArm=data.cf70;
        mLinkDamageDown = data.cf71;
        weinrandatk = data.cf72;
        Plinkdmgbuff = data.cf73;
        blocknum = data.cf74;
        blocknumArray = data.blocknumArray;
        mRealNumAtk = data.cf75;
        mRealNumDef = data.cf76;
        mRealNumRec = data.cf77;

        CountRound = data.cf78;
        doubleHittimes = data.cf79;
        threeHittimes = data.cf80;
        missHittimes = data.cf81;

        spawned = data.spawned;
        spawned2 = data.spawned2;
        // A fresh list replaces the old one, so hidden values from before the load are dropped.
        // Each saved entry becomes a new HiddenCoinValue bound to this piece.
        hiddenCoinValueList = new  List<HiddenCoinValue>();
        
        foreach (var td in data.hiddenCoinValue)
        {
            hiddenCoinValueList.Add(new HiddenCoinValue(this, td.remain, td.atk, td.def, td.rcv, td.hp));
        }

        // The HP bar is refreshed last so it reflects the statuses after they have been fully
        // reloaded.
        if (HpBar != null)
        {
            HpBar.UpdateCoinStatus(statusList);
        }

    }
    /// <summary>
    /// 技能
    /// </summary>
	protected void PassiveSkill_onAttack(BattleObject target, float damage, bool isCri, bool isDoubleHit, bool isFirstHit)
    {
        // Each passive in mPassiveList receives the same attack event in list order.
        for (int i = 0; i < mPassiveList.Count; i++)
        {
            mPassiveList[i].onAttack(target, damage, isCri, isDoubleHit, isFirstHit);
        }
    }
}
