/*
 * Shows the stages of one special chapter. setup stores the chapter and fills the header slot. It
 * then shows one UIStage per stage, cloning the first as needed and spacing them 158.8 apart
 * downward, and sizes the content. The stage buttons store the selection in the controller and
 * open partner selection, and the detail buttons open a confirm dialog.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class UISpecialEventStage : MainUI 
{
	private const float SLOT_X = 310.9f;
	private const float SLOT_Y = -529.8f;
	private const float SLOT_Z = 0f;
	private const float SLOT_W = 158.8f;
	
	public SpecialEventSlot specialEventSlot;
	public List<UIStage> stageSlotList;
	public RectTransform scrollContent;
	
	private ChapterStaticInfo info;
	
	protected override void Awake ()
	{
		base.Awake();
		titleString = StringDefine.TITLE_SPECIAL_EVENT;
	}
	
	public override void Show ()
	{
		base.Show ();
		
		// Turning the header slot off and on makes Unity run its OnDisable and OnEnable, if it
		// defines them.
		specialEventSlot.gameObject.SetActive(false);
		specialEventSlot.gameObject.SetActive(true);
	}
	
	public override void Hide ()
	{
		base.Hide ();
	}
	
	public override void onClickBack ()
	{
		uIController.PageShow(MainUIController.MainUIPage.SPECIALEVENT, true);
	}
	
	public void setup(ChapterStaticInfo info)
	{
		this.info = info;
		
		specialEventSlot.setup(info, true);
		
		foreach(UIStage slot in stageSlotList)
		{
			slot.gameObject.SetActive(false);
		}
		
		for(int i=0; i<info.stage.Count; i++)
		{
			if(i >= stageSlotList.Count)
			{
				UIStage slot = (UIStage)MonoBehaviour.Instantiate(stageSlotList[0]);
				slot.transform.SetParent(stageSlotList[0].transform.parent);
				slot.transform.localScale = new Vector3(1f, 1f, 1f);
				stageSlotList.Add(slot);
			}
			
			// Every stage gets index 1. In special mode UIStage leaves the index out of the title.
			stageSlotList[i].setup(1, info.stage[i] ,true);
			stageSlotList[i].gameObject.SetActive(true);
			stageSlotList[i].transform.localPosition = getSlotPos(i);
		}
		
		// For example, 5 stages give 794 + 500 = 1294, and 3 stages give 976, which rises to 1214.
		float resizeContent = SLOT_W * info.stage.Count + 500;
		resizeContent = resizeContent < 1214 ? 1214 : resizeContent;
		scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, resizeContent);
	}
	
	private Vector3 getSlotPos(int index)
	{
		// Index 2 is placed at y = -529.8 - 317.6 = -847.4.
		return new Vector3(SLOT_X, SLOT_Y - SLOT_W * index, SLOT_Z);
	}
	
	public void onClickStageButton(int stageId, int stageIndex)
	{
		// The selection is stored before PageShow so the next page can read it. The world is fixed
		// at 7, the same one UISpecialEvent reads, and hard mode is turned off.
		uIController.selectedWorldId = 7;
		uIController.selectedStageId = stageId;
		uIController.selectedIslandId1 = info.id;
		uIController.isHardMode = false;
		
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_island_select");
		
		uIController.PageShow(MainUIController.MainUIPage.PARTNER_SELECTION, true, UIStageData.Get(stageId));
	}
	
	public void onClickDetail(int stageId, int stageIndex)
	{
		// Taps are ignored while the UI is fading.
		if((UIController.getInstance() as MainUIController).fading)
		{
			return;
		}
		
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		
		uIController.ShowFriendSelectConfirm(stageId);
	}
}
