using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The coin's statuses (add, install, check, remove), its passives' setup, the stat resets
/// and the critical and mage damage rules.
/// </summary>
public abstract partial class Coins : BattleObject
{
	private const string BUFF_ICON_PATH = "EffectsFX/Prefabs/BattleFX_buff_icon/";

	#region status
	/// <summary>
	/// Only the Stopped variants, Frozen and BossStunned are built here; any other status id is
	/// dropped. Unlike the overload below, a status of the same id already on the coin is kept, and
	/// index sets its place in the list.
	/// </summary>
	public virtual void AddStatus(CoinsStatusData data, int index = -1)
	{
		if (AntiStatus(data.mStatus))
		{
			return;
		}
		CoinsStatus status = null;
		switch (data.mStatus)
		{
			case CoinsStatus.status.Stopped:
			case CoinsStatus.status.Stopped_Dark:
			case CoinsStatus.status.Stopped_Light:
				status = new MonsterStatusStopped(this, data);
				break;
			case CoinsStatus.status.Frozen:
				status = new MonsterStatusFrozen(this, data);
				break;
			case CoinsStatus.status.BossStunned:
				status = new MonsterStatusBossStun(this, data);
				break;
		}
		if (status != null)
		{
			InstallStatus(status, false, index);
		}
	}

	/// <summary>
	/// remain is the only value the statuses built below read from this SuperSkillStatus; its type
	/// and param are not used by them.
	/// </summary>
	public virtual void AddStatus(Coins Adder, CoinsStatus.status statuID, int remain = 3, float param = 0)
	{
		AddStatus(Adder, statuID, new SuperSkillStatus(SuperSkillStatusType.ATKDOWN, remain, param), Nature.Element.NO, false);
	}

	public virtual void AddStatus(Coins Adder, CoinsStatus.status statuID, SuperSkillStatus superSkillStatus, Nature.Element element = Nature.Element.NO, bool ignoreEffect = false)
	{
		if (AntiStatus(statuID))
		{
			return;
		}
		CoinsStatus status = null;
		switch (statuID)
		{
			case CoinsStatus.status.Stopped:
			case CoinsStatus.status.Stopped_Dark:
			case CoinsStatus.status.Stopped_Light:
				// Every status with this exact id is removed first, so reapplying replaces it
				// rather than stacking it. Stopped_Dark does not remove Stopped or Stopped_Light.
				RemoveStatus(statuID);
				status = new MonsterStatusStopped(this, superSkillStatus.remain);
				break;
			case CoinsStatus.status.Frozen:
				RemoveStatus(statuID);
				status = new MonsterStatusFrozen(this, superSkillStatus.remain);
				break;
			case CoinsStatus.status.BossStunned:
				RemoveStatus(statuID);
				status = new MonsterStatusBossStun(this, superSkillStatus.remain);
				break;
		}
		if (status != null)
		{
			InstallStatus(status, ignoreEffect);
		}
	}

	public void InstallStatus(CoinsStatus status, bool ignoreEffect = false, int index = -1)
	{
		if (mStatusList == null)
		{
			mStatusList = new List<CoinsStatus>();
		}
		// index may equal Count, which appends. -1 or any other out-of-range value also appends
		// instead of throwing.
		if (index >= 0 && index <= mStatusList.Count)
		{
			mStatusList.Insert(index, status);
		}
		else
		{
			mStatusList.Add(status);
		}
		// ignoreEffect picks Addeffect over OnInstall; exactly one of the two runs.
		if (ignoreEffect)
		{
			status.Addeffect();
		}
		else
		{
			status.OnInstall();
		}
		// The HP bar is redrawn from the whole list after every change.
		if (HpBar != null)
		{
			HpBar.UpdateCoinStatus(mStatusList);
		}
	}

	public void RemoveStatus(CoinsStatus status)
	{
		if (mStatusList == null || !mStatusList.Contains(status))
		{
			return;
		}
		// The status leaves the list before OnUninstall runs, so OnUninstall and the HP bar see
		// the list without it.
		mStatusList.Remove(status);
		status.OnUninstall();
		if (HpBar != null)
		{
			HpBar.UpdateCoinStatus(mStatusList);
		}
	}

	public void RemoveStatus(CoinsStatus.status status)
	{
		CoinsStatus cs = getStatus(status);
		// getStatus returns only the first match, so this loops until no status with the id is
		// left.
		while (cs != null)
		{
			RemoveStatus(cs);
			cs = getStatus(status);
		}
	}

	public CoinsStatus getStatus(CoinsStatus.status status)
	{
		if (mStatusList == null)
		{
			return null;
		}
		for (int i = 0; i < mStatusList.Count; i++)
		{
			if (mStatusList[i].theStatus == status)
			{
				return mStatusList[i];
			}
		}
		return null;
	}

	public bool CheckStatus(CoinsStatus.status status)
	{
		return getStatus(status) != null;
	}

	public bool CheckContainStatus(CoinsStatus.status status)
	{
		return CheckStatus(status);
	}

