using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the reward popup: the asset's icon, its name and how many
/// </summary>
public class MainUIRewardPopup_ItemRow : iMono
{
    public RectTransform slotIcon_RT;
    public Text name_Label;
    public Text quantity_Label;
    public GameObject separator_GO;

    private SlotIcon slotIcon;

    public void Setup(UserAsset userAsset, bool first)
    {
        separator_GO.SetActive(!first);

        if (slotIcon == null)
        {
            slotIcon = SlotIcon.Load(slotIcon_RT);
        }
        slotIcon.Setup(new SlotIconData(userAsset));

        name_Label.text = userAsset.title;
        quantity_Label.text = "x" + userAsset.quantity.ToNumberString();
    }

    private void OnDestroy()
    {
        if (slotIcon != null)
        {
            slotIcon.Unload();
        }
    }
}
