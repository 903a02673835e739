/*
 * Turns pointer input into click and long-tap actions for a SlotIcon. It is an invisible Graphic
 * that only receives raycasts: it builds an empty mesh and ignores dirty marks. It is a raycast
 * target only while an action is set. A press starts a timer in FixedUpdate, and after 0.5 s the
 * long tap fires and the stored event data is reset so the release that follows does not also
 * produce a click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class SlotIconButton : Graphic, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	// Class Definition ----------------------------------------------

	// Editing Internal ----------------------------------------------
	// Public member //
	new public SlotIcon parent;
	/// <summary>
	/// Plays the "Hold", "Release" and "Idle" clips.
	/// </summary>
	public Animation animation;

	// Private member //
	private PointerEventData storedEventData;


	// Runtime ------------------------------------------------------
  public override void SetMaterialDirty() { return; }
  public override void SetVerticesDirty() { return; }
  protected override void OnPopulateMesh(VertexHelper vh) {
  	vh.Clear();
  }

  private bool isPointerDown=false;

  	// Configuration --------------------------------

  	private Action onLongTap = null;

	public void SetOnLongTapAction(Action onLongTap)
	{
		this.onLongTap = onLongTap;
		UpdateDetection ();
	}

	private Action onClick = null;
	public void SetOnClickAction(Action onClick)
	{
		this.onClick = onClick;
		UpdateDetection ();
	}

	// Internal Management ------------------------

	private void UpdateDetection()
	{
		// With no actions set, touches pass through to whatever lies behind the slot.
		raycastTarget = (onLongTap != null) || (onClick != null);
	}

	// On UI Action --------------------------------

	public void OnPointerDown(PointerEventData eventData)
	{
		// A press is armed only when some action exists, so neither the animation nor the timer
		// runs otherwise.
		if (onClick != null || onLongTap!=null) {
			animation.Play ("Hold");
			storedEventData = eventData;
			isPointerDown = true;
			interval = 0.0f;
		}
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		if (isPointerDown) {
			animation.Play ("Release");
            storedEventData = eventData;
			isPointerDown = false;
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// A completed click also cancels a long tap that is still pending.
		isPointerDown = false;
		if (onClick != null) {
			onClick.Invoke ();
		}
	}


	// Tap Detection --------------------------------------------
	private void OnPointerLongTap()
	{
        if (storedEventData != null)
        {
			// Clearing the press, drag and click eligibility stops the EventSystem from sending
			// OnPointerClick when the pointer is released.
			EventSystemManager.GetEventSystem().SetSelectedGameObject(null);
			storedEventData.pointerEnter    = null;
			storedEventData.pointerPress    = null;
			storedEventData.pointerDrag     = null;
			storedEventData.eligibleForClick= false;
			storedEventData.Reset();
        }
		if (onLongTap != null)
        {
            animation.Play("Release");
            onLongTap.Invoke();
        }
	}
	private float longTapThershold { get { return 0.5f; }}

	private float interval = 0.0f;
	void FixedUpdate()
	{
		if (isPointerDown && onLongTap != null) {
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so with 0.02 s steps the
			// long tap fires on the 25th step.
			interval += Time.deltaTime;
			if (interval >= longTapThershold) {
				isPointerDown = false;
				interval = 0.0f;
				OnPointerLongTap ();
			}
		}
	}
}
