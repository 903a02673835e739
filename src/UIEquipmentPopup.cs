using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The popup about an equipment: its icon, level, attributes and skill
/// </summary>
public class UIEquipmentPopup : MainUIPopUp
{
	public enum Mode
	{
		NORMAL,
		INVENTORY,
	}

	public RectTransform slotIconContainer_RT;
	public Text attrLevel_Label;
	public Text attrHP_Label;
	public Text attrATK_Label;
	public Text attrDEF_Label;
	public Text attrRCV_Label;
	public RectTransform skillIconContainer_RT;

	SlotIcon slotIcon;
	SkillIcon skillIcon;

	public static UIEquipmentPopup Get()
	{
		return InstantiateAtStaging<UIEquipmentPopup>(MainUIConfig.GetInstance().mainUIEquipmentPopup_GO);
	}

	/// <summary>
	/// Dismiss callbacks are added with +=, so a second call on the same popup keeps the first one
	/// too. A null callback adds nothing.
	/// </summary>
	public void SetupAndShow(UIEquipmentData equipmentData, Mode mode, Action onAfterDismiss)
	{
		if (onAfterDismiss != null)
		{
			this.onAfterDismiss += onAfterDismiss;
		}

		// The slot icon is loaded on the first setup only and reused after that. OnDestroy unloads
		// it.
		if (slotIcon == null)
		{
			slotIcon = SlotIcon.Load(slotIconContainer_RT);
		}
		// INVENTORY mode passes true for both SlotIconData flags, and NORMAL passes false for
		// both.
		slotIcon.Setup(new SlotIconData(equipmentData, mode == Mode.INVENTORY, mode == Mode.INVENTORY));

		attrLevel_Label.text = equipmentData.level.ToNumberString();
		attrHP_Label.text = equipmentData.modHp.ToNumberString();
		attrATK_Label.text = equipmentData.modAtk.ToNumberString();
		attrDEF_Label.text = equipmentData.modDef.ToNumberString();
		attrRCV_Label.text = equipmentData.modRcv.ToNumberString();

		if (skillIcon == null)
		{
			skillIcon = SkillIcon.Load(skillIconContainer_RT);
		}
		skillIcon.Setup(equipmentData.skillData);
		// The skill icon is set up even when there is no skill. Only the tap that opens the skill
		// popup depends on haveSkill.
		if (equipmentData.haveSkill)
		{
			skillIcon.SetOnClick(() => {
				UISkillPopup.Get().SetupAndShow(equipmentData.skillData);
			});
		}

		// Back reopens the last popup instead of just closing this one.
		SetupButton(new MainUIGeneralPopup_ButtonData(StringDefine.BACK, () => {
			MainUIPopUpController.ShowLastPopup();
		}, false).SetBackAction().SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK), null);

		Register();
	}

	void OnDestroy()
	{
		if (slotIcon != null)
		{
			slotIcon.Unload();
		}
	}
}
