/// <summary>
/// Bleeding status. At the end of each of the master's own rounds, it deals 1% of missing HP as
/// direct damage. While installed, it multiplies any healing by healDownPercent.
/// </summary>
public class StatusBleeding : CoinsStatus {
    private float damagePercent;//自然流失伤害
    private float healDownPercent;//降低回复


    public StatusBleeding(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusBleeding(Coins myMaster, float param1, float param2, int lifeCircle) {
        mStatus = CoinsStatus.status.Bleeding;
        mRemain = lifeCircle;
        mMaster = myMaster;

        damagePercent = 0.01f;
        // The damage rate is fixed at 0.01 whatever param1 is. param2 becomes the heal multiplier,
        // so 0.5 halves every heal.
        healDownPercent = param2;
    }
    public override void OnInstall() {
        base.OnInstall();

    }


    public override float OnBeforeHeal(float healingValue) {

        healingValue *= healDownPercent;
        return healingValue;
    }

    public override void OnUninstall() {
        base.OnUninstall();
    }
    public override void OnEndSelfRound() {
        if (mMaster.surival) {
            // Example: maxHP 1000 and hP 400 leave 600 missing, so 6 damage; at full HP it deals
            // 0. A dead master also skips the countdown.
            float losinghp = ((float)mMaster.maxHP - mMaster.hP) * damagePercent;

            mMaster.DirectDamage(losinghp, true, DamageText.DamageType.NORMAL);
            UpdateStatus();
        }

    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = damagePercent;
        data.f2 = healDownPercent;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        damagePercent = data.f1;
        healDownPercent = data.f2;
    }
}
