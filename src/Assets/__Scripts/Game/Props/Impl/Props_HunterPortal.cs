using UnityEngine;
using System.Collections.Generic;

/// <summary>A co-op portal to another map: it shows once its monsters are killed; a hero standing in it takes the team there.</summary>
public class Props_HunterPortal : Props
{
	public int toMapId;
	public bool showed;

	private List<int> monsterIdList = new List<int>();

	public override void setup(PropsServerData propsData)
	{
		base.setup(propsData);
		toMapId = getIntParam("toMapId", 0);
		monsterIdList.Clear();
		foreach (object id in Common.getListObjectByKey(paramData, "monster"))
		{
			monsterIdList.Add(Parser.JsonParse<int>(id));
		}
		showed = false;
		gameObject.SetActive(false);
	}

	/// <summary>Due to show: not shown yet and every monster it waits for was killed.</summary>
	public bool checkShowCondition(List<Monster> killedMonsterList, List<Props> propsList)
	{
		if (showed)
		{
			return false;
		}
		foreach (int id in monsterIdList)
		{
			if (!killedMonsterList.Exists(m => m != null && (int)m.id == id))
			{
				return false;
			}
		}
		return true;
	}

	public void show()
	{
		showed = true;
		gameObject.SetActive(true);
		setPositionToGround();
	}

	public bool isAnyHeroInHunterPortal()
	{
		foreach (Heros hero in tempSceneController.getActiveHeroList())
		{
			if (Vector2.Distance(hero.transform.position, transform.position) <= scale / 2f)
			{
				return true;
			}
		}
		return false;
	}
}
