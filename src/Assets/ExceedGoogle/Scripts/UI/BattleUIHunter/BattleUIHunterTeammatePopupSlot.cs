/*
 * Fills one player's row in the hunter teammate popup: the player label, level, name, one icon per
 * hero and empty placeholders. `setup` builds the row from server data. `update` then refreshes
 * the hero icons and moves the `current` marker each frame, so it relies on `setup` having already
 * created enough icons. Clicking the slot lets the leader kick this player after a confirmation
 * popup. Both the click and the confirmation check the same round conditions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class BattleUIHunterTeammatePopupSlot : MonoBehaviour
{	
	public List<BattleUIHunterTeammatePopupIcon> iconList;
	public Text rankText;
	public Text nameText;
	public Text playerText;
	public Transform current;
	
	/// <summary>
	/// Placeholder transforms are reused across `setup` calls, so repeated setups do not keep
	/// cloning new ones.
	/// </summary>
	private List<Transform> emptyList = new List<Transform>();
	private int index;
	public RectTransform activeContainerRT;
	public RectTransform emptyContainerRT;
	
	private HunterUserData userData;
	
	public void setup(int index, BattleUIHunterTeammatePopup popup, List<BattleHeroServerData> data, HunterUserData userData)
	{
		this.index = index;
		this.userData = userData;
		playerText.text = (index + 1) + "P";
		// A missing user or missing hero list shows the empty container and skips the rest of the
		// setup.
		if(userData == null || data == null)
		{
			activeContainerRT.gameObject.SetActive(false);
			emptyContainerRT.gameObject.SetActive(true);
			return;
		}else{
			activeContainerRT.gameObject.SetActive(true);
			emptyContainerRT.gameObject.SetActive(false);
		}
		
		// Existing icons and placeholders are hidden first, so a shorter team than before leaves
		// no stale entries visible.
		for(int i = 0;i<iconList.Count;i++)
		{
			iconList[i].gameObject.SetActive(false);
		}
		foreach (Transform item in emptyList)
		{
			item.gameObject.SetActive(false);
		}
		for(int i=0;i<data.Count;i++)
		{
			// If there are more heroes than pooled icons, the first icon is cloned under the same
			// parent until the pool is big enough.
			if(i>=iconList.Count)
			{
				BattleUIHunterTeammatePopupIcon newSlot = UnityEngine.Object.Instantiate(iconList[0]) as BattleUIHunterTeammatePopupIcon;
				newSlot.transform.SetParent(iconList[0].transform.parent);
				newSlot.transform.localScale = iconList[0].transform.localScale;
				iconList.Add(newSlot);
			}
			iconList[i].gameObject.SetActive(true);
			iconList[i].transform.localPosition = getPos(i);
			iconList[i].setup(data[i]);
		}
		// Placeholders fill the positions after the heroes, up to four in total. For example, two
		// heroes get two placeholders at positions 2 and 3, and four or more heroes get none.
		for (int i = 0; i < 4-data.Count; i++) {
			if(i>=emptyList.Count)
			{
				// Placeholders are cloned from the popup's emptyIconImage and parented next to the
				// hero icons, so they share one position grid.
				Transform newEmpty = UnityEngine.Object.Instantiate(popup.emptyIconImage) as Transform;
				newEmpty.SetParent(iconList[0].transform.parent);
				newEmpty.gameObject.SetActive(true);
				newEmpty.transform.localScale = new Vector3(1,1,1);
				emptyList.Add(newEmpty);
			}
			emptyList[i].gameObject.SetActive(true);
			emptyList[i].transform.localPosition = getPos(i+data.Count);
		}					
		rankText.text = userData.level +"";
		nameText.text = userData.name;
	}
	
	/// <summary>
	/// A currentIndex of -1 switches the row to its empty look. Otherwise each non-null hero
	/// refreshes the icon at the same index, so heroList must not be longer than the icon pool
	/// built by `setup`.
	/// </summary>
	public void update(int currentIndex, List<Heros> heroList)
	{
		if(currentIndex == -1)
		{
			activeContainerRT.gameObject.SetActive(false);
			emptyContainerRT.gameObject.SetActive(true);			
			return;
		}else{
			activeContainerRT.gameObject.SetActive(true);
			emptyContainerRT.gameObject.SetActive(false);
		}
		for(int i = 0; i < heroList.Count;i++)
		{
			if(heroList[i]!=null)
			{
				iconList[i].update(heroList[i]);
			}
		}
		current.transform.localPosition = getPos(currentIndex);
	}
	
	/// <summary>
	/// Positions are 97 units apart starting at x = -105.1; for example, index 3 gives 185.9.
	/// </summary>
	private Vector3 getPos(int i)
	{
		return new Vector3(-105.1f + (i*97),-16.6f,0);
	}
	
	public void onClickSlot()
	{
		if(userData == null)
			return;
		// If any check fails, the click does nothing and no popup opens.
		if(TempSceneController_Hunter.hunterInstance.isLeader == false || //是不是leader
		   TempSceneController_Hunter.hunterInstance.myPlayerIndex == index || //是不是自己
		   TempSceneController_Hunter.hunterInstance.isSelfRound == false || //是不是自己的回合
		   TempSceneController_Hunter.hunterInstance.hunterGameData.users[index].isKicked == true || //目标玩家是不是已经被踢了
		   TempSceneController_Hunter.hunterInstance.roundState != BattleProcess.RoundStates.HEROSTART //是不是HEROSTART
		   )
			return;
		// `kickPlayer` is passed to the alert popup as one of its button callbacks, together with
		// the kick message formatted with this player's name.
		UIController.getInstance().showAlertPopup(string.Format(StringDefine.GetString("HUNTER_KICK", "HUNTER_KICK"),nameText.text),StringDefine.NO,StringDefine.YES,null,kickPlayer,string.Empty,string.Empty,-1);
	}
	
	/// <summary>
	/// The checks are repeated when the popup is confirmed, because the round or kick state may
	/// have changed while the popup was open.
	/// </summary>
	private void kickPlayer()
	{
		if(TempSceneController_Hunter.hunterInstance.isLeader == false || //是不是leader
		   TempSceneController_Hunter.hunterInstance.myPlayerIndex == index || //是不是自己
		   TempSceneController_Hunter.hunterInstance.isSelfRound == false || //是不是自己的回合
		   TempSceneController_Hunter.hunterInstance.hunterGameData.users[index].isKicked == true || //目标玩家是不是已经被踢了
		   TempSceneController_Hunter.hunterInstance.roundState != BattleProcess.RoundStates.HEROSTART //是不是HEROSTART
		   )
			return;
		TempSceneController_Hunter.hunterInstance.kickPlayer(index);
	}
}
