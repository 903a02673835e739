using System.Collections.Generic;

/// <summary>A super skill read from its JSON param: range shape and size, damage kind, target and effects.</summary>
[System.Serializable]
public class SuperSkillData
{
	public int skillId;
	public SuperSkillRangeType rangeType;
	public SuperSkillRange range;
	public SuperSkillDamageType damageType;
	public float damage;
	public Nature.Element element;
	public SuperSkillTarget target;
	public string effectPrefab;
	public string sound;
	public List<SuperSkillStatus> statusList = new List<SuperSkillStatus>();

	public SuperSkillData()
	{
	}

	public SuperSkillData(int skillID, SuperSkillRangeType rangeType, SuperSkillRange range, SuperSkillDamageType damageType, float damage, Nature.Element element, SuperSkillTarget target, string effectPrefab, string sound, List<SuperSkillStatus> statusList)
	{
		skillId = skillID;
		this.rangeType = rangeType;
		this.range = range;
		this.damageType = damageType;
		this.damage = damage;
		this.element = element;
		this.target = target;
		this.effectPrefab = effectPrefab;
		this.sound = sound;
		this.statusList = statusList ?? new List<SuperSkillStatus>();
	}
}
