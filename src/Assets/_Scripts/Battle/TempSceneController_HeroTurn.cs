/*
 * Runs the hero half of a battle round as Unity coroutines and handlers on the scene controller.
 * At round start it spawns conditional monsters for the current wave and sends away monsters whose
 * feature_1 check passes, then calls the caller's continuation. HeroStart picks the acting hero,
 * skipping dead, Stunned or Frozen ones, and hands over input. After the shot, SteadyCheckThread
 * polls until movement settles, and heroAttackControl runs the pre-attack hooks, launches every
 * attacker, waits for herosAttackingList to empty, applies overpower, hyper and combo effects, and
 * ends through afterHeroAttackControl and HeroEnd. The hero, monster and attacking lists, the
 * current hero id, the round state and the combo counters are shared across these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BattleStates = BattleProcess.BattleStates;
using BattleRoundStates = BattleProcess.RoundStates;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 處理戰鬥畫面中的事件流程
/// </summary>
public partial class TempSceneController : MonoBehaviour
{
    /// <summary>
    /// The monster changes run only when needToCheckSpawnMonster is set, but func is called at the
    /// end either way. The spawn and leave animations are awaited before func runs.
    /// </summary>
    public IEnumerator onRoundStart( Action func)
    {
        if(needToCheckSpawnMonster)
        {
            setNeedToCheckSpawnMonster();
            // The wave counter is read as 1-based against the zero-based conditionMonsterList.
            // Wave 1 reads index 0, and wave 0 would give -1, so it is clamped to 0.
            int checkWave = (wave - 1);
            if(checkWave < 0)
            {
                checkWave = 0;
            }
            // A null list or a missing entry for this wave skips spawning only. The leave check
            // below still runs.
            if(conditionMonsterList != null && conditionMonsterList.Count > checkWave)
            {
                // Candidates are collected first and removed afterwards, because removing from
                // conditionMonsterList[checkWave] while indexing it forward would skip elements.
                List<Monster> toSpawnMonsterList = new List<Monster>();
                for (int i = 0; i < conditionMonsterList[checkWave].Count; i++)
                {
                    if (conditionMonsterList[checkWave][i].checkSpawn() == true)
                    {
                        toSpawnMonsterList.Add(conditionMonsterList[checkWave][i]);
                    }
                }
                if(toSpawnMonsterList.Count > 0)
                {
                    for (int i = 0; i < toSpawnMonsterList.Count; i++)
                    {
                        conditionMonsterList[checkWave].Remove(toSpawnMonsterList[i]);
                    }

                    // Spawned monsters join monstersList before the leave check below, so they are
                    // tested by feature_1 in the same call.
                    monstersList.AddRange(toSpawnMonsterList);

                    // The camera's targets are cleared before it is pointed at the new group.
                    BattleFieldCamera.getInstance().removeAllTarget();
                    BattleFieldCamera.getInstance().spawnMonster(toSpawnMonsterList);
                    for (int i = 0; i < toSpawnMonsterList.Count; i++)
                    { 
                        // Only the last spawn coroutine is awaited; the earlier ones start without
                        // waiting. With three monsters, two are started and the third is yielded
                        // on, so the caller waits about one second in total rather than three.
                        if(i == toSpawnMonsterList.Count - 1)
                        {
                            yield return StartCoroutine(spwanMonster(toSpawnMonsterList[i]));
                        }
                        else
                        {
                            StartCoroutine(spwanMonster(toSpawnMonsterList[i]));
                        }
                    }
                }

            }
            // Uses the same collect-then-remove pattern for monsters whose feature_1() returns
            // true. They leave monstersList and are handed to monsterGoAway.
            List<Monster> toGoAwayMonsterList = new List<Monster>();
            for (int i = 0; i < monstersList.Count; i++ )
            {
                if(monstersList[i].feature_1() == true)
                {
                    toGoAwayMonsterList.Add(monstersList[i]);
                }
            }
            if(toGoAwayMonsterList.Count > 0)
            {
                for (int i = 0; i < toGoAwayMonsterList.Count; i++)
                {
                    monstersList.Remove(toGoAwayMonsterList[i]);
                }
                BattleFieldCamera.getInstance().removeAllTarget();
                // The camera is pointed at the leaving group through the same spawnMonster call
                // that is used for arrivals.
                BattleFieldCamera.getInstance().spawnMonster(toGoAwayMonsterList);
                for (int i = 0; i < toGoAwayMonsterList.Count; i++)
                {
                    // Only the last leave coroutine is awaited, so all leave steps overlap in
                    // roughly one second.
                    if (i == toGoAwayMonsterList.Count - 1)
                    {
                        yield return StartCoroutine(monsterGoAway(toGoAwayMonsterList[i]));
                    }
                    else
                    {
                        StartCoroutine(monsterGoAway(toGoAwayMonsterList[i]));
                    }
                }
            }

        }
        func();
    }
    /// <summary>
    /// Keeps the MonsterObject child hidden while it activates the monster's own GameObject and
    /// component, then starts StartEffect. The fixed one-second wait is what onRoundStart awaits
    /// for the last spawn.
    /// </summary>
    private IEnumerator spwanMonster(Monster monster)
    {
        monster.MonsterObject.gameObject.SetActive(false);
        monster.gameObject.SetActive(true);
        monster.enabled = true;
        StartCoroutine(monster.StartEffect(false, 0));
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Deactivates the monster and records it in goAwayMonsterList, which is created on first use.
    /// The one-second wait paces onRoundStart.
    /// </summary>
    private IEnumerator monsterGoAway(Monster monster)
    {

        monster.gameObject.SetActive(false);
        if(goAwayMonsterList == null)
        {
            goAwayMonsterList = new List<Monster>();
        }
        goAwayMonsterList.Add(monster);
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Clears the per-turn combo counters and the combo hero list. accumulateCombo is not changed
    /// here, so the accumulated combo carries across turns.
    /// </summary>
    public void ResetCombo()
    {
        turnCombo = 0;
        passiveBonusCombo = 0;
        if (herosComboList != null)
        {
            herosComboList.Clear();
        }
    }
    /// <summary>
    /// Clears the per-turn combo counts and the accumulated damage on living monsters, then stops
    /// early if the game or the wave has ended. Only when neither has ended does it reroll the
    /// magic circles, start props for the round and advance the round state.
    /// </summary>
    protected virtual void ResetRound()
    {
        turnCombo = 0;
        passiveBonusCombo = 0;

        for (int i = 0; i < monstersList.Count; i++)
        {
            if (monstersList[i].surival == true)
            {
                monstersList[i].ClearAccumulateDamage();
            }
        }
        // End of game is checked before end of wave, and both come before the magic circle reroll,
        // so a finished wave neither rerolls circles nor advances the round state.
        if (CheckEndGame() == true)
        {
            return;
        }
        if (CheckEndWave() == true)
        {
            ToEndWave();
            return;
        }
        if (magicCircleController != null)
        {
            magicCircleController.reRandMagicCircle();
            magicCircleController.CheckCircleShowOrHide_Round();
        }
        if(propsController != null && propsController.propsList.Count > 0)
        {
            foreach(Props props in propsController.propsList)
            {
                props.startRound();
            }
        }
        // Advances to the next RoundStates value by integer arithmetic, so it depends on the
        // enum's declaration order.
        UpdateRoundStates((int)roundState + 1);
    }

    /// <summary>
    /// A public entry point for the protected virtual HeroStart.
    /// </summary>
    public void mHeroStart(){
        HeroStart();
    }

    /// <summary>
    /// Prepares the current hero's turn. It resets the force bar, sets the round state to
    /// HEROSTART, saves unless a save is pending, rebuilds the per-turn lists, and resets every
    /// hero's link buff and hyper-before-move state before it looks at the current hero.
    /// </summary>
    protected virtual void HeroStart()
    {       
        battleUIController.resetForceBar();
        collPropsCanApplyEffect = true;

        mRoundState = BattleRoundStates.HEROSTART;

        // hasSave skips exactly one SaveData call and is then cleared, so the next HeroStart saves
        // again.
        if (hasSave)
        {
            hasSave = false;
        }
        else
        {
            SaveData();
        }

        // These lists are recreated on every hero start. SteadyCheckThread and heroAttackControl
        // refill them for the coming shot.
        herosToActionList = new List<Heros>();
        herosAttackingList = new List<Heros>();
        herosComboList = new List<Heros>();

        foreach (Heros hero in heroesList)
        {
            if (hero != null)
            {
                hero.ResetLinkBuff();
                hero.resetHyperBeforeMove();
            }
        }

        // If the slot for currentHeroID is null, nothing further happens: no input is enabled and
        // no next hero is chosen.
        if (heroesList[(int)currentHeroID] != null)
        {
            // A hero that has not spawned yet is activated and its StartEffect coroutine is
            // started by name when it first becomes current.
            if (heroesList[(int)currentHeroID].spawned == false)
            {
                heroesList[(int)currentHeroID].gameObject.SetActive(true);
                heroesList[(int)currentHeroID].StartCoroutine("StartEffect",0);
                battleCamera.spawnHero(heroesList[(int)currentHeroID]);
            }
            // Only a living hero that is neither Stunned nor Frozen gets the turn. Any other hero
            // passes control to HeroStart_nextHero, which can call back into HeroStart.
            if (heroesList[(int)currentHeroID].surival == true && heroesList[(int)currentHeroID].CheckStatus(CoinsStatus.status.Stunned) == false && heroesList[(int)currentHeroID].CheckStatus(CoinsStatus.status.Frozen) == false)
            {
                HeroStart_setIconCurrent(heroesList[(int)currentHeroID]);

                // camera
                battleCamera.heroReadyMove(heroesList[(int)currentHeroID]);

                // unit 
                heroesList[(int)currentHeroID].StartSelfRound();
          
                // script
                userInputController.SetEnable();
            }
            else
            {
                HeroStart_nextHero(heroesList);
            }
        }
    }
    /// <summary>
    /// Resets the icon of the outgoing hero, then scans slots 0 to 4 from the start for the first
    /// hero that is present, has not actioned, is alive and is neither Stunned nor Frozen. For
    /// example, if heroes 0 and 1 have actioned and 2 is Frozen, hero 3 becomes current and
    /// HeroStart runs again. heroesList must hold at least five entries for this scan.
    /// </summary>
    protected virtual void HeroStart_nextHero(List<Heros> heroesList)
    {
        int i = mCurrentHeroID;
        if(heroesList[i].surival == true)
        {
            HeroStart_setIconNormal(heroesList[i]);
            heroesList[i].heroDisplayController.HideCanAttack();
        }

        for (int j = 0; j < 5; j++)
        {
            if (heroesList[j] != null &&
                heroesList[j].actioned == false &&
                heroesList[j].surival == true &&
                heroesList[j].CheckStatus(CoinsStatus.status.Stunned) == false &&
                heroesList[j].CheckStatus(CoinsStatus.status.Frozen) == false)
            {

                // The chosen hero passes the same alive, Stunned and Frozen tests that HeroStart
                // applies, so HeroStart gives it the turn instead of returning here.
                i = j;
                HeroStart_setCurrentHeroID(i);
                HeroStart();
                return;

            }
        }

        // No hero is eligible, so the rest of the team skips and the round moves on.
        HeroStart_allHeroSkip();

    }

    /// <summary>
    /// Calls skipTurn on every non-actioned hero, including dead or disabled ones, then sets the
    /// round state directly to 5 instead of incrementing it.
    /// </summary>
    protected virtual void HeroStart_allHeroSkip()
    {
        for (int i = 0; i < 5; i++)
        {
            if (heroesList[i] != null && heroesList[i].actioned == false)
            {
                heroesList[i].skipTurn();
            }
        }

        UpdateRoundStates(5);

    }

    /// <summary>
    /// A protected virtual hook, so a derived controller can change how the current id is stored.
    /// </summary>
    protected virtual void HeroStart_setCurrentHeroID(int i)
    {
        mCurrentHeroID = i;
    }

    protected virtual void HeroStart_setIconCurrent(Heros hero)
    {
        battleUIController.setIconCurrent(hero);
    }

    protected virtual void HeroStart_setIconNormal(Heros hero)
    {
        battleUIController.setIconNormal(hero);
    }

    /// <summary>
    /// Refuses the switch if the target has already actioned, is dead, is already current or is
    /// Stunned or Frozen, or if the round is not in HEROSTART. The round-state test limits
    /// switching to the time before the shot. The actioned flag comes from the caller rather than
    /// from toHero.
    /// </summary>
    protected virtual bool canChangeHero(Heros toHero, int toTeamId, int currentHeroID, bool heroActioned)
    {
        if (heroActioned == true ||
           toHero.surival == false ||
           toTeamId == currentHeroID ||
            mRoundState != BattleRoundStates.HEROSTART ||
            toHero.CheckStatus(CoinsStatus.status.Stunned) == true ||
            toHero.CheckStatus(CoinsStatus.status.Frozen) == true)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// After both gates pass, it stops the current hero's turn, hides that hero again if it never
    /// spawned, swaps the icons, sets mCurrentHeroID and reruns HeroStart for the new hero.
    /// theHeroID must index a non-null entry, because it is dereferenced before either check.
    /// </summary>
    public virtual ObscuredBool ChangeHero(int theHeroID)
    {
        if ( canAction() == false )
        {
            return false;
        }

        if (canChangeHero(heroesList[theHeroID], theHeroID, currentHeroID, heroesList[theHeroID].actioned) == false)
        {
            return false;
        }

        heroesList[currentHeroID].StopSelfRound();

        // A hero that HeroStart activated without it having spawned is shrunk to zero scale and
        // deactivated, which undoes that activation.
        if(heroesList[currentHeroID].spawned == false){
            heroesList[currentHeroID].transform.localScale = new Vector3(0f, 0f, 0f);
            heroesList[currentHeroID].gameObject.SetActive(false);
        }

        // disable current icon
        battleUIController.setIconNormal(heroesList[mCurrentHeroID]);

        // enable the further icon
        battleUIController.setIconCurrent(heroesList[theHeroID]);

        // apply new current hero
        mCurrentHeroID = theHeroID;

        // HeroStart runs again in full. That includes rebuilding the per-turn lists and calling
        // SaveData unless hasSave is set.
        HeroStart();

        // mantis shrimp character must use this code
        userInputController.ResetHeroMoveInput();

        return true;
    }

    protected virtual void HeroAction()
    {

    }

    /// <summary>
    /// Waits startCheck seconds, then collects teammates that report AvailableForTeamWork. It polls
    /// every 0.05 s until the current hero's move is steady, then until all collected teammates
    /// have slowed, waits 0.1 s, calls beforeHeroAttack and starts either the mini-game ending or
    /// the full attack.
    /// </summary>
    protected IEnumerator SteadyCheckThread(float startCheck)
    {
        yield return new WaitForSeconds(startCheck);

        bool moved = false;
        bool called = false;
        herosToActionList = new List<Heros>();

        for (int i = 0; i < heroesList.Count; i++)
        {
            // Once CheckEndWave is true, collection stops. Heroes already added stay in
            // herosToActionList.
            if (CheckEndWave() == true)
            {
                break;
            }
            if (heroesList[i] != null && heroesList[i].AvailableForTeamWork() == true)
            {
                herosToActionList.Add(heroesList[i]);
            }

        }

        // The two polling loops run in order and have no timeout. The coroutine waits as long as
        // each check keeps returning false.
        while (moved == false)
        {
            yield return new WaitForSeconds(0.05f);
            moved = CheckSteadyCurrentHeroMove();
        }

        // CheckAllTeamMemeberMoved zeroes a fast hero's velocity and returns false, so this loop
        // often needs an extra tick to confirm that everyone has stopped.
        while (called == false)
        {
            yield return new WaitForSeconds(0.05f);
            called = CheckAllTeamMemeberMoved();
        }
        yield return new WaitForSeconds(0.1f);

        beforeHeroAttack();
        // In mini-game mode the attack sequence is skipped and control goes straight to the
        // end-of-round status hooks and HeroEnd.
        if (battleUIController.isMiniGame)
        {
            StartCoroutine(afterHeroAttackControl());
        }
        else
        {
            StartCoroutine(heroAttackControl(herosToActionList, false, summonsList, false));
        }

    }

    /// <summary>
    /// For each living, active hero, calls OnEndHeroRound on every status, then runs the props hook
    /// after all hero attacks, waits 0.3 s and calls HeroEnd.
    /// </summary>
    protected virtual IEnumerator afterHeroAttackControl()
    {
        foreach (Heros hero in heroesList)
        {
            if (hero != null && hero.surival == true && hero.gameObject.activeSelf == true )
            {
                foreach (CoinsStatus status in hero.statusList)
                {
                    status.OnEndHeroRound();
                }
            }
        }

        propsAfterAllHeroAttack();
        yield return new WaitForSeconds(0.3f);

        HeroEnd();
    }

    /// <summary>
    /// The main resolution coroutine. It handles random-attack targeting, collision totals and the
    /// pre-attack hooks (which can abort), starts each attacker's AfterMoveAction 0.05 s apart, and
    /// waits until herosAttackingList is empty. It then applies overpower, hyper bonuses and combo
    /// effects, cleans up, and ends the hero round unless this is a call-team attack. summonList
    /// may be null.
    /// </summary>
    public IEnumerator heroAttackControl(List<Heros> heroList, bool isActionAgain, List<Summon> summonList = null, bool isCallTeamAttack = false)
    {
        // getActiveHeroList is called again on every iteration. Each active hero checks for a
        // random attack against its in-range targets before anything else happens.
        for (int i = 0; i < getActiveHeroList().Count; i++)
        {
            List<BattleObject> currentHeroAttackMonsterList = getActiveHeroList()[i].getTargetInRange();
            getActiveHeroList()[i].checkRandomAttack(currentHeroAttackMonsterList);
        }

        overKillMonsterList.Clear();
        isHyperNormalAttack = false;
        bool attacked = false;
        // This filter (present, active, spawned, not dead) is repeated for every team-wide step
        // below. A hero that fails it gets no collision total, hyper bonus or hyper-level check.
        for (int i = 0; i < mHeroesList.Count; i++)
        {
            if (mHeroesList[i] != null &&
                mHeroesList[i].gameObject != null &&
                mHeroesList[i].gameObject.activeSelf == true &&
                mHeroesList[i].spawned == true &&
                mHeroesList[i].isDie() == false)
            {
                mHeroesList[i].calTotalCollHero();
            }
        }

        int numberOfToActionHero = heroList.Count;
        // A null summonList becomes an empty list, so the counts and loops below need no null
        // checks.
        List<Summon> mSummonList = new List<Summon>();
        if (summonList != null)
        {
            mSummonList = summonList;
        }

        int numberOfToActionSummon = mSummonList.Count;

        if (numberOfToActionHero > 0)
        {
            BattleFieldCamera.getInstance().removeAllTarget();
        }

        // If the props hook refuses, the coroutine ends here. No AfterMoveAction runs, and neither
        // afterHeroAttackControl nor afterHeroAttackControl2 is reached from this call.
        if (propsBeforeAllHeroAttack() == false)
        {
            yield break;
        }

        // For each attacker, the magic circles react to where it stopped, props apply their
        // before-attack effects and in-range team passives are checked. All of this happens before
        // AfterMoveAction below starts any attack.
        for (int i = 0; i < numberOfToActionHero; i++)
        {
            if (magicCircleController != null)
            {
                magicCircleController.onHeroMoveEnd(heroList[i]);
            }
            if (propsController != null)
            {
                propsController.beforeAttack(heroList[i]);
            }

            heroList[i].checkTeamInRangeBuffPassive();
        }

        for (int i = 0; i < numberOfToActionSummon; i++)
        {
            if (magicCircleController != null)
            {
                magicCircleController.onHeroMoveEnd(mSummonList[i]);
            }
            if (propsController != null)
            {
                propsController.beforeAttack(mSummonList[i]);
            }

            mSummonList[i].checkTeamInRangeBuffPassive();
        }

        // These flags stay on for the attack window. checkOP is turned off once overpower has been
        // evaluated.
        countCombo = true;
        countHitCount = true;
        checkOP = true;

        // Each monster's damage from the current hero is reset before the attacks, so the
        // per-attack tallies start from zero.
        for (int i = 0; i < mMonsterList.Count; i++)
        {
            if (magicCircleController != null)
            {
                magicCircleController.onHeroMoveEnd_monster(mMonsterList[i]);
            }
            mMonsterList[i].resetDamageFromCurrentHero();
        }

        for (int i = 0; i < numberOfToActionHero; i++)
        {
            // Each attacker is added to herosAttackingList before its AfterMoveAction. The wait
            // loop below ends only when that list is empty again.
            herosAttackingList.Add(heroList[i]);
            if (heroList[i].gameObject.activeSelf == true)
            {
                heroList[i].AfterMoveAction(isActionAgain);
            }
            if (isCallTeamAttack == true)
            {
                heroList[i].resetRoundPassiveBuff();
            }

            yield return new WaitForSeconds(0.05f);
        }

        for (int i = 0; i < numberOfToActionSummon; i++)
        {
            // The explicit cast requires each summon to be a Heros at runtime, or it throws.
            herosAttackingList.Add((Heros)mSummonList[i]);
            mSummonList[i].AfterMoveAction(isActionAgain);
            if (isCallTeamAttack == true)
            {
                mSummonList[i].resetRoundPassiveBuff();
            }

            yield return new WaitForSeconds(0.05f);
        }

        // Polls every 0.05 s with no timeout until CheckAllFinishedAttack reports an empty
        // attacking list.
        while (attacked == false)
        {
            yield return new WaitForSeconds(0.05f);
            attacked = CheckAllFinishedAttack();
        }

        yield return new WaitForSeconds(0.3f);

        isOverPowerDamage = false; // 準備殺死 -> OP -> check 沒死 -> 反擊殺死 -> 不應該有 OP
        for (int i = 0; i < mMonsterList.Count; i++)
        {
            if (mMonsterList[i].isOverPowerDamage() == true)
            {
                isOverPowerDamage = true;
            }
        }

        checkOP = false;

        // Overpower damage from any single monster grants the current hero another move, both
        // through ReportMoveAgain and through its moveAgain flag.
        if (isOverPowerDamage)
        {
            ReportMoveAgain(true);
            mHeroesList[currentHeroID].moveAgain = true;
        }

        // added hyper buff --------------------------------------------------------
        for (int i = 0; i < mMonsterList.Count; i++)
        {
            // For each living monster, the attackers are the keys of attackedMeDict, copied into a
            // list. If CheckKilled reports a kill, each eligible attacker gets the kill hyper
            // bonus and a hunter score. If several heroes hit it, each gets attackSameTarget_hyper
            // with the count: three attackers give attackSameTarget_hyper(3). heroCount counts
            // every key, including heroes the filter below skips.
            if (mMonsterList[i] != null && mMonsterList[i].isDie() == false)
            {
                bool monsterKilled = mMonsterList[i].CheckKilled();
                Dictionary<Heros, int> __heroDict = mMonsterList[i].attackedMeDict;
                List<Heros> __heroList = new List<Heros>();
                foreach (KeyValuePair<Heros, int> row in __heroDict)
                {
                    __heroList.Add(row.Key);
                }
                int heroCount = __heroList.Count;
                for (int x = 0; x < __heroList.Count; x++)
                {
                    if (__heroList[x] != null &&
                        __heroList[x].gameObject != null &&
                        __heroList[x].gameObject.activeSelf == true &&
                        __heroList[x].spawned == true &&
                        __heroList[x].isDie() == false)
                    {
                        if (monsterKilled == true)
                        {
                            __heroList[x].onKillEmeny_hyper();
                            hunterScore_kill(__heroList[x], mMonsterList[i]);
                        }

                        if (heroCount > 1)
                        {
                            __heroList[x].attackSameTarget_hyper(heroCount);
                        }
                    }

                }
            }
        }

        // Every eligible hero gets the attack and collision hyper bonuses here, whether or not it
        // attacked this turn.
        for (int i = 0; i < mHeroesList.Count; i++)
        {
            if (mHeroesList[i] != null &&
                mHeroesList[i].gameObject != null &&
                mHeroesList[i].gameObject.activeSelf == true &&
                mHeroesList[i].spawned == true &&
                mHeroesList[i].isDie() == false)
            {
                mHeroesList[i].onAttackAdd_hyper();
                mHeroesList[i].collidedHero_hyper();
            }
        }

        // added hyper buff end --------------------------------------------------------
        yield return new WaitForSeconds(0.2f);

        bool anyHyper = false;
        // Each hero whose checkHyperLevel returns true adds 0.25 s, and one extra 1.2 s follows if
        // any did. Two heroes levelling up wait 0.5 + 1.2 = 1.7 s. The loop checks every eligible
        // hero and does not stop at the first.
        for (int i = 0; i < mHeroesList.Count; i++)
        {
            if (mHeroesList[i] != null &&
                mHeroesList[i].gameObject != null &&
                mHeroesList[i].gameObject.activeSelf == true &&
                mHeroesList[i].spawned == true &&
                mHeroesList[i].isDie() == false &&
                mHeroesList[i].checkHyperLevel() == true)
            {
                yield return new WaitForSeconds(0.25f);
                anyHyper = true;
            }
        }

        if (anyHyper == true)
        {
            yield return new WaitForSeconds(1.2f);
        }

        // The combo bonus runs only when this turn produced combo. The wait that follows lasts as
        // long as addAccumulateCombo returns.
        if (turnCombo > 0 || passiveBonusCombo > 0)
        {
            yield return StartCoroutine(checkComboBonus());
            yield return new WaitForSeconds(addAccumulateCombo());
        }

        // Combo damage starts at an accumulated combo of 2. Living targets that accept
        // willApplyComboDamage show their range, damage is applied one target at a time 0.05 s
        // apart, and all ranges are hidden afterwards. Each comboDamage call receives the full
        // target list, not only the chosen targets.
        if (accumulateCombo >= 2)
        {

            List<BattleObject> allTargetList = getCanAttackMonsterList();
            List<BattleObject> willApplyComboDamageList = new List<BattleObject>();
            
            for (int i = 0; i < allTargetList.Count; i++)
            {
                if (allTargetList[i].surival == true)
                {
                    if( allTargetList[i].willApplyComboDamage((int)accumulateCombo) == true)
                    {
                        willApplyComboDamageList.Add(allTargetList[i]);
                        allTargetList[i].showComboDamageRange((int)accumulateCombo);
                    }
                    
                }
            }
            if(willApplyComboDamageList.Count > 0)
            {
                yield return new WaitForSeconds(0.4f);
                // The charge and fly-up effects and their 1.2 s of waiting happen only when
                // effects are enabled. Damage is applied either way. Each effect object is
                // switched off and then on, so it is re-enabled even when it is still active.
                if (AttackEffectController.getInstance().getEnableEffect() == true)
                {
                    AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/combo_charge");
                    battleUIController.battleCombo.hitEffect2.SetActive(false);
                    battleUIController.battleCombo.hitEffect2.SetActive(true);
                    yield return new WaitForSeconds(0.7f);
                    AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/combo_blue_ball_ball_fly_up");
                    battleUIController.battleCombo.hitEffect3.SetActive(false);
                    battleUIController.battleCombo.hitEffect3.SetActive(true);
                    yield return new WaitForSeconds(0.5f);
                }
                for (int i = 0; i < willApplyComboDamageList.Count; i++)
                {
                    willApplyComboDamageList[i].comboDamage(allTargetList, (int)accumulateCombo);
                    yield return new WaitForSeconds(0.05f);
                }
            }
            for (int i = 0; i < willApplyComboDamageList.Count; i++)
            {
                willApplyComboDamageList[i].hideComboDamageRange();
            }

            yield return new WaitForSeconds(0.5f);


        }
        // Combo marks and collision lines are cleared whether or not any combo damage happened.
        AttackEffectController.getInstance().RemoveComboMark();

        CollisionLineControl.GetInstance().releaseAllLine();
        yield return new WaitForSeconds(0.05f);

        // Waits in 0.2 s steps, with no timeout, until all monsters have stopped moving.
        while (CheckAllSteadyMonsterMove() == false)
        {
            yield return new WaitForSeconds(0.2f);
        }
        isHyperNormalAttack = false;
        // Call-team attacks reset their call-team passive buffs here. The 0.05 s wait for each
        // attacker runs even when isCallTeamAttack is false.
        for (int i = 0; i < numberOfToActionHero; i++)
        {
            if (isCallTeamAttack == true)
            {
                heroList[i].ResetPassiveBuff_CallTeamSkill();
            }
            yield return new WaitForSeconds(0.05f);
        }

        for (int i = 0; i < numberOfToActionSummon; i++)
        {
            if (isCallTeamAttack == true)
            {
                mSummonList[i].ResetPassiveBuff_CallTeamSkill();
            }
            yield return new WaitForSeconds(0.05f);
        }

        // Only a normal attack runs the status end hooks and HeroEnd. A call-team attack returns
        // to its caller after only clearing the attacker dictionaries.
        if (isCallTeamAttack == false)
        {
            yield return StartCoroutine(afterHeroAttackControl());
        }

        // Runs after HeroEnd on the normal path. It clears attackedMeDict only after the hyper
        // logic above has read it.
        afterHeroAttackControl2();
    }
    protected virtual void afterHeroAttackControl2()
    {
        for (int i = 0; i < mMonsterList.Count; i++)
        {
            mMonsterList[i].attackedMeDict.Clear();
        }
    }

    /// <summary>
    /// Takes the combo tail transform and converts the fx_combo position from the battle UI camera
    /// into the local space of the field UI camera through screen coordinates. It aims at a point
    /// two-thirds across the top edge and builds a legacy clip whose x path bows sideways by a
    /// random amount.
    /// </summary>
    public IEnumerator showComboTails()
    {
        yield return new WaitForSeconds(0);
        Transform comboTail = BattleFieldUICamera.GetInstance().GetComboTailEffect();
        comboTail.SetParent(BattleFieldCamera.getInstance().transform);
        Vector3 fromPos = battleUIController.battleCombo.transform.FindChild("fx_combo").position;
        fromPos = battleUIController.mCamera.GetComponent<Camera>().WorldToScreenPoint(fromPos);
        fromPos = BattleFieldUICamera.GetInstance().GetComponent<Camera>().ScreenToWorldPoint(fromPos);
        fromPos = BattleFieldUICamera.GetInstance().GetComponent<Camera>().transform.InverseTransformPoint(fromPos);
        // Integer division happens before the multiply. A width of 1000 gives 333 * 2 = 666, and
        // 1920 gives 1280.
        Vector3 toPos = new Vector3(Screen.width / 3 * 2, Screen.height, 0);
        toPos = BattleFieldUICamera.GetInstance().GetComponent<Camera>().ScreenToWorldPoint(toPos);
        toPos = BattleFieldUICamera.GetInstance().GetComponent<Camera>().transform.InverseTransformPoint(toPos);
        // Both ends are set to z = 5 after conversion, so the tail flies in a fixed depth plane.
        toPos.z = 5;
        fromPos.z = 5;
        AnimationCurve curveX = new AnimationCurve();
        AnimationCurve curveY = new AnimationCurve();
        AnimationCurve curveZ = new AnimationCurve();
        TrailRenderer theTrail = comboTail.GetChild(0).GetComponent<TrailRenderer>();
        theTrail.enabled = false;

        float distance = Vector3.Magnitude(fromPos - toPos);
        // Flight time is proportional to distance: 62 units gives 2 s, with the sideways midpoint
        // key at 1 s.
        float flytime = distance / 31;
        // The random offset is up to the full horizontal span, and a coin flip picks its sign. It
        // is applied only at the midpoint key, so the start and end stay exact.
        float randValue = UnityEngine.Random.value * Mathf.Abs(toPos.x - fromPos.x);
        randValue = UnityEngine.Random.value > 0.5f ? randValue : -randValue;
        curveX.AddKey(0f, fromPos.x);                 
        curveX.AddKey(flytime * 0.5f, toPos.x + randValue);
        curveX.AddKey(flytime, toPos.x);              
        curveY.AddKey(0f, fromPos.y);                 
        curveY.AddKey(flytime, toPos.y);              
        curveZ.AddKey(0f, fromPos.z);                 
        curveZ.AddKey(flytime, toPos.z);              
        AnimationClip theClip = new AnimationClip();
        // Marked legacy so the Animation component can play it under the name "cc".
        theClip.legacy = true;
        theClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curveX);
        theClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curveY);
        theClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curveZ);
        comboTail.GetComponent<Animation>().AddClip(theClip, "cc");

        StartCoroutine(AfterComboTail(flytime, comboTail));
    }

    /// <summary>
    /// One frame later it plays "cc", keeps the trail disabled, waits the flight time, plays the
    /// landing sound and hides the tail object.
    /// </summary>
    private IEnumerator AfterComboTail(float time, Transform comboTail)
    {
        yield return new WaitForSeconds(0);
        comboTail.GetComponent<Animation>().Play("cc");
        TrailRenderer theTrail = comboTail.GetChild(0).GetComponent<TrailRenderer>();
        theTrail.enabled = false;
        yield return new WaitForSeconds(time);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/star_eat");
        comboTail.gameObject.SetActive(false);
    }

    /// <summary>
    /// Converting to Vector2 drops z, so this is the planar distance between the heroes.
    /// </summary>
    public float getHerosDistance(Heros heroA, Heros heroB)
    {
        float dis =  Vector2.Distance(heroA.transform.position, heroB.transform.position);
        return dis;
    }

    /// <summary>
    /// Groups attackers whose planar distance is 7 units or less, launches each group's
    /// AfterMoveAction together and waits between groups. The first hero's group takes every hero
    /// within range, including itself at distance 0. For later heroes, neighbours already grouped
    /// are skipped, and any new ones join the group of the last grouped neighbour found.
    /// </summary>
    public IEnumerator heroAttackFlowControl(List<Heros> heroList, int numberOfToActionHero, bool isActionAgain, bool isCallTeamAttack = false)
    {
        List<List<Heros>> groupHeroList = new List<List<Heros>>();
        float detectDistance = 7f;

        for (int i = 0; i < numberOfToActionHero; i++)
        {
            float curDistance = 0;
            bool isCurrentHeroInGruop = false;
            List<Heros> list = new List<Heros>();
            bool contain = false;
            List<Heros> contain_heroList = new List<Heros>();
            for (int j = 0; j < numberOfToActionHero; j++)
            {
                curDistance = getHerosDistance(heroList[i], heroList[j]);
                if (curDistance <= detectDistance)
                {
                    if (i == 0)
                    {
                        list.Add(heroList[j]);
                    }
                    else
                    {
                        bool canAdd = true;
                        foreach( List<Heros> _heroList in groupHeroList)
                        {
                            if(_heroList.Contains(heroList[j]))
                            {
                                canAdd = false;
                                contain = true;
                                contain_heroList = _heroList;
                                break;
                            }
                        }

                        if(canAdd == true)
                        {
                            list.Add(heroList[j]);
                            if ((int)heroList[j].teamID == (int)currentHeroID)
                            {
                                isCurrentHeroInGruop = true;
                            }
                        }
                    }
                }
            }

            if (contain == true)
            {
                contain_heroList.AddRange(list);
            }
            else
            {
                // A new group that contains the current hero is put first, so it attacks before
                // the others. This flag is set only for heroes after the first.
                if (isCurrentHeroInGruop == true)
                {
                    groupHeroList.Insert(0, list);
                }
                else
                {
                    groupHeroList.Add(list);
                }
            }
        }

        for (int i = 0; i < groupHeroList.Count; i++)
        {
            List<BattleObject> TargetInRangeList = new List<BattleObject>();
            BattleFieldCamera.getInstance().removeAllTarget();

            bool hasMegaHero = false;
            for (int j = 0; j < groupHeroList[i].Count; j++)
            {
                herosAttackingList.Add(groupHeroList[i][j]);
                groupHeroList[i][j].AfterMoveAction(isActionAgain);
                if (groupHeroList[i][j].attackType == Coins.AttackType.MAGE)
                {
                    hasMegaHero = true;
                }
                foreach (BattleObject target in groupHeroList[i][j].getTargetInRange())
                {
                    TargetInRangeList.Add(target);

                }
            }

            // A group with a MAGE waits 2.8 s. Any other group waits 0.7 s plus 0.3 s for each
            // in-range target, summed over members without removing duplicates: two heroes seeing
            // 3 targets each wait 0.7 + 1.8 = 2.5 s.
            float delayTime = 0;
            if (hasMegaHero == true)
            {
                delayTime = 2.8f;
            }
            else
            {
                delayTime = 0.7f + TargetInRangeList.Count * 0.3f;
            }

            

            
            yield return new WaitForSeconds(delayTime);
        }

    }

    public void comboReduce_allMiss()
    {
        comboReduce((int)0);
    }
    /// <summary>
    /// A hit from a monster resets the combo to zero unless it was blocked.
    /// </summary>
    public void comboReduce_monsterAttacked(bool isCri, bool isBlock)
    {
        if (isBlock == false)
        {
            comboReduce((int)0);
        }
    }

    /// <summary>
    /// Records the current accumulateCombo in the max and total statistics before overwriting it,
    /// so every reduction adds the whole prior value to the total. Going from 7 to 3 feeds 7 to
    /// both statistics and shows 3. A negative target is clamped to 0, which resets the combo
    /// display.
    /// </summary>
    public void comboReduce(int toCombo)
    {
        // effect for reduced combo
        AttackEffectController.getInstance().RemoveComboMark();
        
        StatisticController.GetInstance().SetMaxBattleStat(BattleStatName.Max_Number_Of_Accumulated_Combo, accumulateCombo);
        StatisticController.GetInstance().AddToBattleStat(BattleStatName.Total_Combo, accumulateCombo);
        accumulateCombo = toCombo;
        if (accumulateCombo < 0)
        {
            accumulateCombo = 0;
        }
        if (accumulateCombo == 0)
        {
            battleUIController.comboReset();
        }
        else
        {
            battleUIController.reduceCombo(accumulateCombo);
        }
    }

    /// <summary>
    /// Returns true only for an empty attacking list, which is the condition heroAttackControl
    /// polls for.
    /// </summary>
    public ObscuredBool CheckAllFinishedAttack()
    {
        if( herosAttackingList.Count == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any teammate moving faster than 0.25 has its velocity zeroed, and the call returns false at
    /// once, so each call stops at most one hero. With speeds 0.1, 0.5 and 0.8, the first call
    /// stops the second hero, the next call stops the third, and the third call returns true.
    /// </summary>
    public ObscuredBool CheckAllTeamMemeberMoved()
    {
        for (int i = 0; i < herosToActionList.Count; i++)
        {
            if (herosToActionList[i].GetComponent<Rigidbody2D>().velocity.magnitude != 0)
            {
                if (herosToActionList[i].GetComponent<Rigidbody2D>().velocity.magnitude > 0.25f)
                {
                    herosToActionList[i].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    return false;
                }
            }
        }
        return true;
    }
}
