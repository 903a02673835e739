/*
 * Renders one team page. Refresh fills four hero slots, shows the leader skill name or dashes, and
 * marks at most one state: over cost, failing the stage's team check, or a times-limited stage
 * with its ticket. It then colors a row of page dots. Slot icons and dots are created on the first
 * refresh only and kept for later ones; OnDestroy unloads the icons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UISelectTeam_MyTeam_SnapViewObject : SnapViewObject 
{
	private SlotIcon[] slotIcons;

	public Text leaderSkill_Label;
	public GameObject mask_GO;

	public RectTransform overCost_RT;
	public RectTransform restricted_RT;

	public RectTransform[] rectTransform = new RectTransform[5];
	
	// Team No Object
	public RectTransform dotContainer_RT;
	public Image dot_Image;
	List<Image> dotImages;

	// Times Limited Object
	public RectTransform ticketContainer_RT;
	public Text ticketAsset_Label;
	public Image ticketFree_Image;

	protected override void Refresh (SnapViewData snapViewData)
	{
		UISelectTeam_MyTeam_SnapViewData teamSnapViewData = (UISelectTeam_MyTeam_SnapViewData)snapViewData;
		UITeamData teamData = teamSnapViewData.teamData;

		// Icons are created once, from the first four slot transforms.
		if (slotIcons == null)
		{
			slotIcons = new SlotIcon[4];
			for (int i = 0; i < 4; i++)
			{
				slotIcons[i] = SlotIcon.Load(rectTransform[i]);
			}
		}

		// Dashes are shown when the team has no leader or the leader has no leader skill.
		leaderSkill_Label.text = teamData.haveLeader && teamData.leader.haveLeaderSkill ? teamData.leader.leaderSkillName : "--";

		for (int i = 0; i < slotIcons.Length; i++)
		{
			if (teamData.members.Count > i && teamData.members[i].haveHero)
			{
				slotIcons[i].Setup(new SlotIconData(teamData.members[i].selectedHeroData, false, false)
					.SetAttachedEquipments(teamData.members[i].selectedEquipmentDatas)
					.SetHeroLayoutType(SlotIcon.HeroLayoutType.FULL_INFO_2)
					.SetIsAutoLongTapAction(true, false)
					.SetShadow (true));
			}
			else
			{
				slotIcons[i].SetupEmpty();
			}
		}

		// Every indicator is hidden first, so nothing from earlier data stays shown.
		overCost_RT.gameObject.SetActive(false);
		restricted_RT.gameObject.SetActive(false);
		ticketContainer_RT.gameObject.SetActive(false);
		mask_GO.SetActive(false);

		// Checks run in priority: over cost beats a failed team check, which beats the ticket
		// display; only the first two put the mask over the page.
		if (!teamData.isCostValid)
		{
			overCost_RT.gameObject.SetActive(true);
			mask_GO.SetActive(true);
		}
		else if (!teamSnapViewData.stageData.IsTeamMatchRestruction(teamData))
		{
			restricted_RT.gameObject.SetActive(true);
			mask_GO.SetActive(true);
		}
		else if (teamSnapViewData.stageData.isTimesLimitedStage)
		{
			ticketContainer_RT.gameObject.SetActive(true);
			
			// Shows the free image while the limit is not exceeded, otherwise the ticket currency
			// name.
			ticketFree_Image.gameObject.SetActive(!teamSnapViewData.stageData.isTimesLimitedExcced);
			ticketAsset_Label.gameObject.SetActive(teamSnapViewData.stageData.isTimesLimitedExcced);
			
			ticketAsset_Label.text = teamSnapViewData.stageData.ticketCurrency.titleFull;
		}
		
		// The dot count is fixed by totalTeams at the first refresh.
		if(dotImages == null)
		{
			dotImages = new List<Image>();
			for (int i = 0; i < teamSnapViewData.totalTeams; i++) 
			{
				dotImages.Add(iMono.InstantiateAt<Image>(dot_Image.gameObject, dotContainer_RT));
			}
		}
		for (int i = 0; i < dotImages.Count; i++) 
		{
			dotImages[i].gameObject.SetActive(true);
			// The dot whose position equals serverIndex gets the dark color, all others the light
			// one.
			if(i == teamSnapViewData.serverIndex)
				dotImages[i].color = Common.Hex2Color("#94672c");
			else
				dotImages[i].color = Common.Hex2Color("#fdf3cf");
		}

	}

	private void OnDestroy()
	{
		if (slotIcons != null)
		{
			foreach (SlotIcon slotIcon in slotIcons)
			{
				slotIcon.Unload();
			}
		}
	}
}
