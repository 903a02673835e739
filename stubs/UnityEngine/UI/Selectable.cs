// Stand-in for the Unity engine: the UI's selectable controls: Selectable, Button, Slider and Scrollbar.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;
		Graphic m_TargetGraphic;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		/// <summary>A control that stands for an editor-made one gets the Image that the editor gives it.</summary>
		public Graphic targetGraphic
		{
			get
			{
				if (m_TargetGraphic == null && gameObject.m_IsPlaceholder) m_TargetGraphic = GetComponent<Image>();
				return m_TargetGraphic;
			}
			set { m_TargetGraphic = value; }
		}
		public Image image { get { return targetGraphic as Image; } set { m_TargetGraphic = value; } }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		/// <summary>A click on an active, interactable button invokes onClick.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && interactable) m_OnClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		float m_MinValue = 0f;
		float m_MaxValue = 1f;
		float m_Value;

		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); } }
	}

	public class Scrollbar : Selectable
	{
		float m_Value;
		int m_NumberOfSteps;

		/// <summary>Clamped to 0..1 and, with two or more steps, snapped to the nearest step.</summary>
		public float value
		{
			get
			{
				if (m_NumberOfSteps > 1) return Mathf.RoundToInt(m_Value * (m_NumberOfSteps - 1)) / (float)(m_NumberOfSteps - 1);
				return m_Value;
			}
			set { m_Value = Mathf.Clamp01(value); }
		}
		public int numberOfSteps { get { return m_NumberOfSteps; } set { m_NumberOfSteps = value; } }
	}
}
