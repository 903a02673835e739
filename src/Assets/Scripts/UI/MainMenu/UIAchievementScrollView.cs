/*
 * Shows achievement entries through a recycled pool of at most eight slot objects. SetUp loads and
 * orders the entries, then SetUpUI places or clones the slots, sizes the content and precomputes
 * the CheckScrollList scroll thresholds. UpdateScrollContent applies scroll index changes by
 * moving the slot at one end of IconList to the other and rebinding it. Each slot's slotTag holds
 * the entry index it shows, and UpdateAllIcon rebinds or hides slots by that tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAchievementScrollView : UIScrollView
{
	protected const int MAX_ICON = 8;

	private const int MAX_ROW = 8;

	private List<AchievementPopupData> achievementPopupDataList;

	private bool isDoing;

	protected override void Awake()
	{
		base.Awake();
		achievementPopupDataList = new List<AchievementPopupData>();
	}

	public void SetUpUI(int heroCount)
	{
		SetUpUI(heroCount, marginTop, marginBottom, scrollBar.GetComponent<RectTransform>().sizeDelta.y, scrollBar.transform.localPosition.y, PADDINGY);
	}

	public void SetUpUI(int heroCount, float marginTop, float marginBottom, float scrollBarH, float scrollBarY, float _paddingY)
	{
		PADDINGY = _paddingY;
		totalIconCount = (totalRow = heroCount);
		// num is how far the top margin moved, and it shifts the stored first-slot Y for reused
		// slots.
		float num = this.marginTop - marginTop;
		this.marginTop = marginTop;
		this.marginBottom = marginBottom;
		icon.gameObject.SetActive(true);
		scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollBar.GetComponent<RectTransform>().sizeDelta.x, scrollBarH);
		scrollBar.transform.localPosition = new Vector3(scrollBar.transform.localPosition.x, scrollBarY, scrollBar.transform.localPosition.z);
		int count = IconList.Count;
		// No more than eight slots are made, so with 20 entries the other 12 are shown by
		// recycling.
		for (int i = 0; i < heroCount && i < 8; i++)
		{
			RectTransform rectTransform;
			if (i < count)
			{
				if (i == 0)
				{
					iconY += num;
				}
				rectTransform = IconList[i];
				rectTransform.localPosition = GetPos(i);
			}
			else
			{
				rectTransform = UnityEngine.Object.Instantiate(this.icon);
				rectTransform.SetParent(scrollContent.gameObject.transform);
				rectTransform.localPosition = this.icon.localPosition;
				rectTransform.localScale = this.icon.localScale;
				rectTransform.anchoredPosition = this.icon.anchoredPosition;
				rectTransform.anchorMax = this.icon.anchorMax;
				rectTransform.anchorMin = this.icon.anchorMin;
				rectTransform.pivot = this.icon.pivot;
				float x = rectTransform.localPosition.x;
				// New slots step by PADDINGY per index. With padding -128 and marginTop 120, slot
				// 2 sits 120 + 256 = 376 below the template.
				float num2 = (0f - marginTop) + rectTransform.localPosition.y + (float)i * PADDINGY;
				if (i == 0)
				{
					iconX = x;
					iconY = num2;
				}
				rectTransform.localPosition = new Vector3(x, num2, 0f);
				IconList.Add(rectTransform);
			}
		}
		icon.gameObject.SetActive(false);
		// Content height covers all entries, not just the pool. For 10 entries with
		// UIAchievement's padding -177, top -2 and bottom 684, it is 177 * 9 + 684 - 2 = 2275,
		// raised to the viewport height if that is smaller.
		float num3 = (0f - PADDINGY) * (float)(totalIconCount - 1) + marginBottom + marginTop;
		float y = scrollContent.parent.gameObject.GetComponent<RectTransform>().sizeDelta.y;
		if (num3 < y)
		{
			num3 = y;
		}
		scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, num3);
		// Thresholds are rebuilt only when their count no longer equals totalRow - 6, or when the
		// list is empty. With 8 rows or fewer, the list simply stays empty.
		if (CheckScrollList.Count != totalRow - 8 + 2 || CheckScrollList.Count == 0)
		{
			CheckScrollList.RemoveRange(0, CheckScrollList.Count);
			extraRow = totalRow - 8;
			if (extraRow > 0)
			{
				float num4 = 1f / ((float)extraRow + 1f);
				CheckScrollList.Add(1f);
				for (int j = 1; j < extraRow + 1; j++)
				{
					float num5 = num4 * (float)j;
					float num6 = totalRow;
					// Maps j / (extraRow + 1) into the range from 1 - 3/totalRow down to
					// 3/totalRow. For example, 10 rows give extraRow 2 and the thresholds 1, about
					// 0.567, about 0.433, and 0.
					num5 = 1f - ((num6 - 6f) / num6 * num5 + 3f / num6);
					CheckScrollList.Add(num5);
				}
				CheckScrollList.Add(0f);
			}
		}
		lastScrollIndex = 0;
		currentScrollIndex = 0;
	}

	protected override void UpdateScrollContent()
	{
		// Scrolling forward moves the first slot to the end and binds it with index 8 + i.
		// Scrolling back takes the last slot, binds it with index num - 1 and puts it first.
		if (lastScrollIndex < currentScrollIndex)
		{
			for (int i = lastScrollIndex; i < currentScrollIndex; i++)
			{
				RectTransform rectTransform = IconList[0];
				IconList.Add(rectTransform);
				IconList.RemoveAt(0);
				UpdateIcon(rectTransform, 8 + i, 7);
			}
			return;
		}
		for (int num = lastScrollIndex; num > currentScrollIndex; num--)
		{
			RectTransform rectTransform2 = IconList[7];
			rectTransform2 = UpdateIcon(rectTransform2, -1 + num, 7);
			IconList.Insert(0, rectTransform2);
			IconList.RemoveAt(8);
		}
	}

	protected override Vector3 GetPos(int id)
	{
		return new Vector3(iconX, iconY + (float)id * PADDINGY, 0f);
	}

	public void SetUp(bool isDoing, float marginTop = 120f, float marginBottom = 255f, float scrollBarH = 610f, float scrollBarY = -80.636f, float slotPadding = -128f)
	{
		this.isDoing = isDoing;
		UpdateAchievement(isDoing);
		SetUpUI(achievementPopupDataList.Count, marginTop, marginBottom, scrollBarH, scrollBarY, slotPadding);
		for (int i = 0; i < IconList.Count; i++)
		{
			IconList[i].GetComponent<AchievementSlot>().slotTag = i;
		}
		SetUpSlotStatusList(achievementPopupDataList.Count);
	}

	public void UpdateAchievement(bool isDoing)
	{
		List<AchievementPopupData> achievement = ServerConnection.GetInstance().GetAchievement(!isDoing);
		List<AchievementPopupData> list = new List<AchievementPopupData>();
		foreach (AchievementPopupData item in achievement)
		{
			if ((isDoing && !item.completed) || (!isDoing && item.completed))
			{
				list.Add(item);
			}
		}
		// The finished list puts completed but uncollected entries first, then the rest, each
		// group in the order it was fetched.
		if (!isDoing)
		{
			achievement.Clear();
			achievementPopupDataList.Clear();
			foreach (AchievementPopupData item2 in list)
			{
				if (item2.completed && !item2.collected)
				{
					achievementPopupDataList.Add(item2);
				}
				else
				{
					achievement.Add(item2);
				}
			}
			foreach (AchievementPopupData item3 in achievement)
			{
				achievementPopupDataList.Add(item3);
			}
		}
		else
		{
			achievementPopupDataList = list;
		}
	}

	public void UpdateAllIcon()
	{
		for (int i = 0; i < IconList.Count; i++)
		{
			int slotTag = IconList[i].GetComponent<AchievementSlot>().slotTag;
			// slotTag is set in SetUp and UpdateIcon. A tag past the end of the list hides the
			// slot.
			if (slotTag >= achievementPopupDataList.Count)
			{
				IconList[i].gameObject.SetActive(false);
			}
			else
			{
				UpdateIcon(i, slotTag);
			}
		}
	}

	public override void UpdateIcon(int btnId, int slotId)
	{
		AchievementSlot component = IconList[btnId].GetComponent<AchievementSlot>();
		component.slotTag = slotId;
		if (slotId >= achievementPopupDataList.Count)
		{
			component.gameObject.SetActive(false);
			return;
		}
		component.gameObject.SetActive(true);
		component.setup(achievementPopupDataList[slotId]);
	}
}
