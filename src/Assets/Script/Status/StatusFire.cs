/// <summary>
/// Burning status that deals a fixed 200 direct damage at the end of each of the master's own
/// rounds while the master survives, then counts down.
/// </summary>
public class StatusFire : CoinsStatus {
    public float damage;

    public StatusFire(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusFire(Coins myMaster, int lifeCircle) {
        mStatus = CoinsStatus.status.Fire;
        damage = 200f;
        mRemain = lifeCircle;
        mMaster = myMaster;
    }

    public override void OnEndSelfRound() {
        // A dead master takes no damage, and the countdown does not advance.
        if (mMaster.surival) {
            mMaster.DirectDamage(damage, true, DamageText.DamageType.NORMAL);
            UpdateStatus();
        }
    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = damage;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        damage = data.f1;
    }
}
