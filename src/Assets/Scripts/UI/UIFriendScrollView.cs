using UnityEngine;
using System;
using System.Collections.Generic;

public class UIFriendScrollView : UISocialScrollView
{
	public List<FriendData> friendData;

	private ScrollFriendCallback callback;

	protected override void Awake()
	{
		base.Awake();

		icon.GetComponent<FriendSlot>().button.viewCamera = mainUIController.mCamera;
	}

	//the friend list page lists the friends; the partner select lists the friends and the other players met
	public void SetUp(ScrollFriendCallback callback, float marginTop, float marginBottom, float scrollBarH, float scrollBarY, float slotPadding)
	{
		this.callback = callback;

		if (mainUIController.currentPage == MainUIController.MainUIPage.FRIENDLIST)
		{
			UpdateFriendDataByOrder();
		}
		else
		{
			UpdatePartnerDataByOrder();
		}

		SetUpUI(friendData.Count, marginTop, marginBottom, scrollBarH, scrollBarY, slotPadding);

		for (int i = 0; i < IconList.Count; i++)
		{
			// Tags start as icon indexes; UpdateIcon retags them with slot indexes, which clicks
			// and holds use to index friendData.
			IconList[i].GetComponent<FriendSlot>().button.buttonTag = i;
		}

		SetUpSlotStatusList(friendData.Count);
	}

	public void UpdateFriendDataByOrder()
	{
		friendData = ServerConnection.GetInstance().GetFriendList();
		// The setting is stored as a string; int.Parse throws if it is not a whole number.
		SortByOrder(friendData, (UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.friendOrder));
	}

	public void UpdatePartnerDataByOrder()
	{
		// Copy first, so adding foreigners never grows the list GetFriendList returned. The friend
		// page instead sorts that returned list in place.
		friendData = new List<FriendData>(ServerConnection.GetInstance().GetFriendList());
		friendData.AddRange(ServerConnection.GetInstance().GetForeignerList());
		SortByOrder(friendData, (UIDefine.ListOrder)int.Parse(GlobalData.GetInstance().gameSetting.partnerOrder));
	}

	public void UpdateSlotStatus()
	{
		SetUpSlotStatusList(friendData.Count);
	}

	public override void UpdateIcon(int btnId, int slotId)
	{
		FriendSlot friendSlot = IconList[btnId].GetComponent<FriendSlot>();
		friendSlot.button.buttonTag = slotId;

		// Icons past the end of the data are hidden but keep their tag, so UpdateAllIcon can test
		// them again later.
		if (slotId >= friendData.Count)
		{
			friendSlot.gameObject.SetActive(false);
			return;
		}
		friendSlot.gameObject.SetActive(true);

		FriendData data = friendData[slotId];
		HeroSlot heroSlot = friendSlot.heroSlot;
		heroSlot.bg.sprite = UIResource.GetRankBgSprite(data.rarity);
		heroSlot.charIcon.sprite = UIResource.GetHeroIconSprite(data.cardNo);
		heroSlot.elementIcon.sprite = UIResource.GetElementIconSprite(data.element);
		heroSlot.starLabel.text = UIResource.getStarText(data.rarity);
		// Shows "max" only when level equals maxLevel exactly.
		heroSlot.label.text = data.level == data.maxLevel ? "max" : "Lv " + data.level;

		friendSlot.nameLabel.text = data.friendName;
		friendSlot.levelLabel.text = data.rank + string.Empty;
		friendSlot.lastActiveLabel.text = data.lastLoginDate;
		friendSlot.isFriendIcon.SetActive(data.isFriend);

		// Shows "-" when there are no skills or no captain skill; the first captain skill found
		// wins.
		string leaderSkillName = "-";
		if (data.skills != null)
		{
			foreach (SkillSyncData skill in data.skills)
			{
				if (skill.type == SkillServerType.CAPTAIN)
				{
					leaderSkillName = StringDefine.Translate(skill.name);
					break;
				}
			}
		}
		friendSlot.leaderSkillNameLabel.text = leaderSkillName;
	}

	public void UpdateAllIcon()
	{
		for (int i = 0; i < IconList.Count; i++)
		{
			int slotId = IconList[i].GetComponent<FriendSlot>().button.buttonTag;
			if (slotId >= friendData.Count)
			{
				IconList[i].gameObject.SetActive(false);
			}
			else
			{
				UpdateIcon(i, slotId);
			}
		}
	}

	protected override void OnHoldSlot(tk2dButton sender)
	{
		sender.SetDisableOne();
		mainUIController.ShowHeroProfile(friendData[sender.buttonTag], false, true, false, true);
	}

	protected override void OnClickSlot(tk2dButton sender)
	{
		FriendSlot friendSlot = sender.transform.parent.GetComponent<FriendSlot>();
		callback(friendSlot, friendData[sender.buttonTag]);
	}

	//most active, most buffed, highest rank or best hero first; element, race and attack type in their order
	private void SortByOrder(List<FriendData> list, UIDefine.ListOrder order)
	{
		Comparison<FriendData> comparison;
		switch (order)
		{
			// Dates compare as strings, character by character, so the later login comes first
			// only when the format sorts that way (fixed width, largest unit first).
			case UIDefine.ListOrder.ACTIVE: comparison = (a, b) => string.CompareOrdinal(b.lastLoginDate, a.lastLoginDate); break;
			case UIDefine.ListOrder.FAV: comparison = (a, b) => b.buffCount.CompareTo(a.buffCount); break;
			case UIDefine.ListOrder.RANK: comparison = (a, b) => b.rank.CompareTo(a.rank); break;
			case UIDefine.ListOrder.LEVEL: comparison = (a, b) => b.level.CompareTo(a.level); break;
			case UIDefine.ListOrder.COST: comparison = (a, b) => b.card.cost.CompareTo(a.card.cost); break;
			case UIDefine.ListOrder.HP: comparison = (a, b) => b.card.hp.CompareTo(a.card.hp); break;
			case UIDefine.ListOrder.ATK: comparison = (a, b) => b.card.atk.CompareTo(a.card.atk); break;
			case UIDefine.ListOrder.DEF: comparison = (a, b) => b.card.def.CompareTo(a.card.def); break;
			case UIDefine.ListOrder.RCV: comparison = (a, b) => b.card.rcv.CompareTo(a.card.rcv); break;
			case UIDefine.ListOrder.RARE: comparison = (a, b) => b.rarity.CompareTo(a.rarity); break;
			// Element, race and attack type sort ascending; every other order sorts descending.
			case UIDefine.ListOrder.ELEMENT: comparison = (a, b) => a.element.CompareTo(b.element); break;
			case UIDefine.ListOrder.RACE: comparison = (a, b) => a.card.race.CompareTo(b.card.race); break;
			case UIDefine.ListOrder.AOE_TYPE: comparison = (a, b) => a.card.aoeType.CompareTo(b.card.aoeType); break;
			// An unknown order leaves the list exactly as the server returned it.
			default: return;
		}
		//a stable sort: equal friends keep the server's order
		List<FriendData> sorted = new List<FriendData>(list);
		list.Sort((a, b) =>
		{
			int c = comparison(a, b);
			// List.Sort is unstable, so ties fall back to each item's position in a copy taken
			// before sorting; every IndexOf scans that copy.
			return c != 0 ? c : sorted.IndexOf(a).CompareTo(sorted.IndexOf(b));
		});
	}
}
