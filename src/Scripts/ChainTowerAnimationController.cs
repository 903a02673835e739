using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChainTowerAnimationController : CoinsAnimationController {

	protected List<AnimationClip> duringAttack;

	public ChainTowerAnimationController(){		
	}

	public virtual void SetUp() {
		targetList = new List<BattleObject>();
		duringAttack = new List<AnimationClip>();
		origScale = actor.transform.localScale.x;
		tranScale = origScale * 1.5f;
		PrepareReadyAnimation();
		PrepareEndAnimation();
	}
	protected override void PrepareReadyAnimation() {
	}
	protected override void PrepareEndAnimation() {
	}
	protected override IEnumerator PrepareAttack(Coins from) {
		StartCoroutine(StartAttack(from));
		yield break;
	}
	protected override IEnumerator ChargeAttack(Coins from) {
		yield break;
	}
	protected override IEnumerator StartAttack(Coins from) {
		List<BattleObject> targetList = this.targetList;
		switch (from.attackType) {
		case Coins.AttackType.RANGE:
			float animTime = 0f;
			foreach (BattleObject target in targetList) {
				animTime = attackEffectController.PlayRangeNormalAttackEffect(from, target, 1, false);
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(animTime - 0.15f);
			break;
		case Coins.AttackType.MAGE:
			yield return StartCoroutine(attackEffectController.PlayMageNormalAttackEffect(from, targetList));
			break;
		default:
			break;
		}
		StartCoroutine(EndHitAll());
		yield break;
	}
	protected override IEnumerator EndHitAll() {
		yield return 0;
		duringAttack = new List<AnimationClip>();
		targetList = new List<BattleObject>();
		complete = true;
	}

	public bool GetFinishAnimationAttack() {
		return complete;
	}

	public virtual void FlyAnimation(float flyTime) {
	}

}
