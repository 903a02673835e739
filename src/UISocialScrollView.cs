/*
 * Shows a vertical friend list with at most MAX_ICON row objects, which are reused as the list
 * scrolls. SetUpUI clones the template icon up to that cap and gives each clone the template's
 * FriendSlot callbacks. It also sizes the content rect and builds CheckScrollList, a list of
 * scroll positions. UpdateScrollContent then rotates IconList between lastScrollIndex and
 * currentScrollIndex and refills the moved row. OnTouchSlot turns tk2dButton events into hold or
 * click calls that subclasses override. favouriteChange keeps a duplicate-free list of favourite
 * bag ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISocialScrollView : UIScrollView
{
	protected const int MAX_ICON = 8;
	private const int MAX_ROW = 8;
	
	/// <summary>
	/// Created in Awake, so it is null before Awake runs.
	/// </summary>
	public List<int> favBagId;
	/// <summary>
	/// favouriteChange sets this to true, and this class never clears it.
	/// </summary>
	public bool favChange = false;
	
	protected override void Awake ()
	{
		base.Awake ();
		favBagId = new List<int>();
	}
	
	public void SetUpUI (int heroCount)
	{
		// Keeps the current margins, scrollbar size and position, and padding, so only the item
		// count changes.
		SetUpUI (heroCount, marginTop, marginBottom, scrollBar.GetComponent<RectTransform>().sizeDelta.y, scrollBar.transform.localPosition.y, PADDINGY);
	}
	
	
	public void SetUpUI (int heroCount, float marginTop, float marginBottom ,float scrollBarH, float scrollBarY, float _paddingY)
	{		
		PADDINGY = _paddingY;
		
		totalIconCount = heroCount;
		totalRow = heroCount;
		
		// Old top margin minus new. For example, going from 10 to 30 gives -20, which moves reused
		// rows 20 units down through iconY.
		float marginTopDelta = this.marginTop - marginTop;
		this.marginTop = marginTop;
		this.marginBottom = marginBottom;
		
		// The template is active while it is cloned so that the copies start active. It is hidden
		// again after the loop.
		icon.gameObject.SetActive (true);
		scrollBar.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollBar.GetComponent<RectTransform>().sizeDelta.x, scrollBarH);
		scrollBar.transform.localPosition = new Vector3(scrollBar.transform.localPosition.x, scrollBarY, scrollBar.transform.localPosition.z);

		int OldIconCount = IconList.Count;
		FriendSlot iconSlot = icon.GetComponent<FriendSlot>();
		
		// No more than MAX_ICON rows are created, whatever heroCount is. Items past that are shown
		// by recycling rows in UpdateScrollContent.
		for (int i = 0; i < heroCount && i < MAX_ICON; i++)
		{
			int actIndex = i;
			RectTransform friend;
			
			if (i < OldIconCount)
			{
				if (i == 0)
				{
					// GetPos places every row from iconY, so the margin change is applied once, on
					// the first reused row.
					iconY += marginTopDelta;
				}
				
				friend = IconList[i] as RectTransform;
				friend.localPosition = GetPos(i);
			}
				
			else
			{
				friend = Instantiate (icon) as RectTransform;
				
				friend.SetParent (scrollContent.transform);
				friend.localPosition = icon.localPosition;
				friend.localScale = icon.localScale;
		
				friend.anchoredPosition = icon.anchoredPosition;
				friend.anchorMax = icon.anchorMax;
				friend.anchorMin = icon.anchorMin;
				friend.pivot = icon.pivot;
		
				float lX = friend.localPosition.x;
				// Each new row is offset by its index times PADDINGY. With PADDINGY at -100, row 2
				// sits 200 below row 0.
				float ly = -marginTop + friend.localPosition.y + (((float)actIndex)*PADDINGY);
				
				if (i == 0)
				{
					// The first new row's position becomes the origin that GetPos builds on.
					iconX = lX;
					iconY = ly;
				}
				
				friend.localPosition = new Vector3(lX,ly,0);
				
				FriendSlot friendSlot = friend.GetComponent<FriendSlot>();
				friendSlot.setFriendSlotAcceptCallback(iconSlot.friendSlotAcceptCallback);
				friendSlot.setFriendSlotCancelCallback(iconSlot.friendSlotCancelCallback);
				friendSlot.setFriendSlotDeclineCallback(iconSlot.friendSlotDeclineCallback);
				friendSlot.setFriendSlotSendCallback(iconSlot.friendSlotSendCallback);
				
				IconList.Add (friend);
			}
		}
	
		icon.gameObject.SetActive (false);
		
		// Content height. With PADDINGY at -100, 5 items and margins of 20 and 30, this gives 400
		// + 50 = 450.
		float deltaY = -PADDINGY*(totalIconCount-1)+marginBottom+marginTop;
		float scrollViewHeight = scrollContent.parent.gameObject.GetComponent<RectTransform>().sizeDelta.y;
	
		// A short list still fills the viewport height.
		if (deltaY < scrollViewHeight)
		{
			deltaY = scrollViewHeight;
		}
		
		scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, deltaY);
		
		// The list holds 1.0, then extraRow intermediate stops, then 0.0, which is totalRow-6
		// entries in all. With 8 rows or fewer it stays empty, so it is rebuilt on every call.
		if (CheckScrollList.Count != (totalRow - 8 + 2) || CheckScrollList.Count == 0)
		{
			CheckScrollList.RemoveRange (0, CheckScrollList.Count);
			extraRow = totalRow-8;
			if (extraRow > 0)
			{
				float planFrame = 1.0f/(extraRow+1.0f);
				CheckScrollList.Add (1.0f);
				for (int i = 1; i < extraRow+1; i++)
				{
					float scroll = planFrame*i;	
					// add header padding
					float t = totalRow;
					// Example with totalRow = 10: extraRow = 2 and planFrame = 1/3. The first stop
					// is 1 - (0.4/3 + 0.3) ≈ 0.567 and the second is ≈ 0.433.
					scroll =  1.0f - ((t-6.0f) /t* scroll + 3.0f/t);
					
					CheckScrollList.Add (scroll);
				}
				CheckScrollList.Add (0.0f);
			}
		}
		
		// Recycling restarts from the top after a rebuild.
		lastScrollIndex = 0;
		currentScrollIndex = 0;
	}
	
	
	/// <summary>
	/// Only single touches are handled, and none while the UI is fading. A lastTouchY of -0.01
	/// means there is no earlier sample. Vertical movement is summed as an absolute value, and more
	/// than 20 units marks a drag, which blocks both hold and click.
	/// </summary>
	public void OnTouchSlot (tk2dButton sender)
	{
		if(!mainUIController.fading)
		{
			if (Common.GetTouchCount() <= 1)
			{
				if (lastTouchY == -0.01f || sender.touchEvent == tk2dButton.TouchEvent.DOWN)
				{
					lastTouchY = Common.GetTouchPosition (0).y;
				}
				else
				{
					float curTouchY = Common.GetTouchPosition (0).y;
					float disY = curTouchY - lastTouchY;
		
					disY = disY < 0 ? disY * -1 : disY; 
	
					lastTouchY = curTouchY;
					draggedDis += disY;
					
					if(draggedDis > 20)
					{
						dragged = true;
					}
				}
				
				switch(sender.touchEvent)
				{
					case tk2dButton.TouchEvent.HOLD:
						if (!sender.touchOutside && !dragged)
						{
							if (sender.holdTime > 0.5f)
							{
								// Any HOLD event arriving after 0.5 s calls OnHoldSlot.
								OnHoldSlot(sender);
							}
						}
						break;
					
					case tk2dButton.TouchEvent.UP:
						if (!sender.touchOutside && !dragged)
						{
							if (sender.holdTime < 0.5f)
							{
								OnClickSlot(sender);	
							}
						}
						// Releasing the touch resets the drag state for the next touch.
						draggedDis = -0.01f;
						lastTouchY = -0.01f;
						dragged = false;
		
						break;
				}
			}
		}
    }
	
	
	/// <summary>
	/// Empty hooks for subclasses to override.
	/// </summary>
	protected virtual void OnHoldSlot (tk2dButton sender)
	{
	}
	
	protected virtual void OnClickSlot (tk2dButton sender)
	{
	}
	
	protected override void UpdateScrollContent ()
	{
		// Scrolling forward moves the front row object to the back and shows item MAX_ICON + i.
		// For example, going from index 0 to 1 makes the row that showed item 0 show item 8.
		if (lastScrollIndex < currentScrollIndex)
		{
			for (int i = lastScrollIndex; i < currentScrollIndex; i++)
			{
				RectTransform actFriend = IconList[0] as RectTransform;
				IconList.Add (actFriend);
				IconList.RemoveAt (0);
				actFriend = UpdateIcon (actFriend, (MAX_ICON + i), MAX_ICON-1);
			}
		}
		else
		{
			// Scrolling back moves the last row object to the front and shows item i-1. For
			// example, going from index 1 to 0 shows item 0 again.
			for (int i = lastScrollIndex; i > currentScrollIndex; i--)
			{
				RectTransform actFriend = IconList[MAX_ICON-1] as RectTransform;
				actFriend = UpdateIcon (actFriend, (-1 + i), MAX_ICON-1);
				IconList.Insert (0, actFriend);
				IconList.RemoveAt (MAX_ICON);
			}
		}
	}
	
	protected override Vector3 GetPos (int id)
	{
		return new Vector3 (iconX, iconY + (id * PADDINGY), 0);
	}
	
	public void favouriteChange(int bagId, bool fav) {
		this.favChange = true;
		if (fav) {
			if (!this.favBagId.Contains(bagId)) {
				this.favBagId.Add(bagId);
			}
		}
		else {
			if(this.favBagId.Contains(bagId)) {
				this.favBagId.Remove(bagId);
			}
		}		
	}
}
