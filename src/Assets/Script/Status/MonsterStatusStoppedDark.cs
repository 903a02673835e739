/// <summary>
/// Dark stop status for a coin. While installed, it raises the master's mCoinStatuFriction by
/// buffValue and, for a Heros, switches canFlyMod off; uninstall undoes both. It counts down
/// through UpdateStatus at the end of the master's own round, and buffValue goes through f1 on save
/// and load.
/// </summary>
public class MonsterStatusStoppedDark : CoinsStatus {
    public float buffValue;

    public MonsterStatusStoppedDark(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public MonsterStatusStoppedDark(Coins myMaster, int lifeCircle) {
        mStatus = CoinsStatus.status.Stopped_Dark;
        mRemain = lifeCircle;
        // A lifeCircle of 0 falls back to 3 rounds. The friction buff is fixed at 2, so install
        // adds 2 and uninstall takes the same 2 away.
        if (mRemain == 0) {
            mRemain = 3;
        }
        mMaster = myMaster;
        buffValue = 2f;
        
    }
    public override void OnEndSelfRound() {
        UpdateStatus();
    }

    public override void OnInstall() {
        mMaster.mCoinStatuFriction +=buffValue;

        if( mMaster.GetComponent<Heros>()!=null ){
            Heros e = mMaster.GetComponent<Heros>();
            e.canFlyMod = false;
        }

        base.OnInstall();
    }



    public override void OnUninstall() {
        base.OnUninstall();
        mMaster.mCoinStatuFriction -=buffValue;

        if( mMaster.GetComponent<Heros>()!=null ){
            Heros e = mMaster.GetComponent<Heros>();
            e.canFlyMod = true;
        }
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
