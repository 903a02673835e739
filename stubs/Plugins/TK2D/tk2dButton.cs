// Stands in for 2D Toolkit's tk2dButton as this game's fork of it has it: a touch sends targetObject the
// message messageName with the button itself, once when it starts (DOWN), each frame while it is held (HOLD,
// with holdTime growing) and when it ends (UP). The pointer handlers are the finger: a click is a DOWN and an UP.
using UnityEngine;
using UnityEngine.EventSystems;

public class tk2dButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	public enum TouchEvent { DOWN, HOLD, UP }

	/// <summary>The fork's name for a finished touch: a click ends with the finger lifted.</summary>
	public static class ButtonTouchEvent
	{
		public const TouchEvent Click = TouchEvent.UP;
	}

	public Camera viewCamera;
	public GameObject targetObject;
	public string messageName = "";
	public int buttonTag;

	public TouchEvent touchEvent;
	public float holdTime;
	public bool touchOutside;

	bool m_Pressed;
	bool m_DisabledForTouch;

	/// <summary>The rest of the current touch (its HOLD and UP) sends nothing.</summary>
	public void SetDisableOne()
	{
		m_DisabledForTouch = m_Pressed;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (!isActiveAndEnabled || m_Pressed) return;
		m_Pressed = true;
		m_DisabledForTouch = false;
		holdTime = 0f;
		touchOutside = false;
		Send(TouchEvent.DOWN);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (!m_Pressed) return;
		m_Pressed = false;
		Send(TouchEvent.UP);
		m_DisabledForTouch = false;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		OnPointerDown(eventData);
		OnPointerUp(eventData);
	}

	void Update()
	{
		if (!m_Pressed) return;
		holdTime += Time.deltaTime;
		Send(TouchEvent.HOLD);
	}

	void OnDisable()
	{
		m_Pressed = false;
	}

	void Send(TouchEvent e)
	{
		touchEvent = e;
		if (m_DisabledForTouch || targetObject == null || string.IsNullOrEmpty(messageName)) return;
		targetObject.SendMessage(messageName, this, SendMessageOptions.DontRequireReceiver);
	}
}
