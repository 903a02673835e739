using UnityEngine.UI;

/// <summary>
/// The title on top of a general popup
/// </summary>
public class MainUIGeneralPopup_TitlePanel : iMono
{
    public Text title_Label;

    public void Setup(string title)
    {
        title_Label.text = Translate.T(title);
    }
}
