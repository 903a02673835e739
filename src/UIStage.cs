/*
 * Shows one stage row: its stars, the new marker, its name, its AP cost and its reward icons.
 * setup fills these from a StageStaticInfo and the stage's drop list. Hero and equipment icons
 * share one horizontal index sequence so mixed rewards do not overlap. The button handlers send
 * the click to the special-event page or to normal stage select, based on the isSpecial flag set
 * in setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStage : MonoBehaviour 
{
	private const float DROP_ICON_DIS = -47.3f;
	private const float DROP_ICON_X = 146.6f;
	
	public List<Image> colorTin;
	public List<GameObject> star;
	public GameObject newImage;
	public Text stageNameText;
	public Text apText;
	
	public List<EQSlot> eqSlotList;
	public List<HeroSlot> heroSlotList;
	
	public int stageIndex;
	public int stageId;
	
	public string titleStageId = string.Empty;
	
	private bool isSpecial;
	
	public void setup(int stageIndex, StageStaticInfo stageStaticInfo, bool isSpecial = false)
	{
		this.stageIndex = stageIndex;
		this.stageId = stageStaticInfo.id;
		this.isSpecial = isSpecial;
		
		List<StageDropData> dropList = ServerConnection.GetInstance().GetDropItemlistByStage(stageStaticInfo.id);
		// The star list needs at least three entries. A rating of 2 lights the first two.
		for (int i = 0; i < 3; i++)
		{
			star[i].gameObject.SetActive(i < stageStaticInfo.rating);
		}
		
		// The new marker shows only for an unrated stage.
		newImage.SetActive(stageStaticInfo.rating == 0);
		
		if(isSpecial)
		{
			titleStageId = string.Empty;
			
			stageNameText.text = stageStaticInfo.translatedName;
		}
		else
		{
			// Builds a one-based "island-stage" label. For example, currentIsland 1 and stageIndex
			// 2 give "2-3".
			titleStageId = (((UIController.getInstance() as MainUIController).uIIslandSelect.currentIsland+1) + "-" + (stageIndex+1));
			stageNameText.text = titleStageId + "  " + stageStaticInfo.translatedName;
		}
		
		apText.text = stageStaticInfo.requiredAp + " AP";
		
		// All pooled icons are hidden first so that icons from a previous stage are not left
		// showing.
		foreach(EQSlot slot in eqSlotList)
		{
			slot.gameObject.SetActive(false);
		}
		
		foreach(HeroSlot slot in heroSlotList)
		{
			slot.gameObject.SetActive(false);
		}
		
		int heroIndex = 0;
		int eqIndex = 0;
		if(dropList != null)
		{
			foreach(StageDropData stageDrop in dropList)
			{
				RewardServerData reward = ServerConnection.GetInstance().GetReward(stageDrop.rewardID);
				// Rewards other than HERO and EQUIPMENT get no icon.
				switch(reward.reward)
				{
				case Stage.RewardType.HERO:
					// When the pool is too small, the first slot is cloned along with its parent,
					// position and scale.
					if(heroIndex >= heroSlotList.Count)
					{
						HeroSlot slot = (HeroSlot)MonoBehaviour.Instantiate(heroSlotList[0]);
						slot.transform.SetParent(heroSlotList[0].transform.parent);
						slot.transform.localPosition = heroSlotList[0].transform.localPosition;
						slot.transform.localScale = heroSlotList[0].transform.localScale;
						heroSlotList.Add(slot);
					}
					heroSlotList[heroIndex].gameObject.SetActive(true);
					// The x position uses the combined hero and equipment count. For example, the
					// third icon (n = 2) lands at 146.6 - 94.6 = 52.0, whatever its type.
					heroSlotList[heroIndex].transform.localPosition = new Vector3((DROP_ICON_X + (DROP_ICON_DIS * (heroIndex + eqIndex))), heroSlotList[0].transform.localPosition.y, heroSlotList[0].transform.localPosition.z);
					
					BagHeroes chara = ServerConnection.GetInstance().GetHeroCard((int)reward.value,1);
					heroSlotList[heroIndex].bg.sprite = UIResource.GetRankBgSprite(chara.rarity);
					heroSlotList[heroIndex].elementIcon.sprite = UIResource.GetElementIconSprite(chara.element);
					heroSlotList[heroIndex].charIcon.sprite = UIResource.GetHeroIconSprite(chara.cardNo);
					
					heroIndex++;
					break;
				case Stage.RewardType.EQUIPMENT:
					if(eqIndex >= eqSlotList.Count)
					{
						EQSlot slot = (EQSlot)MonoBehaviour.Instantiate(eqSlotList[0]);
						slot.transform.SetParent(eqSlotList[0].transform.parent);
						slot.transform.localPosition = eqSlotList[0].transform.localPosition;
						slot.transform.localScale = eqSlotList[0].transform.localScale;
						eqSlotList.Add(slot);
					}
					eqSlotList[eqIndex].gameObject.SetActive(true);
					eqSlotList[eqIndex].transform.localPosition = new Vector3((DROP_ICON_X + (DROP_ICON_DIS * (heroIndex + eqIndex))), eqSlotList[0].transform.localPosition.y, eqSlotList[0].transform.localPosition.z);
					
					EquipmentsServerData eqData = ServerConnection.GetInstance().GetEquipByID((int)reward.value,1);
					eqSlotList[eqIndex].bg.sprite = UIResource.GetEQRankBgSprite(eqData.level);
					eqSlotList[eqIndex].eqIcon.sprite = UIResource.GetEquipIconSprite((int)eqData.equipNo);
					eqSlotList[eqIndex].eqIcon.SetNativeSize();
					
					eqIndex++;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Applies one tint to every Image in colorTin.
	/// </summary>
	public void setColor(Color toColor)
	{
		foreach(Image img in colorTin)
		{
			img.color = toColor;
		}
	}
	
	/// <summary>
	/// Sends the click to the page that matches the mode set in setup.
	/// </summary>
	public void onClickButton()
	{
		if(isSpecial)
			(UIController.getInstance() as MainUIController).uISpecialEventStage.onClickStageButton(stageId, stageIndex);
		else
			(UIController.getInstance() as MainUIController).uIStageSelect.onClickButton(stageId, stageIndex);
	}

	public void onClickDetail()
	{
		if(isSpecial)
			(UIController.getInstance() as MainUIController).uISpecialEventStage.onClickDetail(stageId, stageIndex);
		else
			(UIController.getInstance() as MainUIController).uIStageSelect.onClickDetail(stageId, stageIndex);
	}
}
