/// <summary>
/// Lowers the master's statusDefenceFactor by buffValue for lifeCircle rounds and shows its status
/// icon on install. It counts down at the end of every round.
/// </summary>
public class StatusDefDownBuff : CoinsStatus {
    public float buffValue;

    public StatusDefDownBuff(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusDefDownBuff(Coins myMaster, float buffValue, int lifeCircle) {
        mStatus = CoinsStatus.status.DefDown;
        mRemain = lifeCircle;
        mMaster = myMaster;
        this.buffValue = buffValue;
    }

    public override void OnInstall() {
        base.OnInstall();

        mMaster.showStatusIcon(theStatus);
        // Uninstall adds back exactly buffValue, so stacked instances restore independently. For
        // example, 0.2 takes a factor of 1.0 to 0.8 and back.
        mMaster.statusDefenceFactor -= buffValue;
    }


    public override void OnUninstall() {
        base.OnUninstall();

        mMaster.statusDefenceFactor += buffValue;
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
