/*
 * When the battle was a perfect clear, Play shows the perfect-clear object and waits 1.5s; Setup
 * always hides it first. GetCanSkip is true until Play finishes or ForceDone runs, and ForceDone
 * shows the object only for a perfect clear.
 */
using UnityEngine;
using System.Collections;

public class UIBattleResult_PerfectEffect : UIBattleResult_Component 
{
	// === PRIVATE FIELDS === //
	private bool isDone = false;
	private bool isPerfectResult = false;

	// === SERIALIZED FIELDS === //
	public GameObject perfectResultGO;

	// === PUBLIC METHODS === //

	public override void Setup (UIBattleResult_Data resultData)
	{
		isPerfectResult = resultData.isPerfectClear;
		perfectResultGO.SetActive(false);
	}

	public override IEnumerator Play() 
	{
		if(isPerfectResult)
		{
			perfectResultGO.SetActive(true);
			// Play Perfect Result Effect
			yield return new WaitForSeconds(1.5f);
		}

		isDone = true;

		yield return null;
	}

	public override void ForceDone()
	{
		isDone = true;

		perfectResultGO.SetActive(isPerfectResult);
	}

	public override bool GetCanSkip ()
	{
		return !isDone;
	}
}
