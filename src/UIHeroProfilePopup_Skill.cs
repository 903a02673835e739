using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skill shown over the hero profile popup: its icon, name and level; back closes it
/// </summary>
public class UIHeroProfilePopup_Skill : iMono
{
	public RectTransform skillIconContainer_RT;
	public Text name_Label;
	public Text level_Label;

	SkillIcon skillIcon;

	public void Setup(UISkillData skillData)
	{
		// The icon is loaded on the first setup and reused by later ones.
		if (skillIcon == null)
		{
			skillIcon = SkillIcon.Load(skillIconContainer_RT);
		}
		skillIcon.Setup(skillData);

		name_Label.text = skillData.skillName;
		level_Label.text = skillData.skillLevel.ToNumberString();
	}

	/// <summary>
	/// Plays the select sound, then destroys only this overlay.
	/// </summary>
	public void OnClicked_Back()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		Destroy();
	}
}
