/*
 * Account-linking page. The Facebook and Google buttons hand linkage straight to the server
 * connection, while the email form is checked here before the email and password are sent.
 * Facebook results reach LinkCallback through a listener set in Awake, and email results through
 * one set just before the request. The event manager finds the handler by its method name, so
 * renaming LinkCallback would cut both off. A success alert leads on to the linkage-success page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILinkage : MainUI
{  
    public InputField emailField;
    public InputField passwordField;
    public InputField confirmField;
    protected override void Awake() 
    {
        base.Awake();  
        this.titleString = StringDefine.TITLE_LINKAGE;
        EventManager.GetInstance().addEventListener(ServerEvent.FB_LINKAGE.ToString(), this.gameObject, "LinkCallback");     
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

    public void onClickLinkFacbook()
    {              
        ServerConnection.GetInstance().WebCallFBLinkage();     
    }

    public void onClickLinkGoogle()
    {              
        ServerConnection.GetInstance().WebCallGoogleLinkage();     
    }
    
    public void onClickLink()
    {
        string email = emailField.text;
        string password = passwordField.text;
        string confirm = confirmField.text;
        // Checks run in order and the first failure shows its alert and returns, so a bad email is
        // reported even when the passwords also differ.
        if (!Common.IsEmail(email))
        {
            uIController.showAlertPopup(StringDefine.ALERT_LINKAGE_NOT_EMAIL, StringDefine.OK, null, string.Empty);
            return;
        }
        else if (password.CompareTo(confirm) != 0)
        {
            uIController.showAlertPopup(StringDefine.ALERT_LINKAGE_PW_WRONG, StringDefine.OK, null, string.Empty);
            return;
        }

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        EventManager.GetInstance().addEventListener(ServerEvent.LINKAGE.ToString(), this.gameObject, "LinkCallback");
        // confirm is sent in place of password; past the check above the two strings compare
        // equal.
        ServerConnection.GetInstance().AccountLinkage(email, confirm);
    }
    
    private void LinkCallback(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            uIController.showAlertPopup(StringDefine.ALERT_LINKAGE_SUCCESS, StringDefine.OK, linkageSuccessPopupCallback, string.Empty);            
        }
        else if(e.error.errorCode == 3001)
        {
            ServerConnection.GetInstance().DestroyRequest(e.request);
            uIController.showAlertPopup(StringDefine.ALERT_FB_LINKAGE_FAILED, StringDefine.OK, null, string.Empty);      
        }
        else if (e.error.errorCode == 3003)
        {
            ServerConnection.GetInstance().DestroyRequest(e.request);
            uIController.showAlertPopup(StringDefine.ALERT_LINKAGE_ID_USED, StringDefine.OK, null, string.Empty);      
        }
        else
        {            
            uIController.showErrorPopup(e.error, null, null);
        }
    }

    public void linkageSuccessPopupCallback()
    {        
        uIController.PageShow(MainUIController.MainUIPage.LINKAGESUCCESS, true);
    }
}
