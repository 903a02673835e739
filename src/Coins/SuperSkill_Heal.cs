/*
 * Super skill that heals each hit target by its own recover plus the caster's recover, waits one
 * second, then completes the skill with the same targets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuperSkill_Heal : SuperSkills {

    public override IEnumerator SkillEffectOnBattleObject(List<BattleObject> targetInHit) {
        foreach (var battleObject in targetInHit) {
            battleObject.GetComponent<Coins>().ApplyHeal(battleObject.GetComponent<Coins>().recover + mMaster.recover, true);
        }

        yield return new WaitForSeconds(1);

        CompleteSkill(targetInHit);
    }
}
