/// <summary>
/// Immunity marker status whose install and uninstall do nothing, not even the base calls. It only
/// counts down at the end of the master's own round.
/// </summary>
public class StatusImmunity : CoinsStatus {
    public StatusImmunity(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusImmunity(Coins myMaster, int lifeCircle) {
        mStatus = CoinsStatus.status.Immunity;
        mRemain = lifeCircle;
        mMaster = myMaster;
    }

    public override void OnInstall() {
    }



    public override void OnUninstall() {
    }
    public override void OnEndSelfRound() {
        UpdateStatus();
    }
}
