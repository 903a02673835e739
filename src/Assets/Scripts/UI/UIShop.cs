/*
 * Shop hub page that shows six sub-shop buttons in the menu scroll and opens each sub-shop after
 * its asset is downloaded. Each button stores its target page in called; downloadAsset looks up an
 * asset id for that page, and downloadAssetCallback switches on the same field to open the page.
 * The diamond entry and the starter kit button both fetch the IAP list and share loadIAPCallback.
 * There, toBuyDiamond chooses between the diamond page and the starter kit popup, and
 * canBuyStarterKit, set by updateStarterKitButton, decides whether the starter kit entry is taken
 * out of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UIShop : MainUI
{
    /// <summary>
    /// Needs at least six sprites; Awake reads indices 0 through 5 in menu order.
    /// </summary>
    public List<Sprite> iconList;
    public GameObject starterKitButton;

    /// <summary>
    /// Sub-page chosen by the last menu click; both downloadAsset and downloadAssetCallback read
    /// it, so a second click before the callback returns changes where the first click lands.
    /// </summary>
    private MainUIController.MainUIPage called;

    private List<UIMenuScroll.MenuButtonData> menuButtonData;

    private bool canBuyStarterKit;
    /// <summary>
    /// True when the IAP list was requested from the diamond menu entry, false when it was
    /// requested from the starter kit button.
    /// </summary>
    private bool toBuyDiamond;   

    protected override void Awake()
	{
		base.Awake();
        titleString = StringDefine.TITLE_SHOP;

        // The order of entries fixes which icon goes with which button: lucky bag, candy, store,
        // diamond, coin, slot.
        menuButtonData = new List<UIMenuScroll.MenuButtonData>();
        menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[0], StringDefine.TITLE_LUCKY_BAG, onClickLuckyBag, "", "Sounds/SFX Master/ogg/UI/General/shop_door_bell"));
        menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[1], StringDefine.TITLE_CANDY_SHOP, onClickCandy, "", "Sounds/SFX Master/ogg/UI/General/shop_door_bell"));
        menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[2], StringDefine.TITLE_STORE, onClickStore, "", "Sounds/SFX Master/ogg/UI/General/shop_door_bell"));
        menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[3], StringDefine.TITLE_BUY_DIAMOND, onClickDiamond, "", "Sounds/SFX Master/ogg/UI/General/shop_door_bell"));
        menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[4], StringDefine.TITLE_BUY_COIN, onClickBuyCoin, "", "Sounds/SFX Master/ogg/UI/General/shop_door_bell"));
        menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[5], StringDefine.TITLE_BUY_SLOT, onClickBuySlot, "", "Sounds/SFX Master/ogg/UI/General/shop_door_bell"));
    }
	
	public override void Show()
	{
        base.Show();

        uIController.showMenuScroll(menuButtonData);

        uIController.playTutorial();

        //update shop contents
        ServerConnection.GetInstance().GetShops();

        AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Bee Music");
        // Updates starter kit visibility from the locally cached IAP list each time the page
        // opens.
        updateStarterKitButton();
    }
	
	public override void Hide()
	{
        // Shop music keeps playing when moving into one of the six sub-shops; any other
        // destination switches back to the main UI music.
        if (uIController.nextPage != MainUIController.MainUIPage.SHOPBUYCOIN
            && uIController.nextPage != MainUIController.MainUIPage.SHOPBUYDIAMOND
            && uIController.nextPage != MainUIController.MainUIPage.SHOPBUYSLOT
            && uIController.nextPage != MainUIController.MainUIPage.SHOPCANDY
            && uIController.nextPage != MainUIController.MainUIPage.SHOPLUCKYBAG
            && uIController.nextPage != MainUIController.MainUIPage.SHOPSTORE)
        {
            AudioController.PlayBGM("Sounds/SFX Master/ogg/Music/Heroes Flick Main UI Music");
        }

        uIController.hideMenuScroll();
        base.Hide();
	}
	
	public override void onClickBack()
	{
		uIController.PageShow(MainUIController.MainUIPage.MAIN);
	}

    /*===================================
    * Candy button
    *====================================*/
    public void onClickCandy()
    {
        called = MainUIController.MainUIPage.SHOPCANDY;

        downloadAsset();
    }

    private void candy()
    {
        uIController.PageShow(MainUIController.MainUIPage.SHOPCANDY, true);
    }

    /*===================================
    * Diamond button
    *====================================*/
    public void onClickDiamond()
    {
        // Set before downloading so that loadIAPCallback later opens the diamond page rather than
        // the starter kit popup.
        toBuyDiamond = true;

        called = MainUIController.MainUIPage.SHOPBUYDIAMOND;

        downloadAsset();
    }

    private void diamond()
    {
        // The listener is found by the method name string, so renaming loadIAPCallback stops the
        // reply from reaching it.
        EventManager.GetInstance().addEventListener(ServerEvent.IAP_LIST.ToString(), gameObject, "loadIAPCallback");
        ServerConnection.GetInstance().GetIAPList();
    }

    /*===================================
    * Lucky bag button
    *====================================*/
    public void onClickLuckyBag()
    {
        called = MainUIController.MainUIPage.SHOPLUCKYBAG;

        downloadAsset();
    }

    private void luckyBag()
    {
        uIController.PageShow(MainUIController.MainUIPage.SHOPLUCKYBAG, true);
    }

    /*===================================
    * Buy Coin button
    *====================================*/
    public void onClickBuyCoin()
    {
        called = MainUIController.MainUIPage.SHOPBUYCOIN;

        downloadAsset();
    }

    private void coin()
    {
        uIController.PageShow(MainUIController.MainUIPage.SHOPBUYCOIN, true);
    }

    /*===================================
    * Store button
    *====================================*/
    public void onClickStore()
    {
        called = MainUIController.MainUIPage.SHOPSTORE;

        downloadAsset();
    }

    private void store()
    {
        uIController.PageShow(MainUIController.MainUIPage.SHOPSTORE, true);
    }

    /*===================================
    * Buy Slot button
    *====================================*/
    public void onClickBuySlot()
    {
        called = MainUIController.MainUIPage.SHOPBUYSLOT;

        downloadAsset();
    }

    private void buySlot()
    {
        uIController.PageShow(MainUIController.MainUIPage.SHOPBUYSLOT, true);
    }

    public void loadIAPCallback(ServerEvent e)
    {
        if (e.result == ServerEvent.ServerResultCode.SUCCESS)
        {
            List<IAPDataContent> returnList = (List<IAPDataContent>)e.arguments["result"];

            IAPDataContent starterKitContent = null;
            // When the starter kit can be bought, it is taken out of the list so it does not
            // appear among the diamond packs; the removed entry is kept for the popup path.
            if (canBuyStarterKit)
            {
                foreach (IAPDataContent content in returnList)
                {
                    if (content.productID.CompareTo("com.seldenia.heroesflick.starterkit") == 0)
                    {
                        starterKitContent = content;
                        break;
                    }
                } 

                returnList.Remove(starterKitContent);
            }

            if (toBuyDiamond)
            {
                // Each IAP entry is wrapped in a UIIAPData before the diamond page receives the
                // list.
                uIController.uIShopBuyDiamond.setIAPData(returnList.ConvertAll(x => new UIIAPData(x)));
                uIController.PageShow(MainUIController.MainUIPage.SHOPBUYDIAMOND, true);
            }
            else
            {
                uIController.ShowStarterKitPopup(starterKitContent);
            }

            // Clears every listener registered on this game object, so the next request must
            // register loadIAPCallback again, as diamond and onClickStarterKit do.
            EventManager.RemoveAllEventListeners(gameObject);
        }
        else
        {
            //show error popup
            uIController.showErrorPopup(e.error);
        }
    }

    public void onClickStarterKit()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

        // called is set to the diamond page, but no asset download runs here; the IAP list is
        // requested directly.
        called = MainUIController.MainUIPage.SHOPBUYDIAMOND;
        toBuyDiamond = false;

        EventManager.GetInstance().addEventListener(ServerEvent.IAP_LIST.ToString(), gameObject, "loadIAPCallback");
        ServerConnection.GetInstance().GetIAPList();
    }

    public void updateStarterKitButton()
    {
        // Starts false so the button stays hidden unless the starter kit product appears in the
        // local list.
        canBuyStarterKit = false;

        foreach (IAPDataContent content in ServerConnection.GetInstance().GetLocalIAPList())
        {
            if (content.productID.CompareTo("com.seldenia.heroesflick.starterkit") == 0)
            {
                canBuyStarterKit = true;
                break;
            }
        }

        starterKitButton.SetActive(canBuyStarterKit);
    }

    /*==================================
    * Download Character profile 
    * ==================================*/
    private void downloadAsset()
    {
        // Each sub-shop page maps to its own asset id, which is sent as a one-element list.
        int assetId = 0;

        switch (called)
        {
            case MainUIController.MainUIPage.SHOPBUYCOIN:
                assetId = 273;
                break;
            case MainUIController.MainUIPage.SHOPBUYDIAMOND:
                assetId = 272;
                break;
            case MainUIController.MainUIPage.SHOPBUYSLOT:
                assetId = 271;
                break;
            case MainUIController.MainUIPage.SHOPCANDY:
                assetId = 274;
                break;
            case MainUIController.MainUIPage.SHOPLUCKYBAG:
                assetId = 270;
                break;
            case MainUIController.MainUIPage.SHOPSTORE:
                assetId = 269;
                break;
            default:
                break;
        }

        List<int> idList = new List<int>();
        idList.Add(assetId);

        // DownloadCharacterProfile reports whether a new download started, and the loading
        // indicator is shown only in that case.
        bool newDownload = ServerConnection.GetInstance().DownloadCharacterProfile(idList, downloadAssetCallback);

        if (newDownload)
            UIController.getInstance().showLoading();
    }

    private void downloadAssetCallback(bool isSuccess)
    {
        // Loading is hidden on both outcomes; on failure no page opens and the shop stays as it
        // is.
        if (isSuccess)
        {
            uIController.hideLoading();

            // Dispatches on the page stored by the click; diamond fetches the IAP list instead of
            // opening a page directly.
            switch (called)
            {
                case MainUIController.MainUIPage.SHOPBUYCOIN:
                    coin();
                    break;
                case MainUIController.MainUIPage.SHOPBUYDIAMOND:
                    diamond();
                    break;
                case MainUIController.MainUIPage.SHOPBUYSLOT:
                    buySlot();
                    break;
                case MainUIController.MainUIPage.SHOPCANDY:
                    candy();
                    break;
                case MainUIController.MainUIPage.SHOPLUCKYBAG:
                    luckyBag();
                    break;
                case MainUIController.MainUIPage.SHOPSTORE:
                    store();
                    break;
                default:
                    break;
            }
        }
        else
        {
            uIController.hideLoading();
        }
    }
}
