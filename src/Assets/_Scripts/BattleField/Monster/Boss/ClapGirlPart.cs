/*
 * A boss part that takes no damage itself and forwards ordinary damage to its main part. When set
 * up, it registers with mainPart, gains a no-damage status, and appears at startPoint. Damage from
 * super skills and from normal attacks is zeroed. Direct damage of type DAMAGE is passed on to the
 * main part, while other types are zeroed. When killed, it switches to shape 1 and hides its HP
 * bar.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class ClapGirlPart : HunterBossPart {

    public Transform startPoint;
    public ClapGirlPartController mainPart;

    public override void BossSetPart(Monster mBoss) {
        mainPart.setHunterBossParts(this);
        // Adds the AttackNoDamage status with a duration of 99999, which keeps it in place for
        // practically the whole battle.
        AddStatus(this, CoinsStatus.status.AttackNoDamage, 99999, 0);
        gameObject.SetActive(true);
        transform.position = startPoint.position;
    }

    // remove damage from parts	
    public override int Attacked_SuperSkill(Nature.Element element, Coins from, float attackPoint, bool isCri, bool isBlock, bool countCombo, bool fixDamage, bool reaction) {
        // The hit still goes through the base logic, but with zero damage.
        attackPoint = 0;
        return base.Attacked_SuperSkill(element, from, attackPoint, isCri, isBlock, countCombo, fixDamage, reaction);
    }
    public override void Attacked(Nature.Element element, ObscuredFloat attackPoint, bool isCri=false, bool isBlock=false, bool countCombo=true) {
        attackPoint = 0;
        base.Attacked(element, attackPoint, isCri, isBlock, countCombo);
    }
    public override float DirectDamage(float attackPoint, bool gainSp=true, DamageText.DamageType damageType=DamageText.DamageType.DAMAGE) {
        // Only plain DAMAGE is forwarded to the main part, with the camera focusing on it; the
        // part's own base call still receives the unzeroed amount in that case.
        if (damageType == DamageText.DamageType.DAMAGE) {
            BattleFieldCamera.getInstance().objectAttack(mainPart.transform);
            mainPart.partsAttacked(attackPoint, damageType);
        } else {
            attackPoint = 0;
        }
        return base.DirectDamage(attackPoint, gainSp, damageType);
    }
    public override void StartSelfRound () {
        // The remaining-round count is reset to 99999 before each round starts.
        mRemainRound = 99999;
        base.StartSelfRound();
    }
    public override void EndSelfRound(){
        base.EndSelfRound();
    }
	
    protected override IEnumerator MonsterAction(bool isActionAgain = false) {
        // Adds a half-second pause before the inherited action runs.
        yield return new WaitForSeconds(0.5f);
        yield return base.MonsterAction(isActionAgain);
    }	
    protected override void AfterKilled () {
        // On death the part switches to shape 1 and hides its HP bar.
        setPartShape(1);
        HpBar.gameObject.SetActive(false);
    }
}
