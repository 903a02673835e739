/*
 * Renders one equipment slot icon on UI components wired in the inspector: a rarity-coloured panel
 * sprite, the equipment texture, a value label and two hero-exclusive overlays. Setup stores the
 * icon and its data and calls Reset to restore defaults on a reused instance. For non-empty
 * layouts it then applies the tint, then panel and icon, then the label, and finally toggles
 * panel, label, overlays and shadow. PlayAnimation stores a mute flag that PlayAudio checks, so
 * audio follows the flag from the latest PlayAnimation call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotIconEquipmentControl : iMono
{
    /// <summary>
    /// Returns an empty string, not null, when no SlotIcon has been assigned through Setup.
    /// </summary>
    public string slotIconGuid { get { return slotIcon != null ? slotIcon.guid : string.Empty; } }

    public Image panelImage;
    public RawImage iconImage;
    public Text valueText;
    public Shadow shadow;

    /// <summary>
    /// Every layout, visibility, shadow and value property below reads through this, so Setup must
    /// assign it before they are used.
    /// </summary>
    public SlotIconData slotIconData;

    private SlotIcon.EquipmentLayoutType layoutType { get { return slotIconData.equipmentLayoutType; } }
    private SlotIcon.VisibleType visibleType { get { return slotIconData.visibleType; } }
    private bool isShowShadow { get { return slotIconData.isShowShadow; } }
    private SlotIcon.EquipmentValueType valueType { get { return slotIconData.equipmentValueType; } }

    public Image exclusiveEffect1;
    public Image exclusiveEffect2;

    public UIEquipmentData equipmentData { get { return slotIconData.equipmentData; } }
    public SlotIcon slotIcon { get; private set; }

    /// <summary>
    /// Indexed 0 to 3: index 0 serves empty layouts, question marks and unlisted rarities, and 1 to
    /// 3 serve rarities 2 to 4. thinPanels follows the same order for the thin layout.
    /// </summary>
    public Sprite[] panels;
    public Sprite[] thinPanels;

    public Animation mainAnimation;
    public GameObject breakDownEffectGO;

    /// <summary>
    /// Set by each PlayAnimation call and checked by PlayAudio.
    /// </summary>
    private bool isSlient = false;

    public void Setup(SlotIcon slotIcon, SlotIconData slotIconData)
    {
        this.slotIcon = slotIcon;
        this.slotIconData = slotIconData;

        // Reset runs first so an icon reused from the pool keeps no overlays, hidden objects or
        // break-down effect from its previous setup.
        Reset();

        // Empty layouts skip tint, icon and value and only get the plain panel sprite, so their
        // colours and label text stay as last set.
        if (layoutType != SlotIcon.EquipmentLayoutType.EMPTY && layoutType != SlotIcon.EquipmentLayoutType.EMPTY_THIN)
        {
            SetVisibleType();
            SetBasicElements();
            SetValue();
        }
        else if (layoutType == SlotIcon.EquipmentLayoutType.EMPTY_THIN)
        {
            panelImage.sprite = thinPanels[0];
        }
        else
        {
            panelImage.sprite = panels[0];
        }

        // Layout control
        panelImage.gameObject.SetActive((layoutType & SlotIcon.EquipmentLayoutType.DISPLAY_PANEL) == layoutType);
        // Like the panel check above, this shows the label only when layoutType has no bit outside
        // DISPLAY_VALUE. Both checks run after Reset, overriding its forced SetActive(true).
        valueText.gameObject.SetActive((layoutType & SlotIcon.EquipmentLayoutType.DISPLAY_VALUE) == layoutType);

        // The overlays follow the hero-exclusive flag for every layout, including empty ones.
        exclusiveEffect1.enabled = slotIconData.isHeroExclusive;
        exclusiveEffect2.enabled = slotIconData.isHeroExclusive;
        shadow.enabled = isShowShadow;
    }

    private void Reset()
    {
        exclusiveEffect1.enabled = false;
        exclusiveEffect2.enabled = false;
        valueText.gameObject.SetActive(true);
        panelImage.gameObject.SetActive(true);
        iconImage.gameObject.SetActive(true);
        breakDownEffectGO.SetActive(false);
    }

    /// <summary>
    /// Returns 2.0 for BREAK_DOWN after starting its clip, and 0 without playing anything for any
    /// other type; the mute flag is stored either way.
    /// </summary>
    public float PlayAnimation(SlotIcon.AnimationType animationType, bool isSlient)
    {
        this.isSlient = isSlient;
        switch (animationType)
        {
            case SlotIcon.AnimationType.BREAK_DOWN:
                mainAnimation.Play("EquipmentBreakDown_Animation");
                return 2.0f;
        }
        return 0;
    }

    public void PlayAudio(string audioName)
    {
        // A muted animation suppresses audio until the next PlayAnimation call clears the flag;
        // null or empty names are ignored.
        if (isSlient) { return; }
        if (!string.IsNullOrEmpty(audioName))
        {
            AudioController.Play(audioName);
        }
    }

    private void SetBasicElements()
    {
        // Question-mark icons only disable the image component and keep the previous texture; the
        // panel and scale are still chosen below.
        if (slotIconData.isShowQuestionMark)
        {
            iconImage.enabled = false;
        }
        else
        {
            iconImage.enabled = true;

            // Icon
            iconImage.gameObject.SetActive((layoutType & SlotIcon.EquipmentLayoutType.DISPLAY_ICON) == layoutType && !slotIconData.isShowQuestionMark);
            // Textures come from the pool's per-ID cache; equipment that is null or has a negative
            // ID yields a null texture.
            iconImage.texture = SlotIconPool.GetEquipmentTexture(equipmentData);
            iconImage.SetNativeSize();
        }

        // Thin styling applies when every bit of layoutType lies within EMPTY_THIN, DISPLAY_ICON
        // and DISPLAY_VALUE: the icon shrinks to 0.8 scale and thinPanels is used. SetValue
        // repeats this test for label placement.
        if (layoutType == (layoutType & (SlotIcon.EquipmentLayoutType.EMPTY_THIN | SlotIcon.EquipmentLayoutType.DISPLAY_ICON | SlotIcon.EquipmentLayoutType.DISPLAY_VALUE)))
        {
            iconImage.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            SetThinPanel();
        }
        else
        {
            iconImage.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            SetPanel();
        }
    }

    private void SetPanel()
    {
        if (slotIconData.isShowQuestionMark)
        {
            panelImage.sprite = panels[0];
        }
        else
        {
            // Example: rarity 3 selects panels[2], while rarity 0, 1 or 5 falls to panels[0].
            switch (equipmentData.rarity)
            {
                case 2:
                    panelImage.sprite = panels[1];
                    break;
                case 3:
                    panelImage.sprite = panels[2];
                    break;
                case 4:
                    panelImage.sprite = panels[3];
                    break;
                default:
                    panelImage.sprite = panels[0];
                    break;
            }
        }
        // The rect takes the chosen sprite's native size, so each frame keeps its own pixel
        // dimensions.
        panelImage.SetNativeSize();
    }

    private void SetThinPanel()
    {

        if (slotIconData.isShowQuestionMark)
        {
            panelImage.sprite = thinPanels[0];
        }
        else
        {
            // Same rarity mapping as SetPanel, applied to thinPanels.
            switch (equipmentData.rarity)
            {
                case 2:
                    panelImage.sprite = thinPanels[1];
                    break;
                case 3:
                    panelImage.sprite = thinPanels[2];
                    break;
                case 4:
                    panelImage.sprite = thinPanels[3];
                    break;
                default:
                    panelImage.sprite = thinPanels[0];
                    break;
            }
        }
        panelImage.SetNativeSize();
    }

    private void SetVisibleType()
    {
        // Any visibility other than DARK or DIM resets all five graphics to WHITE, so a reused
        // icon drops an earlier tint. SetValue later overwrites the label colour set here unless
        // the question mark is shown.
        switch (visibleType)
        {
            case SlotIcon.VisibleType.DARK:
                panelImage.color = SlotIcon.DARK_COLOR;
                iconImage.color = SlotIcon.DARK_COLOR;
                valueText.color = SlotIcon.DARK_COLOR;
                exclusiveEffect1.color = SlotIcon.DARK_COLOR;
                exclusiveEffect2.color = SlotIcon.DARK_COLOR;
                break;
            case SlotIcon.VisibleType.DIM:
                panelImage.color = SlotIcon.DIM_COLOR;
                iconImage.color = SlotIcon.DIM_COLOR;
                valueText.color = SlotIcon.DIM_COLOR;
                exclusiveEffect1.color = SlotIcon.DIM_COLOR;
                exclusiveEffect2.color = SlotIcon.DIM_COLOR;
                break;
            default:
                panelImage.color = SlotIcon.WHITE;
                iconImage.color = SlotIcon.WHITE;
                valueText.color = SlotIcon.WHITE;
                exclusiveEffect1.color = SlotIcon.WHITE;
                exclusiveEffect2.color = SlotIcon.WHITE;
                break;
        }
    }

    private void SetValue()
    {
        // Question-mark icons clear the text but leave the label's colour, position and scale as
        // before.
        if (slotIconData.isShowQuestionMark)
        {
            valueText.text = string.Empty;
        }
        else
        {
            string value = string.Empty;
            Color color = SlotIcon.WHITE;
            switch (valueType)
            {
                case SlotIcon.EquipmentValueType.PREDEFINED:
                    value = slotIconData.predefinedText;
                    break;
                case SlotIcon.EquipmentValueType.ID:
                    // Pads to at least three digits: equipment ID 7 shows as NO.007 and ID 1234 as
                    // NO.1234.
                    value = string.Format("NO.{0:000}", equipmentData.equipmentID);
                    break;
                case SlotIcon.EquipmentValueType.SELL_COIN:
                    value = equipmentData.sellPrice.ToString();
                    break;
                case SlotIcon.EquipmentValueType.HP:
                    value = equipmentData.modHp.ToString() + string.Empty;
                    // Each stat type gets a fixed label colour; every other type stays white.
                    color = new Color(0.47f, 0.8f, 0.79f);
                    break;
                case SlotIcon.EquipmentValueType.ATK:
                    value = equipmentData.modAtk.ToString() + string.Empty;
                    color = new Color(0.94f, 0.47f, 0.44f);
                    break;
                case SlotIcon.EquipmentValueType.DEF:
                    value = equipmentData.modDef.ToString() + string.Empty;
                    color = new Color(0.74f, 0.5f, 0.99f);
                    break;
                case SlotIcon.EquipmentValueType.RCV:
                    value = equipmentData.modRcv.ToString() + string.Empty;
                    color = new Color(0.7f, 0.96f, 0.41f);
                    break;
                case SlotIcon.EquipmentValueType.LEVEL:
                default:
                    // The level shows only when positive and different from minLevel: level 5 with
                    // minLevel 1 shows +5, and level 1 with minLevel 1 shows nothing.
                    if (equipmentData.level > 0 && equipmentData.level != equipmentData.minLevel)
                    {
                        value = "+" + equipmentData.level;
                    }
                    else
                    {
                        value = string.Empty;
                    }
                    break;
            }
            switch (visibleType)
            {
                case SlotIcon.VisibleType.DARK:
                    // Unity multiplies colours per channel, so the stat colour is darkened by the
                    // same tint SetVisibleType applies to the graphics.
                    color = color * SlotIcon.DARK_COLOR;
                    break;
                case SlotIcon.VisibleType.DIM:
                    color = color * SlotIcon.DIM_COLOR;
                    break;
            }
            valueText.text = value;
            valueText.color = color;
            if (layoutType == (layoutType & (SlotIcon.EquipmentLayoutType.EMPTY_THIN | SlotIcon.EquipmentLayoutType.DISPLAY_ICON | SlotIcon.EquipmentLayoutType.DISPLAY_VALUE)))
            {
                // The thin layout uses one position and a 0.32 scale for every value type.
                valueText.rectTransform.anchoredPosition = new Vector2(-5.0f, 40.0f);
                valueText.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
            }
            else
            {
                valueText.rectTransform.anchoredPosition = new Vector2(-15.0f, 30.0f);
                // Numeric stats, ID and sell price use a 0.3 scale, smaller than the 0.35 used for
                // level, predefined text and any other type.
                switch (valueType)
                {
                    case SlotIcon.EquipmentValueType.HP:
                    case SlotIcon.EquipmentValueType.ATK:
                    case SlotIcon.EquipmentValueType.DEF:
                    case SlotIcon.EquipmentValueType.RCV:
                    case SlotIcon.EquipmentValueType.ID:
                    case SlotIcon.EquipmentValueType.SELL_COIN:
                        valueText.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                        break;
                    default:
                        valueText.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
                        break;
                }
            }
        }
    }
}
