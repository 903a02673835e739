/*
 * A boss that is shielded and revived through its linked monsters. Damage to it is cut to 1 while
 * any other living monster carries the "Boss_Island16" parameter key. When its round ends with no
 * rounds remaining, it revives each dead linked monster at that monster's spawn point for the
 * current wave. Its turn walks toward the closest hero, or attacks in place when no hero is found.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_Island16 : Boss
{
	protected override IEnumerator MonsterAction(bool isActionAgain = false)
	{
		BattleUIController.getInstance().setMonsterTurn(true);
		yield return new WaitForSeconds(0.5f);
		SearchCloestHero();
		if ((Object)lockon != (Object)null)
		{
			BattleUIController.getInstance().setMonsterTurn(true);
			mDisplayController.DisplayCanAttack();
			yield return new WaitForSeconds(0.2f);
			Vector3 v = lockon.transform.position - base.transform.position;
			Vector2 moveDir = new Vector2(v.x, v.y);
			StartCoroutine(MonsterMove(0.1f, moveDir));
		}
		else
		{
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(ProgressMonsterAttack());
		}
	}

	/// <summary>
	/// Returns false as soon as another monster that is not dead has the "Boss_Island16" key in
	/// paramData. Dead monsters and monsters with null paramData are ignored.
	/// </summary>
	private bool canAttack()
	{
		List<Monster> array = TempSceneController.GetInstance().monstersList;
		for (int i = 0; i < array.Count; i++)
		{
			if ((Object)array[i] != (Object)this)
			{
				if (array[i].isDie())
				{
					continue;
				}
				if (array[i].paramData != null)
				{
					if (array[i].paramData.ContainsKey("Boss_Island16"))
					{
						return false;
					}
					continue;
				}
			}
		}
		return true;
	}

	public override ObscuredInt Damage(ObscuredFloat attackPoint, DamageText.DamageType damageType = DamageText.DamageType.NORMAL, Nature.Element element = Nature.Element.FIRE, Coins from = null, bool countCombo = true, bool fixDamage = false)
	{
		if (!canAttack())
		{
			// Any hit is reduced to 1 attack point while a linked monster is alive. The base
			// Damage still runs, so the other effects of the hit still apply.
			attackPoint = 1f;
		}
		return base.Damage(attackPoint, damageType, element, from, countCombo, fixDamage);
	}

	public override void EndSelfRound()
	{
		// The round end is sent through a coroutine so the revive can wait before
		// base.EndSelfRound runs.
		StartCoroutine("reviveMonster");
	}

	private IEnumerator reviveMonster()
	{
		if (remainRound == 0)
		{
			bool revive = false;
			List<Monster> monsterList = TempSceneController.GetInstance().monstersList;
			for (int i = 0; i < monsterList.Count; i++)
			{
				if (!((Object)monsterList[i] == (Object)this) && monsterList[i].isDie() && monsterList[i].paramData != null && monsterList[i].paramData.ContainsKey("Boss_Island16"))
				{
					monsterList[i].Revive(0);
					// The spawn point is indexed by the monster's position in monstersList within
					// the current wave's entry, so that list order must match the spawn table.
					Vector3 vector = mBattleScene.monsterSpawnPosition[mBattleScene.wave - 1][i];
					BattleFieldCamera.getInstance().addTarget(monsterList[i]);
					monsterList[i].setPosition(vector.x, vector.y);
					revive = true;
				}
			}
			if (revive)
			{
				// The 2 second pause happens only when at least one monster was revived.
				yield return new WaitForSeconds(2f);
			}
		}
		base.EndSelfRound();
	}
}
