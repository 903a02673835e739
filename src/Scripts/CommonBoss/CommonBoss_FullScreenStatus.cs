/*
 * Plays a full-screen effect and then applies every status listed in the skill data to all heroes,
 * all monsters, or both, depending on the data's flags. Statuses are applied one list entry at a
 * time, with a 1 second pause after each, so a list of three takes about three extra seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CommonBoss : Monster
{
	protected void setup_FullScreenStatus(CommonBoss_StatusData data)
	{
		data_FullScreenStatus = data;
	}

	protected IEnumerator action_FullScreenStatus(object data)
	{
		data_FullScreenStatus = data as CommonBoss_StatusData;

		yield return new WaitForSeconds(0.5f);

		attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), this.transform);

		List<BattleObject> attackList = getTarget_FullScreenStatus();
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);

		// The effect and the sound are each played only when their name is non-empty. The name is
		// appended to a fixed resource folder path.
		if (data_FullScreenStatus.fx.CompareTo(string.Empty) != 0)
		{
			attackEffectController.playEffectByPath_FullScreen("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/" + data_FullScreenStatus.fx);
		}
		if (data_FullScreenStatus.sfx.CompareTo(string.Empty) != 0)
		{
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/" + data_FullScreenStatus.sfx);
		}

		yield return new WaitForSeconds(1f);

		for (int i = 0; i < data_FullScreenStatus.status.Count; i++)
		{
			object _data = data_FullScreenStatus.status[i];

			float param = 0;
			float param2 = 0;
			CoinsStatus.status status;
			// A list entry is either a bare status id (an int) or a dictionary with "id", "param"
			// and "param2". For a bare id, both params stay 0.
			if (data_FullScreenStatus.status[i] is int)
			{
				status = (CoinsStatus.status)Parser.JsonParse<int>(_data);
			}
			else
			{
				Dictionary<string, object> dataList = _data as Dictionary<string, object>;
				status = (CoinsStatus.status)Parser.JsonParse<int>(dataList["id"]);
				param = Parser.JsonParse<float>(dataList["param"]);
				param2 = Parser.JsonParse<float>(dataList["param2"]);
			}

			// Each target is cast to Coins before the status is added.
			for (int h = 0; h < attackList.Count; h++)
			{
				(attackList[h] as Coins).AddStatus(this, status, new SuperSkillStatus(SuperSkillStatusType.ATKDOWN, data_FullScreenStatus.remain, param, element, param2));
			}
			yield return new WaitForSeconds(1f);
		}
	}
	private List<BattleObject> getTarget_FullScreenStatus()
	{
		List<BattleObject> list = new List<BattleObject>();
		// If both flags are false the list stays empty, and the statuses reach no one while the
		// waits still run.
		if (data_FullScreenStatus.hero)
		{
			list.AddRange(GetHeroInBattleObject());
		}
		if (data_FullScreenStatus.monster)
		{
			list.AddRange(GetMonsterInBattleObject());
		}
		return list;
	}
}
