using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A prop of the battlefield (circles, towers, walls, switches...). PropsController runs each prop through the
/// hero, monster and neutral props phases (move, attack, special); a prop that acts in a phase turns its flag on
/// and reports the end of its action; the others report it at once.
/// </summary>
public class Props : BattleObject
{
	public const string KEY_ai = "ai";
	public const string KEY_allSwitch = "allSwitch";
	public const string KEY_atk = "atk";
	public const string KEY_atk_debuff = "atk_debuff";
	public const string KEY_atkp = "atkp";
	public const string KEY_atkp_debuff = "atkp_debuff";
	public const string KEY_buffElement = "buffElement";
	public const string KEY_count = "count";
	public const string KEY_countDamage = "countDamage";
	public const string KEY_cri = "cri";
	public const string KEY_criDamage = "criDamage";
	public const string KEY_criDamage_debuff = "criDamage_debuff";
	public const string KEY_criDamagep = "criDamagep";
	public const string KEY_criDamagep_debuff = "criDamagep_debuff";
	public const string KEY_cri_debuff = "cri_debuff";
	public const string KEY_crip = "crip";
	public const string KEY_crip_debuff = "crip_debuff";
	public const string KEY_damageDownp = "damageDownp";
	public const string KEY_debuffElement = "debuffElement";
	public const string KEY_def = "def";
	public const string KEY_def_debuff = "def_debuff";
	public const string KEY_defp = "defp";
	public const string KEY_defp_debuff = "defp_debuff";
	public const string KEY_direction = "direction";
	public const string KEY_factor = "factor";
	public const string KEY_forFullTeam = "forFullTeam";
	public const string KEY_group = "group";
	public const string KEY_groupList = "groupList";
	public const string KEY_heal = "heal";
	public const string KEY_healFix = "healFix";
	public const string KEY_healHpp = "healHpp";
	public const string KEY_healRound = "healRound";
	public const string KEY_hero = "hero";
	public const string KEY_id = "id";
	public const string KEY_isFixDamage = "isFixDamage";
	public const string KEY_monster = "monster";
	public const string KEY_npc = "npc";
	public const string KEY_pos = "pos";
	public const string KEY_random = "random";
	public const string KEY_randomTime = "randomTime";
	public const string KEY_range1 = "range1";
	public const string KEY_rangep = "rangep";
	public const string KEY_rangep_debuff = "rangep_debuff";
	public const string KEY_rcv = "rcv";
	public const string KEY_rcv_debuff = "rcv_debuff";
	public const string KEY_rcvp = "rcvp";
	public const string KEY_rcvp_debuff = "rcvp_debuff";
	public const string KEY_rigidbodyLinearDrag = "rigidbodyLinearDrag";
	public const string KEY_rigidbodyMass = "rigidbodyMass";
	public const string KEY_round = "round";
	public const string KEY_speed = "speed";
	public const string KEY_type = "type";
	public const string KEY_x1 = "x1";
	public const string KEY_x2 = "x2";
	public const string KEY_y1 = "y1";
	public const string KEY_y2 = "y2";

	public enum PropsAttackType
	{
		DIRECT,
		FIXDAMAGE,
	}

	public enum PropsDetectRangeType
	{
		COLLIDER,
		RANGE,
	}

	public Stage.PropsType propsType;
	public Coins.AttackType attackType = Coins.AttackType.MAGE;
	public float range1;
	public float range2;
	public float atk;
	public bool rushIgnore;
	public bool _HERO_CAN_ATTACK;
	public bool spawned;
	public bool enable = true;
	public float scale = 1f;
	public Transform scaleObject;

	protected Dictionary<string, object> paramData = new Dictionary<string, object>();
	protected TempSceneController tempSceneController;
	protected PropsController propsController;
	protected BattleFieldCamera battleFieldCamera;
	protected PropsAttackType propsAttackType = PropsAttackType.DIRECT;
	protected PropsDetectRangeType propsDetectRangeType = PropsDetectRangeType.COLLIDER;

	/// <summary>The prop's id in the stage (the co-op sync names props by it).</summary>
	public int pID
	{
		get { return id; }
	}

	protected bool _ATTACK_NORMAL;
	protected bool _SPECIAL_MONSTER;

	protected override void setBattleObjectType()
	{
		battleObjectType = BattleObjectType.PROPS;
	}

	#region setup
	public virtual void setup()
	{
		tempSceneController = TempSceneController.GetInstance();
		mBattleScene = tempSceneController;
		propsController = PropsController.getInstance();
		battleFieldCamera = BattleFieldCamera.getInstance();
		spawned = true;
		gameObject.SetActive(true);
	}

