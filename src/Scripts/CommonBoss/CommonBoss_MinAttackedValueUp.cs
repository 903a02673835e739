/*
 * Raises the boss's attack, defense and recovery at the end of its round when the HP it lost stays
 * below a share of its max HP. A snapshot of HP is taken before each hit, and the end-of-round
 * check compares it with current HP.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public partial class CommonBoss : Monster
{
	protected void setup_MinAttackedValueUp(CommonBoss_BuffData data)
	{
		data_MinAttackedValueUp = data;
		lostHp = 0;
		beforeAtkedHp = mHP;
	}

	protected IEnumerator action_MinAttackedValueUp(object data)
	{
		data_MinAttackedValueUp = data as CommonBoss_BuffData;
		yield return new WaitForSeconds(0.5f);
	}
	protected void BeforeAttacked_MinAttackedValueUp()
	{
		// Each hit overwrites the snapshot, so the measured loss starts from just before the most
		// recent hit.
		beforeAtkedHp = hP;
	}

	protected void AfterAttacked_MinAttackedValueUp()
	{
		isAttacked = true;
	}

	protected void EndSelfRound_MinAttackedValueUp()
	{
		lostHp = beforeAtkedHp - hP;
		// For example, with p1 0.1 and 1000 max HP, a loss under 100 qualifies. The boosts
		// multiply the current stats, so atk 0.2 turns 200 attack into 240, then 288 on the next
		// qualifying round.
		if (lostHp < data_MinAttackedValueUp.p1 * (float)maxHP)
		{
			mAtk = (ObscuredFloat)((float)mAtk * (1 + data_MinAttackedValueUp.atk));
			mDef = (ObscuredFloat)((float)mDef * (1 + data_MinAttackedValueUp.def));
			mRec = (ObscuredFloat)((float)mRec * (1 + data_MinAttackedValueUp.rcv));
			showStatusIcon(0, data_MinAttackedValueUp.atk, data_MinAttackedValueUp.def, data_MinAttackedValueUp.rcv);
		}
		beforeAtkedHp = 0;
		isAttacked = false;
	}
}
