/// <summary>
/// Raises the master's statusDefenceFactor by buffValue for lifeCircle rounds and shows its status
/// icon on install. It counts down at the end of every round.
/// </summary>
public class StatusDefUpBuff : CoinsStatus {
    private float buffValue;

    public StatusDefUpBuff(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusDefUpBuff(Coins myMaster, float buffValue, int lifeCircle) {
        mStatus = CoinsStatus.status.DefUp;
        mRemain = lifeCircle;
        mMaster = myMaster;
        this.buffValue = buffValue;
    }

    public override void OnInstall() {
        base.OnInstall();

        mMaster.showStatusIcon(theStatus);
        // Uninstall subtracts exactly buffValue, so stacked instances undo independently. For
        // example, 0.3 takes a factor of 1.0 to 1.3 and back.
        mMaster.statusDefenceFactor += buffValue;
    }


    public override void OnUninstall() {
        base.OnUninstall();

        mMaster.statusDefenceFactor -= buffValue;
    }

    public override void OnEndRound() {
        UpdateStatus();
    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = buffValue;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        buffValue = data.f1;
    }

}
