using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup with a message (and a title) and one or two buttons (MainUIPopUpController.Show)
/// </summary>
public class MainUIGeneralPopup : MainUIPopUp
{
    public Text message_Label;

    private MainUIGeneralPopup_TitlePanel titlePanel;

    public void SetupAndShow(MainUIPopupData popupData, bool hideCurrent = true)
    {
        message_Label.text = Translate.T(popupData.message);

        if (!string.IsNullOrEmpty(popupData.title))
        {
            if (titlePanel == null)
            {
                titlePanel = MainUIConfig.GetInstance().GetGeneralPopupTitlePanel(mainContent_T);
            }
            titlePanel.Setup(popupData.title);
        }

        SetupButton(popupData.button01 ?? new MainUIGeneralPopup_ButtonData(), popupData.button02);

        MainUIPopUpController.Register(this, hideCurrent);
    }
}
