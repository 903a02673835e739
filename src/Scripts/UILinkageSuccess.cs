/*
 * Shows which kind of account the player is linked with and its account ID. Both are read from the
 * server connection's user account each time the page is shown, so the labels follow any linkage
 * made since the page was created.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILinkageSuccess : MainUI
{  
    public Text linkageTypeLabel;
    public Text linkageIdLabel;
    protected override void Awake() 
    {
        base.Awake();  
        this.titleString = StringDefine.TITLE_LINKAGE;     
        EventManager.GetInstance().addEventListener(ServerEvent.LINKAGE.ToString(), this.gameObject, "LinkCallback");      
    } 

    public override void Show()
    {
        base.Show();
        
        UserAccountData data = ServerConnection.GetInstance().GetUserAccount();
        this.linkageTypeLabel.text = getLinkageTypeString(data.type);
        this.linkageIdLabel.text = data.accountID;
    }
    
    public override void Hide()
    {              
        base.Hide();
    }
    
    public override void onClickBack()
    {                    
        this.uIController.PageShow(MainUIController.MainUIPage.MENU, true);
    }

    /// <summary>
    /// Maps the account type to a display label; a type without a case, such as a guest account,
    /// gets an empty label.
    /// </summary>
    private string getLinkageTypeString(UserAccountData.UserAccountType type)
    {
        switch(type)
        {
            case UserAccountData.UserAccountType.EMAIL:
                return "Email";
                
            case UserAccountData.UserAccountType.FACEBOOK:
                return "Facebook";
                
            case UserAccountData.UserAccountType.GOOGLE:
                return "Google+";
                
            case UserAccountData.UserAccountType.SINA:
                return "新浪";
                
            case UserAccountData.UserAccountType.TENCENT:
                return "滕訊";
                
            default:
                return string.Empty;
        }
    }
}
