/*
 * Runs one body part of a hunter boss that zeroes every incoming attack except magic-circle
 * damage. When killed, it damages the heroes inside a circular range around it before the normal
 * death handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class LavaBabuPart : HunterBossPart {


	/// <summary>
	/// Registers with the boss, which must be a CommonBoss. It then hides the coin face and the
	/// range and turns off the collider.
	/// </summary>
	public override void BossSetPart ( Monster mBoss )
	{
		(mBoss as CommonBoss).setHunterBossPart(this);
		AddStatus( this , CoinsStatus.status.AttackNoDamage , 99999 );
		gameObject.SetActive(true);
		displayController.CoinFaceSprite.enabled = false;

		skillRange = getSkillRange_Circle ( 15 , true );

		showSkillRange (skillRange,false);

		collider.enabled = false;
	}


	// 避免虛擬分身與多段毒。 身體所有謝任何形式傷害
	public override int Attacked_SuperSkill(Nature.Element element, Coins from, float attackPoint, bool isCri, bool isBlock, bool countCombo, bool fixDamage, bool reaction)
	{
		attackPoint = 0;
		return base.Attacked_SuperSkill(element, from, attackPoint, isCri, isBlock, countCombo, fixDamage, reaction);
	}
	public override void Attacked ( Nature.Element element, ObscuredFloat attackPoint, bool isCri = false, bool isBlock = false , bool countCombo = true )
	{
		attackPoint = 0;
		base.Attacked( element , attackPoint , isCri , isBlock , countCombo);
	}
	public override ObscuredInt _Damage ( ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL, Nature.Element fromElement = Nature.Element.NO, Coins from = null, bool countCombo = true, bool ignoreStatus = false )
	{
		// Magic-circle damage passes through with ignoreStatus forced true; every other damage
		// type is zeroed.
		if (damageType == DamageText.DamageType.MAGIC_CIRCLE) {
			ignoreStatus = true;
		} else {
			attackPoint = 0;
		}
		return base._Damage(attackPoint, damageType, fromElement, from, countCombo, ignoreStatus);
	}

	protected override void AfterKilled ()
	{
		// base.AfterKilled is deferred to the end of _AfterKilled, after the burst has landed.
		base.StartCoroutine ( _AfterKilled() );
	}

	private IEnumerator _AfterKilled(){

		showSkillRange (skillRange,true);
		yield return new WaitForSeconds (0.5f);

		// Heroes are collected half a second after the range appears.
		List<BattleObject> attackList = checkObjectInRange_Circle(skillRange, GetHeroInBattleObject ());
		
		yield return new WaitForSeconds(BattleFieldCamera.getInstance().monsterUseSkill(this,attackList));
		damageHero ( attackList , data_partParam.damage , data_partParam );
		
		base.AfterKilled ();
	}

}
