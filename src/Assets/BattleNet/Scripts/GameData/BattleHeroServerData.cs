using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>One hero of the team the player brings into a stage (stageHero, stageFriend).</summary>
public class BattleHeroServerData
{
	public ObscuredInt stageHeroID;
	public ObscuredInt heroNo;
	public ObscuredInt bagID;
	public ObscuredInt teamID;
	public bool isLeader;
	public ObscuredInt cardID;
	public ObscuredInt cardNo;
	public Nature.Element element;
	public string name = string.Empty;
	public string description = string.Empty;
	public ObscuredInt level;
	public ObscuredInt exp;
	public ObscuredInt skillLevel;
	public int aoeType;
	public int race;
	public BattleHeroParamServerData param;
	public ObscuredFloat hp;
	public ObscuredInt atk;
	public ObscuredInt def;
	public ObscuredInt rcv;
	public ObscuredFloat size;
	public ObscuredFloat x;
	public ObscuredFloat y;
	public string prefab = string.Empty;
	public List<HeroPositionServerData> pos;
	public SkillServerData superskill;
	public SkillServerData captainSkill;
	public List<SkillServerData> passiveskill;
	public List<EquipmentsServerData> equipments;
	public BattleHeroTeamParamServerData teamParam;
	public BaseData baseData;

	public BattleHeroServerData()
	{
		param = new BattleHeroParamServerData();
		pos = new List<HeroPositionServerData>();
		passiveskill = new List<SkillServerData>();
		equipments = new List<EquipmentsServerData>();
	}

	public BattleHeroServerData(int stageHeroID, int heroNo, int bagID, bool isLeader, int cardID, int cardNo, Nature.Element element, string name, string description, int level, int exp, int skillLevel, int aoeType, int race, BattleHeroParamServerData param, float hp, int atk, int def, int rcv, float size, float x, float y, string prefab, List<HeroPositionServerData> pos, SkillServerData superskill, SkillServerData captainSkill, List<SkillServerData> passiveskill, List<EquipmentsServerData> equipments, BattleHeroTeamParamServerData teamParam, int baseID)
	{
		this.stageHeroID = stageHeroID;
		this.heroNo = heroNo;
		this.bagID = bagID;
		this.isLeader = isLeader;
		this.cardID = cardID;
		this.cardNo = cardNo;
		this.element = element;
		this.name = name;
		this.description = description;
		this.level = level;
		this.exp = exp;
		this.skillLevel = skillLevel;
		this.aoeType = aoeType;
		this.race = race;
		this.param = param ?? new BattleHeroParamServerData();
		this.hp = hp;
		this.atk = atk;
		this.def = def;
		this.rcv = rcv;
		this.size = size;
		this.x = x;
		this.y = y;
		this.prefab = prefab;
		this.pos = pos ?? new List<HeroPositionServerData>();
		this.superskill = superskill;
		this.captainSkill = captainSkill;
		this.passiveskill = passiveskill ?? new List<SkillServerData>();
		this.equipments = equipments ?? new List<EquipmentsServerData>();
		this.teamParam = teamParam;
		this.baseData = new BaseData();
		this.baseData.baseID = baseID;
	}

	/// <summary>Reads a hero of the stage JSON: its stats, team, "param" (ranges), "skill" list (split by type), "teamParam" and "base".</summary>
	public static BattleHeroServerData Parse(Dictionary<string, object> d)
	{
		SkillServerData superskill = null;
		SkillServerData captainSkill = null;
		List<SkillServerData> passiveskill = new List<SkillServerData>();
		if (d.ContainsKey("skill") && d["skill"] is List<object>)
		{
			foreach (object s in (List<object>)d["skill"])
			{
				SkillServerData skill = SkillServerData.Parse((Dictionary<string, object>)s);
				switch (skill.type)
				{
					case SkillServerType.CAPTAIN: captainSkill = skill; break;
					case SkillServerType.SUPER: superskill = skill; break;
					case SkillServerType.PASSIVE: passiveskill.Add(skill); break;
				}
			}
		}
		List<HeroPositionServerData> pos = new List<HeroPositionServerData>();
		if (d.ContainsKey("pos") && d["pos"] is List<object>)
		{
			foreach (object p in (List<object>)d["pos"])
			{
				Dictionary<string, object> pd = (Dictionary<string, object>)p;
				pos.Add(new HeroPositionServerData(Common.getIntByKey(pd, "mapID"), Common.getFloatByKey(pd, "x"), Common.getFloatByKey(pd, "y")));
			}
		}
		BattleHeroTeamParamServerData teamParam = null;
		if (d.ContainsKey("teamParam") && d["teamParam"] != null)
		{
			teamParam = BattleHeroTeamParamServerData.Parse(d["teamParam"]);
		}
		BattleHeroServerData hero = new BattleHeroServerData(Common.getIntByKey(d, "stageHeroID"), Common.getIntByKey(d, "heroNo"), Common.getIntByKey(d, "bagID"),
			Common.getIntByKey(d, "isLeader") == 1, Common.getIntByKey(d, "cardID"), Common.getIntByKey(d, "cardNo"),
			(Nature.Element)Common.getIntByKey(d, "element"),
			d.ContainsKey("name") ? StringDefine.Translate(Parser.JsonParse<string>(d["name"])) : string.Empty,
			d.ContainsKey("description") ? StringDefine.Translate(Parser.JsonParse<string>(d["description"])) : string.Empty,
			Common.getIntByKey(d, "level"), Common.getIntByKey(d, "exp"), Common.getIntByKey(d, "skillLevel"),
			Common.getIntByKey(d, "aoeType"), Common.getIntByKey(d, "race"),
			BattleHeroParamServerData.Parse(d.ContainsKey("param") ? d["param"] : null),
			Common.getFloatByKey(d, "hp"), Common.getIntByKey(d, "atk"), Common.getIntByKey(d, "def"), Common.getIntByKey(d, "rcv"),
			Common.getFloatByKey(d, "size"), Common.getFloatByKey(d, "x"), Common.getFloatByKey(d, "y"),
			d.ContainsKey("prefab") ? Parser.JsonParse<string>(d["prefab"]) : string.Empty,
			pos, superskill, captainSkill, passiveskill, new List<EquipmentsServerData>(), teamParam, Common.getIntByKey(d, "base"));
		hero.teamID = Common.getIntByKey(d, "teamID");
		return hero;
	}

