/*
 * Defines a fire dragon boss part that takes damage only from PROPS hits and attacks in two
 * phases. In the charging phase it picks a target, plays a charge effect, places a circular skill
 * range on the target and shows it. The charge is released at once if no remaining rounds are
 * left. Otherwise it is released on the next turn, splitting data_partParam.damage evenly among
 * the heroes inside the circle. A dead part that is still charging releases its charge at the
 * start of its round. On death it hides its HP bar and removes all statuses from its owning boss.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class FireDragonPart : HunterBossPart
{
    public override void BossSetPart(Monster mBoss)
    {
        (mBoss as CommonBoss).setHunterBossPart(this);
        AddStatus(this, CoinsStatus.status.AttackNoDamage, 99999);

        gameObject.SetActive(true);

        // The circle size comes from data_partParam.size. Its position is set later, when a target
        // is chosen.
        skillRange = getSkillRange_Circle(data_partParam.size);
        collider.enabled = true;
    }

    public override int Attacked_SuperSkill(Nature.Element element, Coins from, float attackPoint, bool isCri, bool isBlock, bool countCombo, bool fixDamage, bool reaction)
    {
        attackPoint = 0;
        return base.Attacked_SuperSkill(element, from, attackPoint, isCri, isBlock, countCombo, fixDamage, reaction);
    }

    public override void Attacked(Nature.Element element, ObscuredFloat attackPoint, bool isCri = false, bool isBlock = false, bool countCombo = true)
    {
        attackPoint = 0;
        base.Attacked(element, attackPoint, isCri, isBlock, countCombo);
    }

    public override ObscuredInt _Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NONE, Nature.Element fromElement = Nature.Element.NO, Coins from = null, bool countCombo = true, bool ignoreStatus = false)
    {
        // Unlike the coral crab part, a PROPS hit here does not turn off the collider or change
        // the shape.
        if (damageType == DamageText.DamageType.PROPS)
        {
            ignoreStatus = true;
        }
        else
        {
            attackPoint = 0;
        }
        return base._Damage(attackPoint, damageType, fromElement, from, countCombo, ignoreStatus);
    }

    public override void StartSelfRound()
    {
        // A destroyed part that was charging still fires its pending attack before the base round
        // logic runs.
        if (!surival && charging_part)
        {
            StartCoroutine(MonsterAction());
        }
        base.StartSelfRound();
    }

    protected override IEnumerator MonsterAction(bool isActionAgain = false)
    {
        yield return new WaitForSeconds(0.5f);
        // charging_part switches the part between the charge phase and the release phase.
        if (!charging_part)
        {
            charging_part = true;
            BattleObject target = getSearchTarget(data_partParam.action1);
            yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, target.transform) + 1f);

            attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), transform);
            yield return new WaitForSeconds(1.5f);

            skillRange.position = target.transform.position;
            showSkillRange(skillRange, charging_part);
            ResetRemainSkillCD();

            // If rounds remain, the charge waits for a later turn. Otherwise it is released in
            // this same turn.
            if (mRemainRound >= 1)
            {
            }
            else
            {
                yield return new WaitForSeconds(0.5f);

                charging_part = false;
                ReleaseAllAim();
                var targetList = CheckObjectInRange();
                yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1.0f);

                // Example: damage 300 with 3 heroes in range deals 100 to each.
                float dmg = data_partParam.damage / targetList.Count;
                damageHero(targetList, dmg, data_partParam);
                // Called again now that charging_part is false, after the damage is applied.
                showSkillRange(skillRange, charging_part);
            }
        }
        else
        {
            charging_part = false;
            ReleaseAllAim();
            var targetList = CheckObjectInRange();
            yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1.0f);

            float dmg = data_partParam.damage / targetList.Count;
            damageHero(targetList, dmg, data_partParam);
            showSkillRange(skillRange, charging_part);
        }
        yield return new WaitForSeconds(0.5f);
        // The base action runs after both branches, once the phase has finished.
        yield return base.MonsterAction(isActionAgain);
    }

    protected override List<BattleObject> CheckObjectInRange()
    {
        // Checks only heroes against the circle centred where the charge was placed.
        return checkObjectInRange_Circle(skillRange, GetHeroInBattleObject());
    }

    protected override void AfterKilled()
    {
        setPartShape(shapeID, surival);
        HpBar.gameObject.SetActive(false);
        // Clears statuses on the owning boss, not on this part.
        mBoss.removeAllStatus();
    }
}
