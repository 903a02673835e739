/// <summary>
/// Poison that deals posionDamage as direct damage at the end of each of the master's own rounds
/// while it survives, then counts down.
/// </summary>
public class StatusPoison : CoinsStatus {
    public float posionDamage;

    public StatusPoison(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusPoison(Coins myMaster, float theDamage, int lifeCircle) {
        mStatus = CoinsStatus.status.Posion;
        mRemain = lifeCircle;
        mMaster = myMaster;
        // The damage is stored already scaled, so 100 becomes 70. load restores f1 as it is, so a
        // reload does not scale it again.
        posionDamage = theDamage * 0.7f;
    }

    public override void OnEndSelfRound() {
        if (mMaster.surival) {
            mMaster.DirectDamage(posionDamage, true, DamageText.DamageType.NORMAL);
            UpdateStatus();
        }
    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = posionDamage;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        posionDamage = data.f1;
    }
}