	public BattleHeroServerDataData WriteData()
	{
		BattleHeroServerDataData data = new BattleHeroServerDataData();
		data.mStageHeroID = stageHeroID;
		data.mHeroNo = heroNo;
		data.mIsLeader = isLeader;
		data.mBagID = bagID;
		data.mCardID = cardID;
		data.mCardNo = cardNo;
		data.mElement = (int)element;
		data.mName = name;
		data.mDescription = description;
		data.mLevel = level;
		data.mExp = exp;
		data.mSkillLevel = skillLevel;
		data.mAoeType = aoeType;
		data.mParam = param.WriteData();
		data.mTeamParam = teamParam;
		data.mHp = (int)(float)hp;
		data.mAtk = atk;
		data.mDef = def;
		data.mRcv = rcv;
		data.mSize = size;
		foreach (HeroPositionServerData p in pos)
		{
			data.mPos.Add(p.WriteData());
		}
		foreach (SkillServerData s in passiveskill)
		{
			data.mPassiveskill.Add(s.WriteData());
		}
		foreach (EquipmentsServerData e in equipments)
		{
			data.mEquipments.Add(e.WriteData());
		}
		data.mX = x;
		data.mY = y;
		data.mRace = race;
		data.mSuperSkill = superskill != null ? superskill.WriteData() : null;
		data.mCaptainSkill = captainSkill != null ? captainSkill.WriteData() : null;
		data.mPrefab = prefab;
		data.mTeamID = teamID;
		return data;
	}

	public void LoadData(BattleHeroServerDataData data)
	{
		stageHeroID = data.mStageHeroID;
		heroNo = data.mHeroNo;
		isLeader = data.mIsLeader;
		bagID = data.mBagID;
		cardID = data.mCardID;
		cardNo = data.mCardNo;
		element = (Nature.Element)data.mElement;
		name = data.mName;
		description = data.mDescription;
		level = data.mLevel;
		exp = data.mExp;
		skillLevel = data.mSkillLevel;
		aoeType = data.mAoeType;
		param = new BattleHeroParamServerData();
		param.LoadData(data.mParam);
		teamParam = data.mTeamParam;
		hp = data.mHp;
		atk = data.mAtk;
		def = data.mDef;
		rcv = data.mRcv;
		size = data.mSize;
		pos = new List<HeroPositionServerData>();
		foreach (HeroPositionServerDataData p in data.mPos)
		{
			HeroPositionServerData hp = new HeroPositionServerData(0, 0, 0);
			hp.LoadData(p);
			pos.Add(hp);
		}
		passiveskill = new List<SkillServerData>();
		foreach (SkillServerDataData s in data.mPassiveskill)
		{
			SkillServerData skill = new SkillServerData();
			skill.LoadData(s);
			passiveskill.Add(skill);
		}
		equipments = new List<EquipmentsServerData>();
		foreach (EquipmentsServerDataData e in data.mEquipments)
		{
			EquipmentsServerData equip = new EquipmentsServerData();
			equip.LoadData(e);
			equipments.Add(equip);
		}
		x = data.mX;
		y = data.mY;
		race = data.mRace;
		superskill = null;
		if (data.mSuperSkill != null)
		{
			superskill = new SkillServerData();
			superskill.LoadData(data.mSuperSkill);
		}
		captainSkill = null;
		if (data.mCaptainSkill != null)
		{
			captainSkill = new SkillServerData();
			captainSkill.LoadData(data.mCaptainSkill);
		}
		prefab = data.mPrefab;
		teamID = data.mTeamID;
	}
}
