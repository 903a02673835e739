/*
 * Flower powder status that sets the master's mFPAtk and mFPDef multipliers to buffValue while
 * installed and resets both to 1 on uninstall. UpdateStatus is overridden empty, so OnStartAction
 * never counts it down here.
 */
using UnityEngine;

public class StatusFlowerPowder : CoinsStatus {
    public float buffValue;

    private Transform effect;

    public StatusFlowerPowder(Coins coin, CoinsStatusData data) {
        load(data);
        mMaster = coin;
    }

    public StatusFlowerPowder(Coins myMaster, float buffValue) {
        mStatus = CoinsStatus.status.FlowerPowder;
        mMaster = myMaster;
        this.buffValue = buffValue;
    }

    public override void OnStartAction() {
        UpdateStatus();
    }

    public override void OnInstall() {
        base.OnInstall();
        // These are plain assignments, not stacking: a second instance overwrites the first, and
        // uninstalling either one restores 1.
        mMaster.mFPAtk = buffValue;
        mMaster.mFPDef = buffValue;
    }

    public override void OnUninstall() {
        base.OnUninstall();
        mMaster.mFPAtk = 1f;
        mMaster.mFPDef = 1f;
    }

    public override void UpdateStatus() {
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
