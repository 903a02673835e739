/// <summary>
/// Scales incoming damage from attackers of one attack type by buffValue, for example 0.5 to halve
/// it, and replays its status effect on each matching hit. It lasts lifeCircle rounds, counting at
/// the end of every round, and saves buffValue in f1 and the type in attackType.
/// </summary>
public class StatusAttackTypeDeduction : CoinsStatus {
    public float buffValue;
    public Coins.AttackType attackType;

    public StatusAttackTypeDeduction(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusAttackTypeDeduction(Coins myMaster, Coins.AttackType myAttackType, float buffValue, int lifeCircle) {
        mStatus = CoinsStatus.status.AttackTypeDamageDown;
        mRemain = lifeCircle;
        mMaster = myMaster;
        this.buffValue = buffValue;

        attackType = myAttackType;

    }

    public override void OnInstall() {
        // Assigns effect straight from PlayStatusEffect instead of calling base.OnInstall, casting
        // the attack type to an element for the effect.
        effect = AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, (Nature.Element)attackType);


    }


    public override void OnUninstall() {
        base.OnUninstall();

    }

    public override void OnEndRound() {
        UpdateStatus();
    }

    public override float OnBeforeAttacked(Coins attacker, float attackPoint) {

        // Example: buffValue 0.7 and a 100 point hit of the matching type return 70. Other types
        // pass through unchanged.
        if (attacker.attackType == attackType) {
            AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, (Nature.Element)attackType);
            return attackPoint * buffValue;
        }

        return attackPoint;

    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = buffValue;
        data.attackType = attackType;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        buffValue = data.f1;
        attackType = data.attackType;
    }
}
