/// <summary>
/// Damage filter by element: hits from the chosen element are multiplied by buffValue, and
/// AllElement matches any attacker whose element isn't NO. The constructor picks the tag.
/// AttackNoDamage blocks every hit, and a buffValue of 0 is tagged ElementNoDamage. It counts down
/// each round end and saves buffValue and element.
/// </summary>
public class StatusElementDeduction : CoinsStatus {
    public float buffValue;
    public Nature.Element element;

    public StatusElementDeduction(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusElementDeduction(Coins myMaster, Nature.Element myElement, float buffValue, int lifeCircle, bool attackNoDamage = false) {
        // The tag alone doesn't change damage for ElementNoDamage, since a 0 buffValue already
        // zeros matching hits. AttackNoDamage is the one tag that OnBeforeAttacked checks.
        if (attackNoDamage)
            mStatus = CoinsStatus.status.AttackNoDamage;
        else if (buffValue == 0)
            mStatus = CoinsStatus.status.ElementNoDamage;
        else
            mStatus = CoinsStatus.status.ElementDamageDown;

        mRemain = lifeCircle;
        mMaster = myMaster;
        this.buffValue = buffValue;

        element = myElement;

    }

    public override void OnInstall() {
        //状态显示
        effect = AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, element);
    }


    public override void OnUninstall() {
        base.OnUninstall();
    }

    public override void OnEndRound() {
        UpdateStatus();
    }

    public override float OnBeforeAttacked(Coins attacker, float attackPoint) {
        if (mStatus == CoinsStatus.status.AttackNoDamage)
            return 0;
        // Example: element E with buffValue 0.5 turns a 100 point hit from an E attacker into 50.
        // An attacker with element NO never matches AllElement.
        if (attacker.element == element)
            attackPoint *= buffValue;
        else if (element == Nature.Element.AllElement && attacker.element != Nature.Element.NO)
            attackPoint *= buffValue;

        return attackPoint;

    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = buffValue;
        data.element = element;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        buffValue = data.f1;
        element = data.element;
    }

}