	public virtual void setup(PropsServerData propsData)
	{
		// The common setup runs first, so the prop is spawned and active before its data is
		// applied.
		setup();
		mId = propsData.id;
		propsType = propsData.type;
		// A missing param becomes an empty dictionary, so every get*Param call returns its
		// default.
		paramData = propsData.param ?? new Dictionary<string, object>();
		// Without a range1 param, the scale keeps its current value, which is 1 unless set on the
		// object. range1 always mirrors the scale.
		scale = getFloatParam(KEY_range1, scale);
		range1 = scale;
		atk = getFloatParam(KEY_atk, 100f);
		rushIgnore = getBoolParam("rushIgnore", false);
		if (scaleObject != null)
		{
			scaleObject.localScale = new Vector3(scale, scale, 1);
		}
		setPosition(new Vector2(propsData.x, propsData.y));
	}

	public virtual void afterSetup()
	{
		setPositionToGround();
	}

	public void setPosition(Vector2 pos)
	{
		setPosition(pos.x, pos.y);
	}

	/// <summary>Puts the prop on the ground: its depth follows its y.</summary>
	public void setPositionToGround()
	{
		updateZ();
	}

	public void setRigidbody(float mass, float linearDrag)
	{
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		if (rb != null)
		{
			rb.mass = mass;
			rb.drag = linearDrag;
		}
		// The mass goes to the battle object even when there is no Rigidbody2D.
		SetMass(mass);
	}

	protected virtual void setScale(float scale)
	{
		this.scale = scale;
		if (scaleObject != null)
		{
			scaleObject.localScale = new Vector3(scale, scale, 1);
		}
		setColliderRidius(scale);
	}

	protected virtual void setColliderRidius(float scale)
	{
		CircleCollider2D circle = GetComponent<CircleCollider2D>();
		if (circle != null)
		{
			// The scale is taken as a diameter, so the collider matches the reach used by
			// isInRange.
			circle.radius = scale / 2f;
		}
	}

	public int getIntParam(string key, int defaultValue)
	{
		return Common.getIntByKey(paramData, key, defaultValue);
	}

	public float getFloatParam(string key, float defaultValue)
	{
		return Common.getFloatByKey(paramData, key, defaultValue);
	}

	public bool getBoolParam(string key, bool defaultValue)
	{
		return Common.getBoolByKey(paramData, key, defaultValue);
	}

	/// <summary>Collision effects of props apply only while a hero is moving (not during setup or skills).</summary>
	protected bool collPropsCanApplyEffect()
	{
		// The controller is set only by setup, so before setup no collision effect applies.
		return tempSceneController != null && tempSceneController.collPropsCanApplyEffect;
	}
	#endregion

	#region phases
	public void heroPropsStart_move()
	{
		propsController.reportOneEnd();
	}

	public void monsterPropsStart_move()
	{
		propsController.reportOneEnd();
	}

	public void normalPropsStart_move()
	{
		propsController.reportOneEnd();
	}

	public void heroPropsStart_attack()
	{
		propsController.reportOneEnd();
	}

	public void monsterPropsStart_attack()
	{
		propsController.reportOneEnd();
	}

	public void normalPropsStart_attack()
	{
		// The normal attack runs only for a prop that has _ATTACK_NORMAL set, has spawned and can
		// attack. Otherwise it reports its end at once.
		startFlow(_ATTACK_NORMAL && spawned && canAttack(), attackControl());
	}

	public void heroPropsStart_special()
	{
		propsController.reportOneEnd();
	}

	public void monsterPropsStart_special()
	{
		startFlow(_SPECIAL_MONSTER && spawned, specialControl());
	}

	public void normalPropsStart_special()
	{
		propsController.reportOneEnd();
	}

	/// <summary>
	/// The controller waits for one end report per prop in each phase. Either the coroutine sends
	/// it or it is sent here at once. A coroutine cannot start on an inactive object, so an
	/// inactive prop reports at once instead of leaving the phase waiting.
	/// </summary>
	private void startFlow(bool act, IEnumerator flow)
	{
		if (act && gameObject.activeInHierarchy)
		{
			StartCoroutine(flow);
		}
		else
		{
			propsController.reportOneEnd();
		}
	}

	protected void reportEnd()
	{
		propsController.reportOneEnd();
	}

	protected virtual bool canAttack()
	{
		return enable;
	}

	protected virtual List<BattleObject> getAttackTargetList()
	{
		return new List<BattleObject>();
	}

	protected List<BattleObject> getAttackHeroList()
	{
		List<BattleObject> result = new List<BattleObject>();
		foreach (Heros hero in tempSceneController.getActiveHeroList())
		{
			if (isInRange(hero))
			{
				result.Add(hero);
			}
		}
		return result;
	}

	protected bool isInRange(BattleObject target)
	{
		float distance = Vector2.Distance(transform.position, target.transform.position);
		// The reach is the prop's radius (half its scale, the same as its collider radius) plus a
		// quarter of the target's coinSize. With scale 2 and coinSize 4, a target within 1 + 1 = 2
		// units is hit.
		return distance <= scale / 2f + (float)target.coinSize / 4f;
	}

