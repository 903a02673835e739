/*
 * The friend list page. It shows a title with "friends/slots", sets up the shared friend scroll
 * view and refreshes it. Tapping an entry passes its FriendData to UIFriendFav and opens that
 * popup. UpdateScroll is public so UIFriendFav can refresh the list after a deletion, and the
 * sorting popup calls it back.
 */
using UnityEngine;

public class UIFriendList : MainUI
{
    private UIFriendScrollView uIFriendScrollView;

    protected override void Awake()
    {
        base.Awake();
        titleString = StringDefine.TITLE_FRIEND_LIST;
        uIFriendScrollView = uIController.uIFriendScrollView;
    }

    public override void Show()
    {
        // The count text has the form "friends/slot capacity", for example "12/50".
        // updateSlotCountLabel writes the same string again.
        uIController.showTitle(titleString, OnClickOrder, ServerConnection.GetInstance().NumberOfFriends() + "/" + GlobalData.GetInstance().playerProfile.friendSlot);
        updateSlotCountLabel();

        uIFriendScrollView.SetUp(OnClickListIcon, 12f, 643f, 690f, -53.618f, -128f);
        // The scroll view is set up and filled before it is activated and shown.
        UpdateScroll();
        uIFriendScrollView.gameObject.SetActive(true);
        uIFriendScrollView.Show();
    }

    public override void Hide()
    {
        uIFriendScrollView.Hide();
        uIFriendScrollView.gameObject.SetActive(false);
        base.Hide();
    }

    public override void onClickBack()
    {
        uIController.PageShow(MainUIController.MainUIPage.SOCIAL);        
    }

    public void updateSlotCountLabel()
    {
        uIController.uITitle.setCountText(ServerConnection.GetInstance().NumberOfFriends() + "/" + GlobalData.GetInstance().playerProfile.friendSlot);
    }

    public void OnClickListIcon(FriendSlot friendSlot, FriendData friendData)
    {

        // setup has to run before ShowFriendFav, because the popup's Show reads the stored data.
        uIController.uIFriendFav.setup(friendData);
        uIController.ShowFriendFav();

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/character_weapon_select");
    }

    #region Scroll
    public void UpdateScroll(bool updateList = false)
    {
        // The saved order is stored as a string, so int.Parse throws if it is not numeric.
        updateOrderLabel((UIDefine.ListOrder)(int.Parse(GlobalData.GetInstance().gameSetting.friendOrder)));

        // Only a true argument rebuilds the order of the friend data. The default just refreshes
        // slot status and icons.
        if (updateList)
        {
            uIFriendScrollView.UpdateFriendDataByOrder();
        }

        uIFriendScrollView.UpdateSlotStatus();
        uIFriendScrollView.UpdateAllIcon();

        updateSlotCountLabel();
    }
    #endregion

    #region Sorting
    public void OnClickOrder()
    {
        // UpdateScroll is handed to the sorting popup as its callback.
        uIController.showSortingPopup(UISortingPopup.SortingType.FRIEND, UpdateScroll);
    }

    public void updateOrderLabel(UIDefine.ListOrder listOrder)
    {
        uIController.uITitle.setSortingButtonText(listOrder);
    }
    #endregion
}
