/*
 * Status that shows a skip-skill icon for its owner in the battle UI while installed, hides it
 * again on uninstall, and calls UpdateStatus at the end of each of the owner's own rounds.
 */
using UnityEngine;

public class StatusSkipSkill : CoinsStatus
{
	public StatusSkipSkill(Coins coin, CoinsStatusData data)
	{
		load (data);
		mMaster = coin;
	}

	public StatusSkipSkill(Coins myMaster, int lifeCircle)
	{
		mStatus = status.SkipSkill;
		mRemain = lifeCircle;
		mMaster = myMaster;
	}

	public override void OnInstall ()
	{
		BattleUIController.getInstance().setIconSkipSkill(mMaster as Heros,true);
		base.OnInstall();
	}
	
	public override void OnUninstall()
	{
		BattleUIController.getInstance().setIconSkipSkill(mMaster as Heros,false);
		base.OnUninstall();
	}

	public override void OnEndSelfRound ()
	{
		UpdateStatus();
	}

}
