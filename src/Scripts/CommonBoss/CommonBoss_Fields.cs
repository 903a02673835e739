using System.Collections.Generic;
using UnityEngine;

// The field block of CommonBoss: the members that every CommonBoss_* piece shares
// but that no piece declares (each piece's setup_X stores its skill data here).
public partial class CommonBoss {

	// default action / broken status of a skill datum when the table leaves them out
	public enum HeroAction {
		/// <summary>
		/// These numbers are fixed to match the values noted beside them, so keep them in step.
		/// </summary>
		NONE = 0,
		SKILL = 1,			// searchType.LOWEST_HP
		STATUS_STUN = 2,	// CoinsStatus.status.Stunned
	}

	// where a boss skill locates its target (same numbers as searchType)
	public enum CoinsLocateRuleInBossSkill {
		/// <summary>
		/// This must stay equal to the searchType value noted beside it.
		/// </summary>
		kuanggai = 11,		// searchType.CLOSE
	}

	#region skill data (set by setup_X)
	/// <summary>
	/// These stay null until the matching setup_X assigns them. A piece reading a skill's data
	/// whose setup never ran gets null.
	/// </summary>
	protected CommonBoss_BuffData data_Buff;
	protected CommonBoss_SkillData data_CallMonster;
	protected CommonBoss_SkillData data_ClearStatus;
	protected CommonBoss_SkillData data_CommonSkill;
	protected CommonBoss_SkillData data_CoralCrab;
	protected CommonBoss_CountingShieldData data_CountingShield;
	protected CommonBoss_GroupData data_DamageOne;
	protected CommonBoss_SkillData data_ExchangePosition;
	protected CommonBoss_SkillData data_FireDragon;
	protected CommonBoss_StatusData data_FullScreenStatus;
	protected CommonBoss_HealData data_Heal;
	protected CommonBoss_StatusData data_IgnoreStatus;
	protected CommonBoss_SkillData data_LavaBabu;
	protected CommonBoss_StatusData data_MarkingStatus;
	protected CommonBoss_BuffData data_MinAttackedValueUp;
	protected CommonBoss_MoveData data_Move;
	protected CommonBoss_SkillData data_NormalAttack;
	protected CommonBoss_SkillData data_PoolMaster;
	protected CommonBoss_SkillData data_Protection;
	protected CommonBoss_GroupData data_ReviveMonster;
	protected CommonBoss_SkillData data_RushExplode;
	protected CommonBoss_SkillData data_SkillCircle;
	protected CommonBoss_SkillData data_SkillClearSP;
	protected CommonBoss_SkillData data_SkillClosely;
	protected CommonBoss_SkillData data_SkillConfusion;
	protected CommonBoss_SkillData data_SkillCross;
	protected CommonBoss_SkillData data_SkillExchange;
	protected CommonBoss_SkillData data_SkillFan;
	protected CommonBoss_SkillData data_SkillFullscreen;
	protected CommonBoss_SkillData data_SkillLine;
	protected CommonBoss_SkillData data_SkillLinkMonster;
	protected CommonBoss_SkillData data_SkillPush;
	protected CommonBoss_SkillData data_SkillRandom;
	protected CommonBoss_SkillData data_SkillRandomCircle;
	protected CommonBoss_SkillData data_SkillRush;
	protected CommonBoss_SkillData data_SkillSkipAction;
	protected CommonBoss_SkillData data_SkillTransform;
	protected CommonBoss_SkillData data_SkillUnderHeroClosely;
	protected CommonBoss_SkillData data_SkillUnderHeroRandom;
	protected CommonBoss_TeleportData data_Teleport;
	protected Dictionary<string, object> dict_Buff;
	protected Dictionary<string, object> version1;
	protected Dictionary<string, object> version2;
	#endregion

	#region charging flags (a skill announced this round, fired the next)
	/// <summary>
	/// Each flag starts false. A skill announced this round sets it, and the next round fires the
	/// skill.
	/// </summary>
	protected bool charging_RushExplode;
	protected bool charging_SkillCircle;
	protected bool charging_SkillExchange;
	protected bool charging_SkillFan;
	protected bool charging_SkillLine;
	protected bool charging_SkillRandomCircle;
	protected bool charging_SkillUnderHeroClosely;
	protected bool charging_SkillUnderHeroRandom;
	protected bool charging_Teleport;
	#endregion

	#region skill ranges shown on the ground
	protected Transform skillRange2;
	protected Transform tempSkillRange;
	protected Transform skillRange_Buff;
	protected Transform skillRange_Heal;
	protected Transform skillRange_SkillCircle;
	/// <summary>
	/// The lists are created here so pieces can add to them without a null check. The single
	/// Transforms start null.
	/// </summary>
	protected List<Transform> skillRange_SkillUnderHeroClosely = new List<Transform>();
	protected List<Transform> skillRange_SkillUnderHeroRandom = new List<Transform>();
	protected List<Transform> skillRangeList = new List<Transform>();
	protected Transform rushEffect;
	public List<GameObject> animPartical = new List<GameObject>();
	#endregion

	#region counters and state
	/// <summary>
	/// Counters and floats start at zero, and the bools start false.
	/// </summary>
	protected int currentAttackCount_SkillUnderHeroClosely;
	protected int currentAttackCount_SkillUnderHeroRandom;
	protected int action1;
	protected int baseCount;
	protected int extraCount;
	protected int buffcount;
	protected int curCount;
	protected int brokenCount;
	protected int curPosIndex;
	protected int hurtCount;
	protected float resetCount;
	protected int targetCount;
	protected int protectCount;
	protected int _protectCount;
	public float damageDeduction;
	protected float disExtra;
	protected float lostHp;
	protected float beforeAtkedHp;
	protected float underHP;
	protected float unitHpAddCircle;
	protected float reviveParam;
	public bool isBroke;
	public bool isVersion2;
	protected bool isAttacked;
	protected bool monsterCalled;
	protected bool inSide;
	protected Vector3 teleportPos;
	protected Transform targetPoint;
	/// <summary>
	/// The point lists are created here and are never null from construction on.
	/// </summary>
	protected List<Transform> emptyPoint = new List<Transform>();
	protected List<Transform> inSidePoint = new List<Transform>();
	protected List<Transform> outSidePoint = new List<Transform>();
	protected Props_IceBlockController iceBlockController;
	protected Props_TranslatePointController translatePointController;
	#endregion
}
