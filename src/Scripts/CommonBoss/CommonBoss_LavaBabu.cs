/*
 * Implements a fan-shaped fire attack aimed at a searched hero, plus a passive heal whenever lava
 * damage hits the boss. setup_LavaBabu builds the hidden fan range and marks the boss as a hunter
 * boss. The action aims the fan, shows it for a second, and damages the heroes inside it. The
 * saved data keeps the charging flag, the fan angle and shapeID, and loading needs the range from
 * setup already built.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class CommonBoss : Monster
{
	protected void setup_LavaBabu(CommonBoss_SkillData data)
	{
		data_LavaBabu = data;
		skillRange = getSkillRange_Fan(data_LavaBabu.size, data_LavaBabu.rangeAngle, true);

		skillRange.gameObject.SetActive(false);

		isHunterBoss = true;
	}

	protected IEnumerator action_LavaBabu()
	{
		yield return new WaitForSeconds(0.5f);

		List<BattleObject> attackList = new List<BattleObject>();
		BattleObject SearchTarget = getSearchTarget(data_LavaBabu.action1);
		if (SearchTarget == null)
		{
			yield break;
		}

		/* 發動攻擊狀態 */
		attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), this.transform);

		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, SearchTarget.transform));

		yield return new WaitForSeconds(0.5f);

		Transform target = SearchTarget.transform;

		/* the rotation */
		Vector2 dir = (target.position - transform.position).normalized;
		//Find the angle from current to target rotation, then add the extra degrees
		theAngle = (Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI) - 90;
		if (theAngle > 360)
		{
			theAngle -= 360;
		}
		else if (theAngle < 0)
		{
			theAngle += 360;
		}
		skillRange.rotation = Quaternion.Euler(0, 0, theAngle);

		showSkillRange(skillRange, true);
		yield return new WaitForSeconds(1f);
		// Heroes are tested against the fan after the one-second display, so only those still
		// inside it at that moment are hit.
		attackList = CheckObjectInRange_Fan(skillRange, GetHeroInBattleObject(), theAngle, data_LavaBabu.rangeAngle);
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, attackList) + 0.2f);

		ReleaseAllAim();
		showSkillRange(skillRange, false);
		Quaternion quater = Quaternion.Euler(0f, 0f, theAngle);
		attackEffectController.PlayEffect("EffectsFX/Prefabs/BattleAttack/SuperSkillAttack/Fan/skillFireFan5_L", 3, transform.position, quater);

		damageHero(attackList, data_LavaBabu.damage, data_LavaBabu);
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// The attackPoint is ignored. The boss heals param1 times its max HP instead, so param1 0.1
	/// with 5000 max HP restores 500.
	/// </summary>
	public override void LavaDamage(float attackPoint)
	{
		if (data_LavaBabu != null)
		{
			Heal(data_LavaBabu.param1 * (float)maxHP);
		}
	}

	public CommonBossData getSave_LavaBabu()
	{
		CommonBossData data = new CommonBossData();

		data.b1 = charging_HunterSkill;
		data.fList1 = new List<float>() {
			theAngle,
			shapeID
		};
		return data;
	}

	public void loadSave_LavaBabu(CommonBossData data)
	{
		charging_HunterSkill = data.b1;

		theAngle = data.fList1[0];
		shapeID = (int)data.fList1[1];

		// Restores the fan's aim and shows it again only if the boss was mid-charge when saved.
		skillRange.rotation = Quaternion.Euler(new Vector3(0f, 0f, theAngle));
		skillRange.gameObject.SetActive(charging_HunterSkill);

	}
}
