using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>A ghost of the stage param: a roaming enemy that can't be killed.</summary>
public class GhostServerData
{
	public ObscuredFloat detectRange;
	public ObscuredFloat cooldown;
	public ObscuredInt attack;
	public Coins.AttackType attackType;
	public EnermyAttackRangeServerData attackRange;
	public Nature.Element element;
	public ObscuredFloat size;
	public ObscuredInt monsterNo;
	public ObscuredFloat movement;
	public ObscuredInt monsterAI;
	public List<SkillServerData> passiveSkill;
	public Vector2 spawnpoint;

	public GhostServerData()
	{
	}

	public GhostServerData(float detectRange, float cooldown, int attack, Coins.AttackType attackType, EnermyAttackRangeServerData attackRange, Nature.Element element, float size, int monsterNo, float movement, int monsterAI, List<SkillServerData> passiveSkill, Vector2 spawnpoint)
	{
		this.detectRange = detectRange;
		this.cooldown = cooldown;
		this.attack = attack;
		this.attackType = attackType;
		this.attackRange = attackRange;
		this.element = element;
		this.size = size;
		this.monsterNo = monsterNo;
		this.movement = movement;
		this.monsterAI = monsterAI;
		this.passiveSkill = passiveSkill;
		this.spawnpoint = spawnpoint;
	}

	public static GhostServerData Parse(Dictionary<string, object> d)
	{
		Coins.AttackType type = (Coins.AttackType)Common.getIntByKey(d, "attackType");
		List<SkillServerData> skills = new List<SkillServerData>();
		foreach (object s in Common.getListObjectByKey(d, "skill"))
		{
			skills.Add(SkillServerData.Parse((Dictionary<string, object>)s));
		}
		return new GhostServerData(Common.getFloatByKey(d, "detectRange"), Common.getFloatByKey(d, "cooldown"), Common.getIntByKey(d, "attack"), type,
			new EnermyAttackRangeServerData(type, Common.getFloatByKey(d, "aoeRange"), Common.getFloatByKey(d, "aoeRange2")),
			(Nature.Element)Common.getIntByKey(d, "element"), Common.getFloatByKey(d, "size"), Common.getIntByKey(d, "monsterNo"),
			Common.getFloatByKey(d, "movement"), Common.getIntByKey(d, "AI"), skills,
			new Vector2(Common.getFloatByKey(d, "x"), Common.getFloatByKey(d, "y")));
	}

	public GhostServerDataData WriteData()
	{
		GhostServerDataData data = new GhostServerDataData();
		data.detectRange = detectRange;
		data.cooldown = cooldown;
		data.attack = attack;
		data.attackType = (int)attackType;
		data.attackRange = attackRange != null ? attackRange.WriteData() : null;
		data.element = (int)element;
		data.size = size;
		data.monsterNo = monsterNo;
		data.movement = movement;
		data.monsterAI = monsterAI;
		data.passiveSkill = new List<SkillServerDataData>();
		if (passiveSkill != null)
		{
			foreach (SkillServerData s in passiveSkill)
			{
				data.passiveSkill.Add(s.WriteData());
			}
		}
		data.spawnpoint = new VectorData(spawnpoint);
		return data;
	}

	public void LoadData(GhostServerDataData data)
	{
		detectRange = data.detectRange;
		cooldown = data.cooldown;
		attack = data.attack;
		attackType = (Coins.AttackType)data.attackType;
		if (data.attackRange != null)
		{
			attackRange = new EnermyAttackRangeServerData();
			attackRange.LoadData(data.attackRange);
		}
		element = (Nature.Element)data.element;
		size = data.size;
		monsterNo = data.monsterNo;
		movement = data.movement;
		monsterAI = data.monsterAI;
		passiveSkill = new List<SkillServerData>();
		if (data.passiveSkill != null)
		{
			foreach (SkillServerDataData s in data.passiveSkill)
			{
				SkillServerData skill = new SkillServerData();
				skill.LoadData(s);
				passiveSkill.Add(skill);
			}
		}
		spawnpoint = data.spawnpoint != null ? (Vector2)data.spawnpoint.ToVector3() : Vector2.zero;
	}
}
