/*
 * A boss that alternates between two kinds of turn using skillInCharge. On one turn it runs the
 * skill setup, marks the skill as charging, and then moves toward the nearest hero or attacks. On
 * the next turn it releases a burst that heals every living, enabled monster in range by five
 * times its attack. Each healed monster shows a heal effect for one second before the heal is
 * applied.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class Carlo : Boss {

    protected override IEnumerator MonsterAction(bool isActionAgain = false) {
        BattleUIController.getInstance().setMonsterTurn(true);
        yield return new WaitForSeconds(0.5f);
        // The else branch is simply the not-charging case, so every turn either releases the
        // charged skill or starts a new charge.
        if (skillInCharge) {
            BossSkillCharge.gameObject.SetActive(false);
            StartCoroutine(BurstSkill());
            skillInCharge = false;
        } else if (!skillInCharge) {
            yield return new WaitForSeconds(MonsterSkillSetUp());
            skillInCharge = true;
            SearchCloestHero();
            if (lockon != null) {
                BattleUIController.getInstance().setMonsterTurn(true);
                mDisplayController.DisplayCanAttack();
                yield return new WaitForSeconds(0.2f);
                Vector3 moveDir = lockon.transform.position - transform.position;
                Vector2 moveDir2 = new Vector2(moveDir.x, moveDir.y);
                StartCoroutine(MonsterMove(0.1f, moveDir2));
            } else {
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(ProgressMonsterAttack());
            }	
        }
    }

    #region SkillData

    protected List<BattleObject> FindMonsterInSkillRange () {
        List<Monster> monsterList = mBattleScene.monstersList;
        List<BattleObject> targetList = new List<BattleObject>();
        foreach(Monster mon in monsterList) {
            // check Super Skill Range
            if (mon != null && mon.enabled && mon.surival) {
                //check Range
                if (Ranger.CheckInRange(rangeFactor2, transform.position, mon.transform.position, mon.coinSize)) {
                    // Monsters only need to be non-null, enabled and alive; their active state is
                    // not checked.
                    targetList.Add(mon);
                }
            }
        }
        return targetList;		
    }

    protected override IEnumerator BurstSkill () {
        List<BattleObject> healList = FindMonsterInSkillRange();
        // The heal list is taken before the camera wait, so the monsters healed are the ones that
        // were in range at the start of the burst.
        yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, healList));	
        BossSkillAction.gameObject.SetActive(true);		
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Carol Skills/boss_skill_carol_charge");
        yield return new WaitForSeconds(2f);
        // Each heal runs as its own coroutine, so all targets heal in parallel; the 1.5 s wait
        // below covers their one-second effect.
        foreach(Monster mon in healList) {
            StartCoroutine(HealTeam(mon));
        }
        yield return new WaitForSeconds(1.5f);
        BossSkillAction.gameObject.SetActive(false);
        EndSelfRound();
    }
    protected IEnumerator HealTeam (Monster target) {
        // Reuses an existing child named "Heal_Effect" if there is one; otherwise takes a new
        // effect from scene resources, names it, and parents it at the target's centre so later
        // heals find it.
        Transform effect = target.transform.Find("Heal_Effect");
        if (effect != null) {
            effect.gameObject.SetActive(true);
        } else {
            effect = SceneResources.GetInstance().GetHealEffect();
            effect.name = "Heal_Effect";
            effect.transform.parent = target.transform;
            effect.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Carol Skills/boss_skill_carol_heal");

        yield return new WaitForSeconds(1f);
        effect.gameObject.SetActive(false);
        // The heal amount is attack * 5, applied only after the effect has been hidden.
        target.ApplyHeal(attack * 5f);
    }
    #endregion
}
