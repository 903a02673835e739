/*
 * Lists the stage missions completed in a hunting battle and ticks them off one row at a time. It
 * calls SetActive(false) outside hunting mode or when no mission was completed. Setup queues
 * AdjustContainerSize, which caps the visible height at maxHeight and decides whether Play scrolls
 * to each row. GetCanSkip stays true while any row has not played.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIBattleResult_Mission : UIBattleResult_Component 
{
	// === SERIALIZED FIELDS === //
	public GameObject missionRowPrefab;
	public RectTransform missionContainerRT;
	public LayoutElement layoutElement;
	public ScrollRect scrollRect;

	// === PRIVATE FIELDS === //
	private List<UIStageMissionData> missionDatas = new List<UIStageMissionData>();
	private List<UIBattleResult_MissionRow> missions = new List<UIBattleResult_MissionRow>();
	private float maxHeight = 220f;
	private bool shouldPlayWithScroll = false;

	// === PUBLIC METHODS === //

	public override void Setup (UIBattleResult_Data resultData)
	{
		if(resultData.isHuntingMode)
		{
			SetActive(true);

			// Preprocess
			missionDatas = new List<UIStageMissionData>();
			var stageData = UIStageData.Get(resultData.stageId);
			foreach(var missionData in stageData.missions)
			{
				// Only missions whose ID is in completedMissionIDs become rows, kept in the
				// stage's mission order, and every row is marked as cleared this time.
				if(resultData.completedMissionIDs.Contains(missionData.missionID))
				{
					missionDatas.Add(missionData);
				}
			}

			if(missionDatas.Count > 0)
			{
				SetActive(true);

				missions = new List<UIBattleResult_MissionRow>();
				foreach(var missionData in missionDatas)
				{
					var missionUIGO = missionRowPrefab.InstantiateAt<UIBattleResult_MissionRow>(missionContainerRT, true);
					missionUIGO.Setup(missionData, true);
					missions.Add(missionUIGO);
				}

				// Sizing goes through TaskController.RunAsync instead of running inline; it reads
				// the container height built from the rows added above.
				TaskController.RunAsync(new System.Action[]{ AdjustContainerSize });
			}
			else
			{
				SetActive(false);
			}
		}
		else
		{
			SetActive(false);
		}
	}

	private void AdjustContainerSize()
	{
		if(missions.Count == 0)
			return;

		var height = missionContainerRT.rect.height;

		scrollRect.vertical = false;
		layoutElement.preferredHeight = Mathf.Min(height, maxHeight);

		// Example: rows totalling 300 units get a preferred height of 220 and scroll during Play;
		// rows totalling 150 units keep 150 and do not scroll.
		if(height > maxHeight)
		{
			shouldPlayWithScroll = true;
		}
		else
		{
			shouldPlayWithScroll = false;
		}
	}

	public override IEnumerator Play() 
	{
		if(missions.Exists(x => x.isClearThisTime))
		{
			for(int i = 0; i < missions.Count; i++)
			{
				if(shouldPlayWithScroll && missions[i].isClearThisTime)
				{
					// Example with 4 rows: fractions 0.25, 0.5, 0.75 and 1 lerp to 0, 0.5, 1 and
					// 1.5, clamp to 0, 0.5, 1 and 1, and give scroll positions 1 (top), 0.5, 0 and
					// 0 (bottom).
					var offset = (i + 1f) / missions.Count;
					offset = Mathf.Lerp(-0.5f, 1.5f, offset);
					scrollRect.verticalNormalizedPosition = 1f - Mathf.Clamp(offset, 0f, 1f);

				}
				yield return StartCoroutine(missions[i].Play());
			}

			// Scrolling, turned off during sizing, comes back on only after the ticks finish or
			// are forced.
			scrollRect.vertical = true;

			yield return null;
		}
		else
		{
			ForceDone();

			yield return null;
		}
	}

	public override void ForceDone()
	{
		foreach(var mission in missions)
		{
			mission.ForceDone();
		}

		scrollRect.vertical = true;
	}

	public override bool GetCanSkip ()
	{
		return missions.Exists(x => !x.isPlayed);
	}
}
