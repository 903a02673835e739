/*
 * Runs one hero's special skill in battle, from setup through aiming, charging, hitting and
 * cleanup. SetUp turns the skill's status list into flags and parameters, builds the range marker
 * (rotateObject and its extra circles) and sets the SP cap. While the player aims, UpdateAngle,
 * updatePos and the reportTarget methods move the marker or pick targets, and GetObjectInRange
 * turns the marker into a target list. A UseSkill variant runs the charge phase, an optional move
 * (teleport, exchange or fly) and then FireSkill, which sends hits through afterFireSkill to
 * SkillEffectOnBattleObject for damage and ApplyEffect for statuses, heals and summons, in an
 * order set by healDamage, isMarking and applyEffectFirst. CompleteSkill ends the skill after the
 * last staggered hit, counted by flyAttackingCount or attackOneByOneCount, then resets SP and
 * reports back to the scene controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// One instance per hero. Most work runs as coroutines started on this component, so a skill that
/// is mid-flight keeps running across frames and shares every field below with whatever starts
/// next.
/// </summary>
public class SuperSkills : MonoBehaviour {
	/// <summary>
	/// Seconds waited after the charge effect before the skill fires. When shortChargeTime is set,
	/// 0.5 is taken off, so 1.7 becomes 1.2.
	/// </summary>
	protected const float CHARGETIME = 1.7f;
	/// <summary>
	/// Apart from its name, this value is also the 0.3 option in the random AtkUp and DefUp rolls
	/// in randomAddStatus, and the pause after the master's circle in SIX_STAR_EPIC_SAX_GUY.
	/// </summary>
	protected const float SKILLEFFECTTIME = 0.3f;
	protected const float HITTIME = 1f;
	/// <summary>
	/// Pause at the end of ApplyEffect when some status or heal took effect. It is skipped when
	/// SIXFLY is set, and it is also added after the SIX_STAR_EPIC_SAX_GUY sequence.
	/// </summary>
	protected const float STATUSTIME = 1.5f;
    /// <summary>
    /// Filled only by the SIXPhone branch of SetUpRangeDisplay: first the master's transform, then
    /// the circles above, right of, below and left of the marker, in that order.
    /// </summary>
    public List<Transform> SIXTList = new List<Transform>();
	
	/// <summary>
	/// The hero that owns this skill. Set once in SetUp, and read by nearly every method for stats,
	/// position, element and passive list.
	/// </summary>
	protected Heros mMaster;
	
	protected TempSceneController tempSceneController;
	
	/// <summary>
	/// SP cap: the skill cooldown times 30, lowered in SetUp by each lowCostSpBuff passive. GainSP
	/// and setSP clamp to it.
	/// </summary>
	protected int mMaxSP;
	protected int mCurrentSP;
	
	/// <summary>
	/// Set by reportTargetHero and reportTargetMonster: false right after a chosen target is tapped
	/// again and removed, true after a new target is picked.
	/// </summary>
	public bool canFire = true;
	protected string chargeEffectKey;
	protected string skillEffectKey;
	/// <summary>
	/// Indexes into heroesList or monstersList chosen by the reportTarget methods. It holds at most
	/// two entries for TARGET_TWO and one otherwise. Exchange, teleport heals and targeted ranges
	/// read entry 0 (and entry 1 for monster swaps).
	/// </summary>
	public List<int> targetTeamId = new List<int>();
	/// <summary>
	/// Number of closest targets to keep in GetObjectInRange, taken from a TARGET_CLOSELY status.
	/// -1 means this filter is off.
	/// </summary>
	private int targetClosely = -1;
	/// <summary>
	/// Number of random picks made in GetObjectInRange, taken from a TARGET_RANDOM status. -1 means
	/// off. It is only consulted when targetClosely is -1.
	/// </summary>
	private int targetRandom = -1;
	
	/// <summary>
	/// Skill definition fetched for the master in SetUp. SkillEffectOnBattleObject briefly changes
	/// its target field while counting, then puts it back.
	/// </summary>
	private SuperSkillData mSuperSkillData;

	/// <summary>
	/// Main range marker. It is null for FULLSCREEN, TARGET_ONE and TARGET_TWO skills. Otherwise it
	/// is a child of the master's displayer, and its position, rotation and scale define the hit
	/// area that the CheckObjectInRange methods test.
	/// </summary>
	public Transform rotateObject;
	/// <summary>
	/// Extra range marker used by the six-star variants: a big circle for SIXFLY, SIXFlower and
	/// SIXWIND, or one of four circles for SIXPhone and baoGbro.
	/// </summary>
	public Transform rotateObject2;
	public Transform rotateObject3;
	public Transform rotateObject4;
	public Transform rotateObject5;
	public Transform rotateObject6;
	/// <summary>
	/// Scratch range descriptor. SetUpRangeDisplay overwrites its size and shape with a small
	/// circle before measuring it.
	/// </summary>
	public SuperSkillData circleD;
	private Transform displayObject;
	private Transform displayObject2;
	public Transform baseObject;
	/// <summary>
	/// For FAN skills, the angle in degrees on either side of the aim that still counts as inside.
	/// For RECTANGLE kinds, the rectangle's width, which is also its x scale.
	/// </summary>
	private float rangeAngle;
	/// <summary>
	/// Circle diameter, since the circle tests use half of it, or rectangle length when the
	/// rectangle is not scalable. It is forced to 0 when the range is NO, leaving only the target's
	/// own coin size as reach.
	/// </summary>
	private float rangeDistance;
	/// <summary>
	/// Rotation in radians last applied to the fan UVs by UpdateFan: (90 - rangeAngle) converted to
	/// radians, with its sign flipped for the second UV set.
	/// </summary>
	private float changeAngle;
	/// <summary>
	/// Base UV set that UpdateFan rotates. It must hold the fan mesh's UVs before UpdateFan runs.
	/// </summary>
	private Vector2[] uv1List;
	private Vector2[] uv2List;
	/// <summary>
	/// Screen angle at which the current drag started. -999 means no drag is in progress, so the
	/// next UpdateAngle call records a new start.
	/// </summary>
	private float touchRotate = -999;
	/// <summary>
	/// Aim angle left when the last drag ended. New drags add their change on top of it, so aiming
	/// resumes from where it stopped.
	/// </summary>
	private float lastRotate;
	private float setRotate;
	/// <summary>
	/// Current aim in degrees, wrapped towards 0–360. FireSkill forces it to 0 for circle,
	/// full-screen and targeted skills, so effects for those skills play unrotated.
	/// </summary>
	public float newAngle;
	private Transform flyAttackEffect;
	public bool canMove;
	public bool isPush;
	public bool isPull;
	public bool pullInStart;
	public bool isExchange;
	public bool isTeleport;
	public bool isSummon;
	public bool isComboSkillAttack;
	public bool isTargetTeam;
	public bool isTargetMonster2;
	public bool isTargetMonster;
	public bool isMagicCircle;
	public bool isSuckHp;
	public float suckValue;
	public float damageMiss;
	public bool isRandomAttack;
	public int randomAttackTime;
	public bool effectOnTarget;
	public bool canScaleRange;
	public float minScale;
	public float maxScale;
	public bool isFly;
	public int flyAttackingCount;
	public bool attackOneByOne;
	public float attackOneByOneTime;
	public int attackOneByOneCount;
	public bool isCircleDamageReduce;
	public float circleDamageReduce_min;
	public float circleDamageReduce_max;
	private bool noEffect;
	public bool healDamage;
	public bool isMarking;
	public bool applyEffectFirst;
	/// <summary>
	/// Index in statusList of the COMBO_SKILL_ATTACK entry, whose param is the hit count read by
	/// USE_COMBO_SKILL_ATTACK.
	/// </summary>
	private int skillComboAttackIndex;
	/// <summary>
	/// Index in statusList of the CLEAR_MARKING_DAMAGE entry, whose param sets damage per marking
	/// level.
	/// </summary>
	private int clearMarkingDamageIndex;
	/// <summary>
	/// Radius around the master for pulls. -1 means the pull uses the skill's own targets and the
	/// marker circle instead.
	/// </summary>
	public float pullDistance;
	public float pullForce;
	public SuperSkillPullType pullType;
	public SuperSkillMoveRangeColliderSize rangeColliderSize;
	/// <summary>
	/// Flower lines drawn by a RAFFLESIA pull. They are kept so FireSkill can release them after
	/// the pull.
	/// </summary>
	private List<FlowerLine> lineList;
	public List<Monster> pullList;
	/// <summary>
	/// Overheal total gathered by HEAL_DAMAGE in ApplyEffect and used as the damage base for the
	/// HEAL_DAMAGE damage type. SkillEffectOnBattleObject sets it back to 0 once it has been used.
	/// </summary>
	public float healAllValue;
	/// <summary>
	/// Whether the ValueUpBySP passive bonus is currently added to the master's percent buffs.
	/// GainSP and ResetSP use it so the bonus is added once when SP crosses the bar and removed
	/// once when SP falls below it.
	/// </summary>
	public bool SPBuff;
	public bool SIXFLY;
	public bool SIXFlower;
	public bool SIXPhone;
	public bool SIXPlant;
	public bool SIXWIND;
	/// <summary>
	/// Set when a SIXFLY flight starts and cleared at the end of superpull.
	/// </summary>
	public bool isbject2;
	public bool baoGbro;
	public bool KoBe;
	/// <summary>
	/// Multipliers filled by whichever six-star status SetUp reads. Their meaning depends on that
	/// status type, and a later six-star entry overwrites an earlier one.
	/// </summary>
	public float star6Dmg1;
	public float star6Dmg2;
	/// <summary>
	/// Integer parameters of the six-star statuses, used as status ids, round counts or range sizes
	/// depending on the status type that filled them.
	/// </summary>
	public int status6Round1;
	public int status6Round2;
	public int status6star1;
	public int status6star2;
	/// <summary>
	/// Damage multiplier from a SUPERSKILLDAMGEUP status. 0 means no multiplier.
	/// SkillEffectOnBattleObject scales it by a target count for one call and divides it back at
	/// the end.
	/// </summary>
	public float SuperSkillDamageBuff;
	public bool isStart;
	public bool SIXPULL;
	public bool pullpull;
	public bool shortChargeTime;
	public string passiveskillString;
	public bool TarOnRotateOBj;
	
	/// <summary>
	/// Indexes in statusList of the entries whose param3 holds summon JSON: SUMMON,
	/// SIX_STAR_MOVEAGAIN and SIX_STAR_LIGHTING_SABER.
	/// </summary>
	private List<int> summonIndex = new List<int>();
	public SuperSkillPushType pushType = SuperSkillPushType.DEFAULT;
	public List<BattleObject> Range = new List<BattleObject>();
	public List<int> NormalStatusList = new List<int>();
	public List<Monster> SixPulllist = new List<Monster>();
	public List<Heros> Get = new List<Heros>();

    public List<Transform> TT = new List<Transform>();

    public Heros master {
        get
        {
            return mMaster;
		}
	}
	
	public int maxSP {
		get {
			return mMaxSP;
		}
	}
	
	public int currentSP {
		get {
			return mCurrentSP;
		}
	}
	
	/// <summary>
	/// Fetched from the singleton on every access rather than kept in a field.
	/// </summary>
	private AttackEffectController attackEffectController
	{
		get
		{
			return AttackEffectController.getInstance();
		}
	}
	
	public SuperSkillData superSkillData {
		get {
			return mSuperSkillData;
		}
	}
	
	/// <summary>
	/// Must run before any other member. Reads the master's skill data, turns each status entry
	/// into the flags below, resolves the charge and attack effect keys, builds the marker unless
	/// the range is full-screen or a picked target, and sets the SP cap from skillCd. skillLv is
	/// not read in this body.
	/// </summary>
	public virtual void SetUp(Heros theMaster, int skillID, int skillLv, int skillCd) {
		mMaster = theMaster;
		tempSceneController = TempSceneController.GetInstance();
		
		mSuperSkillData = tempSceneController.GetSuperSkillData(mMaster);
		
		// A skill with no status list keeps every flag at its default, so it runs as a plain
		// damage skill.
		if(mSuperSkillData.statusList != null) {
			for(int i=0; i < mSuperSkillData.statusList.Count; i++) {
				switch(mSuperSkillData.statusList[i].statusType) {
				case SuperSkillStatusType.PUSH:
					isPush = true;
					// For PUSH, the entry's remain field holds the push style as an enum value.
					pushType = (SuperSkillPushType)mSuperSkillData.statusList[i].remain;
					break;
				case SuperSkillStatusType.PULL:
					// PULL pulls when FireSkill starts, before any damage. PULL_END sets
					// pullInStart false, so ApplyEffect pulls after the effects instead. Both read
					// distance from param, force from param2 and style from remain.
					pullInStart = true;
					isPull = true;
					pullDistance = mSuperSkillData.statusList[i].param;
					pullForce = mSuperSkillData.statusList[i].param2;
					pullType = (SuperSkillPullType)mSuperSkillData.statusList[i].remain;
					break;
				case SuperSkillStatusType.PULL_END:
					pullInStart = false;
					isPull = true;
					pullDistance = mSuperSkillData.statusList[i].param;
					pullForce = mSuperSkillData.statusList[i].param2;
					pullType = (SuperSkillPullType)mSuperSkillData.statusList[i].remain;
					break;
				case SuperSkillStatusType.EXCHANGE:
					isExchange = true;
					break;
				case SuperSkillStatusType.TELEPORT:
					isTeleport = true;
					break;
				case SuperSkillStatusType.SUMMON:
					isSummon = true;
					// The index is saved so SetUpRangeDisplay and ApplyEffect can later read this
					// entry's param3 summon JSON.
					summonIndex.Add(i);
					break;
				case SuperSkillStatusType.CAN_MOVE:
					canMove = true;
					// param is stored as a float, so it is cast to int before becoming the
					// collider size enum.
					rangeColliderSize = (SuperSkillMoveRangeColliderSize)((int)mSuperSkillData.statusList[i].param);
					break;
				case SuperSkillStatusType.COMBO_SKILL_ATTACK:
					isComboSkillAttack = true;
					// Only the index is kept; the hit count stays in the entry and is read on each
					// combo attack.
					skillComboAttackIndex = i;
					break;
				case SuperSkillStatusType.TARGET_TEAM:
					isTargetTeam = true;
					break;
				case SuperSkillStatusType.TARGET_MONSTER2:
					isTargetMonster2 = true;
					break;
				case SuperSkillStatusType.ATTACK_UP_HEAL_MAGIC_CIRCLE:
				case SuperSkillStatusType.DAMAGE_DOWN_HEAL_MAGIC_CIRCLE:
				case SuperSkillStatusType.CACTUS_MAGIC_CIRCLE:
				case SuperSkillStatusType.HEAL_MAGIC_CIRCLE:
					isMagicCircle = true;
					break;
				case SuperSkillStatusType.SUCK_HP:
					isSuckHp = true;
					suckValue = mSuperSkillData.statusList[i].param;
					break;
				case SuperSkillStatusType.TARGET_MONSTER:
					isTargetMonster = true;
					break;
				case SuperSkillStatusType.DAMAGE_MISS:
					damageMiss = mSuperSkillData.statusList[i].param;
					break;
				case SuperSkillStatusType.RANDOM_ATTACK_ONE:
					isRandomAttack = true;
					randomAttackTime = (int)mSuperSkillData.statusList[i].param;
					break;
				case SuperSkillStatusType.EFFECT_ON_TARGET:
					effectOnTarget = true;
					break;
				case SuperSkillStatusType.CAN_SCALE:
					canScaleRange = true;
					minScale = mSuperSkillData.statusList[i].param;
					maxScale = mSuperSkillData.statusList[i].param2;
					break;
				case SuperSkillStatusType.FLY_TO_POSITION:
					isFly = true;
					break;
				case SuperSkillStatusType.ATTACK_ONE_BY_ONE:
					attackOneByOne = true;
					attackOneByOneTime = mSuperSkillData.statusList[i].param;
					break;
				case SuperSkillStatusType.CIRCLE_DAMAGE_REDUCE:
					isCircleDamageReduce = true;
					circleDamageReduce_min = mSuperSkillData.statusList[i].param;
					circleDamageReduce_max = mSuperSkillData.statusList[i].param2;
					break;
				case SuperSkillStatusType.TARGET_CLOSELY:
					// remain is how many of the nearest targets GetObjectInRange keeps.
					targetClosely = mSuperSkillData.statusList[i].remain;
					break;
				case SuperSkillStatusType.TARGET_RANDOM:
					targetRandom = mSuperSkillData.statusList[i].remain;
					break;
				case SuperSkillStatusType.NO_EFFECT:
					noEffect = true;
					break;
				case SuperSkillStatusType.HEAL_DAMAGE:
					healDamage = true;
					break;
				case SuperSkillStatusType.MARKING:
					isMarking = true;
					break;
				case SuperSkillStatusType.CLEAR_MARKING_DAMAGE:
					clearMarkingDamageIndex = i;
					break;
				case SuperSkillStatusType.SUPERSKILLDAMGEUP:
					SuperSkillDamageBuff = mSuperSkillData.statusList[i].param;
					break;
				case SuperSkillStatusType.PDMGSELF:
					TarOnRotateOBj = true;
					star6Dmg1 = mSuperSkillData.statusList[i].param;
					star6Dmg2 = mSuperSkillData.statusList[i].param2;
					break;
				// RANGEADDTAUNT reuses the pull fields, but takes them from the Star6param fields
				// rather than from param and remain as PULL does.
				case SuperSkillStatusType.RANGEADDTAUNT:
					KoBe = true;
					status6star1 = mSuperSkillData.statusList[i].remain;
					star6Dmg1 = mSuperSkillData.statusList[i].param;
					status6star2 = (int)mSuperSkillData.statusList[i].param2;
					pullDistance = mSuperSkillData.statusList[i].Star6param1;
					pullForce = mSuperSkillData.statusList[i].Star6param2;
					pullType = (SuperSkillPullType)mSuperSkillData.statusList[i].Star6param3;
					break;
				case SuperSkillStatusType.ALLTEAMCIRCIEDamage:
					baoGbro = true;
					status6Round1 = mSuperSkillData.statusList[i].remain;
					star6Dmg1 = mSuperSkillData.statusList[i].param;
					break;
				// This and the following six-star cases write into the shared star6Dmg and status6
				// fields. Each one reads different source fields, so the same field name carries a
				// different meaning per skill.
				case SuperSkillStatusType.SIX_STAR_HERO_FLY_TO_POSITION:
					SIXFLY = true;
					star6Dmg1 = mSuperSkillData.statusList[i].param2;
					status6Round1 = mSuperSkillData.statusList[i].remain;
					status6star1 = (int)mSuperSkillData.statusList[i].param;
					break;
				case SuperSkillStatusType.SIX_STAR_SUPER_CIRCLE:
					shortChargeTime = true;
					status6Round1 = mSuperSkillData.statusList[i].remain;
					star6Dmg1 = mSuperSkillData.statusList[i].param;
					star6Dmg2 = mSuperSkillData.statusList[i].param2;
					break;
				case SuperSkillStatusType.SIX_STAR_PULL:
					SIXPULL = true;
					star6Dmg1 = mSuperSkillData.statusList[i].Star6param1;
					status6Round1 = (int)mSuperSkillData.statusList[i].Star6param2;
					status6Round2 = (int)mSuperSkillData.statusList[i].Star6param3;
					status6star1 = (int)mSuperSkillData.statusList[i].Star6param4;
					status6star2 = (int)mSuperSkillData.statusList[i].status6star1;
					break;
				case SuperSkillStatusType.SIX_STAR_MOVEAGAIN:
					SIXFlower = true;
					// SIX_STAR_MOVEAGAIN also counts as a summon, so its JSON range display and
					// its spawn in ApplyEffect go through summonIndex.
					isSummon = true;
					summonIndex.Add(i);
					star6Dmg1 = mSuperSkillData.statusList[i].Star6param1;
					break;
				case SuperSkillStatusType.SIX_STAR_LINK:
					star6Dmg1 = mSuperSkillData.statusList[i].param;
					break;
				case SuperSkillStatusType.SIX_STAR_EPIC_SAX_GUY:
					SIXPhone = true;
					star6Dmg1 = mSuperSkillData.statusList[i].Star6param1;
					status6Round1 = mSuperSkillData.statusList[i].Star6param3;
					status6Round2 = mSuperSkillData.statusList[i].Star6param4;
					status6star1 = mSuperSkillData.statusList[i].status6star1;
					status6star2 = mSuperSkillData.statusList[i].status6star2;
					star6Dmg2 = mSuperSkillData.statusList[i].Star6param2;
					break;
				case SuperSkillStatusType.SIX_STAR_LIGHTING_SABER:
					isSummon = true;
					summonIndex.Add(i);
					status6Round1 = (int)mSuperSkillData.statusList[i].param2;
					star6Dmg1 = mSuperSkillData.statusList[i].param;
					break;
				case SuperSkillStatusType.SIX_STAR_MAGA_MAIN_LITTLE_PLANT:
					// Little Plant targets a teammate, so isTargetTeam is set and
					// UseSkill_EXCHANGE takes its hero-swap branch.
					isTargetTeam = true;
					SIXPlant = true;
					star6Dmg1 = mSuperSkillData.statusList[i].param;
					status6star1 = (int)mSuperSkillData.statusList[i].Star6param1;
					status6star2 = (int)mSuperSkillData.statusList[i].Star6param2;
					status6Round1 = mSuperSkillData.statusList[i].Star6param3;
					star6Dmg2 = mSuperSkillData.statusList[i].param2;
					break;
				case SuperSkillStatusType.SIX_STAR_WIND_DARGON_ENGINEER:
					star6Dmg1 = mSuperSkillData.statusList[i].param;
					status6Round1 = mSuperSkillData.statusList[i].remain;
					status6star1 = (int)mSuperSkillData.statusList[i].param2;
					status6star2 = (int)mSuperSkillData.statusList[i].Star6param1;
					star6Dmg2 = mSuperSkillData.statusList[i].Star6param2;
					status6Round2 = mSuperSkillData.statusList[i].Star6param3;
					SIXWIND = true;
					break;
				case SuperSkillStatusType.SIX_STAR_MENANA:
					star6Dmg1 = mSuperSkillData.statusList[i].param;
					break;
                }
			}
		}
		
		// The charge effect depends on the master's element. The attack effect is looked up with
		// no element.
		chargeEffectKey = attackEffectController.GetSkillResName(mSuperSkillData, AttackEffectController.AttackEffectStep.CHARGE, theMaster.element);
		skillEffectKey = attackEffectController.GetSkillResName(mSuperSkillData, AttackEffectController.AttackEffectStep.ATTACK, Nature.Element.NO);
		
		// These range types need no marker, so both markers stay null. The reportTarget methods
		// and WriteData and LoadData check for null before touching them.
		if(superSkillData.rangeType == SuperSkillRangeType.FULLSCREEN || 
		   superSkillData.rangeType == SuperSkillRangeType.TARGET_ONE || 
		   superSkillData.rangeType == SuperSkillRangeType.TARGET_TWO) {
			
			//圖示範圍 null
			rotateObject = null;
            rotateObject2 = null;
		}
		else {
			SetUpRangeDisplay(theMaster, skillID);
		}
		
		// Example: a cooldown of 5 gives 150 SP.
		mMaxSP = skillCd*30;
		mCurrentSP = 0;
		
		// Each lowCostSpBuff passive removes its SPP fraction of the current cap. Because maxSP is
		// read again after each subtraction, two passives compound: 150 with two SPP of 0.2
		// becomes 120, then 96.
		foreach(PassiveSkills ps in theMaster.passiveList) {
			Dictionary<string, object> value = (Dictionary<string, object>)ps.param;
			if(value.ContainsKey("lowCostSpBuff")) {
				Dictionary<string, object> lowCostSpBuff = (Dictionary<string, object>)value["lowCostSpBuff"];
				
				// A missing SPP key parses as 0, which leaves the cap unchanged.
				float SPP = Parser.JsonParse<float>(lowCostSpBuff.ContainsKey("SPP") ? lowCostSpBuff["SPP"] : 0);
				mMaxSP -= Mathf.RoundToInt(maxSP * SPP);
			}
		}
	}
	
	/// <summary>
	/// Builds the marker for shaped ranges, attaches it under the master's displayer, sizes it and
	/// adds the shape-specific pieces: the six-star circles, the movable base object for canMove or
	/// isFly skills, and the summon range previews. The marker starts hidden. skillID is not read.
	/// </summary>
	public void SetUpRangeDisplay(Coins theMaster, int skillID) {
		// The marker prefab is chosen by range shape and size.
		rotateObject = SceneResources.GetInstance().GetSkillRange(superSkillData.rangeType, superSkillData.range);
		// Second markers are fetched only for the six-star skills whose flags SetUp raised.
		// baoGbro's four circles use the size stored in status6Round1.
		if (SIXFLY || SIXFlower ||SIXWIND)
		{
			rotateObject2 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, SuperSkillRange.BIG);
		}
        else if (SIXPhone)
        {
            rotateObject2 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, SuperSkillRange.MIDDLE);
            rotateObject3 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, SuperSkillRange.MIDDLE);
            rotateObject4 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, SuperSkillRange.MIDDLE);
            rotateObject5 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, SuperSkillRange.MIDDLE);
        }
		else if (SIXWIND) 
		{
			rotateObject2 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, SuperSkillRange.MIDDLE);
			rotateObject3 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.RECTANGLE, SuperSkillRange.MIDDLE);
			rotateObject4 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.RECTANGLE, SuperSkillRange.MIDDLE);
			rotateObject5 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.RECTANGLE, SuperSkillRange.MIDDLE);
		}
		

		else if (baoGbro)
		{
			
			rotateObject2 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, (SuperSkillRange)status6Round1);
			rotateObject3 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, (SuperSkillRange)status6Round1);
			rotateObject4 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, (SuperSkillRange)status6Round1);
			rotateObject5 = SceneResources.GetInstance().GetSkillRange(SuperSkillRangeType.CIRCLE, (SuperSkillRange)status6Round1);
		}
		
		// Rectangle markers set the material's _Angle to 60, 90 or 120 for small, middle and big.
		if(superSkillData.rangeType == SuperSkillRangeType.RECTANGLE) {
			if(superSkillData.range == SuperSkillRange.SMALL) {
				rotateObject.GetChild(0).GetComponent<MeshFilter>().GetComponent<Renderer>().material.SetFloat("_Angle", 60);
			}
			else if(superSkillData.range == SuperSkillRange.MIDDLE) {
				rotateObject.GetChild(0).GetComponent<MeshFilter>().GetComponent<Renderer>().material.SetFloat("_Angle", 90);
			}
			else if(superSkillData.range == SuperSkillRange.BIG) {
				rotateObject.GetChild(0).GetComponent<MeshFilter>().GetComponent<Renderer>().material.SetFloat("_Angle", 120);
			}
		}
		
		// A NO-size range hides its sprite but keeps the marker object, which still serves as the
		// centre for hit tests.
		if(superSkillData.range == SuperSkillRange.NO && rotateObject.GetChild(0).GetComponent<SpriteRenderer>() != null) {
			rotateObject.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		}
		
		// Parenting to the displayer makes the marker follow the hero. z of -1.6 keeps it at a
		// fixed depth.
		rotateObject.SetParent(theMaster.displayController.displayer);
		rotateObject.localPosition = new Vector3(0, 0, 0);
		rotateObject.position = new Vector3(rotateObject.position.x, rotateObject.position.y, -1.6f);
		circleD.range = SuperSkillRange.SMALL;
		circleD.rangeType = SuperSkillRangeType.CIRCLE;
		
		// Scale for the marker, from the skill's range shape and size. isMagicCircle can change
		// the result.
		rangeDistance = SuperSkillDefine.GetSuperSkillRange(superSkillData, isMagicCircle);
		
		float minRange = SuperSkillDefine.GetSuperSkillRange(circleD, false);
		// Uniform scale first; the rectangle cases below replace x and y.
		rotateObject.localScale = new Vector3(rangeDistance, rangeDistance, 1);



        // Set after the scale, so a NO-size marker keeps its prefab scale while circle tests reach
        // only coinSize/4 around it.
        if (superSkillData.range == SuperSkillRange.NO)
        {
            rangeDistance = 0;
        }

        // Hidden until targeting or reportTarget shows it.
        showRangeObject(false);
		
		// The first child is the drawn shape. UpdateFan edits its mesh, and WriteData and LoadData
		// save its transform.
		displayObject = rotateObject.GetChild(0);

        // SIXPhone places four circles 5 units right, left, above and below the marker. They are
        // its children, so they rotate and move with it. Their local scale of 1 makes them inherit
        // the marker's size.
        if (SIXPhone)
        {
            float distancemoster = 10f;
            rotateObject2.SetParent(rotateObject);
            rotateObject3.SetParent(rotateObject);
            rotateObject4.SetParent(rotateObject);
            rotateObject5.SetParent(rotateObject);
            rotateObject2.transform.position = new Vector3(rotateObject.transform.position.x + 5, rotateObject.transform.position.y, -100);
            rotateObject3.transform.position = new Vector3(rotateObject.transform.position.x - 5, rotateObject.transform.position.y, -100);
            rotateObject4.transform.position = new Vector3(rotateObject.transform.position.x, rotateObject.transform.position.y + 5, -100);
            rotateObject5.transform.position = new Vector3(rotateObject.transform.position.x, rotateObject.transform.position.y - 5, -100);
            rotateObject2.localScale = new Vector3(1, 1, 1);
            rotateObject3.localScale = new Vector3(1, 1, 1);
            rotateObject4.localScale = new Vector3(1, 1, 1);
            rotateObject5.localScale = new Vector3(1, 1, 1);
            SIXTList.Add(mMaster.gameObject.transform);
            SIXTList.Add(rotateObject4);
            SIXTList.Add(rotateObject2);
            SIXTList.Add(rotateObject5);
            SIXTList.Add(rotateObject3);
        }


        // baoGbro stacks four circles on the master. In ApplyEffect the damage is centred on each
        // hero, and these circles only show the area.
        if (baoGbro)
        {
            
            rotateObject2.SetParent(rotateObject);
            rotateObject3.SetParent(rotateObject);
            rotateObject4.SetParent(rotateObject);
            rotateObject5.SetParent(rotateObject);
            rotateObject2.transform.position = mMaster.transform.position;
            rotateObject3.transform.position =  mMaster.transform.position;
            rotateObject4.transform.position =  mMaster.transform.position;
            rotateObject5.transform.position =  mMaster.transform.position;
            rotateObject2.localScale = new Vector3(1, 1, 1);
            rotateObject3.localScale = new Vector3(1, 1, 1);
            rotateObject4.localScale = new Vector3(1, 1, 1);
            rotateObject5.localScale = new Vector3(1, 1, 1);
        }
        switch (superSkillData.rangeType) {
		case SuperSkillRangeType.FAN:
			rangeAngle = SuperSkillDefine.GetSuperSkillAngle(superSkillData);
			break;
		case SuperSkillRangeType.RECTANGLE:

                // A scalable rectangle starts at length 8, clamped into minScale..maxScale, for
                // example 8 with minScale 10 becomes 10. SIXWIND keeps rangeDistance, because its
                // length is changed by moving rotateObject2 instead of by stretching.
                float range11 = 0;
                if (canScaleRange)
                {
                    range11 = 8;
                    if (range11 < minScale)
                    {
                        range11 = minScale;
                    }
                    else if (range11 > maxScale)
                    {
                        range11 = maxScale;
                    }
					if (SIXWIND)
					{
						range11 = rangeDistance;
					}
                }
                else
                {
                    range11 = rangeDistance;
                }

                // x scale is the width (rangeAngle) and y scale is the length, matching the width
                // and length used by CheckObjectInRange_Rectangle.
                rangeAngle = SuperSkillDefine.GetSuperSkillAngle(superSkillData);
                rotateObject.localScale = new Vector3(rangeAngle, range11, 1);
				if( rotateObject.GetChild(0).GetChild(1) != null)
				{
					// The material gets width divided by length. Example: width 4, length 8 gives
					// 0.5.
					rotateObject.GetChild(0).GetChild(1).GetComponent<Renderer>().material.SetFloat("_ratio", rangeAngle / range11);
				}

                // A flying skill places a base object under the displayer and moves it to the
                // rectangle's far end one frame later, in _setRectFlyBasePosition.
                // UseSkill_FlyToPosition then flies the master to it.
                if (isFly) {
					setupBaseObject(rotateObject.parent);
					StartCoroutine(_setRectFlyBasePosition());
					baseObject.GetComponent<MoveRange>().enabled = true;
					baseObject.GetComponent<CircleCollider2D>().enabled = true;
					baseObject.GetComponent<CircleCollider2D>().radius = 0.25f;                    
                }
			if (SIXWIND)
			{
				// Dividing 15 by the marker's scale counters the parent's scaling on
				// rotateObject2. For example, a rectangle 3 wide gives an x scale of 5.
				float a =15 / rotateObject.gameObject.transform.localScale.x;
				float b =15 / rotateObject.gameObject.transform.localScale.y;
				rotateObject2.SetParent(rotateObject.GetChild(0).transform);
				rotateObject2.gameObject.transform.localPosition = new Vector3(0,1,mMaster.gameObject.transform.localPosition.z);
				rotateObject2.gameObject.transform.localScale = new Vector3(a,b,rotateObject.gameObject.transform.localScale.z);
				
			}
			break;
		case SuperSkillRangeType.CIRCLE:
			// A movable circle that is not FOLLOW gets a draggable base object inside the marker,
			// with a 0.25 trigger radius. setupBaseObject has already made its world size
			// independent of the marker's scale.
			if(canMove && rangeColliderSize != SuperSkillMoveRangeColliderSize.FOLLOW) {
                    setupBaseObject(rotateObject);
					baseObject.GetComponent<MoveRange>().enabled = true;
					baseObject.GetComponent<CircleCollider2D>().enabled = true;
                    float baseObject_scaleX = 0;

                    switch (rangeColliderSize)
                    {
                        case SuperSkillMoveRangeColliderSize.S:
                            baseObject_scaleX = BattleDefine.GetCoinSizeFactor(BattleDefine.CoinSize.S);
                            break;
                        case SuperSkillMoveRangeColliderSize.M:
                            baseObject_scaleX = BattleDefine.GetCoinSizeFactor(BattleDefine.CoinSize.M);
                            break;
                        case SuperSkillMoveRangeColliderSize.L:
                            baseObject_scaleX = BattleDefine.GetCoinSizeFactor(BattleDefine.CoinSize.L);
                            break;
                        default: //SuperSkillMoveRangeColliderSize.COIN_SIZE
                            baseObject_scaleX = mMaster.coinSize;
                            break;
                    }
                    baseObject.GetComponent<CircleCollider2D>().radius = 0.25f;

                    // SIXFlower's extra circle rides on the base object. Its child is scaled by 15
                    // over the base's scale to counter the base's own scaling.
                    if (SIXFlower)
                    {
                        rotateObject2.SetParent(baseObject);
                        rotateObject2.transform.position = new Vector3(baseObject.transform.position.x, baseObject.transform.position.y, -100);
                        float i = baseObject.transform.localScale.x;
                        rotateObject2.localScale = new Vector3(1, 1, 1);
                        i = 15 / i;
                        rotateObject2.GetChild(0).localScale = new Vector3(i, i, 1);
                    }
			}
			break;
        // Same sizing as RECTANGLE without the SIXWIND override. When SIXFLY is set, its big
        // circle is attached to the fly base object so it follows the landing point.
        case SuperSkillRangeType.RECTANGLEANDCIRCLE:

                float range111 = 0;
                if (canScaleRange)
                {
                    range111 = 8;
                    if (range111 < minScale)
                    {
                        range111 = minScale;
                    }
                    else if (range111 > maxScale)
                    {
                        range111 = maxScale;
                    }
                }
                else
                {
                    range111 = rangeDistance;
                }

                rangeAngle = SuperSkillDefine.GetSuperSkillAngle(superSkillData);
                rotateObject.localScale = new Vector3(rangeAngle, range111, 1);
				if( rotateObject.GetChild(0).GetChild(1) != null)
				{
					rotateObject.GetChild(0).GetChild(1).GetComponent<Renderer>().material.SetFloat("_ratio", rangeAngle / range111);
				}
				
                if (isFly) {
					setupBaseObject(rotateObject.parent);
					StartCoroutine(_setRectFlyBasePosition());
					baseObject.GetComponent<MoveRange>().enabled = true;
					baseObject.GetComponent<CircleCollider2D>().enabled = true;
					baseObject.GetComponent<CircleCollider2D>().radius = 0.25f;
					if (SIXFLY)
					{
						rotateObject2.SetParent(baseObject);
						rotateObject2.transform.position = new Vector3(baseObject.transform.position.x,baseObject.transform.position.y,-100);
						float i = baseObject.transform.localScale.x;
						rotateObject2.localScale = new Vector3(1,1,1);
						i = 15 /i;
						rotateObject2.GetChild(0).localScale = new Vector3(i,i,1);
						
					}
				}
			break;
		}
		
		// Each summon entry's param3 JSON gives the summon's attack type and ranges. A preview of
		// that range is placed on baseObject, so these skills must also have created a base
		// object.
		if(isSummon) {
			for(int i=0; i < summonIndex.Count; i++) {
				Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(superSkillData.statusList[summonIndex[i]].param3);
				int atkType = Parser.JsonParse<int>(json["atkType"]);
				float range1 = Parser.JsonParse<float>(json["range1"]);
				float range2 = Parser.JsonParse<float>(json["range2"]);
				
				Transform rangeTransform = SceneResources.GetInstance().GetRange((Coins.AttackType)atkType, new Heros());
				rangeTransform.SetParent(baseObject);
            	rangeTransform.transform.localPosition = Vector3.zero;
				
				// Type 0 is a circle of diameter range1 in world units, so it is divided by the
				// base's scale. Example: range1 6 on a base scaled 2 gives a local scale of 3.
				if(atkType == 0) {
					float s = range1 / baseObject.localScale.x;
					rangeTransform.localScale = new Vector3(s, s, 1);
				}
				else if(atkType == 2) {
					rangeTransform.localScale = new Vector3(range1, range1, range1);
				}
				else if(atkType == 1) {
					rangeTransform.GetChild(0).GetComponent<SetUpRangeDisplay>().SetUp(range1, range2);
					
					float s = 1 / baseObject.localScale.x;
					rangeTransform.localScale = new Vector3(s, s, 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Charge phase shared by every UseSkill variant: raises the coin face above other sprites,
	/// runs the camera move, and, unless in hunter mode or with effects disabled, shows the
	/// cut-scene, charge effect and sound, then waits CHARGETIME. Callers yield on it before
	/// firing.
	/// </summary>
	private IEnumerator useSkill1(List<BattleObject> targetInHit) {
		setCoinToTop(true);
		
		// For skills aimed at teammates or at two monsters, hero transforms are added to the
		// camera's target list, one per entry in the current hero's targetTeamId.
		if(isTargetTeam || isTargetMonster2) {
			SuperSkills superSkill = tempSceneController.heroesList[(int)tempSceneController.currentHeroID].mSuperSkillControl;
			for(int i=0; i < superSkill.targetTeamId.Count; i++) {
				BattleFieldCamera.getInstance().targetList.Add(tempSceneController.heroesList[i].transform);
			}
		}
		// Waits for as long as the camera's skill move takes.
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().heroUseSkill(mMaster, targetInHit));
		
		// A movable marker becomes a camera target, so the view includes where the skill will
		// land.
		if(canMove) {
			BattleFieldCamera.getInstance().addTarget(rotateObject.transform);
		}
		
		Vector3 pos = mMaster.transform.localPosition;
		// z of -125 puts the charge effect in front of the battlefield sprites.
		pos.z = -125;

        if ( (!tempSceneController.battleUIController.isHunter) && attackEffectController.getEnableEffect())
        {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_animation_screen");
			yield return StartCoroutine(BattleUIController.getInstance().showCutScene(ServerConnection.GetInstance().GetSkillById(mSuperSkillData.skillId, 1), (int)mMaster.characterID, mMaster.element));

			if (SIXWIND)
			{
				yield return new WaitForSeconds(0.8f);
				PlaySkillEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillWoodStraightL_2373_juqi", pos, 0);
			}
			else
			{
				PlaySkillEffect(chargeEffectKey, pos, 0);
			}
			
			if (SIXFLY)
			{
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/SixStar/SixStar_ActiveSkill_753_Start");
			}
			else
			{
				playChargeSound();
			}
			
			
			// shortChargeTime cuts the wait from 1.7 to 1.2 seconds.
			float shortTime = 0;
			if(shortChargeTime) {
				shortTime = 0.5f;
			}
			
			yield return new WaitForSeconds(CHARGETIME - shortTime);
		}
	}

    /// <summary>
    /// Starts FireSkill without waiting for it. The calling coroutine ends while the hits continue.
    /// </summary>
    private void useSkill2(List<BattleObject> targetInHit)
    {
        StartCoroutine(FireSkill(targetInHit));
    }
	
	/// <summary>
	/// One delayed hit of a fly skill. Each target gets its own timer, so hits land as the master
	/// passes it.
	/// </summary>
	private IEnumerator useSkill_Fly(BattleObject target, float delay) {
		yield return new WaitForSeconds(delay);
		
		afterFireSkill(new List<BattleObject>() { target });
	}

	/// <summary>
	/// With random attack on, draws randomAttackTime targets from the list. A picked target is not
	/// removed, so the same target can be drawn more than once and hit more than once. An empty
	/// list stops the loop and gives an empty result.
	/// </summary>
	private List<BattleObject> checkIsRandomAttack(List<BattleObject> targetInHit) {
		if(isRandomAttack) {
			List<BattleObject> itmpList = new List<BattleObject>();
			for(int i=0; i < randomAttackTime && targetInHit.Count > 0; i++) {
				int value = tempSceneController.getRandomRange(0, targetInHit.Count);
				itmpList.Add(targetInHit[value]);
			}
			return itmpList;
		}
		else {
			return targetInHit;
		}
	}
	
	/// <summary>
	/// Charges, teleports the master to toPos, then re-centres the marker on the master at z -1.6
	/// so the hit area is measured from the new spot before firing.
	/// </summary>
	public virtual IEnumerator UseSkill_TELEPORT(List<BattleObject> targetInHit, Vector3 toPos) {
		targetInHit = checkIsRandomAttack(targetInHit);

        yield return StartCoroutine(useSkill1(targetInHit));
		yield return StartCoroutine(mMaster.teleport(toPos));
		
		rotateObject.localPosition = new Vector3(0, 0, 0);
		rotateObject.position = new Vector3(rotateObject.position.x, rotateObject.position.y, -1.6f);
		
		useSkill2(targetInHit);
	}

	/// <summary>
	/// Two branches. For a two-target monster skill, the two picked monsters swap places. Otherwise
	/// the master swaps with targetTeamId[0]. The SIXPlant variant first spends that hero's HP on
	/// an area hit around them. Both branches end by firing.
	/// </summary>
	public virtual IEnumerator UseSkill_EXCHANGE(List<BattleObject> targetInHit){
		targetInHit = checkIsRandomAttack(targetInHit);

		// Needs two entries in targetTeamId, which TARGET_TWO selection supplies.
		if((isTargetMonster2 ||isTargetMonster) && mSuperSkillData.rangeType == SuperSkillRangeType.TARGET_TWO) {
			Coins exchangeMonster1 = tempSceneController.monstersList[targetTeamId[0]];
			Coins exchangeMonster2 = tempSceneController.monstersList[targetTeamId[1]];

			yield return StartCoroutine(useSkill1(targetInHit));

			StartCoroutine(exchangeMonster1.teleport(exchangeMonster2.transform.localPosition));
			yield return StartCoroutine(exchangeMonster2.teleport(exchangeMonster1.transform.localPosition));
		}
		else {
			Heros exchangeHero = tempSceneController.heroesList[targetTeamId[0]];

			yield return StartCoroutine(useSkill1(targetInHit));
			// SIXPlant takes (HP - 1) × star6Dmg1 from the swapped hero, but only if that hero has
			// more than 2 HP. Example: 1001 HP with star6Dmg1 0.5 costs 500.
			if(SIXPlant)
			{
				float dmg = ((float)exchangeHero.mHP - 1) * star6Dmg1;
				
				if((float)exchangeHero.mHP > 2)
				{
					exchangeHero.Attacked(superSkillData.element, dmg, false, false, true);
				}
				PlaySkillEffect(skillEffectKey,exchangeHero.transform.position, 0);
				BattleFieldCamera.getInstance().heroUseSkill(mMaster, exchangeHero.transform);
				// Stops FireSkill, which runs next through useSkill2, from replaying the skill
				// effect, sound and pauses. Nothing in this class clears it, so it also applies to
				// later casts.
				noEffect = true;
				List<BattleObject> CIR2 = tempSceneController.getCanAttackMonsterList();
				foreach (BattleObject Ba in CIR2)
				{
					Vector2 target = new Vector2(exchangeHero.transform.position.x, exchangeHero.transform.position.y);
					Vector2 mm = new Vector2(Ba.transform.position.x, Ba.transform.position.y);
				
					float distance = Vector2.Distance(target, mm);
					// Reach is 5 units plus a quarter of the monster's coin size, measured from
					// the swapped hero.
					float maxDis = 5 + (float) Ba.coinSize / 4;
					if (distance <= maxDis)
					{
					
						Vector2 VBa = new Vector2(Ba.transform.position.x,Ba.transform.position.y);
						Vector2 VmMaster = new Vector2(exchangeHero.transform.position.x, exchangeHero.transform.position.y);
						// The HP cost times star6Dmg2 goes through the defence curve t²/(2·def),
						// capped at t. For example t 1000 against defence 800 gives 625, while
						// defence 400 would give 1250 and is capped to 1000.
						float totaldmg = dmg*star6Dmg2;
						float dmg2 = totaldmg*totaldmg / (2 * (float)Ba.defence);
						if (dmg2 > totaldmg)
						{
							dmg2 = totaldmg;
						}
						
						dmg2 = Nature.elementEffectDamage(superSkillData.element, Ba.element, dmg2);
						Ba.Attacked_SuperSkill(superSkillData.element, mMaster, dmg2, false, false, true, false, true);
						if(Ba is Monster)
						{
							(Ba as Coins).AddStatus(mMaster, (CoinsStatus.status)status6star2, status6Round1);
						}
						Coins coin = Ba as Coins;
					}
				}
				yield return new WaitForSeconds((float)1);
				attackEffectController.playCallSummonDarkEffect(mMaster.transform.localPosition);
				yield return new WaitForSeconds((float)1);
				// Both positions are read before either teleport starts, so each hero moves to the
				// other's old spot.
				Vector3 mPos = mMaster.transform.localPosition;
				Vector3 ePos = exchangeHero.transform.localPosition;
				StartCoroutine(mMaster.teleport(ePos, true));
				StartCoroutine(exchangeHero.teleport(mPos, true));
			}
			else
			{
			StartCoroutine(mMaster.teleport(exchangeHero.transform.localPosition));
			yield return StartCoroutine(exchangeHero.teleport(mMaster.transform.localPosition));
			}
			
		}
		
		useSkill2(targetInHit);
	}
	 /// <summary>
	 /// Returns the index of the first child of the master whose name begins with Name, or 0 when
	 /// none does. Callers treat 0 as not found, so a match at index 0 counts as absent.
	 /// </summary>
	 public int CheckTransformChild(string Name)
	{
		for (int i= 0;i<mMaster.transform.childCount;i++)
		{
			if (mMaster.transform.GetChild(i).name.Length>=Name.Length&&mMaster.transform.GetChild(i).name.Substring(0,Name.Length) == Name)
			{
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Charges, optionally plays the SIXFLY beast transformation, then flies the master to
	/// baseObject. Each target is hit when the master passes it, and SIXFLY ends with superpull
	/// around the landing spot.
	/// </summary>
	public virtual IEnumerator UseSkill_FlyToPosition(List<BattleObject> targetInHit) {
		targetInHit = checkIsRandomAttack(targetInHit);

		mMaster.displayController.HideCanAttack();

		yield return StartCoroutine(useSkill1(targetInHit));
		
		if(SIXFLY) 
		{
			// SIXFLY hides the hero's character sprite and shows a Beast child, creating it from
			// the prefab the first time. superpull shows the character again at the end.
			mMaster.HeroObject.FindChild("character").gameObject.SetActive(false);
			if ( CheckTransformChild("Beast") == 0)
			{
				
				PlaySkillEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/Beast",mMaster.transform,-1);
			}
			else
			{
				mMaster.gameObject.transform.GetChild( CheckTransformChild("Beast")).gameObject.SetActive(true);
			}
			
			int ChildNum = CheckTransformChild("Beast");
			Transform mon = mMaster.transform.GetChild(ChildNum);
			mon.transform.position = new Vector3(mon.transform.position.x,mon.transform.position.y+1,mon.transform.position.z);
			Animation monster = mMaster.transform.GetChild(ChildNum).GetComponent<Animation>();
			monster.Play ("beastchange",PlayMode.StopAll);
			
			
			AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/SixStar/SixStar_ActiveSkill_753_MonsterFall");
			yield return new WaitForSeconds( 1.1f);
		}
		if (CheckTransformChild("Beast") != 0)
		{
			mMaster.transform.GetChild( CheckTransformChild("Beast")).gameObject.SetActive(false);
		}
		
		// Flight takes 0.05 s per world unit. Example: 20 units gives 1 second.
		float timePerUnit = 0.05f;
		float totalDis = Vector2.Distance(baseObject.position, mMaster.transform.position);
		float totalTime = timePerUnit * totalDis;

		// Set to the number of hits so CompleteSkill runs only after the last delayed hit.
		flyAttackingCount = targetInHit.Count;
		for(int i=0; i < flyAttackingCount; i++) {
			float dis = Vector2.Distance(baseObject.position, targetInHit[i].transform.position);
			float factor = dis / totalDis;
			if(factor < 0) {
				factor = 0;
			}
			else if(factor > 1) {
				factor = 1;
			}
			// Targets far from the destination, and so near the start, are hit first. With a
			// 20-unit flight of 1 s, a target 15 units from the base has factor 0.75 and is hit
			// 0.25 s after take-off.
			factor = 1 - factor;
			
			float _time = totalTime * factor;
			
			StartCoroutine(useSkill_Fly(targetInHit[i], _time));
		}
		
		// The attack effect follows the master for the whole flight.
		PlaySkillEffect(skillEffectKey, mMaster.transform, totalTime);
		StartCoroutine(mMaster.fly(baseObject.position, timePerUnit, false, false));

		AudioController.Play(superSkillData.sound);
		if (SIXFLY)
		{
			isbject2 = true; 
		}
    
		// isbject2 has just been set, so this runs for every SIXFLY cast: it waits for the
		// landing, then hits every attackable monster around the master.
		if (SIXFLY && isbject2)
		{
			yield return new WaitForSeconds(totalTime);
			List<BattleObject> CIR2 = tempSceneController.getCanAttackMonsterList();
			yield return StartCoroutine(superpull(CIR2));
		}
		// With no targets, one empty hit still runs so ApplyEffect and CompleteSkill fire.
		// flyAttackingCount goes from 0 to -1, which does not block completion.
		if (targetInHit.Count == 0)
			{
				afterFireSkill(new List<BattleObject>());
			}
	}
	/// <summary>
	/// Default flow: optional random target picks, charge, then fire.
	/// </summary>
	public virtual System.Collections.IEnumerator UseSkill(List<BattleObject> targetInHit)
	{
		targetInHit = checkIsRandomAttack(targetInHit);
        yield return StartCoroutine(useSkill1(targetInHit));
		useSkill2(targetInHit);
	}

	/// <summary>
	/// Plays the charge sound for the master's element. Elements not listed play nothing.
	/// </summary>
	private void playChargeSound() {
		switch(mMaster.element) {
		case Nature.Element.WATER:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_water");
			break;
		case Nature.Element.FIRE:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_fire_v02");
			break;
		case Nature.Element.WOOD:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_wood_v02");
			break;
		case Nature.Element.LIGHT:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_light");
			break;
		case Nature.Element.DARK:
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Character Charge/charge_dark");
			break;
		}
	}
	/// <summary>
	/// Hits every listed monster for attack × star6Dmg1 through the defence curve, capped at that
	/// amount, then adds two statuses whose ids and rounds come from the status6 fields.
	/// </summary>
	public IEnumerator superpull2(List<Monster> targetInHit)
	{
		
			foreach (Monster Ba in targetInHit)
			{
				float dmg = (float)mMaster.attack*star6Dmg1;
				dmg = dmg * dmg / (2 * (float)Ba.defence);
				if (dmg  >(float)mMaster.attack*star6Dmg1) 
				{
					dmg = (float)mMaster.attack*star6Dmg1;
				}
				dmg = Nature.elementEffectDamage(mMaster.element,Ba.element,dmg);
				Ba.Attacked_SuperSkill(mMaster.element, mMaster, dmg, false, Ba.isBlock(), true, false,true);
				Coins coin = Ba as Coins;
				if(coin != null) 
				{
					coin.AddStatus(mMaster, (CoinsStatus.status)status6star1, new SuperSkillStatus((SuperSkillStatusType) status6star1 , status6Round1, 0.5f, Nature.Element.NO, 0f), Nature.Element.NO);
					coin.AddStatus(mMaster, (CoinsStatus.status)status6star2, new SuperSkillStatus((SuperSkillStatusType) status6star2, status6Round2, 0.5f, Nature.Element.NO, 0f), Nature.Element.NO);
				}
			
			}
			yield return new WaitForSeconds(0.6f);
	}
	/// <summary>
	/// SIXFLY landing blast: shows or restarts the fire-circle child, damages attackable monsters
	/// within 7.5 units plus a quarter of their coin size with damage that falls with distance,
	/// then plays the beast vanish and brings back the character sprite.
	/// </summary>
	public IEnumerator superpull(List<BattleObject> targetInHit)
	{
		if (CheckTransformChild("SkillFireCircle6star") != 0)
		{
			int i =CheckTransformChild("SkillFireCircle6star");
			if(!mMaster.gameObject.transform.GetChild(i).gameObject.activeSelf)
			{
				mMaster.gameObject.transform.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				
				mMaster.gameObject.transform.GetChild(i).gameObject.SetActive(false);
				mMaster.gameObject.transform.GetChild(i).gameObject.SetActive(true);
			}
		}
		else
		{
		PlaySkillEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillFireCircle6star",mMaster.transform,-1);
		}
		foreach (BattleObject Ba in targetInHit)
		{
			Vector2 target = new Vector2(mMaster.transform.position.x, mMaster.transform.position.y);
			Vector2 mm = new Vector2(Ba.transform.position.x, Ba.transform.position.y);
			float distance = Vector2.Distance(target, mm);
			float maxDis = 7.5f + (float) Ba.coinSize / 4;
			if (distance <= maxDis)
			{
				Vector2 VBa = new Vector2(Ba.transform.position.x,Ba.transform.position.y);
				Vector2 VmMaster = new Vector2(mMaster.transform.position.x, mMaster.transform.position.y);
				float dis = Vector2.Distance (VBa, VmMaster);
				// The multiplier falls linearly from star6Dmg1 at the centre to 1 at the edge.
				// Example: reach 8, distance 2, star6Dmg1 3 gives 6/8 × 2 + 1 = 2.5.
				float toTo = (maxDis - dis) / maxDis * (star6Dmg1 - 1) + 1;
				
				float totaldmg = (float)mMaster.attack*toTo ;
				float dmg = totaldmg * totaldmg / (2 * (float)Ba.defence);
				if (dmg > totaldmg)
				{
					dmg = totaldmg;
				}
				dmg = Nature.elementEffectDamage(mMaster.element, Ba.element, dmg);
				bool monsterBlock = false;
				if(Ba is Monster) 
				{
					monsterBlock = (Ba as Coins).isBlock();
				}
				Ba.Attacked_SuperSkill(mMaster.element, mMaster, dmg, false, monsterBlock, true, false, true);
				Coins coin = Ba as Coins;
			
				if(coin != null) 
				{
					// The status id comes from status6star1 and its rounds from status6Round1.
					coin.AddStatus(mMaster, (CoinsStatus.status)status6star1, status6Round1);
				}
			}
			}
		yield return new WaitForSeconds(0.15f);
			BattleFieldCamera.getInstance().shake(0.2F);
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/SixStar/SixStar_ActiveSkill_753_MonsterLand_Explosion");

		yield return new WaitForSeconds(0.4f);
		yield return new WaitForSeconds((float) 0.6f);
		
		if (CheckTransformChild("Beast") == 0)
		{
			PlaySkillEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/Beast",mMaster.transform,-1);
		}
		else
		{
			mMaster.gameObject.transform.GetChild( CheckTransformChild("Beast")).gameObject.SetActive(true);
		}
			
		int ChildNum = CheckTransformChild("Beast");
		Transform me = mMaster.gameObject.transform.GetChild(ChildNum);
		// The beast is placed one unit above the master for its vanish animation.
		me.transform.position = new Vector3(mMaster.transform.position.x,mMaster.transform.position.y+1,mMaster.transform.position.z);
		Animation meA = me.gameObject.GetComponent<Animation>();
		meA.Play ("beastdisappear");
		
		AudioController.Play ("Sounds/SFX Master/ogg/GamePlay/Special Skills/SixStar/SixStar_ActiveSkill_753_MonsterDisappear");
		yield return new WaitForSeconds(0.23f);
		if (CheckTransformChild("Beast") != 0)
		{
			mMaster.transform.GetChild( CheckTransformChild("Beast")).gameObject.SetActive(false);
		}
		
		if (CheckTransformChild("SkillFireCircle6star") != 0)
		{
			mMaster.transform.GetChild(CheckTransformChild("SkillFireCircle6star")).gameObject.SetActive(false);
		}
		// Clears the flag set at take-off and brings back the character sprite hidden by
		// UseSkill_FlyToPosition.
		isbject2 = false;
		if(!mMaster.HeroObject.FindChild("character").gameObject.activeSelf)
		{
			mMaster.HeroObject.FindChild("character").gameObject.SetActive(true);
		}
		yield return 0;
	}
	/// <summary>
	/// Builds pullList and a bomb list, then pulls them toward the master. A pullDistance of -1
	/// uses the monsters among the current targets and the bombs inside the marker circle. Any
	/// other value uses everything within that radius of the master. RAFFLESIA also draws flower
	/// lines and binds each monster. FireSkill releases the lines and binds afterwards.
	/// </summary>
	private IEnumerator  pullControl(List<BattleObject> targetInHit) {
		if (pullList != null) {
			// pullList is reused across casts, so it is emptied first.
			pullList.Clear();
		}
		
		List<Bomb> bombList = tempSceneController.bombList;
		
		if(pullDistance == -1) {
			if(pullList == null) {
				pullList = new List<Monster>();
			}
			for(int i=0; i < targetInHit.Count; i++) {
				Monster monster = targetInHit[i].GetComponent<Monster>();
				if(monster != null) {
					pullList.Add(monster);
				}
			}
			bombList = CheckObjectInRange_Circle(bombList);
		}
		else {
			// Radius pulls ignore the current targets and can reach monsters outside the hit area.
			pullList = CheckObjectInRange_Circle(tempSceneController.monstersList, mMaster.transform.position, pullDistance);
			bombList = CheckObjectInRange_Circle(bombList, mMaster.transform.position, pullDistance);
		}

		switch(pullType) {
		case SuperSkillPullType.DEFAULT:
			yield return StartCoroutine(mMaster.pull(0.25f, pullList, bombList, pullForce, true));
			break;
		case SuperSkillPullType.RAFFLESIA:
			if (lineList != null) {
				lineList.Clear();
			}
			else {
				lineList = new List<FlowerLine>();
			}
			for(int i=0; i < pullList.Count; i++) {
				FlowerLine line = FlowerLineControl.GetInstance().RequireLine(mMaster, pullList[i].MonsterObject);
				lineList.Add(line);

				pullList[i].AddBind();
			}
			
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Flower Skills/boss_skill_flower_green_connect");
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Special Skills/Boss Flower Skills/boss_skill_flower_pull",.25f);
			
			yield return StartCoroutine(mMaster.pull(0.25f, pullList, bombList, pullForce, false));
			break;
		}
	}

	
	/// <summary>
	/// Fire sequence. An optional start-pull re-reads targets. Then the aim is fixed for round
	/// ranges, the attack effect is placed and played, any flower lines are released, an optional
	/// push runs, and the hits go out either all at once or one target at a time.
	/// </summary>
	public virtual IEnumerator FireSkill(List<BattleObject> targetInHit) {
        if (isPull && pullInStart) {
			yield return StartCoroutine(pullControl(targetInHit));
			// After a start-pull the targets become every monster inside the marker circle,
			// whatever the range shape, since the pull has moved them.
			targetInHit = CheckObjectInRange_Circle(Common.convertMonsterToBattleObject(tempSceneController.monstersList));
		}

        if (superSkillData.rangeType == SuperSkillRangeType.CIRCLE || superSkillData.rangeType == SuperSkillRangeType.FULLSCREEN ||
            superSkillData.rangeType == SuperSkillRangeType.TARGET_ONE || superSkillData.rangeType == SuperSkillRangeType.TARGET_TWO)
        {
            // Round and targeted ranges have no direction, so the effect plays unrotated.
            newAngle = 0;
        }
		
		Vector3 pos;
		// Effect position: a movable marker's spot (or the master's spot when the skill summons),
		// the first target (or the marker's x and y when TarOnRotateOBj is set) when
		// effectOnTarget is on, otherwise the master.
		if(canMove) {
			if(isSummon) {				
				pos = mMaster.transform.localPosition;
			}
			else {
				pos = rotateObject.transform.position;
			}
		}
		else if(effectOnTarget) {
			if(targetInHit.Count > 0) {
				if (TarOnRotateOBj)
				{
					pos = new Vector3( rotateObject.position.x,rotateObject.position.y,targetInHit[0].transform.position.z);
				}
				else
				{
					pos = targetInHit[0].transform.localPosition;
				}
			}
			else {
				pos = mMaster.transform.localPosition;
			}
		}
		else {
			pos = mMaster.transform.localPosition;
		}
		
		// applyEffectFirst plays its effect later, inside SkillEffectOnBattleObject, and noEffect
		// skips it entirely.
		if(!noEffect && !applyEffectFirst) {
			if(SIXWIND)
			{
				
				// SIXWIND points the camera at the local player's hero and fires two rotated
				// effects from the marker.
				BattleFieldCamera.getInstance().heroReadyUseSkill(TempSceneController.GetInstance().heroesList[TempSceneController.GetInstance().getMyPlayerIndex()],-1);
				Quaternion go = Quaternion.Euler(0, 0, newAngle);
				attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillWoodStraightL_2373_shoot", 1f, rotateObject.transform.position, go);
				attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillWoodStraightL_2373_zidan", 0.5f, rotateObject.transform.position, go);

			}
            else if (KoBe)
            {
                PlaySkillEffect(skillEffectKey, rotateObject.transform.position, newAngle);
            }
            else
            {
                PlaySkillEffect(skillEffectKey, pos, newAngle);
            }
			AudioController.Play(superSkillData.sound);
			yield return new WaitForSeconds(.15f);
		}
		
		// Releases the lines and binds made by a RAFFLESIA pull once the effect has played.
		if(isPull && lineList != null && pullType == SuperSkillPullType.RAFFLESIA) {
			for(int i=0; i < lineList.Count; i++) {
				FlowerLineControl.GetInstance().ReleaseLine(lineList[i]);
			}

			for(int i=0; i < pullList.Count; i++) {
				pullList[i].RemoveBind();
			}
		}
		
		// Pushes the monsters among the targets, and the bombs inside the marker circle, before
		// damage.
		if(isPush) {
			List<Bomb> bombList = tempSceneController.bombList;
			bombList = CheckObjectInRange_Circle(bombList);
			
			yield return StartCoroutine(mMaster.push(0, Common.convertBattleObjectToMonster(targetInHit),
			                                         bombList, false));
		}
		
		if(!noEffect) {
			yield return new WaitForSeconds(.15f);
		}
		
		// One-by-one mode hits each target after attackOneByOneTime seconds. attackOneByOneCount
		// is set first so CompleteSkill waits for the last one.
		if(attackOneByOne) {
			attackOneByOneCount = targetInHit.Count;
			for(int i=0; i < targetInHit.Count; i++) {
				 PlaySkillEffect(skillEffectKey, targetInHit[i].transform, 3f);
				
				afterFireSkill(new List<BattleObject>() { targetInHit[i] });
				
				yield return new WaitForSeconds(attackOneByOneTime);
			}
		}
		else {
			afterFireSkill(targetInHit);
		}
	}
	
	/// <summary>
	/// Skills with no damage, and skills that must apply effects before damage (heal damage,
	/// marking, applyEffectFirst), go to ApplyEffect first, which then calls the damage step. All
	/// others deal damage first, and SkillEffectOnBattleObject starts ApplyEffect afterwards.
	/// </summary>
	private void afterFireSkill(List<BattleObject> targetInHit) {
		if(superSkillData.damageType == SuperSkillDamageType.NO_DAMAGE || healDamage || isMarking || applyEffectFirst) {
			StartCoroutine(ApplyEffect(targetInHit));
		}
		else {
			StartCoroutine(SkillEffectOnBattleObject(targetInHit));
		}
	}


	/// <summary>
	/// Applies every status entry of the skill to targetInHit in list order. Plain statuses only
	/// pick a status id here and are applied by the shared block after the switch. Heals, stat
	/// transfers, summons, magic circles and the six-star sequences act inside their case.
	/// Afterwards it runs delayed damage, an end-pull or a pause, any called team attack, and then
	/// CompleteSkill.
	/// </summary>
	public IEnumerator ApplyEffect(List<BattleObject> targetInHit)
    {
		bool haveEffect = false;
		List<Heros> callTeamToNormalAttackList = new List<Heros>();
		List<Summon> callSummonToNormalAttackList = new List<Summon>();
        if (superSkillData.statusList != null)
        {
            // Declared outside the loop, so an entry that sets isStatus without choosing a status
            // would reuse the previous entry's value.
            CoinsStatus.status status = CoinsStatus.status.no;

            for (int i = 0; i < superSkillData.statusList.Count; i++)
            {
                // Reset for each entry: forSelf applies to the master only, teleportBoth to the
                // master and targetTeamId[0], and isRandomAddStatus rolls random statuses.
                bool forSelf = false;
                bool teleportBoth = false;
                bool isStatus = false;
                bool isRandomAddStatus = false;
                // Element passed with statuses. The ELEMENT_DAMAGE_DOWN and ELEMENT_NO_DAMAGE
                // cases replace it with the element they protect against.
                Nature.Element element = superSkillData.element;
                switch (superSkillData.statusList[i].statusType)
                {
                    case SuperSkillStatusType.POSION:
                        status = CoinsStatus.status.Posion;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.STUN:
                        status = CoinsStatus.status.Stunned;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.STOP:
                        status = CoinsStatus.status.Stopped;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.STOP_LIGHT:
                        status = CoinsStatus.status.Stopped_Light;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.STOP_DARK:
                        status = CoinsStatus.status.Stopped_Dark;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.HEALBOTH:
                        foreach (BattleObject bo in targetInHit)
                        {
                            Coins coin = bo.GetComponent<Coins>();

                            // A param of 0 counts as 1. Other heroes heal by (own recover + master
                            // recover) × param, and the master by its own recover × param. An
                            // elemental skill heals only targets of that element.
                            float param = superSkillData.statusList[i].param;
                            if (param == 0)
                            {
                                param = 1;
                            }

                            if (superSkillData.element == Nature.Element.NO)
                            {
                                if (coin != mMaster)
                                {
                                    coin.ApplyHeal((coin.recover + mMaster.recover) * param, true);
                                }
                                else
                                {
                                    coin.ApplyHeal(coin.recover * param, true);
                                }
                            }
                            else if (bo.element == superSkillData.element)
                            {
                                if (coin != mMaster)
                                {
                                    coin.ApplyHeal((coin.recover + mMaster.recover) * param, true);
                                }
                                else
                                {
                                    coin.ApplyHeal(coin.recover * param, true);
                                }
                            }
                        }
                        haveEffect = true;
                        break;
					// Heals each living, active hero whose element matches the entry (or every
					// hero if the entry has no element), and adds any overheal to healAllValue for
					// the HEAL_DAMAGE damage type. Example: healing 500 on 900/1000 HP adds 400.
					case SuperSkillStatusType.HEAL_DAMAGE:
						foreach (Heros hero in tempSceneController.heroesList) 
						{
							
							if (hero != null && hero.surival && hero.gameObject.activeSelf) 
							{
								Coins coin = hero.GetComponent<Coins>();
								float param = superSkillData.statusList[i].param;
							
								
								Nature.Element heroElement = superSkillData.statusList[i].element;	
								if(hero.element == heroElement || heroElement == Nature.Element.NO){
										   
									if (param == 0)
									{
										param = 1;
									}
									float healHpValue;
									if (coin != mMaster)
									{
										 healHpValue = (coin.recover + mMaster.recover) * param;
									}
									else
									{
										healHpValue = mMaster.recover * param;
									}
									float OverHp = healHpValue + (float)coin.hP - coin.maxHP;
										coin.ApplyHeal(healHpValue, true);
										if (OverHp < 0)
										{
											OverHp = 0;
										}
										healAllValue += OverHp;
									}
								}
							}
						  haveEffect = true;
						break;
                    case SuperSkillStatusType.TELEPORT_HEALBOTH:
                        {
                            // The master and targetTeamId[0] both heal by the sum of their
                            // recovers times param.
                            float healValue = (mMaster.recover + tempSceneController.heroesList[targetTeamId[0]].recover) * superSkillData.statusList[i].param;
                            mMaster.ApplyHeal(healValue, true);
                            tempSceneController.heroesList[targetTeamId[0]].ApplyHeal(healValue, true);
                        }
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.HEAL:
                        foreach (BattleObject bo in targetInHit)
                        {
                            Coins coin = bo.GetComponent<Coins>();
                            // Heals a fraction of each target's own max HP.
                            coin.ApplyHeal(coin.maxHP * superSkillData.statusList[i].param, true);
                        }
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.FIX_HEAL:
                        foreach (BattleObject bo in targetInHit)
                        {
                            Coins coin = bo.GetComponent<Coins>();
                            coin.ApplyHeal(superSkillData.statusList[i].param, true);
                        }
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.MARKING:
                        status = CoinsStatus.status.Marking;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ATKUP:
                        status = CoinsStatus.status.AtkUp;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ATKUP_SELF:
                        forSelf = true;
                        status = CoinsStatus.status.AtkUp;
                        isStatus = true;
                        haveEffect = true;
                        if (superSkillData.statusList[i].param2 == 0)
                        {
                            // A param2 of 0 switches this instance to effects-first mode. The
                            // check at the end of this call already sees it, and it stays set for
                            // later casts.
                            applyEffectFirst = true;
                        }
                        break;
                    case SuperSkillStatusType.ATKDOWN:
                        status = CoinsStatus.status.AtkDown;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.DEFUP:
                        status = CoinsStatus.status.DefUp;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.DEFUP_SELF:
                        forSelf = true;
                        status = CoinsStatus.status.DefUp;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.DEFDOWN:
                        status = CoinsStatus.status.DefDown;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.MOVE_AGAIN:
                        // Grants another move to every hero target except hero NPCs and the
                        // master.
                        foreach (BattleObject bo in targetInHit)
                        {
                            if (bo is HeroNpc)
                                continue;

                            Heros hero = bo.GetComponent<Heros>();
                            if (hero != mMaster)
                            {
                                hero.moveAgain = true;
                            }
                        }
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_DAMAGE_DOWN_WATER:
                        status = CoinsStatus.status.ElementDamageDown;
                        element = Nature.Element.WATER;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_DAMAGE_DOWN_FIRE:
                        status = CoinsStatus.status.ElementDamageDown;
                        element = Nature.Element.FIRE;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_DAMAGE_DOWN_WOOD:
                        status = CoinsStatus.status.ElementDamageDown;
                        element = Nature.Element.WOOD;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_DAMAGE_DOWN_LIGHT:
                        status = CoinsStatus.status.ElementDamageDown;
                        element = Nature.Element.LIGHT;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_DAMAGE_DOWN_DARK:
                        status = CoinsStatus.status.ElementDamageDown;
                        element = Nature.Element.DARK;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_DAMAGE_DOWN_ALL:
                        status = CoinsStatus.status.ElementDamageDown;
                        element = Nature.Element.AllElement;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_NO_DAMAGE_WATER:
                        status = CoinsStatus.status.ElementNoDamage;
                        element = Nature.Element.WATER;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_NO_DAMAGE_FIRE:
                        status = CoinsStatus.status.ElementNoDamage;
                        element = Nature.Element.FIRE;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_NO_DAMAGE_WOOD:
                        status = CoinsStatus.status.ElementNoDamage;
                        element = Nature.Element.WOOD;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_NO_DAMAGE_LIGHT:
                        status = CoinsStatus.status.ElementNoDamage;
                        element = Nature.Element.LIGHT;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_NO_DAMAGE_DARK:
                        status = CoinsStatus.status.ElementNoDamage;
                        element = Nature.Element.DARK;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ELEMENT_NO_DAMAGE_ALL:
                        status = CoinsStatus.status.ElementNoDamage;
                        element = Nature.Element.NO;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    // The magic-circle cases drop a functional area at the marker. Duration comes
                    // from remain and strength from param, and it is owned by the master's team.
                    case SuperSkillStatusType.ATTACK_UP_HEAL_MAGIC_CIRCLE:
                        tempSceneController.magicCircleController.add(true,
                            new FunctionalAreaServerData(0, rotateObject.position, Stage.FunctionalAreaType.ELEMENT_ATTACK_UP_HEAL, 4,
                                superSkillData.statusList[i].remain, superSkillData.statusList[i].param, 0, 0, 100), superSkillData.statusList[i].element, (int)mMaster.teamID, superSkillData.statusList[i].param2);
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.DAMAGE_DOWN_HEAL_MAGIC_CIRCLE:
                        tempSceneController.magicCircleController.add(true,
                            new FunctionalAreaServerData(0, rotateObject.position, Stage.FunctionalAreaType.ELEMENT_DAMAGE_DOWN_HEAL, 4, superSkillData.statusList[i].remain, superSkillData.statusList[i].param), superSkillData.statusList[i].element, (int)mMaster.teamID, superSkillData.statusList[i].param2);
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.HEAL_MAGIC_CIRCLE:
                        tempSceneController.magicCircleController.add(true,
                            new FunctionalAreaServerData(0, rotateObject.position, Stage.FunctionalAreaType.HEALING, 4, superSkillData.statusList[i].remain, superSkillData.statusList[i].param), superSkillData.statusList[i].element, (int)mMaster.teamID, superSkillData.statusList[i].param2);
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.CACTUS_MAGIC_CIRCLE:
                        tempSceneController.magicCircleController.add(true,
                            new FunctionalAreaServerData(0, rotateObject.position, Stage.FunctionalAreaType.CACTUS, 4, superSkillData.statusList[i].remain, superSkillData.statusList[i].param), superSkillData.statusList[i].element, (int)mMaster.teamID, superSkillData.statusList[i].param2);
                        haveEffect = true;
                        break;
                    // Resets the combo and collects every living, spawned hero and every living
                    // summon. They make a normal attack at the end of this method, after the
                    // statuses.
                    case SuperSkillStatusType.CALL_TEAM_ATTACK:
                        tempSceneController.ResetCombo();

                        List<Heros> heroList = tempSceneController.heroesList;
                        List<Summon> summonList = tempSceneController.summonsList;

                        for (int j = 0; j < heroList.Count; j++)
                        {
                            if (
                                heroList[j] != null &&
                                !heroList[j].isDie() &&
                                heroList[j].spawned)
                            {
                                // Round passive buffs are reset before the called attack.
                                heroList[j].resetRoundPassiveBuff();
                                callTeamToNormalAttackList.Add(heroList[j]);
                            }
                        }
                        for (int j = 0; j < summonList.Count; j++)
                        {
                            if (
                                summonList[j] != null &&
                                !summonList[j].isDie())
                            {
                                summonList[j].resetRoundPassiveBuff();
                                callSummonToNormalAttackList.Add(summonList[j]);
                            }
                        }
                        break;
                    case SuperSkillStatusType.FROZON:
                        status = CoinsStatus.status.Frozen;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.FLOWER_POWDER:
                        status = CoinsStatus.status.FlowerPowder;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.BUG:
                        status = CoinsStatus.status.Bug;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.FIRE:
                        status = CoinsStatus.status.Fire;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.TELEPORT_ATKUP_BOTH:
                        status = CoinsStatus.status.AtkUp;
                        isStatus = true;
                        haveEffect = true;
                        teleportBoth = true;
                        break;
                    case SuperSkillStatusType.TELEPORT_DEFUP_BOTH:
                        status = CoinsStatus.status.DefUp;
                        isStatus = true;
                        haveEffect = true;
                        teleportBoth = true;
                        break;
                    case SuperSkillStatusType.CRI_UP:
                        status = CoinsStatus.status.CriUp;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ATK_TO:
                    case SuperSkillStatusType.DEF_TO:
                    case SuperSkillStatusType.HP_TO:
                    case SuperSkillStatusType.RCV_TO:
                        // Stat transfer: the master loses a share of one stat for remain rounds,
                        // and each matching target gains the same amount in the stat chosen by
                        // param2.
                        isStatus = false;
                        haveEffect = false;

                        {
                            int atk = 0;
                            int def = 0;
                            int rcv = 0;
                            int hp = 0;

                            int value = 0;
                            float param = superSkillData.statusList[i].param;
                            switch (superSkillData.statusList[i].statusType)
                            {
                                case SuperSkillStatusType.DEF_TO:
                                    // Example: master attack 1000 with param 0.2 gives value 200,
                                    // so the master gets -200 attack.
                                    value = (int)(mMaster.defence * param);
                                    def = -value;
                                    break;
                                case SuperSkillStatusType.RCV_TO:
                                    value = (int)(mMaster.recover * param);
                                    rcv = -value;
                                    break;
                                case SuperSkillStatusType.HP_TO:
                                    value = (int)(mMaster.hP * param);
                                    hp = -value;
                                    break;
                                case SuperSkillStatusType.ATK_TO:
                                    value = (int)(mMaster.attack * param);
                                    atk = -value;
                                    break;
                            }
                            HiddenCoinValue hcv = new HiddenCoinValue(mMaster, superSkillData.statusList[i].remain, atk, def, rcv, hp);
                            mMaster.hiddenCoinValueList.Add(hcv);
                            hcv.install();
                            atk = 0;
                            def = 0;
                            rcv = 0;
                            hp = 0;

                            // param2 of 1, 2, 3 or 4 picks HP, attack, defence or recover for the
                            // targets. Any other value gives targets nothing, but the master still
                            // loses the stat.
                            int type = (int)superSkillData.statusList[i].param2;
                            switch (type)
                            {
                                case 1:
                                    hp += value;
                                    break;
                                case 2:
                                    atk += value;
                                    break;
                                case 3:
                                    def += value;
                                    break;
                                case 4:
                                    rcv += value;
                                    break;
                            }

                            foreach (BattleObject bo in targetInHit)
                            {
                                Coins coin = bo.GetComponent<Coins>();
                                if (coin != null)
                                {
                                    // An elemental entry skips targets of other elements. A master
                                    // inside the target list also receives the gain.
                                    if (superSkillData.statusList[i].element != Nature.Element.NO)
                                    {
                                        if (superSkillData.statusList[i].element != coin.element)
                                        {
                                            continue;
                                        }
                                    }

                                    hcv = new HiddenCoinValue(coin, superSkillData.statusList[i].remain, atk, def, rcv, hp);
                                    coin.hiddenCoinValueList.Add(hcv);
                                    hcv.install();
                                }
                            }
                        }
                        break;
                    case SuperSkillStatusType.SUMMON:
                        // Spawns one summon per index in summonIndex at the marker. Each starts at
                        // scale 0, runs its start effect and joins summonsList.
                        for (int j = 0; j < summonIndex.Count; j++)
                        {
                            Transform bornHero = (Transform)Instantiate(BattleResources.instance.summon, rotateObject.transform.position, Quaternion.identity);
                            Summon newSummon = bornHero.gameObject.GetComponent<Summon>();
                            int teamId = (int)mMaster.teamID;

                            BattleFieldCamera.getInstance().SummonSkill(mMaster, newSummon.transform);
                            newSummon.setup(teamId, superSkillData.statusList[summonIndex[j]].param3, mMaster, false);
                            newSummon.transform.localScale = new Vector3(0, 0, 0);
                            StartCoroutine(newSummon.StartEffect());

                            tempSceneController.summonsList.Add(newSummon);
                        }
                        break;
                    // Each hero target heals (its recover + master's recover) × param for every
                    // status it carries, then loses all statuses. Example: 3 statuses, recovers
                    // 200 and 300, param 0.5 gives 750.
                    case SuperSkillStatusType.CLEAR_STATUS_HEAL:
                        List<Heros> hList = tempSceneController.heroesList;
                        foreach (BattleObject B in targetInHit)
                        {
                            if (B is Heros)
                            {
                                Heros hero = B as Heros;

                                if (hero != null)
                                {
                                    float healValue;
                                    if (hero != mMaster)
                                    {
                                        healValue = hero.statusList.Count * (hero.recover + mMaster.recover) * superSkillData.statusList[i].param;
                                    }
                                    else
                                    {
                                        healValue = hero.statusList.Count * (hero.recover) * superSkillData.statusList[i].param;
                                    }

                                    hero.ApplyHeal(healValue, true);
                                    hero.removeAllStatus();
                                }
                            }
                        }
                        break;
                    // No status is chosen here. The shared block below rolls param random statuses
                    // through randomAddStatus.
                    case SuperSkillStatusType.RANDOM_ADD_STATUS:
                        isStatus = true;
                        isRandomAddStatus = true;
                        break;
                    case SuperSkillStatusType.CONFUSION:
                        status = CoinsStatus.status.Confusion;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.BLEEDING:
                        status = CoinsStatus.status.Bleeding;
                        isStatus = true;
                        haveEffect = true;
                        break;

                    // Flags the master so later random statuses skip it.
                    case SuperSkillStatusType.FULLCOUNTER:
                        mMaster.fullfullcounter = true;
                        break;
                    // Every active non-summon hero becomes a centre. Monsters within half the
                    // circle size in status6Round1, plus a quarter of their coin size, take
                    // (master attack + that hero's attack) × star6Dmg1 through the defence curve,
                    // or the master's attack alone when the centre is the master. A monster inside
                    // several circles is hit once per circle.
                    case SuperSkillStatusType.ALLTEAMCIRCIEDamage:
                        haveEffect = true;
                        BattleFieldCamera.getInstance().heroReadyUseSkill(TempSceneController.GetInstance().heroesList[TempSceneController.GetInstance().getMyPlayerIndex()], -1);
                        foreach (Heros H in TempSceneController.GetInstance().getActiveHeroList())
                        {
                            if (H is Summon) { /* Nothing to Do*/ }
                            else{
                                List<BattleObject> CIR2 = tempSceneController.getCanAttackMonsterList();
                                foreach (BattleObject Ba in CIR2)
                                {
                                    Vector2 target = new Vector2(H.transform.position.x, H.transform.position.y);
                                    Vector2 mm = new Vector2(Ba.transform.position.x, Ba.transform.position.y);
                                    float distance = Vector2.Distance(target, mm);
                                    float maxDis = (SuperSkillDefine.GetSuperSkillRange(SuperSkillRangeType.CIRCLE, (SuperSkillRange)status6Round1)) / 2 + (float)Ba.coinSize / 4;
                                    if (distance <= maxDis)
                                    {

                                        Vector2 VBa = new Vector2(Ba.transform.position.x, Ba.transform.position.y);
                                        Vector2 VmMaster = new Vector2(H.transform.position.x, H.transform.position.y);
                                        float dis = Vector2.Distance(VBa, VmMaster);
                                        float totaldmg = ((float)mMaster.attack + H.attack) * star6Dmg1;
                                        if (mMaster == H)
                                        {
                                            totaldmg = (float)mMaster.attack * star6Dmg1;
                                        }
                                        float dmg = totaldmg * totaldmg / (2 * (float)Ba.defence);
                                        if (dmg > totaldmg)
                                        {
                                            dmg = totaldmg;
                                        }

                                        dmg = Nature.elementEffectDamage(mMaster.element, Ba.element, dmg);
                                        bool monsterBlock = false;
                                        if (Ba is Monster)
                                        {
                                            monsterBlock = (Ba as Coins).isBlock();
                                        }
                                        Ba.Attacked_SuperSkill(mMaster.element, mMaster, dmg, false, monsterBlock, true, false, true);
                                    }
                                }
                                attackEffectController.playEffectByPath(skillEffectKey, H.transform.position, -1, null, 0);
                            }

                        }
                        attackEffectController.playEffectByPath("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/SkillFireCircleS_2358_crack", mMaster.transform.position, -1);
                        yield return new WaitForSeconds(1);
                        break;
					// Reuses an existing six-star circle child if there is one, otherwise adds the
					// circle at the master. Every active hero then gets sixDamageDown and
					// sixDamageUp from star6Dmg1 and star6Dmg2.
					case SuperSkillStatusType.SIX_STAR_SUPER_CIRCLE:
					if (CheckTransformChild("skillWaterMagicCircle6star") != 0)
					{
						mMaster.transform.GetChild(CheckTransformChild("skillWaterMagicCircle6star")).gameObject.GetComponent<MagicCircle_SIXSTARSUPERCIRCLE>().showAgain();
					}
					else
					{
						tempSceneController.magicCircleController.add(true, new FunctionalAreaServerData(0, mMaster.transform.position, Stage.FunctionalAreaType.SIXSTARCIRCLE, 15, status6Round1, superSkillData.statusList[i].param), superSkillData.statusList[i].element, (int)mMaster.teamID, superSkillData.statusList[i].param2);
						tempSceneController.magicCircleController.GetSixStarSuperSkillteamID(mMaster);
					}
					
						{
							List<Heros> herolist = new List<Heros>();
							herolist = tempSceneController.getActiveHeroList();
							for (int j =0;j<herolist.Count;j++)
							{
								herolist[j].sixDamageDown = star6Dmg1;
								herolist[j].sixDamageUp =  star6Dmg2;
							}
						}
						haveEffect = false;
					break;
					
					// Hides and releases all collision lines, draws a line from the master to each
					// other active hero if enableSetSixLine allows it, and gives those heroes
					// SoulLink for one round.
					case SuperSkillStatusType.SIX_STAR_LINK:
						List<Heros> link = new List<Heros>();
						link = tempSceneController.getActiveHeroList();
						List<SixStarCollisionLineCorntrol> listSix = CollisionLineControl.GetInstance().Sixlinelist;
						if (listSix != null && listSix.Count > 0)
						{
              				for(int x = 0; x < listSix.Count; x++)
							{
								listSix[x].gameObject.SetActive(false);
							}
						}
						CollisionLineControl.GetInstance().releaseAllLine();
					bool enable = CollisionLineControl.GetInstance().enableSetSixLine(mMaster);
					for (int j =0; j<link.Count;j++)
					{
						if(link[j] != mMaster && link[j] != null)
						{
						if (enable)
						{
							CollisionLineControl.GetInstance().requireLineSix(mMaster.transform, link[j].transform, link.Count);
						}
						link[j].AddStatus(mMaster, CoinsStatus.status.SoulLink, 1);
						
						}
					}
					break;
					// Every active hero moves again. Each summon spawns frozen in place and, after
					// a second, gets a magic circle. Its heal value, the master's recover ×
					// star6Dmg1, is stored on the master.
					case SuperSkillStatusType.SIX_STAR_MOVEAGAIN:
						List<Heros> herolistm = new List<Heros>();
						herolistm = tempSceneController.getActiveHeroList();
						foreach (Heros HEO in herolistm) 
						{
							HEO.moveAgain = true;
							HEO.MoveAgain();
						}
					haveEffect = true;
					for(int j=0; j < summonIndex.Count; j++) {
						Transform bornHero = (Transform)Instantiate(BattleResources.instance.summon, rotateObject.transform.position, Quaternion.identity);
						Summon newSummon = bornHero.gameObject.GetComponent<Summon>();
						int teamId = (int)mMaster.teamID;
						
						BattleFieldCamera.getInstance().SummonSkill(mMaster, newSummon.transform);
						
						newSummon.setup(teamId, superSkillData.statusList[summonIndex[j]].param3, mMaster, false);
						newSummon.transform.localScale = new Vector3(0,0,0);
						StartCoroutine(newSummon.StartEffect());
						
						tempSceneController.summonsList.Add(newSummon);
						newSummon.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
						yield return new WaitForSeconds(1);
						tempSceneController.magicCircleController.add(true, new FunctionalAreaServerData(0, newSummon.transform.position, Stage.FunctionalAreaType.SIXSTARCIRCLEPROPS, 15, 3, superSkillData.statusList[i].param), superSkillData.statusList[i].element, (int)mMaster.teamID, superSkillData.statusList[i].param2);
						tempSceneController.magicCircleController.GetSixStarSuperSkillteamID(mMaster);
						mMaster.SIXMOVE = newSummon;
						mMaster.SIXHeal = (float)mMaster.recover*star6Dmg1;
					}
					break;
					// Shuffles the four side circles, then hits in order: the master's spot first,
					// then each circle. Monsters within 5 units plus a quarter of their coin size
					// take attack × star6Dmg1 through the defence curve.
					case SuperSkillStatusType.SIX_STAR_EPIC_SAX_GUY:
						BattleFieldCamera.getInstance().heroReadyUseSkill(TempSceneController.GetInstance().heroesList[TempSceneController.GetInstance().getMyPlayerIndex()], 999);
						{
							List<BattleObject> CIR2 = tempSceneController.getCanAttackMonsterList();
							
							float wait = SKILLEFFECTTIME;
							int[] ran = new int[] {2,3,4,5 };
							List<int> afterRan = new List<int>();
							int random = 0;
							// Draws until four different values have been collected. Values 2–5
							// map to rotateObject2–5, and any other value is dropped by the switch
							// below.
							for (int k = 0; k <4; k++)
							{
								while (true)
								{
									random = tempSceneController.getRandomRange (2, 6);
									if (!afterRan.Contains (random))
									{
										if (random != 0)
										{
											afterRan.Add(random);
											break;
										}
									}
								}
							}
						List<Transform> SIX = new List<Transform>();
						SIX.Add(mMaster.transform);
						for (int y = 0; y<afterRan.Count;y++)
						{
							switch (afterRan[y])
							{
								case 2:
								SIX.Add(rotateObject2);
								break;
								case 3:
								SIX.Add(rotateObject3);
								break;
								case 4:
								SIX.Add(rotateObject4);
								break;
								case 5:
								SIX.Add(rotateObject5);
								break;
								default:
								break;
							}
						}

						foreach (Transform T in SIX)
						{
							if (!T.gameObject.activeSelf)
							{
								T.gameObject.SetActive( true);
							}
							  foreach (BattleObject Ba in CIR2)
							{
								Vector2 target = new Vector2(T.position.x, T.position.y);
								Vector2 mm = new Vector2(Ba.transform.position.x, Ba.transform.position.y);
					
								float distance = Vector2.Distance(target, mm);
						
								float maxDis = 5 + (float) Ba.coinSize / 4;
								if (distance <= maxDis)
								{
									
										Vector2 VBa = new Vector2(Ba.transform.position.x,Ba.transform.position.y);
										Vector2 VmMaster = new Vector2(T.position.x, T.position.y);
										float dis = Vector2.Distance (VBa, VmMaster);
										float totaldmg = (float)mMaster.attack*star6Dmg1 ;
										float dmg = totaldmg * totaldmg / (2 * (float)Ba.defence);
							
										if (dmg > totaldmg)
										{
											dmg = totaldmg;
										}
										
										dmg = Nature.elementEffectDamage(mMaster.element, Ba.element, dmg);
										bool monsterBlock = false;
										if(Ba is Monster) 
										{
											monsterBlock = (Ba as Coins).isBlock();
										}
										Ba.Attacked_SuperSkill(mMaster.element, mMaster, dmg, false, monsterBlock, true, false, true);
										Coins coin = Ba as Coins;
									if(coin != null) 
									{
										// Each circle gives its own status id: rotateObject4 uses
										// status6Round1, rotateObject2 status6Round2,
										// rotateObject5 status6star1 and rotateObject3
										// status6star2. A value of 0 means none. The rounds come
										// from star6Dmg2.
										int statusI = 0;
										if (T == rotateObject4)
										{
											statusI = status6Round1;
										}
										else if (T == rotateObject2)
										{
											statusI = status6Round2;
										}
										else if (T == rotateObject5)
										{
											statusI = status6star1;
										}
										else if (T == rotateObject3)
										{
											statusI = status6star2;
										}
										if (statusI != 0)
										{
											coin.AddStatus(mMaster, (CoinsStatus.status)statusI,(int)star6Dmg2);
										}
									}
								}
							}
							if (T == mMaster.transform)
							{
								// 0.3 s pause after the master's circle and 0.1 s after each side
								// circle.
								PlaySkillEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/skillWaterCircle6star_Mid",T.transform.position, -1);
								yield return new WaitForSeconds(wait);
							}
							else
							{
								PlaySkillEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/skillWaterCircle6star",T.transform.position, -1);
								yield return new WaitForSeconds(wait-0.2f);
							}
						}
						}
						
            yield return new WaitForSeconds(STATUSTIME);
				break;
				// Plays the light circle at the marker and spawns each summon after 1.2 s.
				// Monsters in the summon's range are taunted for 3 rounds. Then every active hero
				// moves again and gets AtkUp of star6Dmg1 for status6Round1 rounds.
				case SuperSkillStatusType.SIX_STAR_LIGHTING_SABER:
				
				haveEffect = true;
				
						for(int j=0; j < summonIndex.Count; j++) {
							Transform bornHero = (Transform)Instantiate(BattleResources.instance.summon, rotateObject.transform.position, Quaternion.identity);
							Summon newSummon = bornHero.gameObject.GetComponent<Summon>();
							int teamId = (int)mMaster.teamID;
							
							BattleFieldCamera.getInstance().SummonSkill(mMaster, newSummon.transform);
							PlaySkillEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillLightCircleL_2374",rotateObject.transform.position, 0);
							yield return new WaitForSeconds(1.2f);
							newSummon.setup(teamId, superSkillData.statusList[summonIndex[j]].param3, mMaster, false);
							newSummon.transform.localScale = new Vector3(0,0,0);
							StartCoroutine(newSummon.StartEffect());
						tempSceneController.summonsList.Add(newSummon);
						
						List<Monster> Tauntlist = new List<Monster>();
						Tauntlist = newSummon.getMonsterInRange();
						foreach (Monster M in Tauntlist)
						{
							M.AddStatus(newSummon, CoinsStatus.status.Taunt, 3);
						}
						
						}
						yield return new WaitForSeconds(.2f);
						{
						   List<Heros> herolist = new List<Heros>();
                                herolist = tempSceneController.getActiveHeroList();
								foreach (Heros HEO in herolist) 
                                    {
										
									HEO.moveAgain = true;
									HEO.MoveAgain();
									HEO.AddStatus(mMaster, CoinsStatus.status.AtkUp, new SuperSkillStatus(SuperSkillStatusType.ATKUP, status6Round1, star6Dmg1, Nature.Element.NO, 0f), Nature.Element.NO);
                                    }
						}
			
				break;
			
					
					
					case SuperSkillStatusType.SIX_STAR_MAGA_MAIN_LITTLE_PLANT:
				// The status id comes from status6star1, and the shared block applies it to the
				// targets.
				status = (CoinsStatus.status)status6star1;
				isStatus = true;
				break;
			// Buffs every active hero with status id status6star2, then fires five hits 0.4 s
			// apart at monsters within 7.5 units plus a quarter of their coin size of
			// rotateObject2.
			case SuperSkillStatusType.SIX_STAR_WIND_DARGON_ENGINEER:
				{
					List<Heros> herolist = new List<Heros>();
					herolist = tempSceneController.getActiveHeroList();
					
					
					
					foreach (Heros HEO in herolist) 
					{
						HEO.AddStatus(mMaster, (CoinsStatus.status)status6star2, new SuperSkillStatus((SuperSkillStatusType)status6star2, status6Round2, star6Dmg2, Nature.Element.NO, 0f), Nature.Element.NO);
					}
					Transform T = rotateObject2.transform;
					
						List<BattleObject> CIR2 = tempSceneController.getCanAttackMonsterList();
						yield return new WaitForSeconds(0.8f);
						
						attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/6starSkill/SkillWoodStraightL_2373_boom", -1, T.position);
						int hitCount = 5;
						for (int n = 0; n < hitCount; n++)
						{
							foreach (BattleObject Ba in CIR2)
							{
								Vector2 target = new Vector2(T.position.x, T.position.y);
								Vector2 mm = new Vector2(Ba.transform.position.x, Ba.transform.position.y);
					
								float distance = Vector2.Distance(target, mm);
						
								float maxDis = 7.5f + (float) Ba.coinSize / 4;
								if (distance <= maxDis)
								{
									
										Vector2 VBa = new Vector2(Ba.transform.position.x,Ba.transform.position.y);
										Vector2 VmMaster = new Vector2(T.position.x, T.position.y);
										float dis = Vector2.Distance (VBa, VmMaster);
										// Each hit is a fifth of attack × star6Dmg1, and the
										// defence curve applies per hit. For example, 1000 total
										// against defence 500 gives five hits of 200²/1000 = 40,
										// which is 200 in all.
										float totaldmg = (float)mMaster.attack *star6Dmg1/hitCount;
										float dmg = totaldmg * totaldmg / (2 * (float)Ba.defence);
						
										if (dmg > totaldmg)
										{
											dmg = totaldmg;
										}
										
										dmg = Nature.elementEffectDamage(superSkillData.element, Ba.element, dmg);
										bool monsterBlock = false;
										if(Ba is Monster) 
										{
											monsterBlock = (Ba as Coins).isBlock();
										}
										Ba.Attacked_SuperSkill(superSkillData.element, mMaster, dmg, false, false, true,false, true);
										Coins coin = Ba as Coins;
									
									if(coin != null) 
									{
											coin.AddStatus(mMaster, (CoinsStatus.status)status6star1, status6Round1);
									}
								}
							}
							yield return new WaitForSeconds(0.4f);
						}
					}
					break;
					
					// After 1 s, every active hero gets hitCount 30 and a hyper-level check. After
					// 1.2 s more, each heals: others by (own + master's recover) × star6Dmg1, the
					// master by its own recover × star6Dmg1.
					case SuperSkillStatusType.SIX_STAR_MENANA:
					List<Heros> heo = new List<Heros>();
					
					heo = tempSceneController.getActiveHeroList();
					
							yield return new WaitForSeconds(1);
						  foreach (Heros h in heo) 
                          {
							  h.hitCount = 30;
							  
							  h.checkHyperLevel();
						  }
				
					
						yield return new WaitForSeconds(1.2f);
						
						foreach (Heros h in heo)
						{
							if (h != mMaster)
							{
								h.ApplyHeal((h.recover + mMaster.recover) * star6Dmg1, true);
							}
							else
							{
								h.ApplyHeal(mMaster.recover * star6Dmg1, true);
							}
						}
				break;
				
                    case SuperSkillStatusType.MISSATTACK:
                        status = CoinsStatus.status.MissAttack;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.SKIPSKILL:
                        status = CoinsStatus.status.SkipSkill;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.ATTACKNODAMAGE:
                        status = CoinsStatus.status.AttackNoDamage;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.HEARTCONTROL:
                        status = CoinsStatus.status.heartControl;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.HEALSUCKDOWN:
                        status = CoinsStatus.status.HealSuckDown;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.TAUNT:
                        status = CoinsStatus.status.Taunt;
                        isStatus = true;
                        haveEffect = true;
                        break;
					
					
					  case SuperSkillStatusType.BOSSSTUNNED:
                        status = CoinsStatus.status.BossStunned;
                        isStatus = true;
                        haveEffect = true;
                        break;
					
                    case SuperSkillStatusType.SOULLINK:
                        status = CoinsStatus.status.SoulLink;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    case SuperSkillStatusType.RECUP:
                        status = CoinsStatus.status.RecUp;
                        isStatus = true;
                        haveEffect = true;
                        break;
                    // The status id is param2 and the mode is param: 1 applies it to the master, 2
                    // to the master and targetTeamId[0], anything else to each target, with the
                    // element filter. isStatus is cleared afterwards so the shared block does not
                    // apply it again.
                    case SuperSkillStatusType.ADDNORMALSTATUS:
                        isStatus = true;

                        if (superSkillData.statusList[i].param2 != 0)
                        {
                            CoinsStatus.status NormalStatus = (CoinsStatus.status)(int)superSkillData.statusList[i].param2;

                            if (isStatus)
                            {
                                int mode = (int)superSkillData.statusList[i].param;
                                switch (mode)
                                {
                                    // 自己
                                    case 1:
                                        mMaster.AddStatus(mMaster, NormalStatus, superSkillData.statusList[i], element);
                                        yield return new WaitForSeconds(0.5f);
                                        break;
                                    case 2:
                                        mMaster.AddStatus(mMaster, NormalStatus, superSkillData.statusList[i], element);
                                        tempSceneController.heroesList[targetTeamId[0]].AddStatus(mMaster, NormalStatus, superSkillData.statusList[i], element);
                                        break;
                                    // 範圍內
                                    default:
                                        foreach (BattleObject bo in targetInHit)
                                        {
                                            Coins coin = bo.GetComponent<Coins>();
                                            if (coin != null)
                                            {
                                                if (isRandomAddStatus)
                                                {
                                                    bool isfullcounter = false;
                                                    if (coin is Heros && coin.fullfullcounter)
                                                    {
                                                        isfullcounter = true; ;
                                                    }

                                                    if (!isfullcounter)
                                                    {
                                                        randomAddStatus(coin, superSkillData.statusList[i].param);
                                                    }
                                                }
                                                else
                                                {
                                                    if (superSkillData.statusList[i].element != Nature.Element.NO)
                                                    {
                                                        // Targets of another element are skipped unless the
                                                        // status is Marking or the entry is AllElement.
                                                        if (superSkillData.statusList[i].element != coin.element && NormalStatus != CoinsStatus.status.Marking )
                                                        {
                                                            if (superSkillData.statusList[i].element != Nature.Element.AllElement)
                                                            {
                                                                continue;
                                                            }
                                                        }
                                                    }

                                                    coin.AddStatus(mMaster, NormalStatus, superSkillData.statusList[i], element);
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        isStatus = false;
                        haveEffect = true;
                        break;
				// Finds the hero standing exactly on the marker, where reportTargetHero puts it.
				// If that hero is not the master, monsters inside the marker circle are pulled to
				// the hero, damaged and given status status6star2 for status6star1 rounds, with
				// the hero as the source. It waits 2 s either way.
				case SuperSkillStatusType.RANGEADDTAUNT:
					Heros TargetMaster = mMaster;
					Debug.Log("master transform  " + TargetMaster);
					foreach (Heros H in tempSceneController.getActiveHeroList())
					{
						Vector2 my = H.transform.position;
						Vector2 you = rotateObject.transform.position;
						if (my == you)
						{
							TargetMaster =  H;
							Debug.Log("find hero");
						}
					}
					
					if (TargetMaster != mMaster)
					{
						List<BattleObject> range = new List<BattleObject>();
						foreach (Monster M in tempSceneController.getActiveMonsterList())
						{
							range.Add(M);
						}
						range = CheckObjectInRange_Circle(range);
						List<Monster> m = new List<Monster>();
						foreach (BattleObject B in range)
						{
							m.Add(B as Monster);	
						}
						StartCoroutine(TargetMaster.pull(.25f, m, tempSceneController.bombList, pullForce, false));//把Monster拉過去
						foreach (BattleObject battleObject in range)
						{
							Coins coin = battleObject.GetComponent<Coins>();
							float totaldmg = ((float)mMaster.attack)*star6Dmg1;
							float dmg = totaldmg * totaldmg / (2 * (float)coin.defence);
					
							if (dmg > totaldmg)
							{
								dmg = totaldmg;
							}
							dmg = Nature.elementEffectDamage(mMaster.element, coin.element, dmg);
							coin.Attacked(master, dmg);
							if(coin != null) 
							{
								coin.AddStatus(TargetMaster, (CoinsStatus.status)status6star2, status6star1);
							}
						}
					}
					yield return new WaitForSeconds(2);
					break;
					// Sets the master's hit count to 30 and checks its hyper level.
					case SuperSkillStatusType.HyperSelf:
						mMaster.hitCount = 30;
						
						mMaster.checkHyperLevel();
						yield return new WaitForSeconds(1);
					break;
					// The hero on the marker spends (HP - 1) × star6Dmg1, but only above 2 HP.
					// That amount times star6Dmg2 then hits monsters within half the circle size
					// plus a quarter of their coin size through the defence curve.
					case SuperSkillStatusType.PDMGSELF:
					Heros Heo = null;
						
					foreach (Heros H in TempSceneController.GetInstance().getActiveHeroList())
					{
						if ((Vector2)H.transform.position == (Vector2)rotateObject.transform.position)
						{
							Heo = H;
						}
					}
					if (Heo != null)
					{
						float dmg = ((float)Heo.mHP - 1) * star6Dmg1;
						if((float)Heo.mHP > 2)
						{
							Heo.Attacked(superSkillData.element, dmg, false, false, true);
						}
						//AOE CALACTOR
						List<BattleObject> CIR2 = tempSceneController.getCanAttackMonsterList();
						dmg = dmg * star6Dmg2;
						foreach (BattleObject Ba in CIR2)
						{
							Vector2 target = new Vector2(Heo.transform.position.x, Heo.transform.position.y);
							Vector2 mm = new Vector2(Ba.transform.position.x, Ba.transform.position.y);
				
							float distance = Vector2.Distance(target, mm);
					
							float maxDis = SuperSkillDefine.GetSuperSkillRange(SuperSkillRangeType.CIRCLE, superSkillData.range) / 2 + (float)Ba.coinSize / 4;
							if (distance <= maxDis)
							{
								float TDmg = dmg*dmg/(2 * (float)Ba.defence);
								if (TDmg > dmg)
								{
									TDmg = dmg;
								}
								TDmg = Nature.elementEffectDamage(mSuperSkillData.element, Ba.element, TDmg);
								Ba.Attacked_SuperSkill(mSuperSkillData.element, mMaster, TDmg, false, false, true, false, true);
							}
						}
						yield return new WaitForSeconds(.5f);
					}
					break;
					
				}
				
				// Shared application for entries that chose a status: the master alone, the master
				// plus the teleport partner, or each target. Random-status rolls skip heroes
				// flagged with fullfullcounter.
				if(isStatus) {
					if(forSelf) {
						mMaster.AddStatus(mMaster, status, superSkillData.statusList[i], element);
						yield return new WaitForSeconds(0.5f);
					}
					else if(teleportBoth) {
						mMaster.AddStatus(mMaster, status, superSkillData.statusList[i], element);
						tempSceneController.heroesList[targetTeamId[0]].AddStatus(mMaster, status, superSkillData.statusList[i], element);
					}
					else {
						foreach(BattleObject bo in targetInHit) {		
							Coins coin = bo.GetComponent<Coins>();
							
							if(coin != null) {
								if(isRandomAddStatus) {
									bool isfullcounter = false;
									if(coin is Heros && coin.fullfullcounter) {
										isfullcounter = true;;
									}
									
									if(!isfullcounter) {
										randomAddStatus(coin, superSkillData.statusList[i].param);
									}
								}
								else {
									if(superSkillData.statusList[i].element != Nature.Element.NO) {
										if(superSkillData.statusList[i].element != coin.element && status != CoinsStatus.status.Marking) {
											if(superSkillData.statusList[i].element != Nature.Element.AllElement) {
												continue;
											}
										}
									}
									
									coin.AddStatus(mMaster, status, superSkillData.statusList[i], element);
								}
							}
						}
					}
				}
			}
		}
		
		// Effects-first skills deal their damage now, after statuses have been applied.
		if(healDamage || isMarking || applyEffectFirst) {
			yield return StartCoroutine(SkillEffectOnBattleObject(targetInHit));
		}
		
		// PULL_END pulls here and replaces the status pause. Otherwise a status effect pauses for
		// STATUSTIME, except for SIXFLY.
		if(isPull && !pullInStart) {
			yield return StartCoroutine(pullControl(targetInHit));
		}
		else if(haveEffect && !SIXFLY) {
			yield return new WaitForSeconds(STATUSTIME);
		}

        // The heroes and summons collected by CALL_TEAM_ATTACK attack before the skill completes.
        if (callTeamToNormalAttackList.Count > 0 || callSummonToNormalAttackList.Count > 0) {
			yield return StartCoroutine(tempSceneController.heroAttackControl(callTeamToNormalAttackList, true, tempSceneController.summonsList, true));
		}
		
		CompleteSkill(targetInHit);
	}
	
	/// <summary>
	/// Gives coin `time` different statuses drawn from a fixed list of 15. Each replaces any status
	/// of the same kind and the HP bar is refreshed. Hunter bosses and their parts are exempt. More
	/// than 50 repeated draws end the method before anything is applied, which always happens when
	/// `time` is above 15.
	/// </summary>
	public void randomAddStatus(Coins coin, float time) {
		if(coin is CommonBoss && (coin as CommonBoss).isHunterBoss || coin is HunterBossPart) {
			return;
		}
		
		CoinsStatus.status status = CoinsStatus.status.no;
		List<CoinsStatus.status> tmpList = new List<CoinsStatus.status>();
		int failCount = 0;

		tmpList.Add(CoinsStatus.status.Posion);
		tmpList.Add(CoinsStatus.status.Stunned);
		tmpList.Add(CoinsStatus.status.Stopped);
		tmpList.Add(CoinsStatus.status.AtkUp);
		tmpList.Add(CoinsStatus.status.AtkDown);
		tmpList.Add(CoinsStatus.status.DefUp);
		tmpList.Add(CoinsStatus.status.DefDown);
		tmpList.Add(CoinsStatus.status.ElementDamageDown);
		tmpList.Add(CoinsStatus.status.Frozen);
		tmpList.Add(CoinsStatus.status.Fire);
		tmpList.Add(CoinsStatus.status.Confusion);
		tmpList.Add(CoinsStatus.status.Bleeding);
		tmpList.Add(CoinsStatus.status.MissAttack);
		tmpList.Add(CoinsStatus.status.heartControl);
		tmpList.Add(CoinsStatus.status.HealSuckDown);

		List<CoinsStatus.status> chooseStatusList = new List<CoinsStatus.status>();

		// Draws until the chosen list reaches `time`. Example: time 3 keeps drawing until three
		// different statuses are in the list.
		do {
			int value = tempSceneController.getRandomRange(0, tmpList.Count);
			status = tmpList[value];

			if(!chooseStatusList.Contains(status)) {
				chooseStatusList.Add(status);
			}
			else {
				failCount++;
			}
			
			if(failCount > 50) {
				return;
			}
        }while(chooseStatusList.Count < time);

		for (int i = 0; i < chooseStatusList.Count; i++){

			CoinsStatus cStatus = new CoinsStatus();

			switch(chooseStatusList[i]) {
			case CoinsStatus.status.Posion:
				coin.RemoveStatus(CoinsStatus.status.Posion);
				if(coin as Heros) {
					cStatus = new StatusPoison(coin, mMaster.attack, 3);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusPoison(coin, mMaster.attack, 3);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.Frozen:
				coin.RemoveStatus(CoinsStatus.status.Frozen);
				if(coin as Heros) {
					cStatus = new StatusFrozen(coin, 1);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusFrozen(coin, 1);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.Stunned:
				// Stunned, and BossStunned below, are not stacked: if already present the method
				// returns at once, so no further statuses are applied and the HP bar is not
				// refreshed.
				if(coin.CheckStatus(CoinsStatus.status.Stunned)) {
					return;
				}

				if(coin as Heros) {
					cStatus = new StatusStun(coin, 1);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusStun(coin, 1);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.BossStunned:
				if(coin.CheckStatus(CoinsStatus.status.BossStunned)) {
					return;
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusBossStun(coin, 1);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.Stopped:
				coin.RemoveStatus(CoinsStatus.status.Stopped);
				coin.RemoveStatus(CoinsStatus.status.Stopped_Dark);
				coin.RemoveStatus(CoinsStatus.status.Stopped_Light);

				if(coin as Heros) {
					cStatus = new StatusStopped(coin, 3);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusStopped(coin, 3);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.AtkUp:
				if(coin.CheckStatus(CoinsStatus.status.AtkUp)) {
					coin.RemoveStatus(CoinsStatus.status.AtkUp);
				}
				else if(coin.CheckStatus(CoinsStatus.status.AtkDown)) {
					coin.RemoveStatus(CoinsStatus.status.AtkDown);
				}
				float up = 0;
				// Boost strength is 0.3, 0.5, 0.7 or 1.0 chosen by a random index, for one round.
				int upInt = tempSceneController.getRandomRange(0, 4);
				if(upInt == 0) {
					up = SKILLEFFECTTIME;
				}
				else if(upInt == 1) {
					up = 0.5f;
				}
				else if(upInt == 2) {
					up = 0.7f;
				}
				else if(upInt == 3) {
					up = 1.0f;
				}
				if(coin as Heros) {
					cStatus = new StatusAtkUpBuff(coin, up, 1);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusAtkUpBuff(coin, up, 1);
				}
				
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.AtkDown:
				if(coin.CheckStatus(CoinsStatus.status.AtkUp)) {
					coin.RemoveStatus(CoinsStatus.status.AtkUp);
				}
				else if(coin.CheckStatus(CoinsStatus.status.AtkDown)) {
					coin.RemoveStatus(CoinsStatus.status.AtkDown);
				}
				if(coin as Heros) {
					cStatus = new StatusAtkDownBuff(coin, 0.5f, 3);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusAtkDownBuff(coin, 0.5f, 3);
				}
				
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.DefUp:
				if(coin.CheckStatus(CoinsStatus.status.DefUp)) {
					coin.RemoveStatus(CoinsStatus.status.DefUp);
				}
				else if(coin.CheckStatus(CoinsStatus.status.DefDown)) {
					coin.RemoveStatus(CoinsStatus.status.DefDown);
				}
				float def = 0;
				int defInt = tempSceneController.getRandomRange(0, 4);
				if(defInt == 0) {
					def = SKILLEFFECTTIME;
				}
				else if(defInt == 1) {
					def = 0.5f;
				}
				else if(defInt == 2) {
					def = 0.7f;
				}
				else if(defInt == 3) {
					def = 1.0f;
				}
				if(coin as Heros) {
					cStatus = new StatusDefUpBuff(coin, def, 1);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusDefUpBuff(coin, def, 1);
				}	
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.DefDown:
				if(coin.CheckStatus(CoinsStatus.status.DefUp)) {
					coin.RemoveStatus(CoinsStatus.status.DefUp);
				}
				else if(coin.CheckStatus(CoinsStatus.status.DefDown)) {
					coin.RemoveStatus(CoinsStatus.status.DefDown);
				}
				if(coin as Heros) {
					cStatus = new StatusDefDownBuff(coin, 0.5f, 1);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusDefDownBuff(coin, 0.5f, 1);
				}
				
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.ElementDamageDown:
				coin.RemoveStatus(CoinsStatus.status.ElementDamageDown);

				// A random element index is chosen for the damage reduction.
				int e = tempSceneController.getRandomRange(1, 6);
				if(coin as Heros) {
					cStatus = new StatusElementDeduction(coin, (Nature.Element)e, 0.5f, 1);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusElementDeduction(coin, (Nature.Element)e, 0.5f, 1);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.Fire:
				coin.RemoveStatus(CoinsStatus.status.Fire);
				
				if(coin as Heros) {
					cStatus = new StatusFire(coin, 3);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusFire(coin, 3);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.Confusion:
				coin.RemoveStatus(CoinsStatus.status.Confusion);
				if(coin as Heros) {
					cStatus = new StatusConfusion(coin, 3);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusConfusion(coin, 3);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.Bleeding:
				coin.RemoveStatus(CoinsStatus.status.Bleeding);
				if(coin as Heros) {
					cStatus = new StatusBleeding(coin, 0.01f, 1f, 3);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusBleeding(coin, 0.01f, 1f, 3);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.MissAttack:
				coin.RemoveStatus(CoinsStatus.status.MissAttack);
				if(coin as Heros) {
					cStatus = new StatusMissAttack(coin, 0.5f, 3);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusMissAttack(coin, 0.5f, 3);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.heartControl:
				coin.RemoveStatus(CoinsStatus.status.heartControl);
				if(coin as Heros) {
					cStatus = new StatusheartControl(coin, 3);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusheartControl(coin, 3);
				}
				coin.InstallStatus(cStatus);
				break;
			case CoinsStatus.status.HealSuckDown:
				coin.RemoveStatus(CoinsStatus.status.HealSuckDown);
				if(coin as Heros) {
					cStatus = new StatusHealSuckDown(coin, 0.5f, 3);
				}
				if(coin as Monster) {
					cStatus = new MonsterStatusHealSuckDown(coin, 0.5f, 3);
				}
				coin.InstallStatus(cStatus);
				break;
			}
		}

        coin.HpBar.UpdateCoinStatus(coin.statusList);
	}
	
	/// <summary>
	/// Computes and applies damage to each target, from last to first so missed targets can be
	/// removed. The amount depends on the damage type and status entries, then passes through the
	/// defence curve and element modifier unless it is fixed. Afterwards it handles HP sacrifice,
	/// the effects-first effect, hit sounds, a one-second pause, and starting ApplyEffect when it
	/// has not already run.
	/// </summary>
	public virtual IEnumerator SkillEffectOnBattleObject(List<BattleObject> targetInHit) {
		bool isBoss = false;
		
		// These flags are not reset between targets, so once one target sets them they stay in
		// force for the rest of the loop.
		bool one_hp_Damage = false;
		bool fixDamage = false;
		bool percentDamage = false;
		
		bool isBaseExtraDamage = false;
		float baseDamage = 0;
		
		List<BattleObject> targetlist = new List<BattleObject>();
		int TargetCount = 0;

		if(mSuperSkillData.statusList != null) {
			foreach(SuperSkillStatus s in mSuperSkillData.statusList) {
				if(s.statusType == SuperSkillStatusType.SUPERSKILLDAMGEUP)
				{
					// The first SUPERSKILLDAMGEUP entry sets the count. remain 0 counts the
					// targets hit. remain 1 counts the objects in range on the other side by
					// briefly flipping the skill's target between ENEMY and TEAM around a
					// GetObjectInRange call.
					if(s.remain == 0)
					{
						TargetCount = targetInHit.Count;
					}
					else if(s.remain == 1)
					{
						if(mSuperSkillData.target == SuperSkillTarget.ENEMY)
						{
							mSuperSkillData.target = SuperSkillTarget.TEAM;
							targetlist = GetObjectInRange();
							TargetCount = targetlist.Count;
							mSuperSkillData.target = SuperSkillTarget.ENEMY;
						}
						else if(mSuperSkillData.target == SuperSkillTarget.TEAM)
						{
							mSuperSkillData.target = SuperSkillTarget.ENEMY;
							targetlist = GetObjectInRange();
							TargetCount = targetlist.Count;
							mSuperSkillData.target = SuperSkillTarget.TEAM;
						}
					}
				}
				if(s.statusType == SuperSkillStatusType.SUPERSKILLDAMGEUP)
					break;
			}
		}
		if(TargetCount != 0)
		{
			// Example: a buff of 0.2 with 4 targets becomes 0.8 for this call and is divided back
			// at the end.
			SuperSkillDamageBuff *= TargetCount;
		}
		for(int i= targetInHit.Count-1; i >=0; i--) {
			// A miss plays the miss effect and drops the target, so it gets no damage, no sucked
			// HP, no hit sound and no statuses.
			if(damageMiss > 0 && tempSceneController.getRandomValue() < damageMiss) {
				attackEffectController.playMissEffect(targetInHit[i].transform, 0.2f);
				targetInHit.RemoveAt(i);
			}
			else {
				float theattackPoint = 0;
			
				if(superSkillData.damageType == SuperSkillDamageType.FIX_DAMAGE) {
					theattackPoint = superSkillData.damage;
					fixDamage = true;
				}
				else if(superSkillData.damageType == SuperSkillDamageType.LOWER_HP_KILL) {
					
					// Targets below the given fraction of max HP lose all their HP. Others take 0.
					// Example: 1000 max HP at 0.2 means under 200 HP.
					if((float)targetInHit[i].hP < (float)targetInHit[i].maxHP * superSkillData.damage) {
						theattackPoint = (float)targetInHit[i].hP;
					}
					fixDamage = true;
				}
				else {
					float skillDamage = 1;
					
					if(isCircleDamageReduce) {
						float maxDis = rangeDistance / 2 + (float)targetInHit[i].coinSize / 4;
						float dis = Vector2.Distance(targetInHit[i].transform.position, rotateObject.transform.position);
						// Multiplier falls linearly from max at the centre to min at the edge.
						// Example: reach 5, distance 1, min 0.5, max 2 gives 4/5 × 1.5 + 0.5 =
						// 1.7.
						skillDamage = (maxDis - dis) / maxDis * (circleDamageReduce_max - circleDamageReduce_min) + circleDamageReduce_min;
					}
					else {
						skillDamage = superSkillData.damage;
						
						if(targetInHit[i] is Coins && mSuperSkillData.statusList != null) {
							for(int stateI = 0; stateI < mSuperSkillData.statusList.Count; stateI++) {
								if(mSuperSkillData.statusList[stateI].statusType == SuperSkillStatusType.STATUS_DAMAGE) {
									
									CoinsStatus.status status = (CoinsStatus.status)mSuperSkillData.statusList[stateI].remain;
									
									// A target carrying the listed status uses param as the
									// multiplier instead.
									if((targetInHit[i] as Coins).CheckStatus(status)) {
										
										skillDamage = mSuperSkillData.statusList[stateI].param;
									}
								}
								
								if(mSuperSkillData.statusList[stateI].statusType == SuperSkillStatusType.ONE_HP_DAMAGE) {
									foreach(Heros hero in tempSceneController.heroesList) {
										if(hero != null && hero.gameObject.activeSelf) {
											// Every active hero adds (HP - 1) × param. Those
											// heroes are cut to 1 HP after the loop.
											skillDamage += ((float)hero.mHP - 1f) * mSuperSkillData.statusList[stateI].param;
										}
									}
									one_hp_Damage = true;
									fixDamage = true;
								}
								
								if(mSuperSkillData.statusList[stateI].statusType == SuperSkillStatusType.STATUS_COUNT_DAMAGE) {
									// The extra is the status count times param, and the statuses
									// are then cleared unless AttackNoDamage protects them.
									// Example: attack 1000, base 2, 3 statuses at 0.1 gives 1000 ×
									// 2 × 1.3 = 2600.
									baseDamage = skillDamage;
									skillDamage = (targetInHit[i] as Coins).statusList.Count * mSuperSkillData.statusList[stateI].param;
									
									isBaseExtraDamage = true;
									
									if (!(targetInHit[i] as Coins).CheckStatus(CoinsStatus.status.AttackNoDamage))
									{
										(targetInHit[i] as Coins).removeAllStatus();
									}
								}
								
								if(mSuperSkillData.statusList[stateI].statusType == SuperSkillStatusType.ATK_BUFF_BY_MARKING) {
									baseDamage = skillDamage;
									
									float damageValue = 0;
									// Uses the first Marking of the entry's element: its level
									// times param, after which the marking is updated.
									foreach(CoinsStatus status in (targetInHit[i] as Coins).statusList) {
										if(status.theStatus == CoinsStatus.status.Marking) {
											if((status as MonsterStatusMarking).curElement == mSuperSkillData.statusList[stateI].element) {
												damageValue = (float) status.level * mSuperSkillData.statusList[stateI].param;
												status.UpdateStatus();
												break;
											}
										}
									}
									skillDamage = damageValue;
									isBaseExtraDamage = true;
								}
							}
						}
					}
					
					if(superSkillData.damageType == SuperSkillDamageType.HEAL_DAMAGE) {
						// Heal-damage skips heroes, hero NPCs and props that heroes may not
						// attack. Others take the stored overheal times damage.
						if(targetInHit[i].battleObjectType != BattleObject.BattleObjectType.HERO &&
						   targetInHit[i].battleObjectType != BattleObject.BattleObjectType.HERO_NPC) 
						{
							if(targetInHit[i].battleObjectType == BattleObject.BattleObjectType.PROPS)
							{
								Props_HpObject hpObject = targetInHit[i].GetComponent<Props_HpObject>();
								if (hpObject != null && !hpObject._HERO_CAN_ATTACK)
								{
									continue;
								}
							}
							skillDamage = healAllValue * superSkillData.damage;
						}
						else {
							continue;
						}
					}
					
					if(superSkillData.damageType == SuperSkillDamageType.CLEAR_MARKING_DAMAGE) {
						List<CoinsStatus> targetStatusList = (targetInHit[i] as Coins).statusList;
						
						// The first Marking gives level × the CLEAR_MARKING_DAMAGE param as extra
						// over the base damage, and the marking is updated.
						for(int j=0; j < targetStatusList.Count; j++) {
							if(targetStatusList[j].theStatus == CoinsStatus.status.Marking) {
								baseDamage = superSkillData.damage;
								
								skillDamage = (float) targetStatusList[j].level * superSkillData.statusList[clearMarkingDamageIndex].param;
								isBaseExtraDamage = true;
								targetStatusList[j].UpdateStatus();
								break;
							}
						}
					}
					
					if(superSkillData.damageType == SuperSkillDamageType.PERCENT_DAMAGE) {
						if(superSkillData.element == Nature.Element.NO) {
							fixDamage = true;
						}
						
						// Percent of current HP. Without an element it counts as fixed damage.
						// Either way it skips the defence curve.
						skillDamage = (float)targetInHit[i].hP * superSkillData.damage;
						percentDamage = true;
					}
					
					float atk = 0;
					
					if(isBaseExtraDamage) {
						atk = (float)mMaster.attack * baseDamage * (1 + skillDamage);
					}
					else if(healDamage || percentDamage) {
						atk = skillDamage;
					}
					else {
						atk = (float)mMaster.attack * skillDamage;
					}
					if(!one_hp_Damage) {
						float damage = atk;
						if(!fixDamage) {
							if(!percentDamage) {
								// Defence curve atk²/(2·def), capped at atk. Example: 2000 against
								// defence 1500 gives about 1333.
								damage = atk * atk / (2 * (float)targetInHit[i].defence); 
								if(damage > atk) {
									damage = atk;
								}
							}
							damage = Nature.elementEffectDamage(superSkillData.element, targetInHit[i].element, damage);
						}
						
						theattackPoint = damage;
					}
					else {
						theattackPoint = skillDamage;
						fixDamage = true;
					}
				}
				
				if(isComboSkillAttack) {
					if(SuperSkillDamageBuff != 0)
					{
						theattackPoint *= SuperSkillDamageBuff;
						
					}
					// Combo hits repeat this amount on their own timer. The HP suck below uses
					// this pre-hit value.
					StartCoroutine(USE_COMBO_SKILL_ATTACK(targetInHit[i], theattackPoint));
				}
				else {
					if(SuperSkillDamageBuff != 0)
					{
						theattackPoint *= SuperSkillDamageBuff;
						
					}
					// The hit returns the damage actually dealt, which replaces the planned value
					// for the hunter score and HP suck.
					int damage = targetInHit[i].Attacked_SuperSkill(superSkillData.element, mMaster, theattackPoint, false, false, true, fixDamage, true);
					theattackPoint = damage;
					tempSceneController.hunterScore_onAttack(mMaster, damage);
				}
				if (isSuckHp) {
					// The master recovers suckValue times the damage.
					mMaster.suckHp(targetInHit[i].GetComponent<Coins>(), theattackPoint * suckValue);	
				}
				
				if(targetInHit[i].GetComponent<Boss>() != null) {
					isBoss = true;
				}
			}
		}
		
		// HP sacrifice: each living, active hero above 1 HP takes enough damage to drop to 1.
		if(one_hp_Damage) {
			foreach(Heros hero in tempSceneController.heroesList) {
				if(hero != null && hero.gameObject.activeSelf && (bool) hero.surival) {
					float attackPoint = 0;
					if((float)hero.mHP > 1) {
						attackPoint =  (float)hero.mHP - 1;
						int damage = hero.Attacked_SuperSkill(superSkillData.element, mMaster, attackPoint, false, false, false, fixDamage, false);
						tempSceneController.hunterScore_onHurt(hero, damage);
					}
				}
			}
		}
		
		// Effects-first skills skipped the effect in FireSkill, so it plays here at the master.
		if(applyEffectFirst) {
			PlaySkillEffect(skillEffectKey, mMaster.transform.position, newAngle);
			AudioController.Play(superSkillData.sound);
		}
		
		if(healAllValue > 0) {
			healAllValue = 0;
		}
		
		if(targetInHit.Count > 0) {
			if(isBoss) {
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_hit_boss");
			}
			else {
				AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Characters/character_special_skill_hit_enemy");
			}
		}
		
			// One-second pause before statuses, except for effects-first, SIXWIND and baoGbro.
			if(!applyEffectFirst &&!SIXWIND &&!baoGbro)
			{
			yield return new WaitForSeconds(1f);
			}
		
		
		
		// Starts statuses without waiting, unless ApplyEffect already ran and is waiting on this
		// call.
		if(!healDamage && !isMarking && !applyEffectFirst) {
			StartCoroutine(ApplyEffect(targetInHit));		
		}
		if(SuperSkillDamageBuff != 0 && TargetCount != 0)
		{
			SuperSkillDamageBuff = SuperSkillDamageBuff / (float)TargetCount;
		}
	}
	
	/// <summary>
	/// Hits the same target param times, 0.2 s apart. Example: a param of 3 lands three hits over
	/// 0.6 s.
	/// </summary>
	public IEnumerator USE_COMBO_SKILL_ATTACK(BattleObject targetInHit, float theattackPoint) {
		for(int i=0; i < superSkillData.statusList[skillComboAttackIndex].param; i++) {
			int damage = targetInHit.Attacked_SuperSkill(superSkillData.element, mMaster, theattackPoint, false, false, true, false, false);
			tempSceneController.hunterScore_onAttack(mMaster, damage);
			yield return new WaitForSeconds(.2f);
		}
	}
	
	/// <summary>
	/// Builds candidates from the skill's target side, keeps those inside the marker's shape or the
	/// picked ids, filters by TARGET_ELEMENT entries, then narrows to the nearest N or a random N.
	/// </summary>
	public virtual List<BattleObject> GetObjectInRange() {
		List<BattleObject> canHitObjectList = new List<BattleObject>();
		switch (superSkillData.target) {
		case SuperSkillTarget.TEAM:
		case SuperSkillTarget.ALL:
			foreach(Heros hero in tempSceneController.heroesList) {
				if(hero != null && hero.surival && hero.gameObject.activeSelf) {
					
                    // A no-damage skill with an element only reaches heroes of that element.
                    if((superSkillData.damageType != SuperSkillDamageType.NO_DAMAGE) ||
                       ( (superSkillData.damageType == SuperSkillDamageType.NO_DAMAGE) && (superSkillData.element == Nature.Element.NO) ) ||
                       ( (superSkillData.damageType == SuperSkillDamageType.NO_DAMAGE) && (superSkillData.element == hero.element) ) )
                    {
						canHitObjectList.Add(hero);
                    }
				}
			}

			foreach(HeroNpc heroNpc in tempSceneController.heroNpcList) {
				if(heroNpc != null && heroNpc.surival && heroNpc.gameObject.activeSelf) {

                    if((superSkillData.damageType != SuperSkillDamageType.NO_DAMAGE) ||
                       ( (superSkillData.damageType == SuperSkillDamageType.NO_DAMAGE) && (superSkillData.element == Nature.Element.NO) ) ||
                       ( (superSkillData.damageType == SuperSkillDamageType.NO_DAMAGE) && (superSkillData.element == heroNpc.element) ) )
                    {
                        canHitObjectList.Add(heroNpc);
                    }
				}
			}
			break;
		}

		if (superSkillData.target == SuperSkillTarget.ENEMY || superSkillData.target == SuperSkillTarget.ALL) {
			foreach (Monster monster in tempSceneController.monstersList) {
				if (monster != null && monster.surival && monster.gameObject.activeSelf) {
					canHitObjectList.Add(monster);
				}
			}
            // Enemy side also includes props that heroes may attack.
            PropsController propscontroller = PropsController.getInstance();
            if (propscontroller != null)
            {
                for (int i = 0; i < propscontroller.heroCanAttackList.Count; i++)
                {
                    if (propscontroller.heroCanAttackList[i] != null && propscontroller.heroCanAttackList[i].surival && propscontroller.heroCanAttackList[i].gameObject.activeSelf)
                    {
                        canHitObjectList.Add(propscontroller.heroCanAttackList[i]);
                    }
                }
            }
		}
		
		if(superSkillData.target == SuperSkillTarget.SELF) {
			canHitObjectList.Add(mMaster);
		}
		
		List<BattleObject> objectInRangeList = new List<BattleObject>();
		switch(superSkillData.rangeType) {
		case SuperSkillRangeType.CIRCLE:
			// A hidden or missing circle marker gives no targets.
			if(rotateObject != null && rotateObject.gameObject.activeSelf) {
				objectInRangeList = CheckObjectInRange_Circle(canHitObjectList);
			}
			break;
		case SuperSkillRangeType.FAN:
			objectInRangeList = CheckObjectInRange_Fan(newAngle, canHitObjectList);
			break;
		case SuperSkillRangeType.FULLSCREEN:
			objectInRangeList = CheckObjectInRange_FullScreen(canHitObjectList);
			break;
		case SuperSkillRangeType.RECTANGLE:
			objectInRangeList = CheckObjectInRange_Rectangle(newAngle, canHitObjectList);
			break;
		case SuperSkillRangeType.RECTANGLEANDCIRCLE:
			objectInRangeList = CheckObjectInRange_Rectangle(newAngle, canHitObjectList);
			break;
		case SuperSkillRangeType.TARGET_ONE:
		case SuperSkillRangeType.TARGET_TWO:
			// Picked ids index into heroesList for team skills, or monstersList for monster
			// skills.
			if(isTargetTeam) {
				for(int i=0; i < targetTeamId.Count; i++) {
					objectInRangeList.Add(tempSceneController.heroesList[targetTeamId[i]]);
				}
			}
			else if(isTargetMonster) {
				for(int i=0; i < targetTeamId.Count; i++) {
					objectInRangeList.Add(tempSceneController.monstersList[targetTeamId[i]]);
				}
			}
			break;
		}
		
		List<Nature.Element> targetElementList = new List<Nature.Element>();
		if(mSuperSkillData.statusList != null) {
			for(int i=0; i < mSuperSkillData.statusList.Count; i++) {
				switch(mSuperSkillData.statusList[i].statusType) {
				case SuperSkillStatusType.TARGET_ELEMENT:
					Nature.Element e = (Nature.Element)mSuperSkillData.statusList[i].remain;
					targetElementList.Add(e);
					break;
				}
			}
		}
		
		if(targetElementList.Count > 0) {
			for(int i = objectInRangeList.Count-1; i >= 0; i--) {
				if(!targetElementList.Contains(objectInRangeList[i].element)) {
					objectInRangeList.RemoveAt(i);
				}
			}
		}
		
		if(objectInRangeList.Count > 0) {
			// Keeps the targetClosely nearest to the master by repeatedly taking the smallest
			// distance. Lists that are already small enough are kept as they are.
			if(targetClosely != -1) {
				if(objectInRangeList.Count <= targetClosely) {
					//do nothing
				}
				else {
					List<float> disList = new List<float>();
					List<BattleObject> checkList = new List<BattleObject>();
					for(int i=0; i < objectInRangeList.Count; i++) {
						disList.Add(Vector2.Distance(new Vector2(mMaster.transform.position.x, mMaster.transform.position.y), 
						                             new Vector2(objectInRangeList[i].transform.position.x, objectInRangeList[i].transform.position.y)));
					}
					
					for(int i=0; i < targetClosely; i++) {
						BattleObject closelyTarget = null;
						float checkValue = 99999;
						int checkIndex = -1;
						for(int k=0; k < disList.Count; k++) {
							if(disList[k] < checkValue) {
								checkValue = disList[k];
								closelyTarget = objectInRangeList[k];
								checkIndex = k;
							}
						}
						disList.RemoveAt(checkIndex);
						objectInRangeList.RemoveAt(checkIndex);
						checkList.Add(closelyTarget);
					}
					objectInRangeList = checkList;
				}
			}
			else if(targetRandom != -1) {
				List<BattleObject> randomTargetList = new List<BattleObject>();
				// Random picks can repeat a target.
				for(int i=0; i < targetRandom; i++) {
					int value = tempSceneController.getRandomRange(0, objectInRangeList.Count);
					randomTargetList.Add(objectInRangeList[value]);
				}
				objectInRangeList = randomTargetList;
			}
		}
		return objectInRangeList;
	}
	
	/// <summary>
	/// Knocks bObj away from sourcePos with a force along the line between them.
	/// </summary>
	protected void PushEnemy(BattleObject bObj, Vector2 sourcePos, float force) {
		Vector2 bObjPos = new Vector2(bObj.transform.position.x, bObj.transform.position.y);
		Vector2 from = (bObjPos - sourcePos).normalized;
		
		bObj.GetComponent<Rigidbody2D>().AddForce(from * force);
		
		bObj.KnockBacked();
	}
	
	/// <summary>
	/// Spawns the particle at the camera's x and y, at z 0.
	/// </summary>
	protected void PlayChargeSkillEffect(Transform theParticle) {
		Vector3 cameraPos = BattleFieldCamera.getInstance().transform.position;
		cameraPos.z = 0;
		
		Instantiate(theParticle, cameraPos, Quaternion.identity);
	}
	
	public void PlaySkillEffect(string skillName, Transform master, float time) {
		attackEffectController.PlayEffect(skillName, time, master, null);
	}
	
	protected void PlaySkillEffect(string skillName, Vector3 effectPos, float angle) {
		Quaternion quater = Quaternion.Euler(0, 0, angle);
		// Positioned effects use a duration of 5 and rotate by angle around z.
		attackEffectController.PlayEffect(skillName, 5, effectPos, quater);
	}
	
	/// <summary>
	/// true puts the coin face on the CoinsUI layer during the skill. false puts it back on Player.
	/// </summary>
	private void setCoinToTop(bool b) {
		if(b) {
			mMaster.displayController.CoinFaceSprite.gameObject.layer = LayerMask.NameToLayer("CoinsUI");
		}
		else {
			mMaster.displayController.CoinFaceSprite.gameObject.layer = LayerMask.NameToLayer("Player");
		}
	}
	
	/// <summary>
	/// Empties SP, re-evaluates the ValueUpBySP passive bonus against the new ratio, and updates
	/// the SP bar.
	/// </summary>
	public void ResetSP() {
		mCurrentSP = 0;

		#region --- SPP ---
		float SPatkp = 0;
		float SPdefp = 0;
		float SPrcvp = 0;
		float SPhpp = 0;
		
		foreach(PassiveSkills ps in mMaster.passiveList) {
			Dictionary<string, object> value = (Dictionary<string, object>)ps.param;
			if(value.ContainsKey("ValueUpBySP")) {
				Dictionary<string, object> valueUpBySP = (Dictionary<string, object>)value["ValueUpBySP"];
				
				float SPbar = Parser.JsonParse<float>(valueUpBySP.ContainsKey("SPbar") ? valueUpBySP["SPbar"] : 0);
				
				float hpp = Parser.JsonParse<float>(valueUpBySP.ContainsKey("hpp") ? valueUpBySP["hpp"] : 0);
				float atkp = Parser.JsonParse<float>(valueUpBySP.ContainsKey("atkp") ? valueUpBySP["atkp"] : 0);
				float defp = Parser.JsonParse<float>(valueUpBySP.ContainsKey("defp") ? valueUpBySP["defp"] : 0);
				float rcvp = Parser.JsonParse<float>(valueUpBySP.ContainsKey("rcvp") ? valueUpBySP["rcvp"] : 0);
				
				float sp = currentSP;
				float spMax = maxSP;
				float spRadio = sp / (spMax);
				// Every passive reads the same SPBuff, which the loop does not change. The bonus
				// is added when the ratio reaches SPbar and no bonus is on, and removed when the
				// ratio is below it and a bonus is on.
				if(spRadio >= SPbar) {
					if(!SPBuff) {
						SPatkp += atkp;
						SPdefp += defp;
						SPrcvp += rcvp;
						SPhpp += hpp;
					}
				}
				else {
					if(SPBuff) {
						SPatkp -= atkp;
						SPdefp -= defp;
						SPrcvp -= rcvp;
						SPhpp -= hpp;
					}
				}
			}
		}
		if (SPatkp != 0 || SPdefp != 0 || SPrcvp != 0 || SPhpp != 0) 
		{
			float temp = (float)mMaster.maxHP;
			mMaster.mPassiveBuffHPPercent = (float)mMaster.mPassiveBuffHPPercent + SPhpp;
			mMaster.mPassiveBuffAtkPercent = (float)mMaster.mPassiveBuffAtkPercent + SPatkp;
			mMaster.mPassiveBuffDefPercent = (float)mMaster.mPassiveBuffDefPercent + SPdefp;
			mMaster.mPassiveBuffRecPercent = (float)mMaster.mPassiveBuffRecPercent + SPrcvp;
			mMaster.mSuperSkillControl.SPBuff = false;
			
			if(SPatkp > 0 || SPdefp > 0 || SPrcvp > 0 || SPhpp > 0)
			{
				// Max HP changes by the HP percent, and current HP moves by the same amount.
				// Example: max 1000 to 1100 takes 800 HP to 900.
				mMaster.mHP = mMaster.mHP + ((float)mMaster.maxHP - temp);
				mMaster.mSuperSkillControl.SPBuff = true;
			}
			
			if(SPatkp < 0 || SPdefp < 0 || SPrcvp < 0 || SPhpp < 0)
			{
				mMaster.mHP = (float)mMaster.mHP - (temp - (float)mMaster.maxHP);
				mMaster.mSuperSkillControl.SPBuff = false;
			}
		}
		
		BattleUIController.getInstance().updateSp(mMaster);
		#endregion
	}
	
	/// <summary>
	/// Runs once for each hit chain. With fly or one-by-one hits it returns until the counter
	/// reaches 0. It then gives hero targets another move, resets SP, lowers the coin face, marks
	/// the master spawned, informs props and tells the scene the skill is finished.
	/// </summary>
	protected void CompleteSkill(List<BattleObject> targetInHit) {
		if(isFly) {
			flyAttackingCount --;
			
			if(flyAttackingCount > 0) {
				return;
			}
		}
		
		if(attackOneByOne) {
			attackOneByOneCount --;
			
			if(attackOneByOneCount > 0) {
				return;
			}
		}
		
		foreach(BattleObject bo in targetInHit) {
			Heros hero = bo.GetComponent<Heros>();
			if(hero != null && hero.surival && hero.gameObject.activeSelf) {
				hero.MoveAgain();
			}
		}
		
		ResetSP();
		
		setCoinToTop(false);
		mMaster.spawned = true;
        mMaster.spawned2 = true;
		
		if(tempSceneController.propsController != null) {
			tempSceneController.propsController.afterUseSkill(mMaster, this);
		}
		
		tempSceneController.FinishSkill();
	}
	
	/// <summary>
	/// Rotates the fan mesh's UVs around the centre (0.5, 0.5) by (90 - rangeAngle) degrees one way
	/// into uv and the other way into uv2. Example: a rangeAngle of 30 gives ±60°.
	/// </summary>
	public void UpdateFan() {
		MeshFilter meshFilter = displayObject.GetComponent<MeshFilter>();
		
		changeAngle = (90 - rangeAngle) * Mathf.PI / 180;
		Vector2[] vector2ArrayA = new Vector2[uv1List.Length];
		for (int i = 0; i < vector2ArrayA.Length; i++) {
			vector2ArrayA[i].x = (uv1List[i].x - 0.5f) * Mathf.Cos(changeAngle) - (uv1List[i].y - 0.5f) * Mathf.Sin(changeAngle);
			vector2ArrayA[i].y = (uv1List[i].x - 0.5f) * Mathf.Sin(changeAngle) + (uv1List[i].y - 0.5f) * Mathf.Cos(changeAngle);
			
			vector2ArrayA[i].x += 0.5f;
			vector2ArrayA[i].y += 0.5f;
		}
		
		changeAngle *= -1;
		Vector2[] vector2ArrayB = new Vector2[uv1List.Length];
		for (int i = 0; i < vector2ArrayB.Length; i++) {
			vector2ArrayB[i].x = (uv1List[i].x - 0.5f) * Mathf.Cos(changeAngle) - (uv1List[i].y - 0.5f) * Mathf.Sin(changeAngle);
			vector2ArrayB[i].y = (uv1List[i].x - 0.5f) * Mathf.Sin(changeAngle) + (uv1List[i].y - 0.5f) * Mathf.Cos(changeAngle);
			
			vector2ArrayB[i].x += 0.5f;
			vector2ArrayB[i].y += 0.5f;
		}
		
		meshFilter.mesh.uv = vector2ArrayA;
		meshFilter.mesh.uv2 = vector2ArrayB;
	}
	
	/// <summary>
	/// An object counts if it lies ahead of the marker along the aim, within the length plus a
	/// quarter of its coin size, and within half the width plus a quarter of its coin size
	/// sideways.
	/// </summary>
	public List<BattleObject> CheckObjectInRange_Rectangle(float currentAngle, List<BattleObject> theObjectList) {
		List<BattleObject> list = new List<BattleObject>();
		
		foreach(BattleObject bo in theObjectList) {
			if (!bo.surival)
				continue;
			
			Transform trf = bo.transform;
			
			Vector3 diff = new Vector2(trf.position.x, trf.position.y);
			Vector2 me = new Vector2(rotateObject.position.x, rotateObject.position.y);
			
			float dis = Vector2.Distance(diff, me);
			Vector2 normalized = new Vector2(diff.x - me.x, diff.y - me.y).normalized;
			// Angle is measured with 0 pointing up. Example: aim 0 and an object at (1, 4) from
			// the marker gives 345.96°, a gap of 14.04°, about 4.0 along and 1.0 across.
			float angle = (Mathf.Atan2(normalized.y, normalized.x) * 180 / Mathf.PI) - 90;
			
			if(angle > 360) {
				angle -= 360;
			}
			else if(angle < 0) {
				angle += 360;
			}
			
			float between = Mathf.Abs(angle - currentAngle);
			if(between > 180) {
				between = 360 - between;
			}
			
			float z_part = Mathf.Cos(between * Mathf.PI / 180) * dis;
			float dis_w_part = Mathf.Sin(between * Mathf.PI / 180) * dis;
			float dis_l_part = 0;

			if(canScaleRange) {
				// A scalable rectangle's current length is its y scale, set while dragging.
				dis_l_part = ((Transform)rotateObject).transform.localScale.y;
			}
			else {
				dis_l_part = rangeDistance;
			}
			
			// Objects behind the marker are excluded.
			if(z_part < 0) {
				continue;
			}
			
			if(z_part > dis_l_part + (float)bo.coinSize / 4) {
				continue;
			}
			
			if(dis_w_part > rangeAngle / 2 + (float)bo.coinSize / 4) {
				continue;
			}
			
			list.Add(bo);
		}
		
		return list;
	}
	
	/// <summary>
	/// Reach is half rangeDistance plus a quarter of each bomb's coin size, from the marker's
	/// centre.
	/// </summary>
	public List<Bomb> CheckObjectInRange_Circle(List<Bomb> theObjectList) {
		List<Bomb> list = new List<Bomb>();
		
		foreach(Bomb bo in theObjectList) {
			if (bo == null || !bo.surival)
				continue;
			
			Transform trf = bo.transform;
			
			Vector3 diff = new Vector2(trf.position.x, trf.position.y);
			Vector2 me = new Vector2(rotateObject.position.x,
			                         rotateObject.position.y);
			
			float dis = Vector2.Distance(diff, me);
			
			if(dis > rangeDistance / 2 + (float)bo.coinSize / 4) {
				continue;
			}
			
			list.Add(bo);
		}
		return list;
	}
	
	/// <summary>
	/// Example: rangeDistance 10 and coin size 4 give a reach of 6. Null and dead objects are
	/// skipped.
	/// </summary>
	public List<BattleObject> CheckObjectInRange_Circle(List<BattleObject> theObjectList) {
		List<BattleObject> list = new List<BattleObject>();
		
		foreach(BattleObject bo in theObjectList) {
			if (bo == null || !bo.surival)
				continue;
			
			Transform trf = bo.transform;
			
			Vector3 diff = new Vector2(trf.position.x, trf.position.y);
			Vector2 me = new Vector2(rotateObject.position.x,
			                         rotateObject.position.y);
			
			float dis = Vector2.Distance(diff, me);
			
			if(dis > rangeDistance / 2 + (float)bo.coinSize / 4) {
				continue;
			}
			
			list.Add(bo);
		}
		return list;
	}
	
	/// <summary>
	/// Plain radius test around centre, without coin size.
	/// </summary>
	public List<Monster> CheckObjectInRange_Circle(List<Monster> theObjectList, Vector2 centre, float _distance) {
		List<Monster> list = new List<Monster>();
		
		foreach(Monster bo in theObjectList) {
			if (bo == null || !bo.surival)
				continue;
			
			Transform trf = bo.transform;
			
			Vector3 diff = new Vector2(trf.position.x, trf.position.y);
			
			float dis = Vector2.Distance(diff, centre);
			
			if(dis > _distance) {
				continue;
			}
			
			list.Add(bo);
		}
		return list;
	}
	
	public List<Bomb> CheckObjectInRange_Circle(List<Bomb> theObjectList, Vector2 centre, float _distance) {
		List<Bomb> list = new List<Bomb>();
		
		foreach(Bomb bo in theObjectList) {
			if (bo == null || !bo.surival)
				continue;
			
			Transform trf = bo.transform;
			
			Vector3 diff = new Vector2(trf.position.x, trf.position.y);
			
			float dis = Vector2.Distance(diff, centre);
			
			if(dis > _distance) {
				continue;
			}
			
			list.Add(bo);
		}
		return list;
	}
	
	/// <summary>
	/// Keeps every non-null, living object.
	/// </summary>
	public List<BattleObject> CheckObjectInRange_FullScreen(List<BattleObject> theObjectList) {
		List<BattleObject> list = new List<BattleObject>();
		
		foreach(BattleObject bo in theObjectList) {
			if (bo != null && bo.surival) {
				list.Add(bo);
			}
		}
		return list;
	}
	
	/// <summary>
	/// Inside the radius, an object counts if its angle gap is under rangeAngle, or if its distance
	/// past the edge, sin(gap - rangeAngle) × distance, is under a quarter of its coin size.
	/// Example: rangeAngle 30, gap 35, distance 8 gives about 0.70.
	/// </summary>
	public List<BattleObject> CheckObjectInRange_Fan(float currentAngle, List<BattleObject> theObjectList) {
		List<BattleObject> list = new List<BattleObject>();
		
		foreach(BattleObject bo in theObjectList) {
			if (bo == null || !bo.surival)
				continue;

			Transform trf = bo.transform;
			
			Vector3 diff = new Vector2(trf.position.x, trf.position.y);
			Vector2 me = new Vector2(rotateObject.position.x,
			                         rotateObject.position.y);
			
			float dis = Vector2.Distance(diff, me);
			Vector2 normalized = new Vector2(diff.x - me.x, diff.y - me.y).normalized;
			float angle = (Mathf.Atan2(normalized.y, normalized.x) * 180 / Mathf.PI) - 90;
			
			if(angle > 360) {
				angle -= 360;
			}
			else if(angle < 0) {
				angle += 360;
			}
			
			float between = Mathf.Abs(angle - currentAngle);
			if(between > 180) {
				between = 360 - between;
			}
			
			if(dis > rangeDistance / 2 + (float)bo.coinSize / 4) {
				continue;
			}
			
			if(between < rangeAngle) {
				list.Add(bo);
			}
			else {
				float lost = between - rangeAngle;
				float lost_dis = Mathf.Sin(lost * Mathf.PI / 180) * dis;
				
				if(lost_dis < (float)bo.coinSize / 4) {
					list.Add(bo);
				}
				else {
					continue;
				}
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// Aims by relative drag: the first touch sets the start angle, and the aim is the current
	/// angle minus the start plus the previous aim. Example: previous 90, start 0, now 45 gives
	/// 135. Scalable skills also set the length from the touch distance, clamped to
	/// minScale..maxScale.
	/// </summary>
	public void UpdateAngle(Vector2 touchPos) {
		Vector2 screenPos = (Vector2)BattleFieldCamera.getInstance().battleFieldCamera.WorldToScreenPoint(mMaster.transform.position);
		Vector2 normalized = new Vector2(touchPos.x - screenPos.x,
		                                 touchPos.y - screenPos.y).normalized;

		if(touchRotate == -999) {
			touchRotate = Mathf.Atan2(normalized.y, normalized.x) * 180 / Mathf.PI;
		}
		
		setRotate = Mathf.Atan2(normalized.y, normalized.x) * 180 / Mathf.PI;
		
		newAngle = setRotate - touchRotate + lastRotate;
		if(newAngle > 360) {
			newAngle -= 360;
		}
		else if(newAngle < 0) {
			newAngle += 360;
		}
		
		rotateObject.rotation = Quaternion.Euler(new Vector3(0, 0, newAngle));
		
		if(canScaleRange) {
			Vector3 touchWorldPos = BattleFieldCamera.getInstance().battleFieldCamera.ScreenToWorldPoint(touchPos);

			float disColor = Vector2.Distance(touchWorldPos, mMaster.transform.position);
			
			if(disColor < minScale) {
				disColor = minScale;
			}
			else if(disColor > maxScale) {
				disColor = maxScale;
			}
			
			if(SIXWIND) 
			{
					// SIXWIND moves its end circle along the rectangle instead of stretching it,
					// dividing by the y scale to work in local units.
					float scaleY= disColor /  rotateObject.localScale.y;
					rotateObject2.localPosition = new Vector3(0,scaleY,rotateObject2.transform.localPosition.z);
			}
			else
			{
			rotateObject.localScale = new Vector3(rotateObject.localScale.x, disColor, rotateObject.localScale.z);
			}
		}
		
		// Fly skills keep the landing base on the rectangle's tip.
		if(isFly) {
			setRectFlyBasePosition();
		}
		
		// When the finger lifts, the aim is kept and the next touch starts a new drag.
		if(Common.IsTouchUp()) {
			lastRotate = newAngle;
			touchRotate = -999;
		}
	}
	
	/// <summary>
	/// Moves the marker by detla and clamps it inside the map bounds, keeping z at -1.6.
	/// </summary>
	public void updatePos(Vector2 detla) {
		Vector3 tmpPos = new Vector3(rotateObject.position.x + detla.x,
		                                           rotateObject.position.y + detla.y,
		                                           -1.6f);
		
		Vector3 screenPos = BattleFieldCamera.getInstance().battleFieldCamera.WorldToScreenPoint(tmpPos);
		if(tmpPos.x <= tempSceneController.mapLeft) {
			tmpPos.x = tempSceneController.mapLeft;
		}
		else if(tmpPos.x >= tempSceneController.mapRight) {
			tmpPos.x = tempSceneController.mapRight;
		}
		
		if(tmpPos.y <= tempSceneController.mapBottom) {
			tmpPos.y = tempSceneController.mapBottom;
		}
		else if(tmpPos.y >= tempSceneController.mapTop) {
			tmpPos.y = tempSceneController.mapTop;
		}
		
		rotateObject.position = tmpPos;
	}
	
	/// <summary>
	/// Adds SP up to the cap, re-evaluates the ValueUpBySP bonus the same way ResetSP does, and
	/// returns the new SP. Unlike ResetSP and setSP, it does not update the SP bar.
	/// </summary>
	public int GainSP(int amount) {
		mCurrentSP += amount;
		if(mCurrentSP > mMaxSP) {
			mCurrentSP = mMaxSP;
		}

		#region --- SPP ---
		float SPatkp = 0;
		float SPdefp = 0;
		float SPrcvp = 0;
		float SPhpp = 0;
		
		foreach(PassiveSkills ps in mMaster.passiveList) {
			Dictionary<string, object> value = (Dictionary<string, object>)ps.param;
			if(value.ContainsKey("ValueUpBySP")) {
				Dictionary<string, object> valueUpBySP = (Dictionary<string, object>)value["ValueUpBySP"];
				
				float SPbar = Parser.JsonParse<float>(valueUpBySP.ContainsKey("SPbar") ? valueUpBySP["SPbar"] : 0);
				
				float hpp = Parser.JsonParse<float>(valueUpBySP.ContainsKey("hpp") ? valueUpBySP["hpp"] : 0);
				float atkp = Parser.JsonParse<float>(valueUpBySP.ContainsKey("atkp") ? valueUpBySP["atkp"] : 0);
				float defp = Parser.JsonParse<float>(valueUpBySP.ContainsKey("defp") ? valueUpBySP["defp"] : 0);
				float rcvp = Parser.JsonParse<float>(valueUpBySP.ContainsKey("rcvp") ? valueUpBySP["rcvp"] : 0);
				
				float sp = currentSP;
				float spMax = maxSP;
				float spRadio = sp / (spMax);
				if(spRadio >= SPbar) {
					if(!SPBuff) {
						SPatkp += atkp;
						SPdefp += defp;
						SPrcvp += rcvp;
						SPhpp += hpp;
					}
				}
				else {
					if(SPBuff) {
						SPatkp -= atkp;
						SPdefp -= defp;
						SPrcvp -= rcvp;
						SPhpp -= hpp;
					}
				}
			}
		}
		if (SPatkp != 0 || SPdefp != 0 || SPrcvp != 0 || SPhpp != 0) 
		{
			float temp = (float)mMaster.maxHP;
		mMaster.mPassiveBuffHPPercent = (float)mMaster.mPassiveBuffHPPercent + SPhpp;
			mMaster.mPassiveBuffAtkPercent = (float)mMaster.mPassiveBuffAtkPercent + SPatkp;
			mMaster.mPassiveBuffDefPercent = (float)mMaster.mPassiveBuffDefPercent + SPdefp;
			mMaster.mPassiveBuffRecPercent = (float)mMaster.mPassiveBuffRecPercent + SPrcvp;
			mMaster.mSuperSkillControl.SPBuff = false;
			
			if(SPatkp > 0 || SPdefp > 0 || SPrcvp > 0 || SPhpp > 0)
			{
				mMaster.mHP = mMaster.mHP + ((float)mMaster.maxHP - temp);
				mMaster.mSuperSkillControl.SPBuff = true;
			}
			
			if(SPatkp < 0 || SPdefp < 0 || SPrcvp < 0 || SPhpp < 0)
			{
				mMaster.mHP = (float)mMaster.mHP - (temp - (float)mMaster.maxHP);
				mMaster.mSuperSkillControl.SPBuff = false;
			}
		}
		
		#endregion
		
		return mCurrentSP;
	}
	
	/// <summary>
	/// Sets SP, capped at the maximum, without re-evaluating passives, then updates the bar and
	/// plays the gain animation.
	/// </summary>
	public void setSP(int value) {
		mCurrentSP = value;
		
		if(mCurrentSP > mMaxSP) {
			mCurrentSP = mMaxSP;
		}
		
		BattleUIController.getInstance().updateSp(mMaster);
		BattleUIController.getInstance().playIconGainSpAnim(mMaster);
	}
	
	/// <summary>
	/// Tapping a chosen hero again removes it, blocks firing and hides the marker. A new hero is
	/// added: TARGET_TWO keeps the latest two, so [3, 5] plus 7 becomes [5, 7], while other skills
	/// replace the single id. The marker then moves onto the hero.
	/// </summary>
	public void reportTargetHero(int teamId) {
		if(targetTeamId.Contains(teamId)) {
			canFire = false;
			targetTeamId.Remove(teamId);
			if(rotateObject != null) {
				showRangeObject(false);
			}
		}
		else {
			canFire = true;
			if(mSuperSkillData.rangeType == SuperSkillRangeType.TARGET_TWO) {
				if(targetTeamId.Count >= 2) {
					targetTeamId.RemoveAt(0);
				}
				targetTeamId.Add(teamId);
			}
			else  {
				if(targetTeamId.Count > 0) {
					targetTeamId[0] = teamId;
				}
				else {
					targetTeamId.Add(teamId);
				}
			}
			
			if(rotateObject != null) {
				showRangeObject(true);
				Vector3 pos = tempSceneController.heroesList[teamId].transform.position;
				rotateObject.position = new Vector3(pos.x, pos.y, -1.6f);
			}
		}
	}
	
	/// <summary>
	/// Same selection rules as reportTargetHero, using monster indexes.
	/// </summary>
	public void reportTargetMonster(int index) {
		if(targetTeamId.Contains(index)) {
			canFire = false;
			targetTeamId.Remove(index);
			if(rotateObject != null) {
				showRangeObject(false);
			}
		}
		else {
			canFire = true;
			if(mSuperSkillData.rangeType == SuperSkillRangeType.TARGET_TWO) {
				if(targetTeamId.Count >= 2) {
					targetTeamId.RemoveAt(0);
				}
				targetTeamId.Add(index);
			}
			else  {
				if(targetTeamId.Count > 0) {
					targetTeamId[0] = index;
				}
				else {
					targetTeamId.Add(index);
				}
			}
			
			if(rotateObject != null) {
				showRangeObject(true);
				Vector3 pos = tempSceneController.monstersList[index].transform.position;
				rotateObject.position = new Vector3(pos.x, pos.y, -1.6f);
			}
		}
	}
	
	/// <summary>
	/// Creates the half-transparent "base" sprite under parent, sized from rangeColliderSize or the
	/// master's coin size, hidden, with a trigger collider, a MoveRange and the moveRange layer.
	/// Summon skills use the master's base sprite.
	/// </summary>
	public void setupBaseObject(Transform parent) {
		GameObject go = new GameObject("base");
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		if(isSummon) {
			sr.sprite = UIResource.GetBaseSprite(master.baseData);
		}
		else {
			sr.sprite = UIResource.GetCurrentSprite();
		}
		sr.transform.SetParent(parent);
		
		float f = 0;
		
		switch(rangeColliderSize) {
		case SuperSkillMoveRangeColliderSize.S:
			f = BattleDefine.GetCoinSizeFactor(BattleDefine.CoinSize.S);
			break;
		case SuperSkillMoveRangeColliderSize.M:
			f = BattleDefine.GetCoinSizeFactor(BattleDefine.CoinSize.M);
			break;
		case SuperSkillMoveRangeColliderSize.L:
			f = BattleDefine.GetCoinSizeFactor(BattleDefine.CoinSize.L);
			break;
		default: //SuperSkillMoveRangeColliderSize.COIN_SIZE
			f = (float)mMaster.coinSize;
			break;
		}

		// Under the marker, the size is divided by its x scale so the world size stays f. Example:
		// f 2 under a scale of 10 gives 0.2.
		if(parent == rotateObject) {
			f /= rotateObject.transform.localScale.x;
		}
		
		sr.transform.localScale = new Vector3(f, f, 1);
		sr.transform.localPosition = new Vector3(0, 0, 0);
		sr.color = new Color(1, 1, 1, 0.5f);
		
		baseObject = sr.transform;
		((Transform)baseObject).gameObject.SetActive(false);
		
		CircleCollider2D cc = ((Transform)baseObject).gameObject.AddComponent<CircleCollider2D>();
		cc.isTrigger = true;
		
		((Transform)baseObject).gameObject.AddComponent<MoveRange>();
		((Transform)baseObject).gameObject.layer = LayerMask.NameToLayer("moveRange");
	}
	
	/// <summary>
	/// Moves the base to the rectangle's tip, the first child of the drawn shape.
	/// </summary>
	public void setRectFlyBasePosition() {
		if(baseObject != null) {
			((Transform)baseObject).position = rotateObject.GetChild(0).GetChild(0).position;
		}
	}

	/// <summary>
	/// Same move, delayed one frame, for use right after the marker is built.
	/// </summary>
	private IEnumerator _setRectFlyBasePosition() {
		yield return 0;
		((Transform)baseObject).position = rotateObject.GetChild(0).GetChild(0).position;
	}
	
	/// <summary>
	/// Shows or hides the marker and its base object together. rotateObject must not be null.
	/// </summary>
	public void showRangeObject(bool enable) {
		rotateObject.gameObject.SetActive(enable);
		if(baseObject != null) {
			((Transform)baseObject).gameObject.SetActive(enable);
		}
	}

    /// <summary>
    /// Snapshots SP, effect keys, the transforms of the marker, second marker and display child
    /// (skipped when null) and the aim values, for LoadData to restore.
    /// </summary>
    public virtual SuperSkillsData WriteData() {
        SuperSkillsData data = new SuperSkillsData();
        data.mMaxSP = mMaxSP;
        data.mCurrentSP = mCurrentSP;
        data.chargeEffectKey = chargeEffectKey;
        data.skillEffectKey = skillEffectKey;

        if(rotateObject != null) {
            data.rotateObject.localPosition.x = rotateObject.localPosition.x;
            data.rotateObject.localPosition.y = rotateObject.localPosition.y;
            data.rotateObject.localPosition.z = rotateObject.localPosition.z;
            data.rotateObject.localScale.x = rotateObject.localScale.x;
            data.rotateObject.localScale.y = rotateObject.localScale.y;
            data.rotateObject.localScale.z = rotateObject.localScale.z;
        }

        if(rotateObject2 != null) {
            data.rotateObject2.localPosition.x = rotateObject2.localPosition.x;
            data.rotateObject2.localPosition.y = rotateObject2.localPosition.y;
            data.rotateObject2.localPosition.z = rotateObject2.localPosition.z;
            data.rotateObject2.localScale.x = rotateObject2.localScale.x;
            data.rotateObject2.localScale.y = rotateObject2.localScale.y;
            data.rotateObject2.localScale.z = rotateObject2.localScale.z;
        }

        if(displayObject != null) {
            data.displayObject.localPosition.x = displayObject.localPosition.x;
            data.displayObject.localPosition.y = displayObject.localPosition.y;
            data.displayObject.localPosition.z = displayObject.localPosition.z;
            data.displayObject.localScale.x = displayObject.localScale.x;
            data.displayObject.localScale.y = displayObject.localScale.y;
            data.displayObject.localScale.z = displayObject.localScale.z;
        }

        data.rangeAngle = rangeAngle;
        data.rangeDistance = rangeDistance;
        data.changeAngle = changeAngle;
        data.touchRotate = touchRotate;
        data.lastRotate = lastRotate;
        data.setRotate = setRotate;
        data.newAngle = newAngle;

        return data;
    }

    /// <summary>
    /// Restores a WriteData snapshot. A null snapshot changes nothing, and markers that are missing
    /// now keep no transform data.
    /// </summary>
    public virtual void LoadData(SuperSkillsData data) {
        if(data == null) {
            return;
        }

        mMaxSP = data.mMaxSP;
        mCurrentSP = data.mCurrentSP;
        chargeEffectKey = data.chargeEffectKey;
        skillEffectKey = data.skillEffectKey;

        if(rotateObject != null) {
            rotateObject.localPosition = new Vector3(data.rotateObject.localPosition.x, data.rotateObject.localPosition.y, data.rotateObject.localPosition.z);
            rotateObject.localScale = new Vector3(data.rotateObject.localScale.x, data.rotateObject.localScale.y, data.rotateObject.localScale.z);
        }

        if(rotateObject2 != null) {
            rotateObject2.localPosition = new Vector3(data.rotateObject2.localPosition.x, data.rotateObject2.localPosition.y, data.rotateObject2.localPosition.z);
            rotateObject2.localScale = new Vector3(data.rotateObject2.localScale.x, data.rotateObject2.localScale.y, data.rotateObject2.localScale.z);
        }

        if(displayObject != null) {
            displayObject.localPosition = new Vector3(data.displayObject.localPosition.x, data.displayObject.localPosition.y, data.displayObject.localPosition.z);
            displayObject.localScale = new Vector3(data.displayObject.localScale.x, data.displayObject.localScale.y, data.displayObject.localScale.z);
        }

        rangeAngle = data.rangeAngle;
        rangeDistance = data.rangeDistance;
        changeAngle = data.changeAngle;
        touchRotate = data.touchRotate;
        lastRotate = data.lastRotate;
        setRotate = data.setRotate;
        newAngle = data.newAngle;
    }
}
