using UnityEngine.UI;

/// <summary>
/// The popup about a stage before it starts, made by MainUIConfig (its prefab holds the content)
/// </summary>
public class UIStageInfo_PopUp : MainUIPopUp
{
	public Text stageName_Label;
	public Text ap_Label;

	/// <summary>Shows the stage's name and AP cost to look at only: its one button closes it.</summary>
	public void SetupAndPreview(UIStageData stageData)
	{
		stageName_Label.text = stageData.stageName;
		ap_Label.text = stageData.requiredAp.ToString();
		SetupButton(new MainUIGeneralPopup_ButtonData(StringDefine.OK, null, true).SetBackAction(true), null);
		Register();
	}
}