	protected virtual IEnumerator attackControl()
	{
		// The end is reported only after the whole attack, including its effect wait, has
		// finished. It is reported even when no target is in range.
		yield return StartCoroutine(attack(getAttackTargetList()));
		reportEnd();
	}

	protected IEnumerator attack(List<BattleObject> targetList)
	{
		// With no target, the camera is not moved and no effect is played.
		if (targetList.Count == 0)
		{
			yield break;
		}
		// The camera focuses on this prop alone before the effect plays. The wait lasts as long as
		// playAttackEffect returns, which is zero unless a subclass overrides it.
		BattleFieldCamera.getInstance().removeAllTarget();
		BattleFieldCamera.getInstance().addTarget(transform);
		yield return new WaitForSeconds(playAttackEffect());
		foreach (BattleObject target in targetList)
		{
			if (propsAttackType == PropsAttackType.FIXDAMAGE)
			{
				damageOn_FIXDAMAGE(target, atk);
			}
			else
			{
				damageOn_DIRECT(target, atk, true);
			}
		}
	}

	protected virtual float playAttackEffect()
	{
		return 0;
	}

	/// <summary>The special phase: the prop's special, then the end of its action.</summary>
	private IEnumerator specialControl()
	{
		yield return StartCoroutine(special());
		reportEnd();
	}

	protected virtual IEnumerator special()
	{
		yield break;
	}

	/// <summary>Damage by the prop's attack against the target's defence, with element advantage.</summary>
	protected void damageOn_DIRECT(BattleObject target, float atk, bool countCombo)
	{
		// Damage is atk squared over five times the target's defence, capped at atk. With atk 100
		// and defence 40 it is 10000 / 200 = 50; with defence 10 it would be 200, so the cap gives
		// 100. With defence 0 the float division gives infinity, and the cap brings it down to
		// atk.
		float damage = atk * atk / (5 * (float)target.defence);
		if (damage > atk)
		{
			damage = atk;
		}
		damage = Nature.elementEffectDamage(element, target.element, damage);
		target.Attacked(element, damage, false, false, countCombo);
	}

	protected void damageOn_FIXDAMAGE(BattleObject target, float damage)
	{
		target.Damage(damage, DamageText.DamageType.PROPS, element, null, false, true);
	}
	#endregion

	#region hooks
	/// <summary>
	/// This overload calls only the hook, not the base method; the parameterless one calls both.
	/// </summary>
	protected override void AfterAttacked(Coins from, float damage, float fromHp)
	{
		afterAttacked();
	}

	protected override void AfterAttacked()
	{
		base.AfterAttacked();
		afterAttacked();
	}

	/// <summary>After the prop took a hit.</summary>
	public virtual void afterAttacked()
	{
	}

	public virtual void startRound()
	{
	}

	public virtual void onStartGame()
	{
	}

	public virtual void beforeAttack(Coins coin)
	{
	}

	public virtual void beforeAllHeroAttack()
	{
	}

	public virtual void afterAllHeroAttack()
	{
	}

	public virtual float beforeDamage(Coins coin, float damage)
	{
		return damage;
	}

	public virtual void afterUseSkill(Heros hero, SuperSkills superSkill)
	{
	}

	public virtual void onMonsterStartSelfRoundButNoAttack(Coins coin)
	{
	}

	public virtual void coinsDie(Coins coin)
	{
	}

	public virtual void afterDisableCollider(BattleObject battleObject)
	{
	}

	protected virtual ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint)
	{
		return attackPoint;
	}

	/// <summary>
	/// The super-skill flag and the element are dropped here, so subclasses override only the
	/// two-argument form.
	/// </summary>
	protected override ObscuredFloat BeforeAttacked(Coins from, ObscuredFloat attackPoint, bool isSuperSkill, Nature.Element element)
	{
		return BeforeAttacked(from, attackPoint);
	}
	#endregion

	#region save
	public PropsSaveData save()
	{
		return getSaveData();
	}

	protected virtual PropsSaveData getSaveData()
	{
		PropsSaveData data = new PropsSaveData();
		data.x = transform.position.x;
		data.y = transform.position.y;
		data.z = transform.position.z;
		// activeSelf is saved, not activeInHierarchy, because load restores it with SetActive.
		data.active = gameObject.activeSelf;
		data.enable = enable;
		data.spawned = spawned;
		return data;
	}

	public virtual void load(PropsSaveData saveData)
	{
		transform.position = new Vector3(saveData.x, saveData.y, saveData.z);
		gameObject.SetActive(saveData.active);
		enable = saveData.enable;
		spawned = saveData.spawned;
	}
	#endregion
}
