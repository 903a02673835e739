/*
 * Fills one item slot icon from a SlotIconData's user asset. Setup resets the widgets, then sets
 * the icon sprite, the rank panel and the quantity label from the asset, or shows a blank rank-1
 * panel when there is no asset. It then applies the shadow, the sprite scale and native sizes, and
 * one visibility tint shared by every visual. PlayAnimation records a silent flag that PlayAudio
 * checks later, so audio follows the most recent animation request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SlotIconItemControl : iMono
{
    public Image panelImage;
    public Image highlightImage;
    public Image iconImage;
    public Text quanityLabel;
    public Shadow shadow;

    private SlotIcon.ItemLayoutType layoutType { get { return slotIconData.itemLayoutType; } }
    private SlotIcon.VisibleType visibleType { get { return slotIconData.visibleType; } }
    private bool isShowShadow { get { return slotIconData.isShowShadow; } }
    private UserAsset userAsset { get { return slotIconData.userAsset; } }

    private SlotIconData slotIconData;

    public Animation mainAnimation;
    public GameObject breakDownEffectGO;

    private bool isSlient = false;

    public void Setup(SlotIconData slotIconData)
    {
        this.slotIconData = slotIconData;

        Reset();

        // With no asset the icon becomes a blank rank-1 panel with no sprite, no label and no
        // highlight.
        if (userAsset != null)
        {


            iconImage.sprite = userAsset.sprite;
            panelImage.sprite = UIResource.GetEQRankBgSprite(userAsset.panelRarity);
            panelImage.gameObject.SetActive(userAsset.panelRarity > 0);
            // The label shows only in DISPLAY_QUANTITY with a positive quantity. Slot types read
            // as "+5", while diamonds and all other types read as "X" followed by differently
            // formatted numbers.
            if (layoutType == SlotIcon.ItemLayoutType.DISPLAY_QUANTITY && userAsset.quantity > 0)
            {

                if (userAsset.type == UserAsset.Type.EQUIP_SLOT || userAsset.type == UserAsset.Type.FRIEND_SLOT || userAsset.type == UserAsset.Type.HERO_SLOT)
                    quanityLabel.text = "+" + userAsset.quantity.ToString();
                else if (userAsset.type == UserAsset.Type.DIAMOND)
                    quanityLabel.text = "X" + userAsset.quantity.ToNumberString();
                else
                    quanityLabel.text = "X" + userAsset.quantity.ToKiloNumberString();
            }
            else
            {
                quanityLabel.text = string.Empty;
            }
            // Panel and highlight visibility end up depending on the layout alone and are hidden
            // only for ITEM_ONLY.
            panelImage.gameObject.SetActive(layoutType != SlotIcon.ItemLayoutType.ITEM_ONLY);
            highlightImage.gameObject.SetActive(layoutType != SlotIcon.ItemLayoutType.ITEM_ONLY);
        }
        else
        {
            quanityLabel.text = string.Empty;
            iconImage.sprite = null;
            panelImage.sprite = UIResource.GetEQRankBgSprite(1);
            panelImage.gameObject.SetActive(true);
            highlightImage.gameObject.SetActive(false);
        }


        shadow.enabled = isShowShadow;
        // A uniform scale comes from the asset, or 1.0 when there is none; SetNativeSize then
        // sizes each image to its sprite.
        float spriteScale = userAsset != null ? userAsset.spriteScale : 1.0f;
        iconImage.transform.localScale = new Vector3(spriteScale, spriteScale, spriteScale);
        iconImage.SetNativeSize();
        panelImage.SetNativeSize();

        // The same tint goes to all four visuals, and types other than DARK and DIM use WHITE.
        switch (visibleType)
        {
            case SlotIcon.VisibleType.DARK:
                panelImage.color = SlotIcon.DARK_COLOR;
                iconImage.color = SlotIcon.DARK_COLOR;
                quanityLabel.color = SlotIcon.DARK_COLOR;
                highlightImage.color = SlotIcon.DARK_COLOR;
                break;
            case SlotIcon.VisibleType.DIM:
                panelImage.color = SlotIcon.DIM_COLOR;
                iconImage.color = SlotIcon.DIM_COLOR;
                quanityLabel.color = SlotIcon.DIM_COLOR;
                highlightImage.color = SlotIcon.DIM_COLOR;
                break;
            default:
                panelImage.color = SlotIcon.WHITE;
                iconImage.color = SlotIcon.WHITE;
                quanityLabel.color = SlotIcon.WHITE;
                highlightImage.color = SlotIcon.WHITE;
                break;
        }
    }

    private void Reset()
    {
        panelImage.gameObject.SetActive(true);
        highlightImage.gameObject.SetActive(true);
        iconImage.gameObject.SetActive(true);
        quanityLabel.gameObject.SetActive(true);
        breakDownEffectGO.SetActive(false);
    }

    /// <summary>
    /// Only BREAK_DOWN has an item clip, and it returns 2.0f. Every other type plays nothing and
    /// returns 0, but still updates the silent flag.
    /// </summary>
    public float PlayAnimation(SlotIcon.AnimationType animationType, bool isSlient)
    {
        this.isSlient = isSlient;
        switch (animationType)
        {
            case SlotIcon.AnimationType.BREAK_DOWN:
                mainAnimation.Play("ItemBreakDown_Animation");
                return 2.0f;
        }
        return 0;
    }

    public void PlayAudio(string audioName)
    {
        if (isSlient) { return; }
        if (!string.IsNullOrEmpty(audioName))
        {
            AudioController.Play(audioName);
        }
    }

}
