/*
 * Shows one loot item in the search island popup, marked locked or visible depending on whether
 * the player's stars reach the item's required stars. The slot icon is loaded on the first Setup,
 * reused on later calls and unloaded when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUISearchIsland_Popup_Slot : iMono
{
    [SerializeField] public RectTransform slotIconContainer_RT;
    private SlotIcon slotIcon;
    [SerializeField] public Text starRequired_Label;
    [SerializeField] public GameObject locked_GO;

    private int currentStar;
    private int requiredStar;

    /// <summary>
    /// Equal star counts unlock the item, e.g. 10 current stars against 10 required.
    /// </summary>
    private bool isAvailable { get { return currentStar >= requiredStar; } }

    public void Setup(UserAsset userAsset, int currentStar, int requiredStar)
    {
        this.currentStar = currentStar;
        this.requiredStar = requiredStar;

        locked_GO.SetActive(!isAvailable);
        starRequired_Label.text = "X" + requiredStar;

        if (slotIcon == null)
            slotIcon = SlotIcon.Load(slotIconContainer_RT);

        // A locked item still gets its icon, drawn in the locked-with-star style instead of
        // hidden.
        slotIcon.Setup(new SlotIconData(userAsset).SetVisibleType(
            isAvailable ? SlotIcon.VisibleType.VISIBLE : SlotIcon.VisibleType.LOCKED_WITH_STAR
        ).SetHeroLayoutType(SlotIcon.HeroLayoutType.WITH_STAR_1));
    }

    void OnDestroy()
    {
        if (slotIcon != null)
            slotIcon.Unload();
    }
}
