/*
 * A ScriptableObject asset that holds UI configuration: animation curves, pass-through app setting
 * versions, per-asset wallet display data, UI prefab references, and factory methods that
 * instantiate those prefabs. Callers reach it through GetInstance, which loads the asset from
 * Resources on the first call and then runs Init. Most factory methods create popups through
 * iMono.InstantiateAtStaging or attach child panels under a given RectTransform through
 * iMono.InstantiateAt. Wallet lookups by asset type share a lazily built dictionary that
 * ClearCache drops, while lookups by currency type scan the array every time.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUIConfig : ScriptableObject
{
    #region INSTANCE

    // singleton - use as MainUIConfig.GetInstance()..
    static MainUIConfig __instance;
    public static MainUIConfig GetInstance()
    {
        // Unity's overloaded == also treats a destroyed asset as null, so an unloaded instance is
        // loaded again and Init runs again.
        if (__instance == null)
        {
            // Needs an asset named MainUIConfig of this type inside a Resources folder; the Init
            // call on the next line assumes the load found one.
            __instance = Resources.Load<MainUIConfig>("MainUIConfig");
            __instance.Init();
        }
        return __instance;
    }

    /// <summary>
    /// Serializable so Unity stores these curves inside the asset and shows them in the inspector;
    /// nothing in this class reads them.
    /// </summary>
    [System.Serializable]
    public class CurveData
    {
        public AnimationCurve islandObjectScale;
        public AnimationCurve islandObjectPositionX;
        public AnimationCurve islandObjectPositionY;
        public AnimationCurve islandObjectAlpha;
    }
    public CurveData curveData;

    /// <summary>
    /// Both version properties read and write straight through to appSetting, so they need
    /// appSetting to be assigned. A value set at runtime goes into that shared object, so later
    /// readers see it.
    /// </summary>
    public string clientRouteVersion
    {
        get { return appSetting.clientRouteVersion; }
        set { appSetting.clientRouteVersion = value; }
    }

    public int serverConfigVersion
    {
        get { return appSetting.serverConfigVersion; }
        set { appSetting.serverConfigVersion = value; }
    }

    /// <summary>
    /// GetInstance runs this once after each load; it currently does nothing.
    /// </summary>
    public void Init()
    {
    }
    #endregion

    #region SETTING

    /// <summary>
    /// Inspector entry that ties one UserAsset.Type to its display keys, sprites and related
    /// currency and reward types.
    /// </summary>
    [System.Serializable]
    public class WalletData
    {
        /// <summary>
        /// The "UNDEFINED" defaults show up in the fallback object that GetWalletData returns for
        /// an unknown asset type.
        /// </summary>
        public string translationKey = "UNDEFINED";
        public string descriptionTranslationKey = "UNDEFINED";
        public string rewardTypeName = "UNDEFINED";
        public string currencyTypeName = "UNDEFINED";
        public Sprite userAssetSprite;
        public Sprite userAssetPluralSprite;

        public UserAsset.Type userAssetType;
        /// <summary>
        /// These defaults also apply to that fallback object and to entries newly added in the
        /// inspector.
        /// </summary>
        public UserAsset.QuantityValueType quantityValueType = UserAsset.QuantityValueType.VALUE_1;
        public UserAsset.TypeTitleType typeTitleType = UserAsset.TypeTitleType.CONSUMABLE;
        public UserDefine.CurrencyType currencyType;
        public Stage.RewardType rewardType;
        public UserAsset.PrefixSuffixType prefixSuffixType;
        public bool isMatchResultReturnServerDirectly;
    }
    [SerializeField] public GameConfig_AppSetting appSetting;
    /// <summary>
    /// Searched by both GetWalletData overloads. Null entries are skipped, and when several entries
    /// share a userAssetType or currencyType, the one with the lowest index wins.
    /// </summary>
    [SerializeField] public WalletData[] walletDatas;
    [SerializeField] public UserAsset.Type[] userInfoDisplayAssets;
    [SerializeField] public UserAsset.Type[] userInfoDisplayBattleItems;
    [SerializeField] public GameConfig_CanvasSetting canvasSetting;
    [SerializeField] public GameConfig_StreamingAssets streammingAssets;
    [SerializeField] public GameConfig_SortingSetting sortingSetting;
    [SerializeField] public GameConfig_PreloadResources preloadResources = null;
    [SerializeField] public TextAsset uiDialogueData;
    #endregion

    #region UIRESOURCES

    public UIResource mainUIResources;
    public GameObject mainUITitleBar_GO;
    public GameObject mainUICountPanel_GO;
    public GameObject mainUIAssetPanel_GO;
    public GameObject mainUICanvasSubPanelControl_GO;
    public GameObject mainUISorting_GO;
    public GameObject mainUIStageInfoPopup_GO;
    public GameObject mainUIRewardPopup_GO;
    public GameObject MainUILootPopup_GO;
    public GameObject mainUIOptionPickerPopup_GO;
    public GameObject mainUIGeneralPopup_GO;
    public GameObject mainUIGeneralPopup_Button_GO;
    public GameObject mainUIGeneralPopup_ButtonControl_GO;
    public GameObject mainUIGeneralPopup_titlePanel_GO;
    public GameObject mainUIGeneralPopup_assetPanel_GO;
    public GameObject mainUIGeneralPopup_currencyPanel_GO;
    public GameObject gachaDetailPopup_GO;
    public GameObject mainUIApRecoverPopup_GO;
    public GameObject mainUIStageTimeLimitRecoverPopup_GO;
    public GameObject gameUIStageInfoPopup_GO;
    public GameObject searchIslandPopup_GO;
    public GameObject explorerPopup_GO;
    public GameObject slotIcon_GO;
    public GameObject skillIcon_GO;
    public GameObject redDot_GO;
    public GameObject exploringBubble_GO;
    public GameObject verticalScrollCore_GO;
    public GameObject npcDialogue_GO;
    public GameObject iapPackagePopup_GO;
    public GameObject iapPackageLoginPopup_GO;
    public GameObject iapBonusPopup_GO;
    public GameObject stageCleanPopup_GO;
    public GameObject mainUIEquipmentPopup_GO;
    public GameObject mainUIHeroPopup_GO;
    public GameObject mainUIHeroProfilePopup_GO;
    public GameObject mainUIHeroCoin_GO;
    public GameObject mainUIItemPopup_GO;
    public GameObject mainUISkillPopup_GO;
    public GameObject friendDetailPopup_GO;
    public GameObject mainUILoginGiftPopup_GO;
    public GameObject mainUIAnnouncementPopup_GO;
    public GameObject userLevelUpPopup_GO;
    public GameObject mainUIChapterUnlockPopup_GO;

    public GameObject mainUINewMailPopup_GO;
    public GameObject mainUIMailPopup_GO;

    public GameObject mysteryResultPopup_GO;
    public GameObject equipmentMergeResultPopup_GO;

    public GameObject heroListContainer_GO;
    public GameObject equipmentListContainer_GO;

    public GameObject mainUIHomeTitlePanel_GO;

    public GameObject livClassroomPopup_GO;
    public GameObject livClassroomDialog_GO;
    public GameObject mainUIWebviewPopup_GO;
    public GameObject heroEvolutionCutscene_GO;
    public GameObject heroGetCutscene_GO;
    public GameObject mainUIDialoguePopup_GO;
    public GameObject mainUITickerPopup_GO;

    #endregion

    #region UICREATION

    /// <summary>
    /// Setup runs before the title bar is returned, so callers receive one already configured from
    /// setting.
    /// </summary>
    public MainUITitleBar GetTitleBar(MainUITitleBar.Setting setting)
    {
        MainUITitleBar titleBar = iMono.InstantiateAtStaging<MainUITitleBar>(mainUITitleBar_GO);
        titleBar.Setup(setting);
        return titleBar;
    }

    public UIStageInfo_PopUp GetStageInfoPopup()
    {
        return iMono.InstantiateAtStaging<UIStageInfo_PopUp>(mainUIStageInfoPopup_GO);
    }

    public UIStageInfo_InGame_PopUp GetStageInfoInGamePopup()
    {
        // Unlike most factories here, this uses plain Object.Instantiate with no parent.
        // GetComponent gives null if the prefab lacks the component.
        UIStageInfo_InGame_PopUp popup = Object.Instantiate(gameUIStageInfoPopup_GO).GetComponent<UIStageInfo_InGame_PopUp>();
        return popup;
    }

    public MainUISortingPopup GetSortingPopup()
    {
        return iMono.InstantiateAtStaging<MainUISortingPopup>(mainUISorting_GO);
    }

    public MainUIRewardPopup GetRewardPopup()
    {
        return iMono.InstantiateAtStaging<MainUIRewardPopup>(mainUIRewardPopup_GO);
    }

    public MainUIOptionPickerPopup GetOptionPickerPopup()
    {
        return iMono.InstantiateAtStaging<MainUIOptionPickerPopup>(mainUIOptionPickerPopup_GO);
    }

    public GachaDetailPopup GetGachaDetailPopup()
    {
        return iMono.InstantiateAtStaging<GachaDetailPopup>(gachaDetailPopup_GO);
    }

    public UIIapPackage_Popup GetIapPackagePopup()
    {
        return iMono.InstantiateAtStaging<UIIapPackage_Popup>(iapPackagePopup_GO);
    }

    public UIIapPackage_Login_Popup GetIapPackageLoginPopup()
    {
        return iMono.InstantiateAtStaging<UIIapPackage_Login_Popup>(iapPackageLoginPopup_GO);
    }

    public UIIapBonus_Popup GetIapBonusPopup()
    {
        return iMono.InstantiateAtStaging<UIIapBonus_Popup>(iapBonusPopup_GO);
    }

    public MainUIStageCleanPopup GetUIStageCleanPopup()
    {
        return iMono.InstantiateAtStaging<MainUIStageCleanPopup>(stageCleanPopup_GO);
    }

    public MainUIApRecoverPopup GetApRecoverPopup()
    {
        return iMono.InstantiateAtStaging<MainUIApRecoverPopup>(mainUIApRecoverPopup_GO);
    }

    public MainUIStageLimitRecoverPopup GetStageLimitRecoverPopup()
    {
        return iMono.InstantiateAtStaging<MainUIStageLimitRecoverPopup>(mainUIStageTimeLimitRecoverPopup_GO);
    }

    public MainUIGeneralPopup GetGeneralPopup()
    {
        return iMono.InstantiateAtStaging<MainUIGeneralPopup>(mainUIGeneralPopup_GO);
    }

    public MainUIGeneralPopup_ButtonControl GetGeneralPopupButtonControl(RectTransform parent_RT)
    {
        MainUIGeneralPopup_ButtonControl control = iMono.InstantiateAt<MainUIGeneralPopup_ButtonControl>(
            mainUIGeneralPopup_ButtonControl_GO, parent_RT, false);

        return control;
    }

    public MainUIGeneralPopup_TitlePanel GetGeneralPopupTitlePanel(RectTransform parent_RT)
    {
        MainUIGeneralPopup_TitlePanel panel = iMono.InstantiateAt<MainUIGeneralPopup_TitlePanel>(
            mainUIGeneralPopup_titlePanel_GO, parent_RT, false);

        // Resets the position after instantiation so the panel sits on its parent's anchor,
        // whatever position the prefab was saved with.
        panel.rectTransform.anchoredPosition = Vector2.zero;
        return panel;
    }

    public MainUIGeneralPopup_AssetPanel GetGeneralPopupAssetPanel(RectTransform parent_RT)
    {
        MainUIGeneralPopup_AssetPanel panel = iMono.InstantiateAt<MainUIGeneralPopup_AssetPanel>(
            mainUIGeneralPopup_assetPanel_GO, parent_RT, false);

        // Same reset as the title panel, for the same reason.
        panel.rectTransform.anchoredPosition = Vector2.zero;
        return panel;
    }

    public MainUIGeneralPopup_CurrencyPanel GetGeneralPopupCurrencyPanel(RectTransform parent_RT)
    {
        MainUIGeneralPopup_CurrencyPanel panel = iMono.InstantiateAt<MainUIGeneralPopup_CurrencyPanel>(
            mainUIGeneralPopup_currencyPanel_GO, parent_RT, true);
        
        return panel;
    }

    public VerticalScrollCore GetVerticalScrollCore(RectTransform parent_RT)
    {
        // Created at the root first, then reparented.
        VerticalScrollCore scrollCore = Object.Instantiate(verticalScrollCore_GO).GetComponent<VerticalScrollCore>();
        // SetParent with its default worldPositionStays of true keeps the world position, so local
        // position and scale are recomputed against parent_RT.
        scrollCore.transform.SetParent(parent_RT);
        return scrollCore;
    }

    public MainUISearchIsland_Popup GetSearchIslandPopup()
    {
        return iMono.InstantiateAtStaging<MainUISearchIsland_Popup>(searchIslandPopup_GO);
    }

    public MainUIExplorerPopup GetExplorerPopup()
    {
        return iMono.InstantiateAtStaging<MainUIExplorerPopup>(explorerPopup_GO);
    }

    public MainUINpcDialogue GetNpcDialogue(RectTransform parent_RT)
    {
        return iMono.InstantiateAt<MainUINpcDialogue>(npcDialogue_GO, parent_RT, true);
    }
    #endregion

    #region HELPER

    /// <summary>
    /// Cache for the asset-type lookup. Null means not built yet, and ClearCache sets it back to
    /// null.
    /// </summary>
    public Dictionary<UserAsset.Type, WalletData> walletDataDict;

    /// <summary>
    /// Call after changing walletDatas, so the next asset-type lookup rebuilds the dictionary from
    /// the current array.
    /// </summary>
    public void ClearCache()
    {
        walletDataDict = null;
    }

    public WalletData GetWalletData(UserAsset.Type userAssetType)
    {
        // Built on the first lookup and reused until ClearCache. Later changes to walletDatas go
        // unseen until then.
        if (walletDataDict == null)
        {
            walletDataDict = new Dictionary<UserAsset.Type, WalletData>();

            foreach (WalletData walletData in walletDatas)
            {
                if (walletData != null)
                {
                    // Keeps the first entry for each type. Without this check Add would throw on a
                    // duplicate key. For example, if entries 0 and 3 both use the same type, entry
                    // 0 is stored and entry 3 is ignored.
                    if (!walletDataDict.ContainsKey(walletData.userAssetType))
                    {
                        walletDataDict.Add(walletData.userAssetType, walletData);
                    }
                }
            }
        }

        // A miss never returns null. It returns a fresh WalletData with the default field values,
        // which is not stored in the cache, so each miss creates a new object.
        if ( walletDataDict.ContainsKey(userAssetType) )
        {
            return walletDataDict[userAssetType];
        }

        return new WalletData();
    }

    /// <summary>
    /// Unlike the asset-type overload, this has no cache: it scans walletDatas in order on every
    /// call and returns the first non-null entry whose currencyType matches.
    /// </summary>
    public WalletData GetWalletData(UserDefine.CurrencyType currencyType)
    {
        foreach (WalletData walletData in walletDatas)
        {
            if (walletData != null && walletData.currencyType == currencyType)
            {
                return walletData;
            }
        }
        // Returns null when nothing matches, where the other overload returns a default object, so
        // callers must check for null.
        return null;
    }
    #endregion
}
