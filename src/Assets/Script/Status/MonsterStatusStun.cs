/// <summary>
/// Stun status tagged Stunned. It installs and uninstalls only through the base class and counts
/// down via UpdateStatus at the end of the master's own round.
/// </summary>
public class MonsterStatusStun : CoinsStatus {
    public MonsterStatusStun(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public MonsterStatusStun(Coins myMaster, int lifeCircle) {
        mStatus = CoinsStatus.status.Stunned;
        mRemain = lifeCircle;
        mMaster = myMaster;
    }

    public override void OnInstall() {
        Monster monster = mMaster.gameObject.GetComponent<Monster>();
        base.OnInstall();
    }

    public override void OnUninstall() {
        base.OnUninstall();
    }
    public override void OnEndSelfRound() {
        UpdateStatus();
    }
}
