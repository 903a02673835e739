/*
 * Places a circle marker that clears itself the moment an object of an enabled kind is inside it
 * with exactly zero velocity, without waiting for an attack phase. Clearing plays an effect and
 * adds battle statistics. It then moves the circle to the next configured position in order, or to
 * a random position until randomTime placements are used, or marks it triggered once these run
 * out. setup reads the parameters, wires the trigger callback and shows the circle, and
 * getSaveData and load keep the remaining positions, triggered flag and random counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Props_Circle2 : Props
{
	public Props_TriggerObject triggerObject;

	public List<Vector2> posList = new List<Vector2>();

	public bool triggered;

	public bool forHero;

	public bool forMonster;

	public bool forNpc;

	/// <summary>
	/// One more than the number of configured positions, counting the starting spot; two positions
	/// give 3.
	/// </summary>
	public int posCount;

	public bool random;

	public int randomTime;

	public int currentRandomIndex;

	/// <summary>
	/// Random-mode placements made so far, including the first one done by show.
	/// </summary>
	public int currentRandomTime;

	public override void setup(PropsServerData propsData)
	{
		this.currentRandomTime = 0;
		this.triggered = false;
		base.setup(propsData);
		this.triggerObject.setup(new Props_TriggerObject.TriggerObjectCallback(this.triggerObjectCallback));
		this.forHero = base.getBoolParam(Props.KEY_hero, false);
		this.forMonster = base.getBoolParam(Props.KEY_monster, false);
		this.forNpc = base.getBoolParam(Props.KEY_npc, false);
		this.random = base.getBoolParam(Props.KEY_random, false);
		this.randomTime = base.getIntParam(Props.KEY_randomTime, 0);
		List<object> listObjectByKey = Common.getListObjectByKey(propsData.param, Props.KEY_pos);
		this.posCount = 1;
		if (listObjectByKey != null)
		{
			for (int i = 0; i < listObjectByKey.Count; i++)
			{
				Dictionary<string, object> dictionary = Parser.JsonParse<Dictionary<string, object>>(listObjectByKey[i]);
				float x = Parser.JsonParse<float>(dictionary["x"]);
				float y = Parser.JsonParse<float>(dictionary["y"]);
				this.posList.Add(new Vector2(x, y));
				this.posCount++;
			}
		}
		this.show();
		base.setPositionToGround();
	}

	protected void triggerObjectCallback(Props_TriggerObject triggerObject, Props_TriggerObject.TriggerType triggerType, Collider2D other)
	{
		if (this.triggered)
		{
			return;
		}
		BattleObject component = other.GetComponent<BattleObject>();
		if (component == null)
		{
			return;
		}
		if (component.battleObjectType == BattleObject.BattleObjectType.HERO && !this.forHero)
		{
			return;
		}
		if (component.battleObjectType == BattleObject.BattleObjectType.HERO_NPC && !this.forNpc)
		{
			return;
		}
		if ((component.battleObjectType == BattleObject.BattleObjectType.MONSTER || component.battleObjectType == BattleObject.BattleObjectType.BOSS) && !this.forMonster)
		{
			return;
		}
		// The Rigidbody2D is read from the BattleObject's game object; objects without one never
		// clear the circle.
		Rigidbody2D component2 = component.GetComponent<Rigidbody2D>();
		if (component2 == null)
		{
			return;
		}
		float magnitude = component2.velocity.magnitude;
		// Needs a full stop: any nonzero speed, however small, leaves the circle in place.
		if (magnitude != 0f)
		{
			return;
		}
		// Clears immediately from inside the trigger callback, so one resting object is enough.
		this.hide();
	}

	protected void show()
	{
		if (this.random)
		{
			// The drawn index is used directly on posList, so random mode needs at least one
			// configured position.
			this.currentRandomIndex = this.tempSceneController.getRandomRange(0, this.posList.Count);
			this.setPosition(this.posList[this.currentRandomIndex]);
			base.setPositionToGround();
			this.currentRandomTime++;
		}
		base.gameObject.SetActive(true);
	}

	protected void hide()
	{
		this.attackEffectController.playCircleClearEffect(base.transform.position);
		base.gameObject.SetActive(false);
		if (this.forHero)
		{
            StatisticController.GetInstance().AddToBattleStat(BattleStatName.Hero_Land_On_Circle, 1);
            StatisticController.GetInstance().AddToBattleStat(BattleStatName.Stop_At, 1);
		}
		else if (this.forMonster)
		{
            StatisticController.GetInstance().AddToBattleStat(BattleStatName.Enemy_Land_On_Circle, 1);
		}

		if (this.random)
		{
			if (this.currentRandomTime < this.randomTime)
			{
				int num = -1;
				// Redraws until the index differs from the current one, so the circle never lands
				// on the same spot twice in a row.
				do
				{
					num = this.tempSceneController.getRandomRange(0, this.posList.Count);
				}
				while (num == this.currentRandomIndex);
				this.currentRandomIndex = num;
				this.setPosition(this.posList[this.currentRandomIndex]);
				base.setPositionToGround();
				this.currentRandomTime++;
				base.gameObject.SetActive(true);
			}
			else
			{
				// Once randomTime placements are used up, the circle stays hidden and later
				// contacts are ignored.
				this.triggered = true;
			}
		}
		else if (this.posList != null && this.posList.Count > 0)
		{
			// Ordered mode consumes the front of the list, so each position is visited once.
			this.setPosition(this.posList[0]);
			this.posList.RemoveAt(0);
			base.gameObject.SetActive(true);
		}
		else
		{
			this.triggered = true;
		}
	}

	protected override PropsSaveData getSaveData()
	{
		PropsSaveData saveData = base.getSaveData();
		// Positions are saved as parallel x and y lists; nothing is written when none remain.
		if (this.posList != null && this.posList.Count > 0)
		{
			List<float> list = new List<float>();
			List<float> list2 = new List<float>();
			for (int i = 0; i < this.posList.Count; i++)
			{
				list.Add(this.posList[i].x);
				list2.Add(this.posList[i].y);
			}
			saveData.fList1 = list;
			saveData.fList2 = list2;
		}
		saveData.b1 = this.triggered;
		saveData.i1 = this.currentRandomIndex;
		saveData.i2 = this.currentRandomTime;
		return saveData;
	}

	public override void load(PropsSaveData saveData)
	{
		base.load(saveData);
		this.triggered = saveData.b1;
		// posList is replaced only when a non-empty saved list exists; otherwise it keeps its
		// current contents.
		if (saveData.fList1 != null && saveData.fList1.Count > 0)
		{
			this.posList.Clear();
			for (int i = 0; i < saveData.fList1.Count; i++)
			{
				this.posList.Add(new Vector2(saveData.fList1[i], saveData.fList2[i]));
			}
		}
		base.setPositionToGround();
		this.currentRandomIndex = saveData.i1;
		this.currentRandomTime = saveData.i2;
		if (this.triggered)
		{
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Counts clears so far. Ordered mode with 2 positions (posCount 3): after one clear posList
	/// holds 1, giving 3-1-1=1; once triggered it returns 3. Random mode returns placements minus
	/// one while active, and all placements once triggered.
	/// </summary>
	public int getTriggerTime()
	{
		if (this.random)
		{
			if (this.triggered)
			{
				return this.currentRandomTime;
			}
			return this.currentRandomTime - 1;
		}
		else
		{
			if (this.triggered)
			{
				return this.posCount;
			}
			if (this.posCount > 1 && this.posList.Count < this.posCount - 1)
			{
				return this.posCount - this.posList.Count - 1;
			}
			return 0;
		}
	}
}
