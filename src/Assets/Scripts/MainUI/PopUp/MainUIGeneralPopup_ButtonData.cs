using System;

/// <summary>
/// A popup's button: its text (a text key), what a click does, whether the click also closes the popup,
/// whether the back button clicks it, and its look
/// </summary>
public class MainUIGeneralPopup_ButtonData
{
    public enum Style
    {
        NORMAL,
        DARK,
        COLORFUL,
    }

    public string text = "OK";
    public Action onClicked;
    public bool isDismissPopup = true;
    public bool isBackAction = false;
    public bool isDelayClick = true;
    public Style style = Style.NORMAL;

    public MainUIGeneralPopup_ButtonData()
    {
    }

    public MainUIGeneralPopup_ButtonData(Action onClicked, bool isDismissPopup = true)
    {
        this.onClicked = onClicked;
        this.isDismissPopup = isDismissPopup;
    }

    public MainUIGeneralPopup_ButtonData(string text, Action onClicked, bool isDismissPopup = true)
    {
        this.text = text;
        this.onClicked = onClicked;
        this.isDismissPopup = isDismissPopup;
    }

    public MainUIGeneralPopup_ButtonData SetBackAction(bool isBackAction = true)
    {
        this.isBackAction = isBackAction;
        return this;
    }

    public MainUIGeneralPopup_ButtonData SetButtonStyle(Style style)
    {
        this.style = style;
        return this;
    }

    /// <summary>
    /// A delayed click waits while the popup is still coming in or going away
    /// </summary>
    public MainUIGeneralPopup_ButtonData SetDelayClick(bool isDelayClick)
    {
        this.isDelayClick = isDelayClick;
        return this;
    }
}
