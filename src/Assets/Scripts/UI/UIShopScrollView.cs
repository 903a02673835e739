using UnityEngine;

/// <summary>
/// The scroll list of the older shop pages: one slot a row, slotPadding apart; a tap on a slot's button
/// is a click, a long hold is a hold
/// </summary>
public class UIShopScrollView : UIScrollView
{
	protected const int MAX_ICON = 8;
	private const int MAX_ROW = 8;

	protected override void Awake()
	{
		base.Awake();
	}

	public void SetUpUI(int slotCount, float marginTop, float marginBottom, float scrollBarH, float scrollBarY, float slotPadding)
	{
		PADDINGY = slotPadding;
		totalIconCount = slotCount;
		totalRow = slotCount;

		float moveY = this.marginTop - marginTop;

		this.marginTop = marginTop;
		this.marginBottom = marginBottom;

		icon.gameObject.SetActive(true);
		scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollBar.GetComponent<RectTransform>().sizeDelta.x, scrollBarH);
		scrollBar.transform.localPosition = new Vector3(scrollBar.transform.localPosition.x, scrollBarY, scrollBar.transform.localPosition.z);

		int count = IconList.Count;
		for (int i = 0; i < slotCount && i < MAX_ICON; i++)
		{
			if (i < count)
			{
				if (i == 0)
					iconY += moveY;

				IconList[i].localPosition = GetPos(i);
			}
			else
			{
				RectTransform iconRectTransform = Instantiate(icon);
				iconRectTransform.SetParent(this.scrollContent.transform);
				iconRectTransform.localPosition = icon.localPosition;
				iconRectTransform.localScale = icon.localScale;
				iconRectTransform.anchoredPosition = icon.anchoredPosition;
				iconRectTransform.anchorMax = icon.anchorMax;
				iconRectTransform.anchorMin = icon.anchorMin;
				iconRectTransform.pivot = icon.pivot;
				float tmpX = iconRectTransform.localPosition.x;
				float tmpY = -marginTop + iconRectTransform.localPosition.y + i * PADDINGY;

				if (i == 0)
				{
					iconX = tmpX;
					iconY = tmpY;
				}

				iconRectTransform.localPosition = new Vector3(tmpX, tmpY, 0);
				IconList.Add(iconRectTransform);
			}
		}
		icon.gameObject.SetActive(false);

		float contentLength = -PADDINGY * (totalIconCount - 1) + marginBottom + marginTop;
		float canvasHeight = this.scrollContent.transform.parent.gameObject.GetComponent<RectTransform>().sizeDelta.y;
		if (contentLength < canvasHeight)
			contentLength = canvasHeight;
		this.scrollContent.sizeDelta = new Vector2(this.scrollContent.sizeDelta.x, contentLength);

		if (CheckScrollList.Count != totalRow - MAX_ROW + 2 || CheckScrollList.Count == 0)
		{
			CheckScrollList.RemoveRange(0, CheckScrollList.Count);

			extraRow = totalRow - MAX_ROW;

			if (extraRow > 0)
			{
				float interval = 1.0f / (extraRow + 1);
				CheckScrollList.Add(1f);
				for (int a = 1; a < extraRow + 1; a++)
				{
					float tmp = interval * a;
					float num = this.totalRow;
					tmp = (1.0f - (((num - 6.0f) / num * tmp + (3.0f / num))));
					CheckScrollList.Add(tmp);
				}
				CheckScrollList.Add(0.0f);
			}
		}

		lastScrollIndex = 0;
		currentScrollIndex = 0;
	}

	public void OnTouchSlot(tk2dButton sender)
	{
		if (mainUIController.fading || Common.GetTouchCount() > 1)
			return;

		if (lastTouchY == -0.01f || sender.touchEvent == tk2dButton.TouchEvent.DOWN) {
			lastTouchY = Common.GetTouchPosition(0).y;
		} else {
			float tmpTouch = Common.GetTouchPosition(0).y;
			float drag = tmpTouch - lastTouchY;
			drag = drag < 0 ? drag * -1 : drag;
			lastTouchY = tmpTouch;
			draggedDis += drag;
			if (draggedDis > 20f)
				dragged = true;
		}

		switch (sender.touchEvent) {
		case tk2dButton.TouchEvent.HOLD:
			if (!sender.touchOutside && !dragged && sender.holdTime > 0.5f) {
				OnHoldSlot(sender);
			}
			break;
		case tk2dButton.TouchEvent.UP:
			if (!sender.touchOutside && !dragged && sender.holdTime < 0.5f) {
				OnClickSlot(sender);
			}
			draggedDis = -0.01f;
			lastTouchY = -0.01f;
			dragged = false;
			break;
		}
	}

	protected virtual void OnHoldSlot(tk2dButton sender) { }
	protected virtual void OnClickSlot(tk2dButton sender) { }

	protected override void UpdateScrollContent()
	{
		if (this.lastScrollIndex < this.currentScrollIndex)
		{
			for (int i = this.lastScrollIndex; i < this.currentScrollIndex; i++)
			{
				RectTransform tRect = IconList[0];
				IconList.Add(tRect);
				IconList.RemoveAt(0);
				UpdateIcon(tRect, MAX_ICON + i, MAX_ICON - 1);
			}
		}
		else
		{
			for (int i = this.lastScrollIndex; i > this.currentScrollIndex; i--)
			{
				RectTransform tRect = IconList[MAX_ICON - 1];
				UpdateIcon(tRect, -1 + i, MAX_ICON - 1);
				IconList.Insert(0, tRect);
				IconList.RemoveAt(MAX_ICON);
			}
		}
	}

	protected override Vector3 GetPos(int id)
	{
		return new Vector3(iconX, iconY + id * PADDINGY, 0);
	}
}
