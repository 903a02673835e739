/*
 * Sets up and runs the fire dragon boss. Setup parses two skill variants into a circular warning
 * area and a fan-shaped one. On every turn the dragon moves to a random empty point; while its
 * part is alive it does nothing else. Otherwise a charge turn hits heroes inside the circle and
 * then aims the fan at a searched hero, and the strike turn damages whoever stands in the fan. The
 * charging flag and the fan angle carry over between turns and are written to and restored from
 * save data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class CommonBoss : Monster
{
	protected void setup_FireDragon(CommonBoss_SkillData data)
	{
		data_FireDragon = data;
		status = CoinsStatus.status.AttackTypeDamageDown;

		version1 = data_FireDragon.version1;
		version2 = data_FireDragon.version2;

		data_version1 = CommonBoss_SkillData.parse(version1);
		data_version2 = CommonBoss_SkillData.parse(version2);
		// The circle and the fan take their sizes from the parsed variants, the fan also takes its
		// angle, and both start hidden.
		skillRange = getSkillRange_Circle(data_version1.size, true);
		skillRange2 = getSkillRange_Fan(data_version2.size, data_version2.rangeAngle, true);

		skillRange.gameObject.SetActive(false);
		skillRange2.gameObject.SetActive(false);

		isHunterBoss = true;

		emptyPoint = new List<Transform>();
		untilStartEffect = true;
	}

	protected IEnumerator action_FireDragon()
	{
		//等待變色後執行
		yield return new WaitForSeconds(0.5f);

		if (emptyPoint.Count == 0)
		{
			/* 取得空格位置 */
			foreach (Props prop in mBattleScene.propsController.propsList)
			{
				if (prop.propsType == Stage.PropsType.EMPTY_POINT)
				{
					emptyPoint.Add(prop.transform);
				}
			}
		}

		// While the part is alive the turn is only a relocation; the attack sequence runs only
		// once the part is gone.
		if (hunterBossPart.surival)
		{
			yield return StartCoroutine(Move_RandomPoint());
			yield break;
		}
		else if (!charging_HunterSkill)
		{
			charging_HunterSkill = true;

			yield return StartCoroutine(Move_RandomPoint());

			//取得决定stay的技能所有攻擊對象
			List<BattleObject> targetList = checkObjectInRange_Circle(skillRange, GetHeroInBattleObject());

			showSkillRange(skillRange, true);
			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1f);
			setCommonParam(data_version1);
			damageHero(targetList, data_version1.damage, data_version1);
			showSkillRange(skillRange, false);

			yield return new WaitForSeconds(0.5f);
			attackEffectController.playChargeEffect(element, new Vector3(0f, 0f, 0f), this.transform);
			yield return new WaitForSeconds(1.5f);

			//决定 第二段的技能范围 
			ReleaseAllAim();

			/* the rotation */
			var searchTarget = getSearchTarget(data_FireDragon.action1);
			// With no target the charge is dropped and the flag cleared, so the next turn starts a
			// fresh charge.
			if (searchTarget == null)
			{
				charging_HunterSkill = false;
				yield break;
			}
			Vector2 dir = (searchTarget.transform.position - transform.position).normalized;
			//Find the angle from current to target rotation, then add the extra degrees
			theAngle = (Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI) - 90;

			// Brings the angle into the 0 to 360 range.
			if (theAngle > 360)
			{
				theAngle -= 360;
			}
			else if (theAngle < 0)
			{
				theAngle += 360;
			}
			skillRange2.rotation = Quaternion.Euler(0, 0, theAngle);

			// This list only previews the targets; the strike checks the fan again when it fires,
			// so heroes who leave the fan before then are not hit.
			targetList = CheckObjectInRange_Fan(skillRange2, GetHeroInBattleObject(), theAngle, data_version2.rangeAngle);

			showSkillRange(skillRange2, true);
			ResetRemainSkillCD();
			// With no remaining rounds the fan strikes in this same turn, half a second later.
			if (mRemainRound < 1)
			{
				yield return new WaitForSeconds(0.5f);
				charging_HunterSkill = false;
				ReleaseAllAim();

				//取得決定attack的技能所有攻擊對象
				targetList = CheckObjectInRange_Fan(skillRange2, GetHeroInBattleObject(), theAngle, data_version2.rangeAngle);

				yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1f);
				setCommonParam(data_version2);
				damageHero(targetList, data_version2.damage, data_version2);
				showSkillRange(skillRange2, false);
			}

		}
		else
		{
			// Strike turn: it uses the fan rotation and theAngle stored on the charge turn or
			// restored from a save.
			charging_HunterSkill = false;
			ReleaseAllAim();

			//取得決定attack的技能所有攻擊對象
			List<BattleObject> targetList = CheckObjectInRange_Fan(skillRange2, GetHeroInBattleObject(), theAngle, data_version2.rangeAngle);

			yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this, targetList) + 1f);
			setCommonParam(data_version2);
			damageHero(targetList, data_version2.damage, data_version2);
			showSkillRange(skillRange2, false);
		}
		yield return new WaitForSeconds(0.5f);
	}
	private void StartAddStatus_FireDragon()
	{
		AddStatus(this, status, 99999);
	}
	public CommonBossData getSave_FireDragon()
	{
		CommonBossData data = new CommonBossData();
		data.b1 = charging_HunterSkill;
		data.b2 = new List<bool>() {
			isVersion2
		};
		// The position index and the shape ID are stored as floats in this shared list, and
		// loading casts them back in the same order.
		data.fList1 = new List<float>() {
			theAngle,
			curPosIndex,
			shapeID
		};
		return data;
	}

	public void loadSave_FireDragon(CommonBossData data)
	{
		charging_HunterSkill = data.b1;
		isVersion2 = data.b2[0];

		theAngle = data.fList1[0];
		curPosIndex = (int)data.fList1[1];
		shapeID = (int)data.fList1[2];

		// Restoring the rotation and visibility lets a saved charge resume with the fan still
		// aimed and shown.
		skillRange2.rotation = Quaternion.Euler(new Vector3(0f, 0f, theAngle));
		skillRange2.gameObject.SetActive(charging_HunterSkill);
	}
}
