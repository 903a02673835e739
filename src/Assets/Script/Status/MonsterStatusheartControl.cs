/// <summary>
/// heartControl status with no effect beyond the base install and uninstall. It counts down through
/// UpdateStatus when the master's own round ends.
/// </summary>
public class MonsterStatusheartControl : CoinsStatus {
    public MonsterStatusheartControl(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public MonsterStatusheartControl(Coins myMaster, int lifeCircle) {
        mStatus = CoinsStatus.status.heartControl;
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
