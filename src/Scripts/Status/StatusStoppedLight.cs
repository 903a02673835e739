/*
 * Status that adds buffValue to its owner's friction and, for owners with a Heros component,
 * clears canFlyMod until uninstall undoes both. A new status uses a friction of 2, a restored one
 * reads buffValue back from f1, and each end of the owner's own round calls UpdateStatus.
 */
using UnityEngine;

public class StatusStoppedLight : CoinsStatus
{
	public float buffValue;
	
	public StatusStoppedLight (Coins coin, CoinsStatusData data)
	{
		load (data);
		mMaster = coin;
	}
	
	public StatusStoppedLight (Coins myMaster, int lifeCircle)
	{
		mStatus = status.Stopped_Light;
		mRemain = lifeCircle;
		// A zero lifetime is raised to 1; other values stay as given.
		if (mRemain == 0) {
			mRemain = 1;
		}
		mMaster = myMaster;
		this.buffValue = 2f;
	}
	
	public override void OnEndSelfRound ()
	{
		UpdateStatus ();
	}
	
	public override void OnInstall ()
	{
		mMaster.mCoinStatuFriction += buffValue;
		if (mMaster.GetComponent<Heros>()!= null) {
			Heros h = mMaster.GetComponent<Heros>();
			h.canFlyMod = false;
		}
		base.OnInstall ();
	}
	
	public override void OnUninstall ()
	{
		base.OnUninstall ();
		mMaster.mCoinStatuFriction -= buffValue;
		if (mMaster.GetComponent<Heros>()!= null) {
			Heros h = mMaster.GetComponent<Heros>();
			h.canFlyMod = true;
		}
	}
	
	
	public override CoinsStatusData save ()
	{
		CoinsStatusData data = base.save ();
		data.f1 = buffValue;			
		return data;
	}
	
	public override void load (CoinsStatusData data)
	{
		base.load (data);
		this.buffValue = data.f1;
	}
}
