/*
 * Runs a ground-placed circle that changes the stats of heroes or monsters standing inside its
 * trigger area. setup reads every effect value from the prop parameters and registers
 * triggerObjectCallback; entering and exiting coins are tracked in inAreaList. Defense and
 * recovery modifiers are added on entry and subtracted on exit, while attack, crit and range
 * modifiers and optional heals are applied in beforeAttack. beforeDamage scales incoming damage,
 * and special heals once per round when healRound is set. hide and show toggle the circle, and
 * switch groups in openGroupList keep it hidden until every group that hid it has released it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Props_MagicCircle : Props
{
	[HideInInspector]
	public Animation anim;
	public Props_TriggerObject triggerObject;

	bool hero;
	bool monster;

	float _atk;
	float _def;
	float _rcv;
	float _cri;
	float _criDamage;
	float _heal;
	float _healFix;
	/// <summary>
	/// Percentage fields default to 1 and are applied as value minus 1, so 1.2 adds 0.2 to the
	/// coin's modifier and the default adds nothing.
	/// </summary>
	float _atkp;
	float _defp;
	float _rcvp;
	float _rangep;
	float _crip;
	float _criDamagep;
	float _damageDown;
	float _damageDownp;
	float _healHpp;

	/// <summary>
	/// These mirror the buff fields but are applied only when canApplyDebuff passes.
	/// </summary>
	float _atk_debuff;
	float _def_debuff;
	float _rcv_debuff;
	float _cri_debuff;
	float _criDamage_debuff;
	float _atkp_debuff;
	float _defp_debuff;
	float _rcvp_debuff;
	float _rangep_debuff;
	float _crip_debuff;
	float _criDamagep_debuff;

	/// <summary>
	/// When true, a coin inside the circle affects every active member of its side, not only
	/// itself.
	/// </summary>
	bool forFullTeam;
	/// <summary>
	/// Moves healing out of beforeAttack and into the per-round special coroutine.
	/// </summary>
	bool healRound;

	bool debuffEnable;

	Nature.Element _buffElement;
	Nature.Element _debuffElement;

	/// <summary>
	/// openGroupList holds the switch groups currently keeping the circle hidden, and groupList
	/// holds the groups read from the parameters.
	/// </summary>
	public List<int> openGroupList = new List<int>();
	public List<int> groupList = new List<int>();
	/// <summary>
	/// Coins currently inside the area, which keeps effects from being added twice for one coin.
	/// </summary>
	public List<Coins> inAreaList = new List<Coins>();

	public override void setup (PropsServerData propsData)
	{
		base.setup (propsData);

		triggerObject.setup(new Props_TriggerObject.TriggerObjectCallback(triggerObjectCallback));
		setPositionToGround();

		hero = getBoolParam(KEY_hero, false);
		monster = getBoolParam(KEY_monster, false);

		List<object> settingGroupList = Common.getListObjectByKey(paramData, KEY_groupList);
		if (settingGroupList != null) {
			for (int i = 0; i < settingGroupList.Count; i++) {
				groupList.Add(Parser.JsonParse<int>(settingGroupList[i]));
			}
			// An empty configured list still maps the circle to group 0.
			if (groupList.Count == 0) {
				groupList.Add(0);
			}
		} else {
			// 因為以前Stage_categoryData.json沒有GroupList欄位
			// 因此如果規格書沒有填Stage_categoryData.json的GroupList
			// 目前的Group還是要對的到
			groupList.Add(getIntParam(KEY_group, 0));
		}

		_atk = getFloatParam (KEY_atk, 0f);
		_def = getFloatParam (KEY_def, 0f);
		_rcv = getFloatParam (KEY_rcv, 0f);
		_cri = getFloatParam (KEY_cri, 0f);
		_criDamage = getFloatParam (KEY_criDamage, 0f);
		_heal = getFloatParam (KEY_heal, 0f);
		_healFix = getFloatParam (KEY_healFix, 0f);
		_atkp = getFloatParam (KEY_atkp, 1f);
		_defp = getFloatParam (KEY_defp, 1f);
		_rcvp = getFloatParam (KEY_rcvp, 1f);
		_rangep = getFloatParam (KEY_rangep, 1f);
		_crip = getFloatParam (KEY_crip, 1f);
		_criDamagep = getFloatParam (KEY_criDamagep, 1f);
		_healHpp = getFloatParam (KEY_healHpp, 0f);
		_damageDownp = getFloatParam (KEY_damageDownp, 1f);

		_atk_debuff = getFloatParam (KEY_atk_debuff, 0f);
		_def_debuff = getFloatParam (KEY_def_debuff, 0f);
		_rcv_debuff = getFloatParam (KEY_rcv_debuff, 0f);
		_cri_debuff = getFloatParam (KEY_cri_debuff, 0f);
		_criDamage_debuff = getFloatParam (KEY_criDamage_debuff, 0f);
		_atkp_debuff = getFloatParam (KEY_atkp_debuff, 1f);
		_defp_debuff = getFloatParam (KEY_defp_debuff, 1f);
		_rcvp_debuff = getFloatParam (KEY_rcvp_debuff, 1f);
		_rangep_debuff = getFloatParam (KEY_rangep_debuff, 1f);
		_crip_debuff = getFloatParam (KEY_crip_debuff, 1f);
		_criDamagep_debuff = getFloatParam (KEY_criDamagep_debuff, 1f);

		_buffElement = (Nature.Element)getIntParam(KEY_buffElement, 0);
		_debuffElement = (Nature.Element)getIntParam(KEY_debuffElement, 0);
		// Debuffs depend on whether the key exists, not on its value, so debuff amounts without
		// this key never apply.
		debuffEnable = propsData.param.ContainsKey(KEY_debuffElement);

		forFullTeam = getBoolParam (KEY_forFullTeam, false);
		healRound = getBoolParam (KEY_healRound, false);

		_SPECIAL_MONSTER = true;
	}

	/// <summary>
	/// Ignores colliders without Coins and coins of a side the circle doesn't affect; ENTER applies
	/// only to untracked coins and EXIT removes only tracked ones, keeping each add paired with one
	/// subtract.
	/// </summary>
	protected void triggerObjectCallback(Props_TriggerObject triggerObject, Props_TriggerObject.TriggerType triggerType, Collider2D other) {
		Coins coin = other.GetComponent<Coins>();
		if (coin == null) return;
		if (!canApplyEffect(coin)) return;
		switch(triggerType) {
		case Props_TriggerObject.TriggerType.ENTER:
			if (!inAreaList.Contains(coin)) {
				inAreaList.Add(coin);
				applyEffect(coin);
			}
			break;
		case Props_TriggerObject.TriggerType.EXIT:
			if (inAreaList.Contains(coin)) {
				inAreaList.Remove(coin);
				removeEffect(coin);
			}
			break;
		}
	}

	/// <summary>
	/// With forFullTeam, the side is chosen from the triggering coin's type, and any other type
	/// yields an empty list.
	/// </summary>
	List<Coins> getTargetList(Coins fromCoin) {
		List<Coins> list = new List<Coins>();
		if (forFullTeam) {
			if (fromCoin.battleObjectType == BattleObject.BattleObjectType.MONSTER) {
				List<Monster> monsterList = tempSceneController.getActiveMonsterList();
				for (int i=0; i<monsterList.Count; i++) {
					list.Add(monsterList[i]);
				}
			} else if (fromCoin.battleObjectType == BattleObject.BattleObjectType.HERO) {
				List<Heros> heroList = tempSceneController.getActiveHeroList();
				for (int i=0; i<heroList.Count; i++) {
					list.Add(heroList[i]);
				}
			}
		} else {
			if (fromCoin == null) return null;
			list.Add(fromCoin);
		}
		return list;
	}

	/// <summary>
	/// The icon shows the percentage offset when the multiplier isn't 1, otherwise the flat value;
	/// with _defp 1.3 it shows 0.3.
	/// </summary>
	void applyEffect(Coins coin) {
		List<Coins> list = getTargetList(coin);
		for (int i=0; i<list.Count; i++) {
			if (canApplyBuff(list[i])) {
				list[i].mPropsBuffDef += _def;
				list[i].mPropsBuffRcv += _rcv;
				list[i].mPropsBuffDefp += _defp-1;
				list[i].mPropsBuffRcvp += _rcvp-1;
				list[i].showStatusIcon(0,0,_defp!=1?_defp-1:_def, _rcvp!=1?_rcvp-1:_rcv, 0,0, 0);
			}
			if (canApplyDebuff(list[i])) {
				list[i].mPropsBuffDef += _def_debuff;
				list[i].mPropsBuffRcv += _rcv_debuff;
				list[i].mPropsBuffDefp += _defp_debuff-1;
				list[i].mPropsBuffRcvp += _rcvp_debuff-1;
				list[i].showStatusIcon(0, 0, _defp_debuff!=1?_defp_debuff-1:_def_debuff, _rcvp_debuff!=1?_rcvp_debuff-1:_rcv_debuff, 0,0, 0);
			}
		}
	}

	/// <summary>
	/// Subtracts exactly what applyEffect added, but the target list is rebuilt here, so a full
	/// team at exit can differ from the team at entry.
	/// </summary>
	void removeEffect(Coins coin) {
		List<Coins> list = getTargetList(coin);
		for (int i=0; i<list.Count; i++) {
			if (canApplyBuff(list[i])) {
				list[i].mPropsBuffDef -= _def;
				list[i].mPropsBuffRcv -= _rcv;
				list[i].mPropsBuffDefp -= _defp-1;
				list[i].mPropsBuffRcvp -= _rcvp-1;
			}
			if (canApplyDebuff(list[i])) {
				list[i].mPropsBuffDef -= _def_debuff;
				list[i].mPropsBuffRcv -= _rcv_debuff;
				list[i].mPropsBuffDefp -= _defp_debuff-1;
				list[i].mPropsBuffRcvp -= _rcvp_debuff-1;
			}
		}
	}

	/// <summary>
	/// Runs on every attack by a tracked coin, adding the offsets again each time; both range
	/// modifiers get the same offset before the displayed range is refreshed.
	/// </summary>
	public override void beforeAttack (Coins coin)
	{
		if (!inAreaList.Contains(coin)) return;

		List<Coins> list = getTargetList(coin);
		for (int i=0; i<list.Count; i++) {
			if (canApplyBuff(list[i])) {
				list[i].mPropsBuffAtk += _atk;
				list[i].mPropsBuffCri += _cri;
				list[i].mPropsBuffCriDamage += _criDamage;
				list[i].mPropsBuffAtkp += _atkp - 1;
				list[i].mPropsBuffRange1p += _rangep - 1;
				list[i].mPropsBuffRange2p += _rangep - 1;
				list[i].mPropsBuffCrip += _crip - 1;
				list[i].mPropsBuffCriDamagep += _criDamagep - 1;
				list[i].UpdateDisplayRange();
				list[i].showStatusIcon(0,_atkp!=1?_atkp-1:_atk, 0,0, _crip!=1?_crip-1:_cri, _criDamagep!=1?_criDamagep-1:_criDamage, _rangep - 1);
				if (!healRound) {
					if (_healFix > 0) {
						list[i].ApplyHeal(_healFix, true);
					}
					if (_heal > 0) {
						// Heals by a share of the target's recovery, so recover 200 with _heal 0.5
						// heals 100.
						list[i].ApplyHeal(list[i].recover * _heal, true);
					}
					if (_healHpp > 0) {
						list[i].ApplyHeal(list[i].hP * _healHpp, true);
					}
				}
			}
			if (canApplyDebuff(list[i])) {
				list[i].mPropsBuffAtk += _atk_debuff;
				list[i].mPropsBuffCri += _cri_debuff;
				list[i].mPropsBuffCriDamage += _criDamage_debuff;
				list[i].mPropsBuffAtkp += _atkp_debuff - 1;
				list[i].mPropsBuffRange1p += _rangep_debuff - 1;
				list[i].mPropsBuffRange2p += _rangep_debuff - 1;
				list[i].mPropsBuffCrip += _crip_debuff - 1;
				list[i].mPropsBuffCriDamagep += _criDamagep_debuff - 1;
				list[i].UpdateDisplayRange();
				list[i].showStatusIcon(0,_atkp_debuff!=1?_atkp_debuff-1:_atk_debuff, 0,0, _crip_debuff!=1?_crip_debuff-1:_cri_debuff, _criDamagep_debuff!=1?_criDamagep_debuff-1:_criDamage_debuff, _rangep_debuff - 1);
			}
		}
	}

	/// <summary>
	/// With forFullTeam, any coin in the area reduces damage for every coin passed in; otherwise
	/// only tracked coins benefit, so damage 100 with _damageDownp 0.8 becomes 80.
	/// </summary>
	public override float beforeDamage (Coins coin, float damage)
	{
		if (forFullTeam) {
			if (inAreaList.Count == 0) return damage;
		} else {
			if (!inAreaList.Contains(coin)) return damage;
		}
		float newDamage = damage * _damageDownp;
		return newDamage;
	}

	/// <summary>
	/// The enable check makes repeat calls do nothing, and effects are removed before the list is
	/// cleared so no modifiers stay on coins after the circle disappears.
	/// </summary>
	public void hide() {
		if (!enable) return;
		enable = false;
		for (int i = 0; i < inAreaList.Count; i++) {
			removeEffect(inAreaList[i]);
		}
		inAreaList.Clear();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts with an empty list because coins inside while hidden were never tracked.
	/// </summary>
	public void show() {
		if (enable) return;
		enable = true;
		inAreaList.Clear();
		gameObject.SetActive(true);
	}

	public void hide(Props_MagicCircleSwitch magicCircleSwitch) {
		if (!openGroupList.Contains(magicCircleSwitch.group)) {
			openGroupList.Add(magicCircleSwitch.group);
		}
		hide();
	}

	/// <summary>
	/// Shows the circle only after the last group holding it hidden is released.
	/// </summary>
	public void show(Props_MagicCircleSwitch magicCircleSwitch) {
		if (openGroupList.Contains(magicCircleSwitch.group)) {
			openGroupList.Remove(magicCircleSwitch.group);
		}
		if (openGroupList.Count == 0) {
			show();
		}
	}

	bool canApplyEffect(Coins coin) {
		// The hero and monster flags each enable one side, and both can be set.
		return (hero && coin is Heros) || (monster && coin is Monster);
	}

	bool canApplyBuff(Coins coin) {
		// The NO element matches every coin.
		if (_buffElement == Nature.Element.NO) return true;
		return _buffElement == coin.element;
	}

	bool canApplyDebuff(Coins coin) {
		if (!debuffEnable) return false;
		if (_debuffElement == Nature.Element.NO) return true;
		return _debuffElement == coin.element;
	}

	/// <summary>
	/// Snaps back to the ground after the saved state is restored.
	/// </summary>
	public override void load (PropsSaveData saveData) {
		base.load(saveData);
		setPositionToGround();
	}

	/// <summary>
	/// Each tracked coin heals its own target list, so with forFullTeam and two coins inside, every
	/// active member is healed twice per round, and a 0.05 second pause follows each healed target.
	/// </summary>
	override protected IEnumerator special(){
		if (healRound) {
			if (_healFix > 0 || _heal > 0 || _healHpp > 0) {
				if (inAreaList.Count > 0) {
					for (int i = 0; i < inAreaList.Count; i++) {
						List<Coins> list = getTargetList(inAreaList[i]);
						for (int j=0; j<list.Count; j++) {
							if (canApplyBuff(list[j])) {
								if (_healFix > 0) {
									list[j].ApplyHeal(_healFix, true);
								}
								if (_heal > 0) {
									list[j].ApplyHeal(list[j].recover * _heal, true);
								}
								if (_healHpp > 0) {
									list[j].ApplyHeal(list[j].hP * _healHpp, true);
								}
								yield return new WaitForSeconds(0.05f);
							}
						}
					}
				}
			}
		}
	}
}
