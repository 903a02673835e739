/*
 * Lets a limited number of hits on the boss through at 1 damage each. BeforeAttacked clamps the
 * damage and AfterAttacked spends one charge, and the counter refills at the end of the boss's own
 * round. The save methods keep the remaining charge count so a reload restores it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CommonBoss : Monster
{
	protected void setup_CountingShield(CommonBoss_CountingShieldData data)
	{
		data_CountingShield = data;
		curCount = data.count;
	}
	public void EndSelfRound_CountingShield()
	{
		//設定為回合後就回復狀態
		if (data_CountingShield.resetEndRound == 1 || curCount == 0)
		{
			curCount = data_CountingShield.count;
		}
	}

	private ObscuredFloat BeforeAttacked_CountingShield(Coins from, ObscuredFloat attackPoint, bool isSuperSkill, Nature.Element element)
	{
		if (curCount > 0)
		{
			attackPoint = 1;
		}
		return attackPoint;
	}

	private void AfterAttacked_CountingShield()
	{
		if (curCount > 0)
		{
			curCount--;
		}
	}

	public CommonBossData getSave_CountingShield()
	{
		CommonBossData data = new CommonBossData();
		data.fList1 = new List<float>();
		// The count is stored as a float in fList1[0], and loadSave_CountingShield casts it back
		// to int.
		data.fList1.Add(curCount);
		return data;
	}

	public void loadSave_CountingShield(CommonBossData data)
	{
		curCount = (int)data.fList1[0];
	}
}
