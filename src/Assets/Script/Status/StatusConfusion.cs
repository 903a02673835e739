/// <summary>
/// Confusion status with only base install and uninstall behaviour. It counts down through
/// UpdateStatus at the end of each of the master's own rounds.
/// </summary>
public class StatusConfusion : CoinsStatus {
    public StatusConfusion(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusConfusion(Coins myMaster, int lifeCircle) {
        mStatus = CoinsStatus.status.Confusion;
        mRemain = lifeCircle;
        mMaster = myMaster;
    }

    public override void OnInstall() {
        base.OnInstall();
    }



    public override void OnUninstall() {
        base.OnUninstall();
    }
    public override void OnEndSelfRound() {
        UpdateStatus();
    }
}
