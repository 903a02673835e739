/*
 * Makes a boss part that takes no damage from ordinary hits and can only be hurt by PROPS damage.
 * A PROPS hit turns off its collider and marks it hurt. On its next cooldown step it switches to
 * shape 1, starts a 10-round countdown if it was still in shape 0, and asks the owning CommonBoss
 * to check the coral crab status. Each self round lowers the countdown unless the part is stunned
 * or frozen. At zero the part resets to shape 0 and adds the hunting status to its owner.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoralCrabPart : HunterBossPart
{
    private bool hurt;

    /// <summary>
    /// Registers with the owning CommonBoss (flag true), gives itself AttackNoDamage for 99999
    /// rounds, then shows itself.
    /// </summary>
    public override void BossSetPart(Monster mBoss)
    {
        (mBoss as CommonBoss).setHunterBossParts(this, true);
        AddStatus(this, CoinsStatus.status.AttackNoDamage, 99999);
        gameObject.SetActive(true);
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

    /// <summary>
    /// PROPS damage keeps its attack point and skips status checks, so AttackNoDamage does not
    /// block it. The collider stays off until ResetPart turns it back on.
    /// </summary>
    public override ObscuredInt _Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NONE, Nature.Element fromElement = Nature.Element.NO, Coins from = null, bool countCombo = true, bool ignoreStatus = false)
    {
        if (damageType == DamageText.DamageType.PROPS)
        {
            collider.enabled = false;
            hurt = true;
            ignoreStatus = true;
        }
        else
        {
            attackPoint = 0;
        }
        return base._Damage(attackPoint, damageType, fromElement, from, countCombo, ignoreStatus);
    }

    protected override IEnumerator SkillCDAction()
    {
        // The hurt flag is used once, then cleared below.
        if (hurt)
        {
            BattleFieldCamera.getInstance().removeAllTarget();
            // The countdown is set only when leaving shape 0, so further hits while already in
            // shape 1 do not restart it.
            if (shapeID == 0)
            {
                SetRemainRound(10);
            }
            shapeID = 1;
            setPartShape(shapeID, surival);
            (mBoss as CommonBoss).CheckIsRemoveCoralCrabStatus();
            hurt = false;
            yield return new WaitForSeconds(BattleFieldCamera.getInstance().focusMonsterAction(mBoss) + 1.0f);
        }
        yield return base.SkillCDAction();
    }

    public override void StartSelfRound()
    {
        // Example: after a hit, 10 rounds with no stun or freeze bring the countdown from 10 to 0.
        // A stunned or frozen round leaves it unchanged.
        if (!CheckStatus(CoinsStatus.status.Stunned) && !CheckStatus(CoinsStatus.status.Frozen) && mRemainRound > 0)
        {
            mRemainRound = mRemainRound - 1;
            mDisplayController.UpdateRemainRound(mRemainRound);
        }
        if (mRemainRound == 0)
        {
            StartMonsterAction();
        }
        else
        {
            StartCoroutine(SkillCDAction());
        }
    }

    public override void StartMonsterAction()
    {
        // The reset comes before the round ends, so the part is back in shape 0 with a 99999
        // countdown before the owner gets its status.
        ResetPart();
        EndSelfRound();
        (mBoss as CommonBoss).AddHuntingBossSelfStatus();
    }

    public override void ResetPart()
    {
        base.ResetPart();
        shapeID = 0;
        setPartShape(shapeID, surival);
        collider.enabled = true;
        SetRemainRound(99999);
    }

    protected override void AfterKilled()
    {
        // Only refreshes the shape to match the part's current survival state.
        setPartShape(shapeID, surival);
    }
}
