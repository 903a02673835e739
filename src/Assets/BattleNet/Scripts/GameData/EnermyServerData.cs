using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>One monster of a wave, as the server sends it (stageMonster).</summary>
public class EnermyServerData
{
	public ObscuredInt id;
	public ObscuredInt monsterNo;
	public ObscuredFloat hp;
	public ObscuredInt def;
	public ObscuredInt attack;
	public ObscuredInt recover;
	public ObscuredFloat cooldown;
	public ObscuredFloat movement;
	public ObscuredFloat size;
	public string prefab = string.Empty;
	public ObscuredInt monsterID;
	public Coins.AttackType attackType;
	public SpawnpointServerData spawnpoint;
	public EnermyAttackRangeServerData attackRange;
	public ObscuredFloat detectRange;
	public ObscuredFloat skillCD;
	public ObscuredInt monsterAI;
	public List<SkillServerData> passiveSkill = new List<SkillServerData>();
	public Dictionary<string, object> param;
	public ObscuredInt rarity;
	public string name = string.Empty;
	public string description = string.Empty;
	public Nature.Element element;
	public ObscuredInt cameraID;
	public ObscuredBool isBoss;
	public List<RewardServerData> rewardList = new List<RewardServerData>();

	public EnermyServerData()
	{
	}

	public EnermyServerData(int id, int monsterNo, float hp, int def, int attack, int recover, float cooldown, float movement, float size, string prefab, int monsterID, Coins.AttackType attackType, SpawnpointServerData spawnpoint, EnermyAttackRangeServerData attackRange, float detectRange, float skillCD, int monsterAI, List<SkillServerData> passiveSkill, Dictionary<string, object> param, int rarity, string name, string description, Nature.Element element, int cameraID, bool isBoss, List<RewardServerData> rewardList)
	{
		this.id = id;
		this.monsterNo = monsterNo;
		this.hp = hp;
		this.def = def;
		this.attack = attack;
		this.recover = recover;
		this.cooldown = cooldown;
		this.movement = movement;
		this.size = size;
		this.prefab = prefab;
		this.monsterID = monsterID;
		this.attackType = attackType;
		this.spawnpoint = spawnpoint;
		this.attackRange = attackRange;
		this.detectRange = detectRange;
		this.skillCD = skillCD;
		this.monsterAI = monsterAI;
		this.passiveSkill = passiveSkill ?? new List<SkillServerData>();
		this.param = param;
		this.rarity = rarity;
		this.name = name;
		this.description = description;
		this.element = element;
		this.cameraID = cameraID;
		this.isBoss = isBoss;
		this.rewardList = rewardList ?? new List<RewardServerData>();
	}

	public EnermyServerDataData WriteData()
	{
		EnermyServerDataData data = new EnermyServerDataData();
		data.mId = id;
		data.mMonsterNo = monsterNo;
		data.mHp = hp;
		data.mDef = def;
		data.mAttack = attack;
		data.mRecover = recover;
		data.mCooldown = cooldown;
		data.mMovement = movement;
		data.mSize = size;
		data.mPrefab = prefab;
		data.mMonsterID = monsterID;
		data.mAttackType = (int)attackType;
		data.mSpawnpoint = spawnpoint != null ? spawnpoint.WriteData() : null;
		data.mAttackRange = attackRange != null ? attackRange.WriteData() : null;
		data.mDetectRange = detectRange;
		data.mSkillCD = skillCD;
		data.mMonsterAI = monsterAI;
		foreach (SkillServerData s in passiveSkill)
		{
			data.mPassiveSkill.Add(s.WriteData());
		}
		data.mParam = param;
		data.mRarity = rarity;
		data.mElement = (int)element;
		data.mCameraID = cameraID;
		data.mIsBoss = isBoss;
		foreach (RewardServerData r in rewardList)
		{
			data.mRewardList.Add(r.WriteData());
		}
		return data;
	}

	public void LoadData(EnermyServerDataData data)
	{
		id = data.mId;
		monsterNo = data.mMonsterNo;
		hp = data.mHp;
		def = data.mDef;
		attack = data.mAttack;
		recover = data.mRecover;
		cooldown = data.mCooldown;
		movement = data.mMovement;
		size = data.mSize;
		prefab = data.mPrefab;
		monsterID = data.mMonsterID;
		attackType = (Coins.AttackType)data.mAttackType;
		if (data.mSpawnpoint != null)
		{
			spawnpoint = new SpawnpointServerData();
			spawnpoint.LoadData(data.mSpawnpoint);
		}
		if (data.mAttackRange != null)
		{
			attackRange = new EnermyAttackRangeServerData();
			attackRange.LoadData(data.mAttackRange);
		}
		detectRange = data.mDetectRange;
		skillCD = data.mSkillCD;
		monsterAI = data.mMonsterAI;
		passiveSkill = new List<SkillServerData>();
		foreach (SkillServerDataData s in data.mPassiveSkill)
		{
			SkillServerData skill = new SkillServerData();
			skill.LoadData(s);
			passiveSkill.Add(skill);
		}
		param = data.mParam;
		rarity = data.mRarity;
		element = (Nature.Element)data.mElement;
		cameraID = data.mCameraID;
		isBoss = data.mIsBoss;
		rewardList = new List<RewardServerData>();
		foreach (RewardServerDataData r in data.mRewardList)
		{
			RewardServerData reward = new RewardServerData();
			reward.LoadData(r);
			rewardList.Add(reward);
		}
	}
}
