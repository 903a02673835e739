/// <summary>
/// Sets the coin's statusHealSuckDown to downValue on install and back to 0 on uninstall. Unlike
/// the additive buffs, this assigns the value rather than adding to it, and uninstall writes 0
/// instead of restoring whatever was there before. The countdown advances in OnEndRound, and
/// downValue is saved and loaded through f1.
/// </summary>
public class StatusHealSuckDown : CoinsStatus {
    public float downValue;
    public StatusHealSuckDown(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusHealSuckDown(Coins myMaster, float downValue, int lifeCircle) {
        mStatus = CoinsStatus.status.HealSuckDown;
        mRemain = lifeCircle;
        mMaster = myMaster;
        this.downValue = downValue;
    }

    public override void OnInstall() {
        base.OnInstall();
        mMaster.statusHealSuckDown = downValue;
    }


    public override void OnUninstall() {
        base.OnUninstall();
        mMaster.statusHealSuckDown = 0f;
    }

    public override void OnEndRound() {
        UpdateStatus();
    }
    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = downValue;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        downValue = data.f1;
    }
}
