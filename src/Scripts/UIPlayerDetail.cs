/*
 * Shows the player profile page. On Show it takes the first hero of the last-used team and asks
 * the server to download that hero's profile art, with setup as the callback. When that callback
 * reports success, it fills the labels, the experience bar and the character picture, then shows
 * the content. The nickname popup is built on its first opening, and the nickNameSetup flag stops
 * that from repeating until the page is shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPlayerDetail : MainUI
{
    /// <summary>
    /// Base offset of the character picture, added to the per-hero casual offset in setup.
    /// </summary>
    private const float CHAR_X = -199.6f;
    private const float CHAR_Y = -135.45f;
    /// <summary>
    /// First slot's y position and the step between slots; the negative step stacks slots downward,
    /// e.g. slot 2 sits at 141.6 - 120 = 21.6.
    /// </summary>
    private const float SLOT_Y = 141.6f;
    private const float SLOT_H = -60.0f;
    
    public Text nameLabel;
    public Text idLabel;
    public Text levelLabel;
    public Text nextExpLabel;
    public Transform expBar;
    public GameObject nickNamePopup;
    public Image character;
    
    public NickNameSlot selectedNickName;
    
    public Text nickNameLabel;
    public GameObject content;

    private bool nickNameSetup;
    private BagHeroes bagHero;
    private List<TitleData> titleDataList;
    
    protected override void Awake()
    {
        base.Awake();
        this.titleString = StringDefine.TITLE_PROFILE;
    }
    
    public override void Show()
    {
        base.Show();
        
        // The last team setting, cast to int, indexes the team list, and that team's first hero is
        // the one displayed.
        bagHero = ServerConnection.GetInstance().GetTeamList()[(int)GlobalData.GetInstance().gameSetting.lastTeam].heroes[0];
        
        this.downloadAsset();
        // Clearing the flag makes the next popup opening rebuild the slots from a fresh title
        // list.
        nickNameSetup = false;
    }
    
    public override void Hide()
    {        
        base.Hide();
        this.content.SetActive(false);
    }
    
    public override void onClickBack()
    {        
        this.uIController.PageShow(MainUIController.MainUIPage.MENU, true);
    }

    public void onClickNickName(NickNameSlot slot)
    {
    }

    public void onClickNickNameConfirm()
    {
        nickNamePopup.SetActive(false);
    }
    
    public void onClickChangeName()
    {
        this.uIController.ShowChangeNamePopup();
    }

    public void onClickChangeNickName()
    {
        if (!nickNameSetup)
        {
            this.setupNickNamePopup();
        }
        nickNamePopup.SetActive(true);
    }
    
    private void downloadAsset()
    {
        List<int> cardNoList = new List<int>();
        cardNoList.Add(bagHero.cardNo);
        
        // The loading overlay is shown only when this returns true; setup hides it again.
        bool isDownload = ServerConnection.GetInstance().DownloadCharacterProfile(cardNoList, setup);
        if (isDownload)
        {
            UIController.getInstance().showLoading();
        }
    }

    private void setup(bool downloadSuccess)
    {
        // On failure the content stays inactive, so the page shows no profile data.
        if (!downloadSuccess)
        {
            UIController.getInstance().hideLoading();
            return;
        }
        UIController.getInstance().hideLoading();
        
        PlayerProfile profile = GlobalData.GetInstance().playerProfile;
    
        this.nameLabel.text = profile.username;
        this.idLabel.text = profile.userId + string.Empty; 
        this.levelLabel.text = profile.currentLevel + string.Empty;
        // The ratio is clamped to 0..1 to drive the bar's x scale, e.g. 30 of 120 exp gives 0.25.
        float expRatio = ((float)profile.currentExp / (float)profile.nextExp);
        expRatio = expRatio < 0.0f ? 0.0f : expRatio;
        expRatio = expRatio > 1.0f ? 1.0f : expRatio;
        
        expBar.transform.localScale = new Vector3(expRatio, 1.0f, 1.0f);
        // Remaining exp is floored at 0, e.g. 120 - 30 = 90.
        float nextExp = (int)profile.nextExp - (int)profile.currentExp;
        nextExp = nextExp < 0.0f ? 0.0f : nextExp;
        nextExpLabel.text = string.Empty + nextExp;
        
        int defPicID = bagHero.cardNo;
        int casualPicID = bagHero.cardID;
        
        this.character.sprite = UIResource.GetHeroProfilePicSprite(defPicID);    
        character.SetNativeSize();
        Vector3 casualData = (Vector3)UIResource.GetInstance().getHeroProfileCasualData(casualPicID);
        // The casual x is negated before CHAR_X is added, e.g. x = 10 gives -209.6.
        character.transform.localPosition = new Vector3(-casualData.x + CHAR_X, casualData.y + CHAR_Y, casualData.z);
        this.nickNameLabel.text = profile.nickname;
        this.content.SetActive(true);
    }
    
    public void updateNickNameLabel()
    {
    }
    
    private void setupNickNamePopup()
    {
        nickNameSetup = true;
        titleDataList = ServerConnection.GetInstance().GetTitleList();
        for (int i = 0; i < titleDataList.Count; i++)
        {
            // Titles beyond the existing slots get a clone of slot 0 under the same parent and
            // scale, so at least one slot must be assigned.
            if (i >= this.nickNameSlot.Count)
            {
                NickNameSlot slot = Instantiate(this.nickNameSlot[0]) as NickNameSlot;
                slot.transform.SetParent(this.nickNameSlot[0].transform.parent);
                slot.transform.localScale = this.nickNameSlot[0].transform.localScale;
                this.nickNameSlot.Add(slot);
            }
            
            this.nickNameSlot[i].setup(titleDataList[i]);
            this.nickNameSlot[i].transform.localPosition = new Vector3(0.0f, SLOT_Y + i * SLOT_H, 0.0f);
        }
    }

    public void updateName()
    {
        this.nameLabel.text = GlobalData.GetInstance().playerProfile.username;
    }

    /// <summary>
    /// Slot 0 serves as the template; setupNickNamePopup appends clones to this list.
    /// </summary>
    public List<NickNameSlot> nickNameSlot;
}
