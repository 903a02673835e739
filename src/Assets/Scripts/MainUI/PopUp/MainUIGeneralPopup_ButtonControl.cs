using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one or two buttons at the bottom of a popup
/// </summary>
public class MainUIGeneralPopup_ButtonControl : iMono
{
    public Button button01;
    public Text button01_Label;
    public Button button02;
    public Text button02_Label;

    private MainUIGeneralPopup_ButtonData buttonData01;
    private MainUIGeneralPopup_ButtonData buttonData02;

    public void Setup(MainUIGeneralPopup_ButtonData buttonData01, MainUIGeneralPopup_ButtonData buttonData02)
    {
        this.buttonData01 = buttonData01;
        this.buttonData02 = buttonData02;

        SetupButton(button01, button01_Label, buttonData01);
        SetupButton(button02, button02_Label, buttonData02);
    }

    void SetupButton(Button button, Text label, MainUIGeneralPopup_ButtonData buttonData)
    {
        button.onClick.RemoveAllListeners();
        button.gameObject.SetActive(buttonData != null);
        if (buttonData == null)
        {
            return;
        }

        label.text = Translate.T(buttonData.text);
        button.GetComponent<Image>().color = GetStyleColor(buttonData.style);
        button.onClick.AddListener(() => OnClicked(buttonData));
    }

    static Color GetStyleColor(MainUIGeneralPopup_ButtonData.Style style)
    {
        switch (style)
        {
            case MainUIGeneralPopup_ButtonData.Style.DARK:
                return new Color(0.35f, 0.35f, 0.35f);
            case MainUIGeneralPopup_ButtonData.Style.COLORFUL:
                return new Color(1f, 0.8f, 0.2f);
            default:
                return Color.white;
        }
    }

    /// <summary>
    /// The back button clicks the button set as the back action
    /// </summary>
    public void OnClicked_BackButton()
    {
        if (buttonData01 != null && buttonData01.isBackAction)
        {
            OnClicked(buttonData01);
        }
        else if (buttonData02 != null && buttonData02.isBackAction)
        {
            OnClicked(buttonData02);
        }
    }

    void OnClicked(MainUIGeneralPopup_ButtonData buttonData)
    {
        MainUIPopUp popup = GetComponentInParent<MainUIPopUp>();
        if (buttonData.isDelayClick && popup != null && popup.isBusy)
        {
            return;
        }

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

        if (buttonData.onClicked != null)
        {
            buttonData.onClicked();
        }
        if (buttonData.isDismissPopup && popup != null)
        {
            popup.Unregister();
        }
    }
}
