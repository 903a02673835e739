/*
 * Status that stops its owner from acting and shows a stun icon while installed, then restores
 * action and hides the icon on uninstall. UpdateStatus runs at the end of the owner's own rounds,
 * and a restored status takes its fields from the saved data.
 */
using UnityEngine;

public class StatusStun : CoinsStatus
{
		public StatusStun (Coins coin, CoinsStatusData data)
		{
				load (data);
				mMaster = coin;
		}
		
		public StatusStun (Coins myMaster, int lifeCircle)
		{
				mStatus = status.Stunned;
				mRemain = lifeCircle;
				mMaster = myMaster;
		}
		
		public override void OnInstall ()
		{
				Heros heroMaster = mMaster.GetComponent<Heros>();
				BattleUIController.getInstance().setIconStun(heroMaster,true);
				heroMaster.canAction = false;
				base.OnInstall ();
		}

		public override void OnUninstall ()
		{
				base.OnUninstall ();
				Heros heroMaster = mMaster.GetComponent<Heros>();
        BattleUIController.getInstance().setIconStun(heroMaster,false);
				heroMaster.canAction = true;
		}
		
		public override void OnEndSelfRound ()
		{
				UpdateStatus();
		}
}
