/*
 * Status that raises its owner's friction by buffValue and, when the owner has a Heros component,
 * clears canFlyMod; uninstall reverses both. A new status uses a friction of 2, a restored one
 * takes buffValue from the saved f1, and UpdateStatus runs at the end of the owner's own rounds.
 */
using UnityEngine;

public class StatusStoppedDark : CoinsStatus
{
	public float buffValue;
	
	public StatusStoppedDark (Coins coin, CoinsStatusData data)
	{
		load (data);
		mMaster = coin;
	}
	
	public StatusStoppedDark (Coins myMaster, int lifeCircle)
	{
		mStatus = status.Stopped_Dark;
		mRemain = lifeCircle;
		// A zero lifetime becomes 1; any other value is kept.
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
