/*
 * Lists the battle objectives as rows and reveals them in sequence. Setup builds rows only when
 * haveObjectives is set. Play waits 0.2s, then each row's returned duration in turn, then 0.2s
 * more, and clears canSkip at the end. ForceDone clears canSkip and asks every row to finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIBattleResult_Objective : UIBattleResult_Component 
{
	// === SERIALIZED FIELDS === //
	public RectTransform mainContainer_RT;

	public GameObject objectiveRow_Prefab;
	public RectTransform objectivesContainer_RT;

	// === PRIVATE FIELDS === //
	private List<UIBattleResult_ObjectiveRow> objectives = new List<UIBattleResult_ObjectiveRow>();
	private bool canSkip = true;

	// === PUBLIC METHODS === //

	public override void Setup (UIBattleResult_Data resultData)
	{
		mainContainer_RT.gameObject.SetActive(resultData.haveObjectives);
		if(resultData.haveObjectives)
		{
			foreach(var objective in resultData.objectives)
			{
				var objectiveUI = objectiveRow_Prefab.InstantiateAt<UIBattleResult_ObjectiveRow>(objectivesContainer_RT, true);
				objectiveUI.Setup(objective);
				objectives.Add(objectiveUI);
			}
		}
	}

	public override IEnumerator Play ()
	{
		if(objectives.Count > 0)
		{
			yield return new WaitForSeconds(0.2f);
			foreach(var objective in objectives)
			{
				// The float each row's Play returns is used as the wait before the next row
				// starts.
				yield return new WaitForSeconds(objective.Play());
			}

			yield return new WaitForSeconds(0.2f);
		}

		canSkip = false;
	}

	public override void ForceDone ()
	{
		canSkip = false;

		foreach(var objective in objectives)
		{
			objective.ForceDone();
		}
	}

	public override bool GetCanSkip ()
	{
		return canSkip;
	}
}
