using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup about a skill: its icon, name and level
/// </summary>
public class UISkillPopup : MainUIPopUp
{
	public RectTransform skillIconContainer_RT;
	public Text name_Label;
	public Text level_Label;

	SkillIcon skillIcon;

	public static UISkillPopup Get()
	{
		return InstantiateAtStaging<UISkillPopup>(MainUIConfig.GetInstance().mainUISkillPopup_GO);
	}

	public void SetupAndShow(UISkillData skillData)
	{
		// The icon is loaded only on the first call and reused afterwards, so later calls only
		// re-run Setup.
		if (skillIcon == null)
		{
			skillIcon = SkillIcon.Load(skillIconContainer_RT);
		}
		skillIcon.Setup(skillData);

		name_Label.text = skillData.skillName;
		level_Label.text = skillData.skillLevel.ToNumberString();

		SetupButton(new MainUIGeneralPopup_ButtonData(StringDefine.BACK, () => {
			MainUIPopUpController.ShowLastPopup();
		}, false).SetBackAction().SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK), null);

		Register();
	}
}
