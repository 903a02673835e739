/// <summary>
/// Miss status that lowers the master's mPassiveAttackHitPercent by missPercent while installed and
/// restores it on uninstall. It counts down at the end of the master's own rounds.
/// </summary>
public class StatusMissAttack : CoinsStatus {
    private float missPercent;

    public StatusMissAttack(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusMissAttack(Coins myMaster, float param, int lifeCircle) {
        mStatus = CoinsStatus.status.MissAttack;
        mRemain = lifeCircle;
        mMaster = myMaster;
        missPercent = param;
    }

    public override void OnInstall() {
        mMaster.showStatusIcon(theStatus);
        // Paired with the add in OnUninstall. For example, 0.3 takes 1.0 to 0.7 and back, so
        // stacked instances cancel out one by one.
        mMaster.mPassiveAttackHitPercent -= missPercent;//命中率减少

        base.OnInstall();
    }

    public override void OnUninstall() {
        base.OnUninstall();
        mMaster.mPassiveAttackHitPercent += missPercent;//命中率恢复
    }

    public override void OnEndSelfRound() {
        UpdateStatus();
    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = missPercent;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        missPercent = data.f1;
    }
}
