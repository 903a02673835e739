/*
 * Decides whether this boss may use its group-limited attack by scanning the scene's monster list
 * for other living monsters that claim the same group. A monster's claim is a parameter entry
 * holding a JSON list of groups, under either of two keys. The boss's own group comes from the
 * data stored by setup_DamageOne, so setup must run before canAttack gives a group-aware answer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CommonBoss : Monster
{
	protected void setup_DamageOne(CommonBoss_GroupData data)
	{
		data_DamageOne = data;
	}

	//如果有相同群組的物件則回傳false, 代表不執行
	private bool canAttack()
	{
		List<Monster> tempMonsterList = TempSceneController.GetInstance().monstersList;
		for (int i = 0; i < tempMonsterList.Count; i++)
		{
			if (tempMonsterList[i] != null && tempMonsterList[i] != this && !tempMonsterList[i].isDie() && tempMonsterList[i].paramData != null)
			{
				// The "BDO" key is read only when "BossDamageOne" is absent, so a monster that has
				// both keys is judged by the first one alone.
				if (tempMonsterList[i].paramData.ContainsKey("BossDamageOne"))
				{
					//兜slot使用
					if (data_DamageOne != null)
					{
						List<System.Object> tempData = Parser.JsonParse<List<System.Object>>(tempMonsterList[i].paramData["BossDamageOne"]);

						if (tempData.Contains(data_DamageOne.group))
						{
							return false;
						}
					}
				}
				//兜word使用
				else if (tempMonsterList[i].paramData.ContainsKey("BDO"))
				{
					if (data_DamageOne != null)
					{
						List<System.Object> tempData = Parser.JsonParse<List<System.Object>>(tempMonsterList[i].paramData["BDO"]);

						if (tempData.Contains(data_DamageOne.group))
						{
							return false;
						}
					}
				}
			}
		}
		return true;
	}
}
