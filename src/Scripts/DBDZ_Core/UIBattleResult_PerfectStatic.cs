/*
 * Setup shows the perfect-clear object straight away when the battle was a perfect clear; Play
 * only yields one frame and ForceDone does nothing.
 */
using UnityEngine;
using System.Collections;

public class UIBattleResult_PerfectStatic : UIBattleResult_Component 
{
	// === SERIALIZED FIELDS === //
	public GameObject perfectResultGO;

	// === PUBLIC METHODS === //

	public override void Setup (UIBattleResult_Data resultData)
	{
		perfectResultGO.SetActive(resultData.isPerfectClear);
	}

	public override IEnumerator Play() 
	{
		yield return null;
	}

	public override void ForceDone()
	{
		return;
	}
}
