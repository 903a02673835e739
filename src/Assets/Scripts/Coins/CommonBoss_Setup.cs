/*
 * Turns a JSON list of boss actions into typed action records and per-skill setup, then runs that
 * list each round and handles the boss's start, damage and end-of-round behaviour. setupBossParam
 * builds the shape list, then parses each entry's type, trigger factor and common attack-status
 * values, and hands type-specific data to a matching setup_ method. It stores every entry in
 * actionDataList in source order. MonsterAction and MonsterActionDictator walk that list in order,
 * running doAction for each entry whose factor accords or whose skill is mid-charge, then clear
 * the round's damage tally and refresh skill cooldowns before EndSelfRound. EndSelfRound
 * re-applies the hunter boss's no-damage status and calls the end-of-round hooks of whichever
 * skills have data configured.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class CommonBoss : Monster {

	protected const float SKILL_RANGE_CIRCLE_S = 8f; // 圆型技能地面范围 - 小
	protected const float SKILL_RANGE_CIRCLE_M = 10f; // 圆型技能地面范围 - 中
	protected const float SKILL_RANGE_CIRCLE_L = 15f; // 圆型技能地面范围 - 大

	protected Transform skillRange;
	private float theAngle = 0;

	public bool isHunterBoss;

	protected bool charging_HunterSkill = false;

	/// <summary>
	/// Not set in the code shown here; only the value AttackNoDamage matters, triggering the
	/// self-applied status after the start effect and at end of round.
	/// </summary>
	CoinsStatus.status status; // 给monster用的状态
	public CoinsStatus.status brokenStatus; // 被击破时添加的状态
	/// <summary>
	/// Set by ResetBrokenRemain. The round-end checks compare brokenRemain - 1 with zero, so the
	/// extra camera wait fires only when exactly 1 remains.
	/// </summary>
	public float brokenRemain; // 击破/技能保护 剩余量
	
	private int fixBrokenRemain;
	/// <summary>
	/// These three fields and ignoreDef are overwritten by setCommonParam for every parsed action,
	/// so after setup they hold the values from the last entry in the list.
	/// </summary>
	private int attackStatus;
	private int attackStatusRemain;
	private float attackStatusFactor = 1f;
	private float timePerUnit;

	private float damage;

	private HunterBossPart hunterBossPart;
	private List<HunterBossPart> hunterBossParts;
	public List<Transform> partsPos;

	public enum CommonBoss_ActionType {
		Move = 1, // 移动
		NormalAttack = 2, // 普通攻击
		CallMonster = 3, // 召唤
		SkillCircle = 4, // 圆形技（范围interval）
		SkillClosely = 5, // 最近目标技
		SkillFullscreen = 6, // 全屏技能
		SkillRandom = 7, // 随机目标技
		SkillUnderHeroClosely = 8, // 拿取英雄并丢出
		SkillUnderHeroRandom = 9, // 随机丢出英雄
		ReviveMonster = 10, // 复活怪物
		DamageOne = 11, // 单体重伤
		LinkFire = 12, // 联动火元素 *
		IgnoreStatus = 13, // 无视状态 *
		Heal = 14, // 斯温回血
		FullScreenStatus = 15, // 近三回合所有防守英雄全屏附加状态，然后陷入该状态直接观战（蛋）
		MarkingStatus = 16, // 给一个最近的目标一个状态【以下从这里开始】
		SkillLinkMonster = 17, // 与周围怪物连线，被连线的怪物每过一个单位回合，斯温恢复血量，斯温生命恢复时，被连线的怪物回退一个单位回合。
		SkillSkipAction = 18, // 跳过和其他怪物的一次重复行动，否则跳过一次与自己的重复行动（无技能CD）
		SkillClearSP = 19, // 使所有防守英雄SP恢复, 消除状态
		SkillConfusion = 20, // 将所有英雄的索引搬运偏移(真方块版)
		SkillExchange = 21, // 使自己与一个活着的怪物交换位置 ***
		SkillRush = 22, // 随机选择一个英雄，随机选择一个目标点，当斯温移动到该目标点时，选择的英雄死亡，若最终目标点上没有英雄，则复活这个英雄。
		Protection = 23, // 技能免疫 ***
		SkillTransform = 24, // 变形（使用炸弹后）
		PoolMaster = 25, // 水系缩圈
		ValueBuff = 26, // 数值类buff
		CoralCrab = 27, // 珊瑚蟹
		SkillLine = 28, // 直线技
		SkillFan = 29, // 扇形技
		ExchangePosition = 30, // 火龙第一技能，站位交换
		SkillPush = 31, // 火龙第二技能，Push
		RushExplode = 32, // 火龙第三技能，爆炸
		CountingShield = 33, // 计数护盾
		SkillRandomCircle = 34, // 圆形技（范围interval随机）
		MinAttackedValueUp = 35, // 每次受击伤害不超过一定数值
		FireDragon = 36, // 红色UI（火龙专用）
		Teleport = 37, // 瞬移
		CommonSkill = 38, // 所有Boss的共用技能
		ClearStatus = 39, // 全体状态消除
		LavaBabu = 40, // 岩浆巴布专用
		SkillCross = 41, // 元素入侵专用交叉技能
	}

	public CommonBoss_ActionType commonBossActionType;

	public List<GameObject> shape1;
	public List<GameObject> shape2;
	public List<GameObject> shape3;

	/// <summary>
	/// Holds only the non-empty shape lists, in the order shape1, shape2, shape3. An index here
	/// need not match the shape number: with shape1 empty and shape2 filled, shapeList[0] is
	/// shape2.
	/// </summary>
	private List<List<GameObject>> shapeList;
	public int shapeID = 0;

	public List<Transform> hpBarPosPoint;

	private bool autoAddStatus;
	private bool ignoreDef = false;

	private int rangeSize1;
	private int rangeSize2;
	private int rangeAngle = 0;
	private int rangeAngle2 = 0;

	private CommonBoss_SkillData data_version1;
	private CommonBoss_SkillData data_version2;
	/// <summary>
	/// One record per JSON entry, in JSON order; the round methods test and run them in this same
	/// order.
	/// </summary>
	protected List<CommonBoss_ActionData> actionDataList = new List<CommonBoss_ActionData>();
	/// <summary>
	/// Cleared at the end of each action round in both MonsterAction and MonsterActionDictator.
	/// </summary>
	private float roundHurtHp;

	public CommonBoss () {}

	/// <summary>
	/// Copies the attack-status fields and the ignore-defence flag from parsed skill data onto the
	/// boss. It is called once per action entry, so a later entry replaces an earlier one's values.
	/// </summary>
	private void setCommonParam (CommonBoss_SkillData _mdata) {
		attackStatus = _mdata.attackStatus;
		attackStatusFactor = _mdata.attackStatusFactor;
		attackStatusRemain = _mdata.attackStatusRemain;
		ignoreDef = _mdata.ignoreDef;
	}

	/// <summary>
	/// Entry point for boss configuration. It builds shapeList first, then parses each action
	/// entry, calls its setup_ method and appends an action record.
	/// </summary>
	public virtual void setupBossParam (Dictionary<string, object> param) {

		setup();

		// Accepts either the long key or the short key "cB"; if neither is present, no actions are
		// added and the list stays empty.
		if (param.ContainsKey("commonBoss") || param.ContainsKey("cB")) {
			List<object> actionData = new List<object>();
			if (param.ContainsKey("commonBoss")) {
				actionData = Parser.JsonParse<List<object>>(param["commonBoss"]);
			}
			// When both keys exist, the "cB" list is parsed second and replaces the "commonBoss"
			// list entirely rather than being merged with it.
			if (param.ContainsKey("cB")) {
				actionData = Parser.JsonParse<List<object>>(param["cB"]);
			}
			for (int i = 0; i < actionData.Count; i++) {
				Dictionary<string, object> dict = Parser.JsonParse<Dictionary<string, object>>(actionData[i]);
				// The trigger condition is parsed from the same dictionary; the round methods
				// later ask it whether to run this action.
				CommonBoss_ActionFactor actionFactor = CommonBoss_ActionFactor.parse(dict);
				// The type comes from "type", else from "t", else 0. Zero matches no enum member,
				// so such an entry falls to the default branch. Numbers outside the enum are not
				// rejected by the cast and go there too.
				CommonBoss_ActionType actionType = (CommonBoss_ActionType)(dict.ContainsKey("type")? (int)Parser.JsonParse<int>(dict["type"]) : dict.ContainsKey("t")? (int)Parser.JsonParse<int>(dict["t"]) : 0);
				// Ends up holding the last entry's type once the loop finishes.
				commonBossActionType = actionType;
				// Every entry is also parsed as skill data for its common fields, whatever its own
				// data class is.
				this.setCommonParam(CommonBoss_SkillData.parse(dict));
				// Stays null for LinkFire, whose setup takes no data, so that record carries a
				// null parameter.
				object param_parsed = null;
				switch (actionType) {
					case CommonBoss_ActionType.Move:
						CommonBoss_MoveData MoveData = CommonBoss_MoveData.parse(dict);
						param_parsed = MoveData;
						this.setup_Move(MoveData);
						break;
					case CommonBoss_ActionType.NormalAttack:
						CommonBoss_SkillData NormalAttackData = CommonBoss_SkillData.parse(dict);
						param_parsed = NormalAttackData;
						this.setup_NormalAttack(NormalAttackData);
						break;
					case CommonBoss_ActionType.CallMonster:
						CommonBoss_SkillData CallMonsterData = CommonBoss_SkillData.parse(dict);
						param_parsed = CallMonsterData;
						this.setup_CallMonster(CallMonsterData);
						break;
					case CommonBoss_ActionType.SkillCircle:
						CommonBoss_SkillData SkillCircleData = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillCircleData;
						this.setup_SkillCircle(SkillCircleData);
						break;
					case CommonBoss_ActionType.SkillClosely:
						CommonBoss_SkillData SkillCloselyData = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillCloselyData;
						this.setup_SkillClosely(SkillCloselyData);
						break;
					case CommonBoss_ActionType.SkillFullscreen:
						CommonBoss_SkillData SkillFullscreenData = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillFullscreenData;
						this.setup_SkillFullscreen(SkillFullscreenData);
						break;
					case CommonBoss_ActionType.SkillRandom:
						CommonBoss_SkillData SkillRandomData = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillRandomData;
						this.setup_SkillRandom(SkillRandomData);
						break;
					case CommonBoss_ActionType.SkillUnderHeroClosely:
						CommonBoss_SkillData SkillUnderHeroClosely = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillUnderHeroClosely;
						this.setup_SkillUnderHeroClosely(SkillUnderHeroClosely);
						break;
					case CommonBoss_ActionType.SkillUnderHeroRandom:
						CommonBoss_SkillData SkillUnderHeroRandom = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillUnderHeroRandom;
						this.setup_SkillUnderHeroRandom(SkillUnderHeroRandom);
						break;
					case CommonBoss_ActionType.ReviveMonster:
						CommonBoss_GroupData reviveData = CommonBoss_GroupData.parse(dict);
						param_parsed = reviveData;
						this.setup_ReviveMonster(reviveData);
						break;
					case CommonBoss_ActionType.DamageOne:
						CommonBoss_GroupData DamageOne = CommonBoss_GroupData.parse(dict);
						param_parsed = DamageOne;
						this.setup_DamageOne(DamageOne);
						break;
					// No data object is parsed for this type.
					case CommonBoss_ActionType.LinkFire:
						this.setup_LinkFire();
						break;
					case CommonBoss_ActionType.IgnoreStatus:
						CommonBoss_StatusData IgnoreStatus = CommonBoss_StatusData.parse(dict);
						param_parsed = IgnoreStatus;
						this.setup_IgnoreStatus(IgnoreStatus);
						break;
					case CommonBoss_ActionType.Heal:
						CommonBoss_HealData Heal = CommonBoss_HealData.parse(dict);
						param_parsed = Heal;
						this.setup_Heal(Heal);
						break;
					case CommonBoss_ActionType.FullScreenStatus:
						CommonBoss_StatusData FullScreenStatus = CommonBoss_StatusData.parse(dict);
						param_parsed = FullScreenStatus;
						this.setup_FullScreenStatus(FullScreenStatus);
						break;
					case CommonBoss_ActionType.MarkingStatus:
						CommonBoss_StatusData MarkingStatus = CommonBoss_StatusData.parse(dict);
						param_parsed = MarkingStatus;
						this.setup_MarkingStatus(MarkingStatus);
						break;
					case CommonBoss_ActionType.SkillLinkMonster:
						CommonBoss_SkillData SkillLinkMonster = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillLinkMonster;
						this.setup_SkillLinkMonster(SkillLinkMonster);
						break;
					case CommonBoss_ActionType.SkillSkipAction:
						CommonBoss_SkillData SkillSkipAction = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillSkipAction;
						this.setup_SkillSkipAction(SkillSkipAction);
						break;
					case CommonBoss_ActionType.SkillClearSP:
						CommonBoss_SkillData SkillClearSP = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillClearSP;
						this.setup_SkillClearSP(SkillClearSP);
						break;
					case CommonBoss_ActionType.SkillConfusion:
						CommonBoss_SkillData SkillConfusion = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillConfusion;
						this.setup_SkillConfusion(SkillConfusion);
						break;
					case CommonBoss_ActionType.SkillExchange:
						CommonBoss_SkillData SkillExchange = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillExchange;
						this.setup_SkillExchange(SkillExchange);
						break;
					case CommonBoss_ActionType.SkillRush:
						CommonBoss_SkillData SkillRush = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillRush;
						this.setup_SkillRush(SkillRush);
						break;
					case CommonBoss_ActionType.Protection:
						CommonBoss_SkillData Protection = CommonBoss_SkillData.parse(dict);
						param_parsed = Protection;
						this.setup_Protection(Protection);
						break;
					case CommonBoss_ActionType.SkillTransform:
						CommonBoss_SkillData SkillTransform = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillTransform;
						this.setup_SkillTransform(SkillTransform);
						break;
					case CommonBoss_ActionType.PoolMaster:
						CommonBoss_SkillData PoolMaster = CommonBoss_SkillData.parse(dict);
						param_parsed = PoolMaster;
						this.setup_PoolMaster(PoolMaster);
						break;
					// The buff setup also receives the raw dictionary, unlike the other cases, so
					// it can read keys beyond what the buff data parser extracts.
					case CommonBoss_ActionType.ValueBuff:
						CommonBoss_BuffData ValueBuff = CommonBoss_BuffData.parse(dict);
						param_parsed = ValueBuff;
						this.setup_Buff(ValueBuff, dict);
						break;
					case CommonBoss_ActionType.CoralCrab:
						CommonBoss_SkillData CoralCrab = CommonBoss_SkillData.parse(dict);
						param_parsed = CoralCrab;
						this.setup_CoralCrab(CoralCrab);
						break;
					case CommonBoss_ActionType.SkillLine:
						CommonBoss_SkillData SkillLine = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillLine;
						this.setup_SkillLine(SkillLine);
						break;
					case CommonBoss_ActionType.SkillFan:
						CommonBoss_SkillData SkillFan = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillFan;
						this.setup_SkillFan(SkillFan);
						break; 
					case CommonBoss_ActionType.ExchangePosition:
						CommonBoss_SkillData ExchangePositionData = CommonBoss_SkillData.parse(dict);
						param_parsed = ExchangePositionData;
						this.setup_ExchangePosition(ExchangePositionData);
					    break;
					case CommonBoss_ActionType.SkillPush:
						CommonBoss_SkillData SkillPushData = CommonBoss_SkillData.parse(dict);
						param_parsed = SkillPushData;
						this.setup_SkillPush(SkillPushData);
					    break;
					case CommonBoss_ActionType.RushExplode:
						CommonBoss_SkillData RushExplodeData = CommonBoss_SkillData.parse(dict);
						param_parsed = RushExplodeData;
						this.setup_RushExplode(RushExplodeData);
					    break;
                    case CommonBoss_ActionType.CountingShield:
                        CommonBoss_CountingShieldData CountingShieldData = CommonBoss_CountingShieldData.parse(dict);
                        param_parsed = CountingShieldData;
                        this.setup_CountingShield(CountingShieldData);
                        break;
                    case CommonBoss_ActionType.SkillRandomCircle:
                        CommonBoss_SkillData SkillRandomCircleData = CommonBoss_SkillData.parse(dict);
                        param_parsed = SkillRandomCircleData;
                        this.setup_SkillRandomCircle(SkillRandomCircleData);
                        break;
                    case CommonBoss_ActionType.MinAttackedValueUp:
                        CommonBoss_BuffData MinAttackedValueUpData = CommonBoss_BuffData.parse(dict);
                        param_parsed = MinAttackedValueUpData;
                        this.setup_MinAttackedValueUp(MinAttackedValueUpData);
                        break;
                    case CommonBoss_ActionType.FireDragon:
                        CommonBoss_SkillData FireDragonData = CommonBoss_SkillData.parse(dict);
                        param_parsed = FireDragonData;
                        this.setup_FireDragon(FireDragonData);
                        break;
                    case CommonBoss_ActionType.Teleport:
                        CommonBoss_TeleportData TeleportData = CommonBoss_TeleportData.parse(dict);
                        param_parsed = TeleportData;
                        this.setup_Teleport(TeleportData);
                        break;
                    case CommonBoss_ActionType.CommonSkill:
                        CommonBoss_SkillData CommonSkillData = CommonBoss_SkillData.parse(dict);
                        param_parsed = CommonSkillData;
                        this.setup_CommonSkill(CommonSkillData);
                        break;
                    case CommonBoss_ActionType.ClearStatus:
                        CommonBoss_SkillData ClearStatusData = CommonBoss_SkillData.parse(dict);
                        param_parsed = ClearStatusData;
                        this.setup_ClearStatus(ClearStatusData);
                        break;
                    case CommonBoss_ActionType.LavaBabu:
                        CommonBoss_SkillData LavaBabuData = CommonBoss_SkillData.parse(dict);
                        param_parsed = LavaBabuData;
                        this.setup_LavaBabu(LavaBabuData);
                        break;
                    case CommonBoss_ActionType.SkillCross:
                        CommonBoss_SkillData SkillCrossData = CommonBoss_SkillData.parse(dict);
                        param_parsed = SkillCrossData;
                        this.setup_SkillCross(SkillCrossData);
                        break;
					// Unknown or missing types are handed to the overridable hook, and whatever it
					// returns becomes the record's parameter.
					default:
						param_parsed = SetupBossParam(dict);
						break;
				}
				// The record keeps the type, the trigger factor and the parsed data together so
				// that doAction can dispatch later without re-parsing.
				CommonBoss_ActionData actionData_ = new CommonBoss_ActionData(actionType, actionFactor, param_parsed);
				actionDataList.Add(actionData_);
			}
		}
	}
	/// <summary>
	/// Hook for subclasses to parse action types the switch does not handle; the base returns null,
	/// so such records carry no data.
	/// </summary>
	protected virtual object SetupBossParam (Dictionary<string, object> dict) {
		return null;
	}
	/// <summary>
	/// Rebuilds shapeList from scratch, dropping empty shape lists. Calling it again discards the
	/// previous list.
	/// </summary>
	protected void setup () {
		shapeList = new List<List<GameObject>>();
		if (shape1.Count > 0) {
			shapeList.Add(shape1);
		}
		if (shape2.Count > 0) {
			shapeList.Add(shape2);
		}
		if (shape3.Count > 0) {
			shapeList.Add(shape3);
		}
	}

	/// <summary>
	/// A surviving boss whose GameObject was deactivated is re-enabled before its round. Its shader
	/// and current shape are restored, and a hunter boss keeps its main sprite hidden. The base
	/// coroutine is returned unchanged.
	/// </summary>
	public override IEnumerator beforeMonsterStartSelfRound () {
		if (surival) {
			if (!gameObject.activeSelf) {
				gameObject.SetActive(true);
				if (isHunterBoss) {
					this.objectDisplay.GetComponent<SpriteRenderer>().enabled = false;
				}
				SetShapeMaterial();
				setBossShape(shapeID);
			}
		}
		return base.beforeMonsterStartSelfRound();
	}

	public override IEnumerator BeforeStartEffect(bool waveEnter = false, float delay = 0f) {

		// Rarity 5 and 6 bosses switch the background music before their entrance.
		if (rarity == 5 || rarity == 6) {
			AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick_COOP Boss Battle Mastered_LOOP_V02");
		}

		// A dead boss skips its entrance effect.
		if (surival) {
			yield return StartCoroutine(StartEffect(true, 0f));
		}
	}

	public override void Boss_Start_Effect_BasePop() {
		base.Boss_Start_Effect_BasePop();
	}

	/// <summary>
	/// Picks entrance sounds by which skill data is configured. These are independent checks, so a
	/// boss with several of these skills plays several sounds.
	/// </summary>
	public override void Boss_Start_Effect_Jump() {
		if (data_SkillExchange != null) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_element_Jump");
		}
		if (data_SkillRush != null) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_Tree");
		}
		if (data_SkillTransform != null) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_crustacean");
		}
		if (AI == AItype.littleHunterBoss) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_diamond");
		}
	}


	public override void Boss_Start_Effect_JumpOnGround() {
		if (data_SkillExchange != null) {
			AudioController.Play("Sounds/SFX Master/ogg/GamePlay/2.0/Hunt_Boss_element_drop_on_ground");
		}
	}

	/// <summary>
	/// The FireDragon status is applied before the half-second pause, and the rest of the
	/// post-entrance setup runs after it.
	/// </summary>
	public override IEnumerator _AfterStartEffect() {
		if (data_FireDragon != null) {
			StartAddStatus_FireDragon();
		}
		yield return new WaitForSeconds(0.5f);
		AfterStartEffect();
	}

	/// <summary>
	/// Runs after the base post-entrance logic. It can split damage deduction across fairies, start
	/// the ice-block controller, add the no-damage status, then reset to the first shape and update
	/// depth.
	/// </summary>
	public override void AfterStartEffect() {
		base.AfterStartEffect();

		// Each Fairy_ProtectBoss on the field gets an equal share of this boss's damageDeduction;
		// for example, three fairies each get a third. With no fairies the loop body never runs,
		// so no division by zero occurs.
		if (data_SkillExchange != null) {
			List<Monster> mlist = TempSceneController.GetInstance().monstersList;
			List<Fairy_ProtectBoss> flist = new List<Fairy_ProtectBoss>();
			for (int i = 0; i < mlist.Count; i++) {
				if (mlist[i] is Fairy_ProtectBoss) {
					flist.Add(mlist[i].GetComponent<Fairy_ProtectBoss>());
				}
			}
			foreach (Fairy_ProtectBoss f in flist) {
				f.setDamageBossDeduction(damageDeduction / flist.Count);
			}
		}
		if (data_Protection != null) {
			StartCoroutine(getIceBlockController());
		}
		// A duration of 99999 keeps the no-damage status in place for practical purposes.
		if (status == CoinsStatus.status.AttackNoDamage) {
			AddStatus(this, this.status, 99999);
		}
		setBossShape(0);
		this.updateZ();
	}

	/// <summary>
	/// Switches the coin face, the main display and every object in every shape to the default
	/// sprite shader. Returning on a null shapeList lets it run before setup has built the list.
	/// </summary>
	public void SetShapeMaterial() {

		if (mDisplayController != null) {
			mDisplayController.CoinFaceSprite.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");
		}
		this.objectDisplay.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");

		if (shapeList == null) {
			return;
		}
		foreach (List<GameObject> shape in shapeList) {
			if (shape.Count == 0) {
				continue;
			}
			foreach(var go in shape) {
				go.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");
			}
		}
	}

	/// <summary>
	/// For LavaBabu bosses, magic-circle hits are reduced to zero attack points. The hit still
	/// passes through base._Damage rather than being skipped.
	/// </summary>
	override public ObscuredInt _Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = 0, Nature.Element fromElement = 0, Coins from = null, bool countCombo = true, bool ignoreStatus = false) {

		if (data_LavaBabu != null && damageType == DamageText.DamageType.MAGIC_CIRCLE) {
			attackPoint = 0f;
		}

		return base._Damage(attackPoint, damageType, fromElement, from, countCombo, ignoreStatus);
	}

	/// <summary>
	/// Plays the charge effect at zero offset on this boss's transform, then waits half a second,
	/// so callers that yield on it pause for the effect.
	/// </summary>
	protected IEnumerator charge() {
		attackEffectController.playChargeEffect(element, new Vector3(0, 0, 0), this.transform);
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Hunter bosses get a kinematic Rigidbody2D, so physics forces no longer move them; LavaBabu
	/// hunter bosses are left non-kinematic.
	/// </summary>
	protected override void setBattleObjectType() {
		this.battleObjectType = BattleObjectType.BOSS;
		if (isHunterBoss) {
			if (data_LavaBabu == null) {
				GetComponent<Rigidbody2D>().isKinematic = true;
			}
		}
	}

	/// <summary>
	/// Same round flow as MonsterAction, but actions run only when the Dictator argument is exactly
	/// "Dictator". Any other value skips straight to cooldown updates and EndSelfRound.
	/// </summary>
	protected override IEnumerator MonsterActionDictator(bool isActionAgain = false, string Dictator = "") {
		BattleUIController.getInstance().setMonsterTurn(true);
		if (Dictator == "Dictator") {
			BattleFieldCamera.getInstance().addTarget(this);
			yield return new WaitForSeconds(0.5f);
			for (int i = 0; i < actionDataList.Count; i++) {
				// An action runs if its factor accords with the boss's current state. One of the
				// three chargeable skills also runs while its charging flag is set, even when its
				// factor does not accord.
				if (actionDataList[i].actionFactor.accord(this) || (actionDataList[i].actionType == CommonBoss_ActionType.SkillCircle && charging_SkillCircle) || (actionDataList[i].actionType == CommonBoss_ActionType.SkillUnderHeroClosely && charging_SkillUnderHeroClosely) || (actionDataList[i].actionType == CommonBoss_ActionType.SkillUnderHeroRandom && charging_SkillUnderHeroRandom)) {
					yield return StartCoroutine(doAction(actionDataList[i]));
				}
			}
		}
		roundHurtHp = 0f;
		// Cooldowns are reset and then updated, in that order, once per round, whether or not any
		// action ran.
		ResetRemainSkillCD();
		UpdateRemainSkillCD();
		// Adds a camera skill shot and a half-second wait when brokenRemain is exactly 1 or
		// hurtCount is one short of resetCount, e.g. hurtCount 2 with resetCount 3.
		if (brokenRemain - 1 == 0f || hurtCount + 1 == resetCount) {
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this) + 0.5f);
		}
		EndSelfRound();
	}
	/// <summary>
	/// Actions run only when mRemainRound is zero; otherwise the boss only updates cooldowns and
	/// ends its round.
	/// </summary>
	protected override IEnumerator MonsterAction(bool isActionAgain = false) {
		BattleUIController.getInstance().setMonsterTurn(true);
		if (mRemainRound == 0) {
			BattleFieldCamera.getInstance().addTarget(this);
			yield return new WaitForSeconds(0.5f);
			for (int i = 0; i < actionDataList.Count; i++) {
				if (actionDataList[i].actionFactor.accord(this) || (actionDataList[i].actionType == CommonBoss_ActionType.SkillCircle && charging_SkillCircle) || (actionDataList[i].actionType == CommonBoss_ActionType.SkillUnderHeroClosely && charging_SkillUnderHeroClosely) || (actionDataList[i].actionType == CommonBoss_ActionType.SkillUnderHeroRandom && charging_SkillUnderHeroRandom)) {
					yield return StartCoroutine(doAction(actionDataList[i]));
				}
			}
		}
		this.roundHurtHp = 0f;
		ResetRemainSkillCD();
		UpdateRemainSkillCD();
		if (brokenRemain - 1 == 0 || hurtCount + 1 == resetCount) {
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this) + 0.5f);
		}
		EndSelfRound();
	}

	/// <summary>
	/// Applies the same broken or reset camera wait as the action rounds before the base cooldown
	/// action runs.
	/// </summary>
	protected override IEnumerator SkillCDAction() {
		if (brokenRemain - 1 == 0f || hurtCount + 1 == resetCount) {
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this) + 0.5f);
		}
		yield return base.SkillCDAction();
	}

	/// <summary>
	/// Base end-of-round logic runs first; a dead boss stops there, so none of its skill hooks run.
	/// </summary>
	public override void EndSelfRound() {
		base.EndSelfRound();

		if (!surival) {
			return;
		}

		if (isHunterBoss) {
			if (this.status == CoinsStatus.status.AttackNoDamage && autoAddStatus) {
				// The no-damage status is re-applied only when the boss lacks it and is neither
				// stunned nor in its broken status, so a broken boss stays vulnerable until that
				// status ends.
				if (!CheckContainStatus(this.status) && !CheckContainStatus(CoinsStatus.status.Stunned) && !CheckContainStatus(brokenStatus)) {
					// Without a transform skill, the status returns and any ice block is reset.
					// With one, the status returns only if the boss is not broken, and the shape
					// reverts to the first form.
					if (data_SkillTransform == null) {
						AddStatus(this, CoinsStatus.status.AttackNoDamage, 99999);
						if (data_Protection != null) {
							iceBlockController.Reset();
						}
					} else {
						if (!isBroke) {
							AddStatus(this, CoinsStatus.status.AttackNoDamage, 99999);
							shapeID = 0;
							setBossShape(shapeID);
						}
					}
				}
			}
			
		}

		// Each configured skill gets its own end-of-round hook; skills without data are skipped.
		if (data_CoralCrab != null) {
			EndSelfRound_CoralCrab();
		}

		if (data_CountingShield != null) {
			EndSelfRound_CountingShield();
		}

		if (data_MinAttackedValueUp != null) {
			EndSelfRound_MinAttackedValueUp();
		}

	}


	/// <summary>
	/// A non-zero fixed value is used as-is. Otherwise the per-hero value is multiplied by the
	/// number of living heroes, or by every non-null hero if none are alive, then truncated to an
	/// integer with a floor of 1. For example, 2 with three living heroes gives 6, and 0 gives 0,
	/// which is raised to 1.
	/// </summary>
	protected void ResetBrokenRemain (CommonBoss_SkillData data) {
		if (data.fixBrokenRemain != 0) {
			this.brokenRemain = data.fixBrokenRemain;
			return;
		}

		this.brokenRemain = data.brokenRemain;
		TempSceneController t = TempSceneController.GetInstance();
		int brokenRemainCount = 0;
		List<Heros> heros = t.heroesList;
		for (int i = 0; i < heros.Count; i++) {
			if (heros[i] != null && heros[i].surival) {
				brokenRemainCount++;
			}
		}
		if (brokenRemainCount == 0) {
			for (int i = 0; i < heros.Count; i++) {
				if (heros[i] != null) {
					brokenRemainCount++;
				}
			}
		}
		this.brokenRemain = (int)(this.brokenRemain * brokenRemainCount);
		if (this.brokenRemain < 1) {
			this.brokenRemain = 1;
		}
	}
}