	/// <summary>Immunity: the Immunity status, or a passive "antiStatus" listing the status.</summary>
	public bool AntiStatus(CoinsStatus.status status)
	{
		// "no" always counts as blocked, so adding it never installs anything.
		if (status == CoinsStatus.status.no)
		{
			return true;
		}
		// Immunity blocks only statuses isBadStatus counts as bad. It never blocks itself, so
		// Immunity can be reapplied while active.
		if (status != CoinsStatus.status.Immunity && CheckStatus(CoinsStatus.status.Immunity) && isBadStatus(status))
		{
			return true;
		}
		// A passive blocks a status when its param has the shape {"antiStatus": {"status": [id,
		// ...]}}. The ids are compared as ints with the enum value. This applies without Immunity,
		// and to good statuses too.
		foreach (PassiveSkills passive in passiveList)
		{
			Dictionary<string, object> param = passive.param as Dictionary<string, object>;
			if (param != null && param.ContainsKey("antiStatus"))
			{
				Dictionary<string, object> anti = param["antiStatus"] as Dictionary<string, object>;
				List<object> list = Parser.JsonParse<List<object>>(anti != null && anti.ContainsKey("status") ? anti["status"] : null);
				if (list != null)
				{
					foreach (object s in list)
					{
						if (Parser.JsonParse<int>(s) == (int)status)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only the listed statuses count as good. Every other value, including any enum member added
	/// later, counts as bad, so Immunity will block a new buff unless it is added here.
	/// </summary>
	private static bool isBadStatus(CoinsStatus.status status)
	{
		switch (status)
		{
			case CoinsStatus.status.AtkUp:
			case CoinsStatus.status.DefUp:
			case CoinsStatus.status.CriUp:
			case CoinsStatus.status.RecUp:
			case CoinsStatus.status.ElementDamageDown:
			case CoinsStatus.status.ElementNoDamage:
			case CoinsStatus.status.AttackTypeDamageDown:
			case CoinsStatus.status.RaceDamageDown:
			case CoinsStatus.status.AttackNoDamage:
			case CoinsStatus.status.SoulLink:
			case CoinsStatus.status.Taunt:
				return false;
		}
		return true;
	}

	/// <summary>
	/// Only these six statuses have an icon; any other shows nothing.
	/// </summary>
	public void showStatusIcon(CoinsStatus.status status)
	{
		switch (status)
		{
			case CoinsStatus.status.AtkUp: showStatusIcon(BUFF_ICON_PATH + "fx_buff_atk_up"); break;
			case CoinsStatus.status.AtkDown: showStatusIcon(BUFF_ICON_PATH + "fx_buff_atk_down"); break;
			case CoinsStatus.status.DefUp: showStatusIcon(BUFF_ICON_PATH + "fx_buff_def_up"); break;
			case CoinsStatus.status.DefDown: showStatusIcon(BUFF_ICON_PATH + "fx_buff_def_down"); break;
			case CoinsStatus.status.CriUp: showStatusIcon(BUFF_ICON_PATH + "fx_buff_cri_up"); break;
			case CoinsStatus.status.RecUp: showStatusIcon(BUFF_ICON_PATH + "fx_buff_rcv_up"); break;
		}
	}

	public void showStatusIcon(string path)
	{
		// An inactive coin plays no effect at all; the call is skipped, not queued.
		if (gameObject.activeInHierarchy)
		{
			attackEffectController.playEffectByPath(path, new Vector3(0, 1, -1), 1f, transform);
		}
	}

	/// <summary>One up/down icon for each stat the buff changes.</summary>
	public void showStatusIcon(float hp, float atk, float def, float rec, float cri = 0, float criDamage = 0, float range = 0)
	{
		showStatIcon("hp", hp);
		showStatIcon("atk", atk);
		showStatIcon("def", def);
		showStatIcon("rcv", rec);
		showStatIcon("cri", cri);
		showStatIcon("cri_dmg", criDamage);
		showStatIcon("range", range);
	}

	/// <summary>
	/// Zero shows nothing and the sign picks the icon: atk 0.2 loads "fx_buff_atk_up", atk -0.2
	/// loads "fx_buff_atk_down".
	/// </summary>
	private void showStatIcon(string stat, float value)
	{
		if (value > 0)
		{
			showStatusIcon(BUFF_ICON_PATH + "fx_buff_" + stat + "_up");
		}
		else if (value < 0)
		{
			showStatusIcon(BUFF_ICON_PATH + "fx_buff_" + stat + "_down");
		}
	}
	#endregion

	#region resets
	public void UpdateDisplayRange()
	{
		if (displayController != null && displayController.gameObject.activeInHierarchy)
		{
			displayController.SetRange(attackType, rangeFactor, rangeFactor2);
		}
	}

	public void resetDeBuff()
	{
		// Multiplying debuffs go back to 1 and additive ones to 0. deblocknumArray is cleared with
		// no null check, so it must already exist; deBuffDamageReduce may be null.
		deBuffAtk = 1;
		deBuffDef = 1;
		deBuffRec = 1;
		deBuffRange = 1;
		deBuffRange2 = 1;
		deBuffCriticalChance = 1;
		deBuffCriticalDamage = 1;
		deBuffRealAtk = 0;
		deBuffRealDef = 0;
		deBuffRealRec = 0;
		deTotalPassiveSkillDuffDamge = 0;
		deblocknum = 0;
		deblocknumArray.Clear();
		if (deBuffDamageReduce != null)
		{
			deBuffDamageReduce.Clear();
		}
	}

	/// <summary>damageReduce holds a factor for each element and, at 6, for all of them.</summary>
	public void ResetReduce()
	{
		// damageReduce must already exist. It gets 7 slots at 1f (no change), and the round
		// passive reductions get 7 slots at 0.
		damageReduce.Clear();
		for (int i = 0; i < 7; i++)
		{
			damageReduce.Add(1f);
		}
		if (mRoundPassiveBuffDamageReduce == null)
		{
			mRoundPassiveBuffDamageReduce = new List<ObscuredFloat>();
		}
		mRoundPassiveBuffDamageReduce.Clear();
		for (int i = 0; i < 7; i++)
		{
			mRoundPassiveBuffDamageReduce.Add(0);
		}
		// This list is created when missing but never cleared here, so its entries survive the
		// reset.
		if (damageBounceStatusList == null)
		{
			damageBounceStatusList = new List<CoinsStatus.status>();
		}
	}

	public void ResetMagicCircleEffect()
	{
		mMagicCircleBuffAtk = 0;
		mMagicCircleBuffRange = 0;
		mMagicCircleBuffRange2 = 0;
	}
	#endregion

	#region passive
	public void SetUpPassive()
	{
		// The list is created even when there are no skills. Skills with a null or empty param, or
		// whose JSON is not an object, are skipped.
		if (mPassiveList == null)
		{
			mPassiveList = new List<PassiveSkills>();
		}
		if (mPasSkill == null)
		{
			return;
		}
		foreach (SkillServerData skill in mPasSkill)
		{
			if (skill == null || string.IsNullOrEmpty(skill.param))
			{
				continue;
			}
			Dictionary<string, object> param = MiniJSON.Json.Deserialize(skill.param) as Dictionary<string, object>;
			if (param != null)
			{
				setupOnePassive(skill.skillID, param, false, false, false);
			}
		}
	}

	public PassiveSkills setupOnePassive(int skillID, Dictionary<string, object> param, bool isCaptainSkill, bool isFriendSkill, bool isHyper)
	{
		// The passive is added to passiveList before Install, so it is already in the list, and
		// already counted by AntiStatus, while it installs.
		PassiveSkills passive = new PassiveSkills(this, param, isCaptainSkill, isFriendSkill, isHyper);
		passiveList.Add(passive);
		passive.Install();
		return passive;
	}
	#endregion

	#region damage rules
	public virtual ObscuredBool isCriticalHit(Coins source)
	{
		// The attacker's criticalChance plus this coin's rangeCritical is compared with the roll
		// times 100. With 20 + 10, a roll of 0.25 gives 25 < 30, a critical.
		return mBattleScene.getRandomValue() * 100 < source.criticalChance + rangeCritical;
	}

	public virtual ObscuredFloat CriticalHit(ObscuredFloat attackPoint)
	{
		// This uses this coin's criticalDamage: 100 attack with criticalDamage 1.5 gives 150.
		return attackPoint * criticalDamage;
	}

	public ObscuredFloat CaluateMageDamage(BattleObject target, Coins source, ObscuredFloat damage, int numOfTarget)
	{
		// Each status changes the damage in list order, and the multi-attack passive applies last,
		// to the result.
		for (int i = 0; i < statusList.Count; i++)
		{
			damage = statusList[i].OnCaluateMageDamage(target, source, damage);
		}
		damage = checkMultiAttackPassive_DAMAGE(damage);
		return damage;
	}

	/// <summary>Whether the attacker's equipment names this coin among the ones it attacks better.</summary>
	protected virtual bool checkAttackId(Coins fromCoin)
	{
		return fromCoin != null && fromCoin.attackIdList != null && fromCoin.attackIdList.Contains(id);
	}

	public virtual void LavaDamage(float damage)
	{
		// Lava damage goes through DirectDamage as NORMAL with the flag off.
		DirectDamage(damage, false, DamageText.DamageType.NORMAL);
	}

	public void playHealHpEffect(Coins from, float hp)
	{
		attackEffectController.playHealHpEffect(from, this, hp);
	}
	#endregion

	/// <summary>The props within this coin's attack range (as Ranger measures it): what its blast reaches.</summary>
	public List<BattleObject> isCollideTarget
	{
		get
		{
			List<BattleObject> list = new List<BattleObject>();
			PropsController props = PropsController.getInstance();
			if (props == null)
			{
				return list;
			}
			foreach (Props p in props.propsList)
			{
				// Null and inactive props are skipped. With no PropsController the list is empty,
				// not null.
				if (p != null && p.gameObject.activeSelf && Ranger.CheckInRange(this, p))
				{
					list.Add(p);
				}
			}
			return list;
		}
	}
}
