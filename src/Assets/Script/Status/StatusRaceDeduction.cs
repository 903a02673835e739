/// <summary>
/// Multiplies damage from attackers of one race by buffValue and replays the status effect on each
/// such hit. It counts down at every round end and saves buffValue in f1 and the race in race.
/// </summary>
public class StatusRaceDeduction : CoinsStatus {
    public float buffValue;
    public Coins.Race race;

    public StatusRaceDeduction(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusRaceDeduction(Coins myMaster, Coins.Race myRace, float buffValue, int lifeCircle) {
        mStatus = CoinsStatus.status.RaceDamageDown;
        mRemain = lifeCircle;
        mMaster = myMaster;
        this.buffValue = buffValue;

        race = myRace;

    }

    public override void OnInstall() {
        // Assigns effect directly instead of calling base.OnInstall, using element NO for the
        // effect.
        effect = AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, Nature.Element.NO);
    }


    public override void OnUninstall() {
        base.OnUninstall();

    }

    public override void OnEndRound() {
        UpdateStatus();
    }

    public override float OnBeforeAttacked(Coins attacker, float attackPoint) {

        // Example: buffValue 0.5 and a 200 point hit from that race return 100. Other races pass
        // through unchanged.
        if (attacker.race == race) {
            AttackEffectController.getInstance().PlayStatusEffect(mStatus, mMaster, Nature.Element.NO);
            return attackPoint * buffValue;
        }

        return attackPoint;

    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = buffValue;
        data.race = race;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        buffValue = data.f1;
        race = data.race;
    }
}
