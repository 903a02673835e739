/// <summary>
/// What a general popup (MainUIPopUpController.Show) says and its one or two buttons
/// </summary>
public class MainUIPopupData
{
    public string message;
    public string title;
    public MainUIGeneralPopup_ButtonData button01;
    public MainUIGeneralPopup_ButtonData button02;

    public MainUIPopupData(string message)
    {
        this.message = message;
    }

    public void SetButton01(MainUIGeneralPopup_ButtonData buttonData)
    {
        button01 = buttonData;
    }

    public void SetButton02(MainUIGeneralPopup_ButtonData buttonData)
    {
        button02 = buttonData;
    }
}
