/*
 * Runs a support boss that alternates its turns. With no skill charging, it waits out the setup
 * time, marks the skill as charging and moves toward the closest hero, or goes to
 * ProgressMonsterAttack if none is found. On the next turn it fires BurstSkill, which gives an
 * attack-up status to the living monsters within rangeFactor2, and clears the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class Samantha : Boss
{
    #region Monster Action
    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        BattleUIController.getInstance().setMonsterTurn(true);
        yield return new WaitForSeconds(0.5f);
        if (skillInCharge == true)
        {
            BossSkillCharge.gameObject.SetActive(false);
            StartCoroutine(BurstSkill());
            // The flag is cleared right after the burst coroutine starts, so it is already false
            // while the burst plays.
            skillInCharge = false;
        }
        else if (skillInCharge == false)
        {
            // The turn pauses for however many seconds MonsterSkillSetUp returns before charging
            // starts.
            yield return new WaitForSeconds(MonsterSkillSetUp());
            skillInCharge = true;
            SearchCloestHero();
            if (lockon != null)
            {
                BattleUIController.getInstance().setMonsterTurn(true);
                mDisplayController.DisplayCanAttack();
                yield return new WaitForSeconds(0.2f);
                Vector3 moveDir = lockon.transform.position - transform.position;
                Vector2 moveDir2 = new Vector2(moveDir.x, moveDir.y);
                StartCoroutine(MonsterMove(0.1f, moveDir2, false));
            }
            else
            {
				yield return new WaitForSeconds(0.2f);
                StartCoroutine(ProgressMonsterAttack());
            }
        }
    }
    #endregion Monster Action
    #region Skill Range
    protected List<BattleObject> FindMonsterInSkillRange()
    {
        List<Monster> list = mBattleScene.monstersList;
        List<BattleObject> output = new List<BattleObject>();
        foreach (Monster c in list)
        {
            if (c != null && c.enabled && c.surival)
            {
                // Uses rangeFactor2 as the buff radius, with the monster's coin size included in
                // the test.
                if (Ranger.CheckInRange(rangeFactor2, transform.position, c.transform.position, c.coinSize) == true)
                {
                    output.Add(c);
                }
            }
        }
        return output;
    }
    #endregion Skill Range

    #region Burst
    protected override IEnumerator BurstSkill()
    {
        // Targets are captured before the camera delay and the two-second kiss effect.
        List<BattleObject> healList = FindMonsterInSkillRange();
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, healList));

        BossSkillAction.gameObject.SetActive(true);
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Samantha Skills/boss_skill_samantha_charge_kiss");
        yield return new WaitForSeconds(2f);

        foreach (Monster m in healList)
        {
            // Each buff runs as its own coroutine, so all targets are buffed at the same time.
            StartCoroutine(BuffTeam(m));
        }
        yield return new WaitForSeconds(1.5f);
        BossSkillAction.gameObject.SetActive(false);
        EndSelfRound();
    }

    /// <summary>
    /// Shows the Buff_AtkUp effect, reusing an existing child or parenting a new one. After one
    /// second it hides the effect and adds ATKUP with values 3 and 1, so the status lands only
    /// after the visual.
    /// </summary>
    protected IEnumerator BuffTeam(Monster target)
    {
        Transform effect = target.transform.Find("Buff_AtkUp");
        if (effect != null)
        {
            effect.gameObject.SetActive(true);
        }
        else
        {
            effect = SceneResources.GetInstance().GetBuffEffect();
            effect.name = "Buff_AtkUp";
            effect.transform.parent = target.transform;
            effect.localPosition = new Vector3(0f, 0f, 0f);
        }
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Samantha Skills/boss_skill_samantha_buff");
        yield return new WaitForSeconds(1f);
        effect.gameObject.SetActive(false);
        target.AddStatus(this, CoinsStatus.status.AtkUp, new SuperSkillStatus(SuperSkillStatusType.ATKUP, 3, 1f), Nature.Element.NO);
    }
    #endregion Burst
}
