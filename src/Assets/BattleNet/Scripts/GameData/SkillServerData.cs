using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>A skill of a hero or monster: its id, type (passive, super, captain), JSON param, level and cool-down.</summary>
public class SkillServerData
{
	public ObscuredInt skillID;
	public SkillServerType type;
	public string name = string.Empty;
	public string description = string.Empty;
	public string param = string.Empty;
	public ObscuredInt level;
	public ObscuredInt cd;

	public SkillServerData()
	{
	}

	public SkillServerData(int skillID, int type, string name, string description, string param, int level, int cd)
	{
		this.skillID = skillID;
		this.type = (SkillServerType)type;
		this.name = name;
		this.description = description;
		this.param = param ?? string.Empty;
		this.level = level;
		this.cd = cd;
	}

	public static SkillServerData Parse(Dictionary<string, object> d)
	{
		return new SkillServerData(Common.getIntByKey(d, "skillID"), Common.getIntByKey(d, "type"),
			d.ContainsKey("name") ? StringDefine.Translate(Parser.JsonParse<string>(d["name"])) : string.Empty,
			d.ContainsKey("description") ? StringDefine.Translate(Parser.JsonParse<string>(d["description"])) : string.Empty,
			d.ContainsKey("param") ? Parser.JsonParse<string>(d["param"]) : string.Empty,
			Common.getIntByKey(d, "level"), Common.getIntByKey(d, "cd"));
	}

	public SkillServerDataData WriteData()
	{
		SkillServerDataData data = new SkillServerDataData();
		data.mSkillID = skillID;
		data.mType = (int)type;
		data.mName = name;
		data.mDescription = description;
		data.mParam = param;
		data.mLevel = level;
		data.mCd = cd;
		return data;
	}

	public void LoadData(SkillServerDataData data)
	{
		skillID = data.mSkillID;
		type = (SkillServerType)data.mType;
		name = data.mName;
		description = data.mDescription;
		param = data.mParam ?? string.Empty;
		level = data.mLevel;
		cd = data.mCd;
	}
}
