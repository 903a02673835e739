/*
 * Status that blocks its owner's actions and halts its movement on install, then allows action
 * again on uninstall; UpdateStatus runs at the end of the owner's own rounds.
 */
using UnityEngine;

public class StatusheartControl : CoinsStatus
{
		public StatusheartControl (Coins coin, CoinsStatusData data)
		{
				load (data);
				mMaster = coin;
		}
		
		public StatusheartControl (Coins myMaster, int lifeCircle)
		{
				mStatus = status.heartControl;
				mRemain = lifeCircle;
				mMaster = myMaster;
		}
		
		public override void OnInstall ()
		{
		    Heros heroMaster = mMaster.GetComponent<Heros>();

				heroMaster.canAction = false;
				// Movement is halted only on install; uninstall does not restart it.
				heroMaster.stopMove();
				base.OnInstall ();
		}

		public override void OnUninstall ()
		{
				base.OnUninstall ();
   			Heros heroMaster = mMaster.GetComponent<Heros>();
				heroMaster.canAction = true;
		}
		
		public override void OnEndSelfRound ()
		{
				UpdateStatus ();
		}
}
