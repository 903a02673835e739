/*
 * A base component for scrolling icon lists: it keeps the icon transforms, a list of scrollbar cut
 * points and the current and previous band, while subclasses supply GetPos, UpdateIcon and
 * UpdateScrollContent. Show activates the content and calls OnScrollValueChanged, which starts a
 * coroutine that waits one frame. When extraRow is positive, the coroutine calls
 * UpdateScrollContent only if CheckScrollIndex finds the scrollbar in a new band. OnTouchIcon adds
 * up vertical touch movement so it can tell drags apart from taps and holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIScrollView :  MonoBehaviour {
	protected bool dragged;
	protected int totalIconCount;
	protected int totalRow;
	protected int extraRow;
	protected float PADDINGY 	= -138;
	/// <summary>
	/// Read as descending scrollbar values: band i lies between entry i+1 and entry i. With [1,
	/// 0.5, 0], a value of 0.7 falls in band 0.
	/// </summary>
	protected List<float> CheckScrollList;
	protected int currentScrollIndex;
	protected int lastScrollIndex;
	protected List<RectTransform> IconList;
	protected const float CHECK_DRAG_DIS = 20.0f;
	/// <summary>
	/// -0.01f marks that no touch is being tracked; OnTouchIcon compares lastTouchY against this
	/// exact value.
	/// </summary>
	protected float draggedDis = -0.01f;
	protected float lastTouchY = -0.01f, iconX, iconY, marginTop, marginBottom;
	protected MainUIController mainUIController;
	public GameObject content;
	public RectTransform icon;
	public RectTransform scrollContent;
	public Scrollbar scrollBar;
	public ScrollRect scrollRect;
	protected List<SlotStatus> slotStatus;

	protected int filterIndex;

	protected enum SlotStatus {
		NORMAL,
		ONE,
		TWO,
		THREE,
		FOUR,
		FIVE,
		SIX,
		SEVEN,
		EIGHT,
		NINE,
		TEN,
		LOCK,
	}

	public virtual void Show()
	{
		if (content!=null)
			content.SetActive(true);
		OnScrollValueChanged();
	}
	
	public void Hide()
	{
		if (content!=null)
			content.SetActive(false);
	}

	protected virtual void Awake () {
		CheckScrollList = new List<float>();
		IconList = new List<RectTransform>();
		slotStatus = new List<SlotStatus>();
		mainUIController = UIController.getInstance() as MainUIController;
	}
	
	public void OnTouchIcon(tk2dButton sender)
	{
		if (mainUIController.fading || Common.GetTouchCount()>1)
			return;
		
		// The first event of a touch records its Y. Later events add the absolute vertical
		// movement, so moves of 12 and then 10 give 22, which is past 20 and marks a drag.
		if(lastTouchY==-0.01f)
		{
			draggedDis = -0.01f;
			lastTouchY = -0.01f;
			dragged = false;
			lastTouchY = Common.GetTouchPosition(0).y;
		}else{
			float t_y = Common.GetTouchPosition(0).y;
			float dis = t_y-lastTouchY;
			dis = dis<0?dis*-1f:dis;
			
			lastTouchY = t_y;
			draggedDis+= dis;
			
			if(draggedDis>CHECK_DRAG_DIS){
				dragged = true;
			}
		}

		switch(sender.touchEvent){
		case tk2dButton.TouchEvent.HOLD:
			// A hold needs more than 0.5 s, and a click on UP needs less than 0.5 s, both inside
			// the button and undragged. UP then resets the tracking so the next touch starts
			// fresh.
			if(!sender.touchOutside && !dragged && sender.holdTime > 0.5f)
				OnHoldIcon(sender);
			break;
		case tk2dButton.TouchEvent.UP:
			if(!sender.touchOutside && !dragged && sender.holdTime < 0.5f)
				OnClickIcon(sender);
			draggedDis = -0.01f;
			lastTouchY = -0.01f;
			dragged = false;
			break;
		}
	}

	protected virtual void OnHoldIcon (tk2dButton sender) {
	}
	
	protected virtual void OnClickIcon (tk2dButton sender) {

	}

	public void OnScrollValueChanged () {
		StartCoroutine("_OnScrollValueChanged");
	}

	IEnumerator _OnScrollValueChanged() {
		// Waits one frame before scrollBar.value is read.
		yield return 0;
		if(extraRow <= 0)
		{
			yield break;
		}
		if(CheckScrollIndex())
		{
			UpdateScrollContent();
		}
	}

	public bool CheckScrollIndex(){                   
		float value = scrollBar.value;
		if(value<0f || value>1f)
			return false;
		// The first band that matches and is not the current one wins; a value on a shared edge
		// goes to the lower index unless that band is current.
		for(int i=0; i<CheckScrollList.Count-1; ++i){
			if(value >= CheckScrollList[i+1]
            &&
			value <= CheckScrollList[i]
			&&
			i != currentScrollIndex)
			{
				lastScrollIndex = currentScrollIndex;
				currentScrollIndex = i;
				return true;
			}
		}
		return false;
	}

	protected RectTransform UpdateIcon(RectTransform icon, int toId, int btnId)
	{
		// Moves the icon to slot toId, then lets the subclass refresh the icon's content for
		// button btnId.
		icon.localPosition = GetPos(toId);
		UpdateIcon(btnId, toId);
		return icon;
	}

	protected void SetUpSlotStatusList(int count)
	{
		slotStatus.RemoveRange(0, slotStatus.Count);
		for (int i=0; i<count; i++) {
			slotStatus.Add(SlotStatus.NORMAL);
		}
	}

	public virtual void UpdateIcon(int btnId, int slotId)
	{
	}

	protected virtual void UpdateScrollContent()
	{
	}
	
	protected virtual Vector3 GetPos(int id)
	{
		Vector3 p = new Vector3(0,0,0);
		return p;
	}
}
