using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A skill's icon (made from MainUIConfig.skillIcon_GO); a tap can open the skill
/// </summary>
[RequireComponent(typeof(Button))]
public class SkillIcon : iMono
{
	public Image icon_Image;

	public UISkillData skillData { get; private set; }

	public static SkillIcon Load(RectTransform parent_RT)
	{
		return InstantiateAt<SkillIcon>(MainUIConfig.GetInstance().skillIcon_GO, parent_RT, true);
	}

	/// <summary>
	/// A null skillData shows the placeholder sprite and leaves the icon untappable.
	/// </summary>
	public void Setup(UISkillData skillData)
	{
		this.skillData = skillData;

		icon_Image.sprite = skillData != null ? UIResource.GetPassiveSkillIconSprite(skillData.skillID) : UIResource.GetInstance().skillPlaceholder;
		// Setup always clears the tap handler, so call SetOnClick after Setup, never before.
		SetOnClick(null);
	}

	public void SetOnClick(Action onClick)
	{
		Button button = GetComponent<Button>();
		// Old listeners go first so repeated calls never stack handlers; a null onClick leaves the
		// button disabled.
		button.onClick.RemoveAllListeners();
		button.interactable = onClick != null;
		if (onClick != null)
		{
			button.onClick.AddListener(() => {
				AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
				onClick();
			});
		}
	}
}
