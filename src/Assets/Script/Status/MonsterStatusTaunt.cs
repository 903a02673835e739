/// <summary>
/// Taunt status that points the taunted Monster's linktarget at the coin that applied it. It counts
/// down at the end of every round, not only the master's own.
/// </summary>
public class MonsterStatusTaunt : CoinsStatus {
    public MonsterStatusTaunt(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public MonsterStatusTaunt(Coins myMaster, Coins adder, int lifeCircle)
    {
        // It starts at 3 rounds whatever lifeCircle is passed. The master must be a Monster, or
        // the as-cast yields null.
        mStatus = CoinsStatus.status.Taunt;
        mRemain = 3;
        mMaster = myMaster;//被嘲讽的简直

        (mMaster as Monster).linktarget = adder;//给嘲讽的人
    }

    public override void OnInstall() {
        base.OnInstall();
    }

    public override void OnUninstall() {
        base.OnUninstall();
    }

    public override void OnEndRound() {
        UpdateStatus();
    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
    }
}
