/*
 * Renders one partner-list row from its data object. Refresh shows the panel matching the row mode
 * and, for friends, fills name, nickname, friend mark, leader skill, friend points, a hero icon
 * and up to two equipment icons. The sort and filter choices saved for partners decide which stat
 * the hero icon shows and whether it is dimmed. FixedUpdate keeps cross-fading the name and
 * nickname labels for friends that have a nickname, and OnDestroy unloads the icons loaded on
 * first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelectTeam_FriendList_ListViewObject : ListViewObject
{
	public RectTransform friendPanel_RT;
	public RectTransform showMore_RT;
	public RectTransform showLess_RT;

	public Text friendName_Label;
	public RectTransform leaderSkillPanel_RT;
	public RectTransform noLeaderSkillPanel_RT;
	public Text leaderSkill_Label;
	public Text friendPoint_Label;
	public RectTransform slotIcon_RT;
	public RectTransform eq1_RT;
	public RectTransform eq2_RT;
	public RectTransform friendPoint_RT;
	
	public Image friendIcon;

	private SlotIcon heroIcon;
	private SlotIcon eq1Icon;
	private SlotIcon eq2Icon;

	public Text nickname_Label;

	private UISelectTeam_FriendList_ListViewData data;
	
	public Image mask_Image;

	protected override void Refresh(ListViewData listViewData)
	{
		data = (UISelectTeam_FriendList_ListViewData)listViewData;
		
		friendPanel_RT.gameObject.SetActive(data.mode == UISelectTeam_FriendList_ListViewData.Mode.FRIEND);
		showMore_RT.gameObject.SetActive(data.mode == UISelectTeam_FriendList_ListViewData.Mode.SHOWMORE);
		showLess_RT.gameObject.SetActive(data.mode == UISelectTeam_FriendList_ListViewData.Mode.SHOWLESS);

		if (data.mode == UISelectTeam_FriendList_ListViewData.Mode.FRIEND)
		{
			// Icons load on the first friend refresh and are reused for any later data.
			if (heroIcon == null) heroIcon = SlotIcon.Load(slotIcon_RT);
			if (eq1Icon == null) eq1Icon = SlotIcon.Load(eq1_RT);
			if (eq2Icon == null) eq2Icon = SlotIcon.Load(eq2_RT);

			// User
			friendName_Label.text = data.friendNameText;
			// Restores full name opacity, since this object may still hold an alpha left by the
			// fade in FixedUpdate and rows without a nickname are never faded.
			friendName_Label.color = new Color (friendName_Label.color.r, friendName_Label.color.g, friendName_Label.color.b, 1f);
			// Title
			
			nickname_Label.text = data.friendTitle;
			
			// Friend Mark
			friendIcon.gameObject.SetActive(data.isFriend);
			
			// Leader Skill
			leaderSkillPanel_RT.gameObject.SetActive(data.isLeaderSkillActive);
			noLeaderSkillPanel_RT.gameObject.SetActive(!data.isLeaderSkillActive);
			leaderSkill_Label.text = data.friendData.leaderSkillName;
		
			// Friend Point
			friendPoint_Label.text = string.Format(StringDefine.ADD_FRIEND_POINT, data.friendPoint);
			friendPoint_RT.gameObject.SetActive(data.haveFriendPoint);

			// Hero Status, Equipment Icons
			SlotIcon.HeroValueType valueType = SlotIcon.HeroValueType.LEVEL;
			// Dimmed when the friend fails the saved partner filter; the check below also dims it
			// when the stage match check returns false.
			SlotIcon.VisibleType visibleType = data.friendData.IsMatchFilter(SortAndFilter.GetSavedFiltering(SortAndFilter.Type.PARTNER)) ? SlotIcon.VisibleType.COLORED : SlotIcon.VisibleType.DIM;

			if (!data.stageData.IsHeroMatchRestriction(data.friendData))
				visibleType = SlotIcon.VisibleType.DIM;

			// Orders other than ATK, DEF, RCV and HP keep the level shown.
			switch (SortAndFilter.GetSavedOrdering(SortAndFilter.Type.PARTNER))
			{
			case UIDefine.ListOrder.ATK: valueType = SlotIcon.HeroValueType.ATK; break;
			case UIDefine.ListOrder.DEF: valueType = SlotIcon.HeroValueType.DEF; break;
			case UIDefine.ListOrder.RCV: valueType = SlotIcon.HeroValueType.RCV; break;
			case UIDefine.ListOrder.HP: valueType = SlotIcon.HeroValueType.HP; break;
			}

			heroIcon.Setup(new SlotIconData(data.friendData, false, false)
				.SetAttachedEquipments(data.friendData.equipments)
				.SetHeroLayoutType(SlotIcon.HeroLayoutType.FULL_INFO_2)
				.SetIsAutoLongTapAction(true, false)
				.SetVisibleType(visibleType)
                .SetHeroValueType(valueType));

			// Only the first two equipments get their own icons; with fewer, the remaining slots
			// are set up empty.
			if (data.friendData.equipments.Count > 0)
			{
				eq1Icon.Setup(new SlotIconData(data.friendData.equipments[0], false, false)
					.SetEquipmentLayoutType(SlotIcon.EquipmentLayoutType.THIN)
					.SetIsAutoLongTapAction(true, false));
			}
			else
			{
				eq1Icon.SetupEmpty();
			}

			if (data.friendData.equipments.Count > 1)
			{
				eq2Icon.Setup(new SlotIconData(data.friendData.equipments[1], false, false)
					.SetEquipmentLayoutType(SlotIcon.EquipmentLayoutType.THIN)
					.SetIsAutoLongTapAction(true, false));
			}
			else
			{
				eq2Icon.SetupEmpty();
			}
			
			// The mask covers rows whose friend fails the stage match check, the same case that
			// forces dimming above.
			mask_Image.gameObject.SetActive(!data.stageData.IsHeroMatchRestriction(data.friendData));
		}
	}

	private void FixedUpdate()
	{
		if (data != null && data.mode == UISelectTeam_FriendList_ListViewData.Mode.FRIEND && data.havefriendTitle)
		{
			// Maps time onto a 5 second cycle as a 0–1 fraction: nickname cross-fades to name over
			// the first 0.5 s, the name stays until 2.5 s, they cross-fade back over 0.5 s, then
			// the nickname stays until 5 s. At Time.time 2.75 the fraction is 0.55, giving both
			// alphas 0.5.
			float time = Time.time % 5 / 5;
			float nameA = 0;
			float titleA = 0;
			
			if (time < 0.1f)
			{
				nameA = time * 10;
				titleA = 1 - time * 10;
			}
			else if (time < 0.5f)
			{
				nameA = 1;
				titleA = 0;
			}
			else if (time < 0.6f)
			{
				nameA = (1 - (time - 0.5f) * 10);
				titleA = (time - 0.5f) * 10;
			}
			else
			{
				nameA = 0;
				titleA = 1;
			}
			
			friendName_Label.color = new Color (friendName_Label.color.r, friendName_Label.color.g, friendName_Label.color.b, nameA);
			nickname_Label.color = new Color (nickname_Label.color.r, nickname_Label.color.g, nickname_Label.color.b, titleA);
		}
	}

	private void OnDestroy()
	{
		if (heroIcon != null) heroIcon.Unload();
		if (eq1Icon != null) eq1Icon.Unload();
		if (eq2Icon != null) eq2Icon.Unload();
	}
}
