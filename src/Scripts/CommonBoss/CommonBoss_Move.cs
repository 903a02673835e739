/*
 * Moves the boss, optionally toward a searched target. It does nothing while either skill-range
 * indicator is visible, so a charged skill keeps its aim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CommonBoss : Monster
{
	protected void setup_Move(CommonBoss_MoveData data)
	{
		data_Move = data;
	}

	protected IEnumerator action_Move(object data)
	{
		if ((skillRange != null && skillRange.gameObject.activeSelf) || (skillRange2 != null && skillRange2.gameObject.activeSelf))
		{
			yield break;
		}
		data_Move = data as CommonBoss_MoveData;
		Vector2 targetDir = Vector2.zero;
		if (CheckStatus(CoinsStatus.status.Taunt))
		{
			// Taunt overwrites action1 on the shared data object itself, so the change persists
			// into later calls that reuse that data.
			data_Move.action1 = 1;
		}
		// When action1 is −1, no target is searched and the direction stays zero. A failed search
		// ends the move altogether.
		if (data_Move.action1 != -1)
		{
			BattleObject target = getSearchTarget(data_Move.action1);
			if (target == null)
			{
				yield break;
			}
			targetDir = (target.transform.position - transform.position);
		}
		yield return StartCoroutine(MonsterMove(data_Move.showArea, data_Move.ai, targetDir));
	}
}
