/*
 * Part of the coin's battle behaviour that runs on movement, terrain, healing and round
 * boundaries. Passive effects are read from each PassiveSkills.param, which is cast to a
 * string-keyed dictionary; most numeric entries fall back to 0 when their key is absent. Terrain
 * checks look up the tile under the coin's world position: sea tiles clear Fire or FlowerPowder,
 * and lava tiles deal damage. The three lava methods share one burningEffect child object, which
 * is created on first use and afterwards only shown or hidden. Start and end of round run the
 * statuses, then the passives, then hero-wide heals and debuff resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Handle the status, attack, and skill of the coins (Heros and Monsters) in the battle.
/// </summary>
public abstract partial class Coins : BattleObject
{
    /// <summary>
    /// Adds each buffByMove passive's per-unit bonuses, multiplied by force, to the running passive
    /// totals. For example, force 2 with atk 0.1 adds 0.2 to mPassiveBuffAtk. The status icon,
    /// however, receives the unscaled values.
    /// </summary>
    public void passive_BuffByMove(float force)
    {
        foreach (PassiveSkills passiveSkill in passiveList)
        {
            Dictionary<string, object> passive = (Dictionary<string, object>)passiveSkill.param;
            Dictionary<string, object> tmpDicData;
            tmpDicData = passive.ContainsKey("buffByMove") ? (Dictionary<string, object>)passive["buffByMove"] : null;
            if (tmpDicData != null)
            {
                // Passives whose application conditions fail contribute nothing, even if their
                // data is present.
                if (checkCanApplyPassive(this, tmpDicData, null))
                {
                    float atk = Parser.JsonParse<float>(tmpDicData.ContainsKey("atk")   ? tmpDicData["atk"]   : 0);
                    float def = Parser.JsonParse<float>(tmpDicData.ContainsKey("def")   ? tmpDicData["def"]   : 0);
                    float rec = Parser.JsonParse<float>(tmpDicData.ContainsKey("rcv")   ? tmpDicData["rcv"]   : 0);
                    float range = Parser.JsonParse<float>(tmpDicData.ContainsKey("range") ? tmpDicData["range"] : 0);
                    mPassiveBuffAtk = mPassiveBuffAtk + (force * atk);
                    mPassiveBuffDef = mPassiveBuffDef + (force * def);
                    mPassiveBuffRec = mPassiveBuffRec + (force * rec);
                    // Range is added to both link ranges, so the two ranges grow together by the
                    // same amount.
                    mLinkBuffRange = mLinkBuffRange + (force * range);
                    mLinkBuffRange2 = mLinkBuffRange2 + (force * range);
                    showStatusIcon(0, atk, def, rec, 0, 0, range);
                    // The displayed range is refreshed only when this passive actually changes the
                    // range.
                    if (range != 0)
                    {
                        UpdateDisplayRange();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The movement hooks are empty by default. Only OnMove does work here, by tracing friction,
    /// and subclasses override these hooks to add their own behaviour.
    /// </summary>
    protected virtual void BeforeMove() {}
    protected virtual void OnMove()
    {
        MoveFrictionTrace();
    }
    protected virtual void AfterMove() {}
    public virtual void MoveAgain() {}

    /// <summary>
    /// Called before end round -- check whether is in water.
    /// They can clear fire and flower state.
    /// </summary>
    protected void CheckInWater()
    {
        // Scenes driven by MoveSceneController skip the terrain check entirely. The `as` cast
        // yields null for any other scene type.
        if (mBattleScene as MoveSceneController != null)
            return;

        bool found = false;
        CoinsStatus coinsStatus = null;
        // Only the first Fire or FlowerPowder status in list order is picked. If a coin has both,
        // one water check clears only that first one.
        foreach (CoinsStatus status in mStatusList.ToArray()) {
            if (status.theStatus == CoinsStatus.status.FlowerPowder)
            {
                found = true;
                coinsStatus = status;
                break;
            }
            else if (status.theStatus == CoinsStatus.status.Fire)
            {
                found = true;
                coinsStatus = status;
                break;
            }
        }
        // With neither status present, the tile lookup is skipped.
        if (!found)
            return;

        int tileId = TempSceneController.GetInstance().mTileMap.GetTileIdAtPositionForSolreDex(transform.position);
        tk2dRuntime.TileMap.TileInfo info = TempSceneController.GetInstance().mTileMap.GetTileInfoForTileId(tileId);
        // A null tile info means no known tile lies under the coin, so nothing is cleared.
        if (info != null && info.type == Stage.TileType.SEA)
        {
            if (coinsStatus.theStatus == CoinsStatus.status.FlowerPowder)
            {
                RemoveStatus(CoinsStatus.status.FlowerPowder);
                // Only flower clearing is counted in battle statistics; fire clearing just plays
                // its effect.
                StatisticController.GetInstance().AddToBattleStat(BattleStatName.Clean_Flower, 1);
                AttackEffectController.getInstance().playClearFlowerEffect(transform.position);
            }
            else if (coinsStatus.theStatus == CoinsStatus.status.Fire)
            {
                RemoveStatus(CoinsStatus.status.Fire);
                AttackEffectController.getInstance().playClearFireStatus(transform.position);
            }
        }
    }

    /// <summary>
    /// Called before end round, to handle the burning for standing on lava.
    /// </summary>
    public virtual bool CheckInLava()
    {
        // This returns true only when a non-Ghost coin is on lava. Ghosts, other tiles and
        // MoveSceneController scenes all return false.
        if (mBattleScene as MoveSceneController != null)
            return false;

        int tileId = TempSceneController.GetInstance().mTileMap.GetTileIdAtPositionForSolreDex(transform.position);
        tk2dRuntime.TileMap.TileInfo info = TempSceneController.GetInstance().mTileMap.GetTileInfoForTileId(tileId);
        if (info != null)
        {
            if (info.type == Stage.TileType.LAVA)
            {
                // Ghosts are ignored on lava: they take no damage, get no effect, and leave any
                // existing burning overlay untouched.
                if (!(this is Ghost))
                {
                    if (this is Heros)
                        StatisticController.GetInstance().AddToBattleStat(BattleStatName.Land_On_Lava, 1);
                    // Damage is dealt only when the burning overlay is missing or hidden. A coin
                    // that is still showing the burn from an earlier lava check is not damaged a
                    // second time by this method.
                    if (burningEffect == null || !burningEffect.activeSelf)
                        LavaDamage(Stage.LavaDamage);
                    AttackEffectController.getInstance().playLavaEffect(transform.position);
                    
                    if (burningEffect == null)
                    {
                        Transform trans = SceneResources.GetInstance().GetBurningEffect();
                        trans.name = "Status_Burning";
                        // The overlay grows with coin size. For example, a cSize of int value 2
                        // gives 2*0.2+0.6 = 1.0.
                        float scale = (int)cSize * 0.2f + 0.6f;

                        // Parenting the overlay to the coin makes it follow the coin. The z offset
                        // of -1 places it in front of the sprite.
                        trans.transform.parent = transform;
                        trans.transform.localPosition = new Vector3(0, 0, -1);
                        trans.transform.localScale = new Vector3(scale, scale, 1);
                        burningEffect = trans.gameObject;
                    }
                    else
                    {
                        burningEffect.SetActive(true);
                    }
                    return true;                    
                }
            }
            else if (burningEffect != null)
            {
                // Leaving lava hides the overlay rather than destroying it, so the next lava check
                // can reactivate it.
                burningEffect.SetActive(false);   
            }
        }
        return false;
    }

    /// <summary>
    /// This does the lava bookkeeping and visuals without dealing any damage. Unlike CheckInLava,
    /// it applies them to Ghosts as well.
    /// </summary>
    public virtual void AddLavaEffect()
    {
        if (mBattleScene as MoveSceneController != null)
            return;

        int tileId = TempSceneController.GetInstance().mTileMap.GetTileIdAtPositionForSolreDex(transform.position);
        tk2dRuntime.TileMap.TileInfo info = TempSceneController.GetInstance().mTileMap.GetTileInfoForTileId(tileId);
        if (info != null)
        {
            if (info.type == Stage.TileType.LAVA)
            {
                if (this is Heros)
                    StatisticController.GetInstance().AddToBattleStat(BattleStatName.Land_On_Lava, 1);
                AttackEffectController.getInstance().playLavaEffect(transform.position);

                if (burningEffect == null)
                {
                    Transform trans = SceneResources.GetInstance().GetBurningEffect();
                    trans.name = "Status_Burning";
                    float scale = (int)cSize * 0.2f + 0.6f;

                    trans.transform.parent = transform;
                    trans.transform.localPosition = new Vector3(0, 0, -1);
                    trans.transform.localScale = new Vector3(scale, scale, 1);
                    burningEffect = trans.gameObject;
                }
                else
                {
                    burningEffect.SetActive(true);
                }
              
            }
            else if (burningEffect != null)
            {
                burningEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called in the end self round, applies the lava damage and burning effect.
    /// </summary>
    public virtual bool RoundEndCheckInLava()
    {
        if (mBattleScene as MoveSceneController != null)
            return false;

        int tileId = TempSceneController.GetInstance().mTileMap.GetTileIdAtPositionForSolreDex(transform.position);
        tk2dRuntime.TileMap.TileInfo info = TempSceneController.GetInstance().mTileMap.GetTileInfoForTileId(tileId);
        if (info != null)
        {
            if (info.type == Stage.TileType.LAVA)
            {
                if (this is Heros)
                    StatisticController.GetInstance().AddToBattleStat(BattleStatName.Land_On_Lava, 1);
                LavaDamage(Stage.LavaDamage);
                AttackEffectController.getInstance().playLavaEffect(transform.position);
                if (burningEffect == null)
                {
                    Transform trans = SceneResources.GetInstance().GetBurningEffect();
                    trans.name = "Status_Burning";
                    float scale = (int)cSize * 0.2f + 0.6f;

                    trans.transform.parent = transform;
                    trans.transform.localPosition = new Vector3(0, 0, -1);
                    trans.transform.localScale = new Vector3(scale, scale, 1);
                    burningEffect = trans.gameObject;
                }
                else
                {
                    burningEffect.SetActive(true);
                }
                return true;
            }
            else
            {
                if (burningEffect != null)
                {
                    burningEffect.SetActive(false);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only plays the drain effect from target to this coin; this method itself changes no HP
    /// values. A null target is ignored.
    /// </summary>
    public void suckHp(Coins target, float hp)
    {
        if (target != null)
        {
            AttackEffectController.getInstance().playSuckHpEffect(target, this, hp);
        }
    }

    /// <summary>
    /// Heals by maxHP, so after truncation and status adjustments it can fill the bar from any
    /// living HP value.
    /// </summary>
    public virtual void ApplyHealFullHp(bool withSoundEffect = true)
    {
        ApplyHeal(maxHP,withSoundEffect);
    }

    public virtual void ApplyHeal(float healingValue, bool withSoundEffect = true)
    {
        // Dead coins, with hP at 0 or below, receive no healing, and none of the heal passives
        // below fire for them.
        if (hP <= 0)
        {
            return;
        }

        if (battleObjectType == BattleObject.BattleObjectType.HERO)
        {
            foreach (PassiveSkills passiveSkill in passiveList)
            {
                Dictionary<string, object> passive = (Dictionary<string, object>)passiveSkill.param;                
                if (passive.ContainsKey("aaHealExtraFixDamage"))
                {
                    Dictionary<string, object> skillData = (Dictionary<string, object>)passive["aaHealExtraFixDamage"];
                    // The "percent" entry has no default, so a passive that lacks it throws
                    // KeyNotFoundException on the dictionary indexer.
                    float damagePercent = Parser.JsonParse<float>(skillData["percent"]);
                    // Despite its name, fullHp holds the missing HP. With maxHP 1000, mHP 900, a
                    // heal of 250 and percent 0.5, the overflow is 150 and the stored extra damage
                    // is 75.
                    float fullHp = maxHP - mHP;
                    if (healingValue > fullHp)
                    {
                        aaHealExtraDamageValue = (healingValue - fullHp) * damagePercent;
                    }

                    // The attack coroutine starts for every such passive, even when the heal does
                    // not overflow. In that case the previously stored aaHealExtraDamageValue is
                    // left unchanged.
                    StartCoroutine((this as Heros).tempAttackAnimator.Gogogo(this, (this as Heros).getTargetInRange()));
                }
            }
        }
        
        // The amount is truncated to a whole number before statuses see it, so fractional heals
        // such as 0.7 become 0 and are dropped.
        healingValue = (int)healingValue;
        healingValue = BeforeHeal(healingValue);
        if (healingValue == 0)
            return;

        Heal(healingValue, true);
        AttackEffectController.getInstance().playHealEffect(transform.position);
    }

    /// <summary>
    /// Each status's OnBeforeHeal receives the previous status's output in list order, so the
    /// statuses' modifiers chain together. The float result converts implicitly to ObscuredFloat.
    /// </summary>
    protected virtual ObscuredFloat BeforeHeal(float healingValue)
    {
        float returnValue = healingValue;
        for (int i = 0; i < mStatusList.Count; ++i)
        {
            returnValue = mStatusList[i].OnBeforeHeal(returnValue);
        }
        return returnValue;
    }

    public virtual void StartSelfRound()
    {
        // Coins that are dead or have an inactive GameObject skip all start-of-round processing.
        if (!surival || gameObject.activeSelf == false)
            return;
        // Iterating a copy lets OnStartAction add or remove statuses without invalidating the loop
        // over statusList.
        List<CoinsStatus> list = new List<CoinsStatus>();
        list.AddRange(statusList);
        foreach (CoinsStatus cs in list)
        {
            cs.OnStartAction();
        }

        if (this is Heros)
        {
            // When any hero starts its round, every active hero that is flagged buffnextround is
            // checked, not only this one.
            foreach (Heros hero in mBattleScene.getActiveHeroList())
            {
                if (hero.buffnextround)
                {
                    foreach(PassiveSkills passiveSkill in hero.passiveList)
                    {
                        Dictionary<string, object> passive = (Dictionary<string, object>)passiveSkill.param;
                        if (passive.ContainsKey("noAttackBuff"))
                        {
                            Dictionary<string, object> skilldata = (Dictionary<string, object>)passive["noAttackBuff"];
                            if (checkCanApplyPassive(hero, skilldata))
                            {
                                hero.passiveBuff(skilldata);
                                // The flag is cleared only when a noAttackBuff passive actually
                                // applies. Otherwise it stays set and is retried at the next hero
                                // round start.
                                hero.buffnextround = false;
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual void EndSelfRound()
    {
        #region passive end round
        foreach (PassiveSkills passiveSkill in passiveList)
        {
            Dictionary<string, object> passive = (Dictionary<string, object>)passiveSkill.param;

            if (passive.ContainsKey("atkMeStatus"))
            {
                Dictionary<string, object> skilldata = (Dictionary<string, object>)passive["atkMeStatus"];
                float factor = Parser.JsonParse<float>(skilldata.ContainsKey("factor") ? skilldata["factor"] : 0);
                CoinsStatus.status param1 = (CoinsStatus.status)Parser.JsonParse<int>(skilldata.ContainsKey("param1") ? skilldata["param1"] : 0);
                SuperSkillStatusType param2 = (SuperSkillStatusType)Parser.JsonParse<int>(skilldata.ContainsKey("param2") ? skilldata["param2"] : 0);
                int param3 = Parser.JsonParse<int>(skilldata.ContainsKey("param3") ? skilldata["param3"] : 0);
                float param4 = Parser.JsonParse<float>(skilldata.ContainsKey("param4") ? skilldata["param4"] : 0);
                // factor is a percentage. For example, factor 30 gives a chance of 0.3, and the
                // status triggers when the random value is at most 0.3.
                float chance = factor / 100.0f;
                float random = mBattleScene.getRandomValue();
                bool isHappened = random <= chance;

                if (isHappened)
                {
                    Coins target = this;
                    // The status is applied to this coin with itself as the source, and param4 is
                    // converted from a percentage to a fraction.
                    target.AddStatus(this, param1, new SuperSkillStatus(param2, param3, param4 / 100), Nature.Element.NO);
                }
            }
        }
        #endregion

        #region status end round
        // A snapshot is used so that OnEndSelfRound can expire or add statuses while the loop
        // runs.
        List<CoinsStatus> list = new List<CoinsStatus>();
        list.AddRange(statusList);

        foreach (CoinsStatus cs in list)
        {
            cs.OnEndSelfRound();
        }
        #endregion

        #region Passive last process
        // Passive end-of-round handlers run after all statuses have finished, so any status
        // changes from this round are already in place.
        for (int i = 0; i < mPassiveList.Count; ++i)
        {
            mPassiveList[i].OnEndSelfRound();
        }
        #endregion

        // Clears the amAddStatus flag at the very end of the coin's own round.
        amAddStatus = false;
    }

    public void endRoundPassive()
    {
        #region Count Round
        float atk = 0;
        float crit = 0;
        // CountRound is incremented before the comparison, so with Max 3 the buff is added while
        // CountRound is 1 or 2 and stops from the third call onward.
        CountRound++;
        foreach (PassiveSkills passiveSkill in passiveList)
        {
            Dictionary<string, object> passive = (Dictionary<string, object>)passiveSkill.param;
            Dictionary<string, object> tmpDicData;
            tmpDicData = passive.ContainsKey("BuffEndRound") ? (Dictionary<string, object>)passive["BuffEndRound"] : null;
            if (tmpDicData != null)
            {
                float max = Parser.JsonParse<float>(tmpDicData.ContainsKey("Max") ? tmpDicData["Max"] : 0);
                float atktemp = Parser.JsonParse<float>(tmpDicData.ContainsKey("Atk") ? tmpDicData["Atk"] : 0);
                if (checkCanApplyPassive(this, tmpDicData) && CountRound < max)
                {
                    atk += atktemp;
                }
            }
        }
        // Atk bonuses from all BuffEndRound passives are summed first and added to the percent
        // buff in one step.
        if (atk > 0 || crit > 0)
        {
            mPassiveBuffAtkPercent = mPassiveBuffAtkPercent + atk;
            mPassiveBuffCriticalChance = mPassiveBuffCriticalChance + crit;
        }
        #endregion



        #region type : LOWHEAL
        // healTarget and val are indexed by position in the active hero list. This relies on the
        // list keeping the same order and count when it is fetched again below.
        Heros[] healTarget = new Heros[TempSceneController.GetInstance().getActiveHeroList().Count];
        float[] val = new float[TempSceneController.GetInstance().getActiveHeroList().Count];
        bool healSelf = true;
        foreach (PassiveSkills passiveSkill in passiveList)
        {
            Dictionary<string, object> passive = (Dictionary<string, object>)passiveSkill.param;
            if (passive.ContainsKey("LowHeal"))
            {
                Dictionary<string, object> skilldata = (Dictionary<string, object>)passive["LowHeal"];
                float healPerByHp = Parser.JsonParse<float>(skilldata.ContainsKey("healPerByHp") ? skilldata["healPerByHp"] : 0);
                int healPeople = Parser.JsonParse<int>(skilldata.ContainsKey("healPeople") ? skilldata["healPeople"] : 0);
                // If several LowHeal passives exist, the last one processed decides healSelf. The
                // value defaults to true.
                healSelf = Parser.JsonParse<bool>(skilldata.ContainsKey("Self") ? skilldata["Self"] : true);

                //find low hp
                List<Heros> tempHeros = TempSceneController.GetInstance().getActiveHeroList();
                // HP percentages are truncated to whole numbers, so heroes at 45.2% and 45.9% both
                // count as 45 and are treated as tied.
                int[] tempHp = new int[tempHeros.Count]; // record Hp data
                for (int i = 0; i < tempHp.Length; ++i) // record Hp percentage
                    tempHp[i] = (int)(((float)tempHeros[i].mHP / (float)tempHeros[i].maxHP) * 100);
                //sort by hp percentage
                int tempCount, t, s;
                // A selection sort puts the percentages in ascending order, so index 0 holds the
                // lowest.
                for (s = 0; s < tempHp.Length - 1; ++s)
                {
                    tempCount = s;
                    for (t = s + 1; t < tempHp.Length; ++t)
                    {
                        if (tempHp[tempCount] > tempHp[t])
                        {
                            tempCount = t;
                        }
                    }
                    if (tempCount != s)
                    {
                        int temp = tempHp[tempCount];
                        tempHp[tempCount] = tempHp[s];
                        tempHp[s] = temp;
                    }
                }
                //assign heal target
                int Count = 0;
                // When the lowest percentage is 100, every hero is at full HP and no one is
                // chosen.
                if (tempHp[Count] != 100)
                {
                    for (int k = 0; k < tempHp.Length; ++k)
                    {
                        // Repeated percentages are skipped because the inner loop already picks
                        // every hero that has that value.
                        if (k > 0 && tempHp[k] == tempHp[k - 1])
                            continue;
                        for (int i = 0; i < tempHeros.Count; ++i)
                        {
                            // Heroes are picked from the lowest percentage upward until healPeople
                            // picks are made. Heroes tied at a value are taken in list order while
                            // the count allows.
                            if (tempHp[k] == (int)(((float)tempHeros[i].mHP / (float)tempHeros[i].maxHP) * 100) && Count < healPeople) //find low hp
                            {
                                float temp;
                                if (tempHeros[i] != this)
                                {
                                    // For another hero, the heal uses the sum of both recover
                                    // values. For example, 200 plus 300 at healPerByHp 20 gives
                                    // 100. For the caster itself, only its own recover is counted
                                    // once.
                                    temp = ((float)(tempHeros[i] as Coins).recover + (float)recover) * (healPerByHp / 100); // get recover value apply passive
                                }
                                else
                                {
                                    temp = ((float)(tempHeros[i] as Coins).recover) * (healPerByHp / 100); // get recover value apply passive
                                }
                                if (healTarget[i] == null)
                                {
                                    healTarget[i] = tempHeros[i];
                                }
                                // Amounts accumulate, so a hero chosen by several LowHeal passives
                                // is healed once with the combined value.
                                val[i] += temp;
                                Count++;
                            }
                        }
                    }
                }

            }
        }

        #region Heal and heal animation
        List<Heros> heros = TempSceneController.GetInstance().getActiveHeroList();

        if(healTarget != null)
        {
            for (int i = 0; i < heros.Count; ++i)
            {
                if (val[i] > 0 && healTarget[i] != null)
                {
                    // With healSelf, every chosen hero gets the recovery circle and the heal.
                    // Otherwise the caster is skipped, and the others are healed without the
                    // circle effect.
                    if (healSelf == true)
                    {
                        attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillLightAssign_Recovery", 1.5f, healTarget[i].transform);
                        healTarget[i].playHealHpEffect(this, val[i]);
                    }
                    else if (healTarget[i] != this)
                        healTarget[i].playHealHpEffect(this, val[i]);
                }
            }
        }
        #endregion
        #endregion

        #region type : AllLowHeal
        foreach (PassiveSkills passiveSkill in passiveList)
        {
            Dictionary<string, object> passive = (Dictionary<string, object>)passiveSkill.param;
            if (passive.ContainsKey("findLowHpHeroHeal"))
            {
                Dictionary<string, object> skilldata = (Dictionary<string, object>)passive["findLowHpHeroHeal"];
                float healPerByHp = Parser.JsonParse<float>(skilldata.ContainsKey("healPerByHp") ? skilldata["healPerByHp"] : 0);
                int healPeople = Parser.JsonParse<int>(skilldata.ContainsKey("healPeople") ? skilldata["healPeople"] : 0);
                List<Heros> tempHeros = TempSceneController.GetInstance().getActiveHeroList();
                // healPeople is capped at the team size, because it is also used to index the
                // sorted HP array.
                if (healPeople > tempHeros.Count) healPeople = tempHeros.Count;
                float[] tempHp; // record Hp data
                tempHp = new float[tempHeros.Count];
                // Unlike LowHeal, this ranks by raw HP, not by percentage, and has no full-HP
                // check.
                for (int i = 0; i < tempHp.Length; ++i) // record Hp
                    tempHp[i] = (float)tempHeros[i].mHP;
                //sort by hp
                int tempCount, t, s;
                for (s = 0; s < tempHp.Length - 1; ++s)
                {
                    tempCount = s;
                    for (t = s + 1; t < tempHp.Length; ++t)
                    {
                        if (tempHp[tempCount] > tempHp[t])
                        {
                            tempCount = t;
                        }
                    }
                    if (tempCount != s)
                    {
                        float temp = tempHp[tempCount];
                        tempHp[tempCount] = tempHp[s];
                        tempHp[s] = temp;
                    }
                }
                //assign heal target
                int Count = 0;
                // Given HP [500, 300, 300] and healPeople 2, the sorted array is [300, 300, 500].
                // Slot 0 heals both 300-HP heroes, which reaches the count of 2, and slot 1 is
                // skipped as a duplicate.
                for (int i = 0; i < healPeople; ++i)
                {
                    if (i > 0 && tempHp[i] == tempHp[i - 1])
                        continue;
                    for (int h = 0; h < tempHp.Length; ++h)
                    {
                        if (tempHp[i] == (float)tempHeros[h].mHP && Count < healPeople) //find low hp
                        {
                            // Both recover values are always summed here. For the caster this
                            // means its own recover is counted twice.
                            float temp = ((float)(tempHeros[h] as Coins).recover + (float)recover) * (healPerByHp / 100); // get recover value apply passive
                            attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Circle/SkillLightAssign_Recovery", 1.5f, tempHeros[h].transform);
                            // These heals are applied at once for each match rather than being
                            // collected as in LowHeal.
                            tempHeros[h].playHealHpEffect(this, temp);
                            Count++;
                        }
                    }
                }
            }
        }
        #endregion
        // After the end-round passives, debuffs are reset on every active hero and monster, not
        // only on this coin's side.
        foreach (Heros hero in TempSceneController.GetInstance().getActiveHeroList())
        {
            hero.resetDeBuff();
        }
        foreach (Monster monster in TempSceneController.GetInstance().getActiveMonsterList())
        {
            monster.resetDeBuff();
        }
    }

    public void applyCombo(int combo, BattleObject target = null)
    {
        // When the scene is not counting combos, neither the target's count nor the scene's total
        // changes.
        if (!mBattleScene.countCombo)
            return;

        if (target != null)
        {
            // The target's per-round combo count grows by the same amount that is passed on to the
            // scene.
            target.roundComboCount += combo;
        }
        mBattleScene.gainCombo(combo, target);
    }

    /// <summary>
    /// Returns the source's plain attack value; subclasses can override this to change how a
    /// source's attack is read.
    /// </summary>
    virtual protected float getAtk(Coins source)
    {
        return source.attack;
    }
}
