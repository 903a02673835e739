/*
 * Terms page that sets its title on Awake and returns to the menu page when back is pressed.
 */
using UnityEngine;

public class UITerms : MainUI
{

    protected override void Awake()
    {
        base.Awake();
        this.titleString = StringDefine.TITLE_TERMS;
    }

    public override void Show()
    {
        base.Show();

    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void onClickBack()
    {
        this.uIController.PageShow(MainUIController.MainUIPage.MENU, true);
    }
}
