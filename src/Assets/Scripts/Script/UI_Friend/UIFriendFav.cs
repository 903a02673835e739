/*
 * A popup showing one friend's hero icon, name and level. setup must store the FriendData before
 * Show reads it. Touches on the hero slot are tracked across events: vertical movement adds up
 * into a drag distance, and a hold of over 0.5 seconds that is not a drag opens the hero profile.
 * Deleting a friend takes three steps: a confirm alert, then a FRIEND_DELETE listener is
 * registered and the request sent, then the server's reply refreshes the friend list and closes
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFriendFav : UIPopup
{
    public HeroSlot heroSlot;
    public Text favButtonLabel;
    public Button deleteButton;
    public Text nameLabel;
    public Text levelLabel;

    private FriendData friendData;
    private MainUIController mainUIController;
    private bool isFav;
    private bool dragged;
    /// <summary>
    /// -0.01f marks that no touch is being tracked; OnClickHero checks for this value on lastTouchY
    /// to start a new gesture.
    /// </summary>
    private float draggedDis = -0.01f;
    private float lastTouchY = -0.01f;

    /// <summary>
    /// Total vertical movement, in touch-position units, above which a touch counts as a drag.
    /// </summary>
    private float CHECK_DRAG_DIS = 20f;
    private float PADDINGY = -138f;

    protected override void Awake()
    {
        mainUIController = UIController.getInstance() as MainUIController;
        heroSlot.button.viewCamera = mainUIController.mCamera;
    }

    /// <summary>
    /// Needs setup to have run first, or friendData is null and the first line throws.
    /// </summary>
    public override void Show()
    {
        heroSlot.bg.sprite = UIResource.GetRankBgSprite(friendData.rarity);
        heroSlot.charIcon.sprite = UIResource.GetHeroIconSprite(friendData.cardNo);
        heroSlot.elementIcon.sprite = UIResource.GetElementIconSprite(friendData.element);

        nameLabel.text = friendData.friendName;
        levelLabel.text = friendData.level + string.Empty;
    }

    public override void Hide()
    {
    }

    public void onClickBack()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_back_button");
        mainUIController.HideFriendFav();
    }

    public void setup(FriendData friendData)
    {
        this.friendData = friendData;
    }

    public void onClickDetail()
    {
        mainUIController.ShowHeroProfile(friendData, false, true, false, true);
    }

    public void OnClickHero(tk2dButton sender)
    {
        // Does nothing during a fade or while more than one finger is down.
        if (mainUIController.fading || Common.GetTouchCount() > 1)
        {
            return;
        }

        // A new gesture starts on a DOWN event, or when nothing is tracked yet. It clears the drag
        // state and records the starting Y.
        if (lastTouchY == -0.01f || sender.touchEvent == tk2dButton.TouchEvent.DOWN)
        {
            draggedDis = -0.01f;
            lastTouchY = -0.01f;
            dragged = false;
            lastTouchY = Common.GetTouchPosition(0).y;
        }
        else
        {
            float curTouchY = Common.GetTouchPosition(0).y;
            // Adds the absolute Y change since the last event. Starting at y=100 and moving to 112
            // and then to 90 gives 12 + 22 = 34, which passes 20, so the touch becomes a drag.
            float tempDis = curTouchY - lastTouchY;
            tempDis = tempDis < 0 ? tempDis * -1 : tempDis;
            lastTouchY = curTouchY;
            draggedDis += tempDis;
            if (draggedDis > CHECK_DRAG_DIS)
            {
                dragged = true;
            }
        }

        switch (sender.touchEvent)
        {
            case tk2dButton.TouchEvent.HOLD:
                if (!sender.touchOutside && !dragged && sender.holdTime > 0.5f)
                {
                    sender.SetDisableOne();
                    mainUIController.ShowHeroProfile(friendData, false, true, false, true);
                }
                break;
            case tk2dButton.TouchEvent.UP:
                if (!sender.touchOutside && !dragged)
                {
                    if (sender.holdTime < 0.5f)
                    {
                    }
                    
                }
                // Clears tracking on release so the next touch starts a fresh gesture.
                draggedDis = -0.01f;
                lastTouchY = -0.01f;
                dragged = false;
                break;
        }
    }

    public void onClickDel()
    {
        // removeFriendConfirmCallback is the last callback argument, and the one before it is
        // null.
        mainUIController.showAlertPopup(StringDefine.ALERT_DELETE_FRIEND, StringDefine.NO, StringDefine.YES, null, removeFriendConfirmCallback);
    }

    public void removeFriendConfirmCallback()
    {
        // The listener is registered before the request is sent, so the reply has a handler. It is
        // found by the method-name string, so renaming removeFriendCallback breaks it.
        EventManager.GetInstance().addEventListener(ServerEvent.FRIEND_DELETE.ToString(), this.gameObject, "removeFriendCallback");
        ServerConnection.GetInstance().DeleteFriend(friendData.userID);
    }

    public void removeFriendCallback(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            // Passing true re-sorts the friend data before the list redraws. Then the count label
            // is updated.
            mainUIController.uIFriendList.UpdateScroll(true);
            mainUIController.uIFriendList.updateSlotCountLabel();
            mainUIController.HideFriendFav();
        }
        else
        {
            mainUIController.showErrorPopup(e.error);
        }
    }
}
