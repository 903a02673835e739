/// <summary>
/// Bug status that caps the master's HP through mFPBug and lowers the cap after each hero round,
/// cutting HP down to it. The cap is (1 - times*buffValue/10) of maxHP, never below 1. UpdateStatus
/// is emptied, so it has no countdown here, and uninstall clears mFPBug to 0.
/// </summary>
public class StatusBug : CoinsStatus {

    public int times;
    private float theScale ;
    public float buffValue = 0.5f;

    public StatusBug(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusBug(Coins myMaster, float myBuffValue) {
        mStatus = CoinsStatus.status.Bug;
        mMaster = myMaster;
        buffValue = myBuffValue;
        times = 1;
        theScale = times * buffValue;
    }

    public override void OnStartAction() {
        UpdateStatus();
    }

    public override void OnInstall() {
        base.OnInstall();
    }

    public override void OnUninstall() {
        base.OnUninstall();
        mMaster.mFPBug = 0f;
    }

    /// <summary>
    /// Rebuilds mFPBug from loaded state. Pass i adds i*buffValue to theScale, so times 3 with
    /// buffValue 0.5 adds 0, 0.5 and 1.0. Only the last pass's cap remains.
    /// </summary>
    public void LoadStatusData() {
        for (int i = 0; i < times; i++) {
            float thePriScale = i * buffValue;
            theScale += thePriScale;
            float thePreHp = (1 - theScale / 10) * (float)mMaster.maxHP;
            if (thePreHp < 1) {
                thePreHp = 1;
            }
            mMaster.mFPBug = thePreHp;
        }
    }

    public override void OnEndHeroRound() {
        float preTimes = times * buffValue;
        theScale = preTimes;
        // Example with maxHP 1000 and buffValue 0.5: times 1 gives a cap of 950 and times 2 gives
        // 900. Any HP above the cap is dealt as direct damage, then times grows by one.
        float preHp = (1 - theScale / 10) * (float)mMaster.maxHP;
        if (preHp < 1) {
            preHp = 1;
        }
        mMaster.mFPBug = preHp;
        if (mMaster.mFPBug < mMaster.hP) {
            mMaster.DirectDamage(((float)mMaster.hP - (float)mMaster.mFPBug), true, DamageText.DamageType.NORMAL);
        }

        times++;

    }

    public override void UpdateStatus() {
    }

    public override CoinsStatusData save() {
        CoinsStatusData data = base.save();
        data.f1 = buffValue;
        data.i1 = times;
        data.f2 = theScale;
        return data;
    }

    public override void load(CoinsStatusData data) {
        base.load(data);
        buffValue = data.f1;
        times = data.i1;
        theScale = data.f2;
    }
}
