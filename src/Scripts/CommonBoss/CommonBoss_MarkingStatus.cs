/*
 * Mirrors the full-screen status action but tags each applied status as MARKING. It plays optional
 * full-screen effects and sounds, then walks the configured status list. Each entry is applied to
 * every chosen hero or monster, with a one-second pause after each entry. Targets are heroes,
 * monsters or both, depending on the hero and monster flags in the status data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CommonBoss : Monster
{
	protected void setup_MarkingStatus(CommonBoss_StatusData data)
	{
		data_MarkingStatus = data;
	}

	protected IEnumerator action_MarkingStatus(object data)
	{
		data_MarkingStatus = data as CommonBoss_StatusData;

		yield return new WaitForSeconds(0.5f);

		attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), this.transform);

		List<BattleObject> attackList = getTarget_MarkingStatus();
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 1f);

		if (data_MarkingStatus.fx.CompareTo(string.Empty) != 0)
		{
			attackEffectController.playEffectByPath_FullScreen("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Boss/Attack/" + data_MarkingStatus.fx);
		}
		if (data_MarkingStatus.sfx.CompareTo(string.Empty) != 0)
		{
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/" + data_MarkingStatus.sfx);
		}

		yield return new WaitForSeconds(1f);
		for (int i = 0; i < data_MarkingStatus.status.Count; i++)
		{

			object _data = data_MarkingStatus.status[i];

			float param = 0;
			float param2 = 0;
			CoinsStatus.status status;
			// An int entry is a plain status id with both params at 0. Any other entry must be a
			// dictionary holding "id", "param" and "param2".
			if (data_MarkingStatus.status[i] is int)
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

			// Every target is cast to Coins before the status is added, and the same param values
			// go to all targets for this entry.
			for (int h = 0; h < attackList.Count; h++)
			{
				(attackList[h] as Coins).AddStatus(this, status, new SuperSkillStatus(SuperSkillStatusType.MARKING, data_MarkingStatus.remain, param, element, param2));
			}
			// The pause comes after each entry, so N entries add N seconds to the action.
			yield return new WaitForSeconds(1f);
		}
	}
	private List<BattleObject> getTarget_MarkingStatus()
	{
		// With both flags false the list is empty, and the loop only spends time without applying
		// anything.
		List<BattleObject> list = new List<BattleObject>();
		if (data_MarkingStatus.hero)
		{
			list.AddRange(GetHeroInBattleObject());
		}
		if (data_MarkingStatus.monster)
		{
			list.AddRange(GetMonsterInBattleObject());
		}
		return list;
	}
}
