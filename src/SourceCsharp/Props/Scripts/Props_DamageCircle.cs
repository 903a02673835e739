/*
 * Ground circle that blasts all active heroes unless switches of its group sit on its trigger.
 * Trigger enter and exit track which switch ids are inside; any switch inside stops attacks, and
 * the last one leaving allows them again. Each attackControl call counts remainRound down and
 * attacks only at zero, then resets it to round. Switch count, ids and remaining rounds are saved
 * in i1, iList1 and i2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Props_DamageCircle : Props
{
	public GameObject attackEffect;

	public Props_TriggerObject triggerObject;

	private int switchCount;

	private List<int> switchIdList;

	private int round;

	private int remainRound;

	private int group;

	public override void setup(PropsServerData propsData)
	{
		// Set before base.setup so it is already in place while base.setup runs.
		this._ATTACK_NORMAL = true;
		base.setup(propsData);
		this.switchIdList = new List<int>();
		this.enable = true;
		this.switchCount = 0;
		// Default 1 means every turn attacks; with 3, two turns only report end and the third
		// attacks.
		this.round = base.getIntParam(Props.KEY_round, 1);
		this.remainRound = this.round;
		this.group = base.getIntParam(Props.KEY_group, 0);
		this.triggerObject.setup(new Props_TriggerObject.TriggerObjectCallback(this.triggerObjectCallback));
		this.propsAttackType = Props.PropsAttackType.DIRECT;
		this.propsDetectRangeType = Props.PropsDetectRangeType.COLLIDER;
		base.setPositionToGround();
	}

	protected void triggerObjectCallback(Props_TriggerObject triggerObject, Props_TriggerObject.TriggerType triggerType, Collider2D other)
	{
		Props_DamageCircleSwitch component = other.GetComponent<Props_DamageCircleSwitch>();
		// Switches from other groups, and colliders without a switch, are ignored.
		if (component != null && component.group == this.group)
		{
			int num = component.id;
			switch (triggerType)
			{
			case Props_TriggerObject.TriggerType.ENTER:
				// Tracking ids keeps a repeated enter from counting the same switch twice.
				if (!this.switchIdList.Contains(num))
				{
					this.switchIdList.Add(num);
					this.switchCount++;
					if (this.enable && this.switchCount > 0)
					{
						this.enable = false;
					}
				}
				break;
			case Props_TriggerObject.TriggerType.EXIT:
				if (this.switchIdList.Contains(num))
				{
					this.switchIdList.Remove(num);
					this.switchCount--;
					// Attacks resume only when the last switch of the group has left.
					if (!this.enable && this.switchCount == 0)
					{
						this.enable = true;
					}
				}
				break;
			}
		}
	}

	protected override List<BattleObject> getAttackTargetList()
	{
		return base.getAttackHeroList();
	}

	protected override bool canAttack()
	{
		return this.enable;
	}

	protected override IEnumerator attackControl()
	{
		this.remainRound--;
		if (this.remainRound <= 0)
		{
			this.remainRound = this.round;
			// The targets are all active heroes, built here rather than taken from
			// getAttackTargetList.
			List<BattleObject> targetList = new List<BattleObject>();
			foreach (Heros _h in this.tempSceneController.getActiveHeroList())
			{
				targetList.Add(_h);
			}
			yield return base.StartCoroutine(this.attack(targetList));
			// reportEnd is called on both paths so the turn always finishes.
			this.reportEnd();
		}
		else
		{
			this.reportEnd();
		}
		yield break;
	}

	protected override float playAttackEffect()
	{
		this.attackEffect.gameObject.SetActive(true);
		AudioController.Play("Sounds/SFX Master/ogg/GamePlay/Utilities/portal_blast");
		base.StartCoroutine(TimerController.getInstance().setCallbackInSecond(3f, new TimerController.TimerTimesUpCallback(this.hideEffect)));
		// Returns 1.5 seconds to the caller while the effect stays visible for 3.
		return 1.5f;
	}

	private void hideEffect()
	{
		this.attackEffect.gameObject.SetActive(false);
	}

	protected override PropsSaveData getSaveData()
	{
		PropsSaveData saveData = base.getSaveData();
		saveData.i1 = this.switchCount;
		// Stores the list itself, not a copy, so later changes to switchIdList also change this
		// save data.
		saveData.iList1 = this.switchIdList;
		saveData.i2 = this.remainRound;
		return saveData;
	}

	public override void load(PropsSaveData saveData)
	{
		base.load(saveData);
		this.switchCount = saveData.i1;
		this.switchIdList = saveData.iList1;
		this.remainRound = saveData.i2;
		base.setPositionToGround();
	}
}
