/*
 * Fills one hero slot icon from a SlotIconData: Setup stores the data, resets the widgets, and,
 * unless the layout is EMPTY, sets the avatar texture, the star rarity, the tint and the value
 * label before SetLayout decides what is visible and where it sits. The layout type is a bit flag
 * that is tested against masks, and the visibility type tints each visual. PlayAnimation starts
 * break-down or highlight clips and records a silent flag, which PlayAudio later reads, so audio
 * follows the most recent animation request. GetLevelText is public and builds the same level
 * string that the value label shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotIconHeroControl : iMono
{
    /// <summary>
    /// Returns an empty string while no SlotIcon has been given, so callers comparing guids need no
    /// null check.
    /// </summary>
    public string slotIconGuid { get { return slotIcon != null ? slotIcon.guid : string.Empty; } }

    public RawImage[] avatarImages;
    public Text valueText;
    public SlotIconRarityControl rarityControl;
    public Shadow shadow;

    /// <summary>
    /// These wrappers read slotIconData on every access, so they and heroData can only be used
    /// after Setup has stored it.
    /// </summary>
    private SlotIcon.HeroLayoutType layoutType { get { return slotIconData.heroLayoutType; } }
    private SlotIcon.VisibleType visibleType { get { return slotIconData.visibleType; } }
    private SlotIcon.HeroValueType valueType { get { return slotIconData.heroValueType; } }
    private bool isShowShadow { get { return slotIconData.isShowShadow; } }

    public UIHeroData heroData { get { return slotIconData.heroData; } }

    public SlotIcon slotIcon { get; private set; }
    private SlotIconData slotIconData = null;

    /// <summary>
    /// Fallback avatar textures indexed 0 to 3: index 0 serves question marks and unmatched
    /// rarities, and 1 to 3 serve rarities 3, 4 and 5. The array must hold at least four entries.
    /// </summary>
    public Texture2D[] panels;

    public Animation mainAnimation;
    public GameObject breakDownEffectGO;
    public GameObject hightLightEffectGO;

    /// <summary>
    /// Set by each PlayAnimation call and read by PlayAudio; it stays in force until the next
    /// animation is played.
    /// </summary>
    private bool isSlient = false;

    public void Setup(SlotIcon slotIcon, SlotIconData slotIconData)
    {
        this.slotIcon = slotIcon;
        this.slotIconData = slotIconData;

        // Reset runs before the branch so an icon set up again, EMPTY included, does not keep
        // widgets or effects switched on or off by its previous data.
        Reset();

        if (slotIconData.heroLayoutType != SlotIcon.HeroLayoutType.EMPTY)
        {
            SetBasicElements();
            SetVisibleType();
            SetValue();
        }
        // SetLayout runs even for EMPTY, so the shadow and the widget visibility still follow the
        // new data.
        SetLayout();
    }

    private void Reset()
    {
        avatarImages[0].gameObject.SetActive(true);
        valueText.gameObject.SetActive(true);
        rarityControl.gameObject.SetActive(true);
        breakDownEffectGO.SetActive(false);
        hightLightEffectGO.SetActive(false);
    }
    /// <summary>
    /// Returns 2.0f only for BREAK_DOWN. HIGHLIGHT and any other type return 0.
    /// </summary>
    public float PlayAnimation(SlotIcon.AnimationType animationType, bool isSlient)
    {
        this.isSlient = isSlient;
        switch (animationType)
        {
            case SlotIcon.AnimationType.BREAK_DOWN:
                mainAnimation.Play("HeroBreakDown_Animation");
                return 2.0f;
            case SlotIcon.AnimationType.HIGHLIGHT:
                mainAnimation.Play("HeroHighLight_Animation");
                break;
        }
        return 0;
    }

    public void PlayAudio(string audioName)
    {
        // Stays mute when the last PlayAnimation asked for silence, and a null or empty name plays
        // nothing.
        if (isSlient) { return; }
        if (!string.IsNullOrEmpty(audioName))
        {
            AudioController.Play(audioName);
        }
    }

    private void SetBasicElements()
    {
        if (!slotIconData.isShowQuestionMark)
        {
            SetAvatarTexture(SlotIconPool.GetHeroIconTexture(heroData));
            // A null lookup result falls back to a rarity panel, but only on the first image; the
            // other avatar images keep the null texture. For example, rarity 4 with no texture
            // gets panels[2].
            if (avatarImages[0].texture == null)
            {
                if (heroData.rarity == 3)
                {
                    avatarImages[0].texture = panels[1];
                }
                else if (heroData.rarity == 4)
                {
                    avatarImages[0].texture = panels[2];
                }
                else if (heroData.rarity == 5)
                {
                    avatarImages[0].texture = panels[3];
                }
                else
                {
                    avatarImages[0].texture = panels[0];
                }
            }
        }
        else
        {
            avatarImages[0].texture = panels[0];
        }

        // The bitwise test is true when every bit of layoutType lies inside the mask, so the
        // avatar shows for any combination of these six layouts.
        avatarImages[0].gameObject.SetActive(layoutType == (layoutType & (SlotIcon.HeroLayoutType.DISPLAY_ICON | SlotIcon.HeroLayoutType.DISPLAY_VALUE | SlotIcon.HeroLayoutType.DISPLAY_ICON_LEVEL | SlotIcon.HeroLayoutType.DISPLAY_ICON_RARITY | SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE | SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE_MERGE)));
        // Stars are filled only for the four layouts that show rarity; SetLayout then decides
        // whether the rarity control is visible at all.
        if (layoutType == (layoutType & (SlotIcon.HeroLayoutType.DISPLAY_ICON_LEVEL | SlotIcon.HeroLayoutType.DISPLAY_ICON_RARITY | SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE | SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE_MERGE)))
        {
            rarityControl.Setup(heroData.rarity, visibleType);
        }

    }
    private void SetAvatarTexture(Texture texture)
    {
        // Every avatar image gets the same texture, null included.
        foreach (RawImage avatarImage in avatarImages)
        {
            avatarImage.texture = texture;
        }
    }
    private void SetLayout()
    {
        shadow.enabled = isShowShadow;
        valueText.gameObject.SetActive(layoutType == (layoutType & (SlotIcon.HeroLayoutType.DISPLAY_VALUE | SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE | SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE_MERGE)));
        // Rarity stars are hidden whenever a question mark is shown, even in layouts that would
        // otherwise display them.
        rarityControl.gameObject.SetActive(layoutType == (layoutType & (SlotIcon.HeroLayoutType.DISPLAY_ICON_LEVEL | SlotIcon.HeroLayoutType.DISPLAY_ICON_RARITY | SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE | SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE_MERGE)) && !slotIconData.isShowQuestionMark);
        // Branches are tested in order, and the first mask that holds all of layoutType's bits
        // sets the positions. A layout that matches none keeps the positions and alignment left by
        // the previous setup.
        if (layoutType == (layoutType & SlotIcon.HeroLayoutType.DISPLAY_ICON_LEVEL))
        {
            rarityControl.rectTransform.anchoredPosition = new Vector2(0.0f, 20.0f);
        }
        else if (layoutType == (layoutType & SlotIcon.HeroLayoutType.DISPLAY_ICON_RARITY))
        {
            rarityControl.rectTransform.anchoredPosition = new Vector2(0.0f, 25.0f);
        }
        else if (layoutType == (layoutType & SlotIcon.HeroLayoutType.DISPLAY_VALUE))
        {
            valueText.alignment = TextAnchor.MiddleCenter;
            valueText.rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
        }
        else if (layoutType == (layoutType & SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE) || layoutType == (layoutType & SlotIcon.HeroLayoutType.DISPLAY_ICON_VALUE_MERGE))
        {
            rarityControl.rectTransform.anchoredPosition = new Vector2(0.0f, 25.0f);
            valueText.alignment = TextAnchor.MiddleCenter;
            valueText.rectTransform.anchoredPosition = new Vector2(0.0f, 5.0f);
        }
    }

    /// <summary>
    /// Only the first avatar image is tinted. DARK and DIM take the shared SlotIcon colours, and
    /// every other type resets it to white.
    /// </summary>
    private void SetVisibleType()
    {
        switch (visibleType)
        {
            case SlotIcon.VisibleType.DARK:
                avatarImages[0].color = SlotIcon.DARK_COLOR;
                break;
            case SlotIcon.VisibleType.DIM:
                avatarImages[0].color = SlotIcon.DIM_COLOR;
                break;
            default:
                avatarImages[0].color = Color.white;
                break;
        }
    }

    private void SetValue()
    {
        string value = string.Empty;
        // HP, ATK, DEF and RCV replace this white with their own colour; every other type keeps
        // it.
        Color color = SlotIcon.WHITE;
        switch (valueType)
        {
            case SlotIcon.HeroValueType.RARE:
                value = heroData.rarity.ToString() + string.Empty;
                break;
            case SlotIcon.HeroValueType.COST:
                value = heroData.cost.ToString() + string.Empty;
                break;
            case SlotIcon.HeroValueType.HP:
                value = heroData.modHp.ToString() + string.Empty;
                color = new Color(0.47f, 0.8f, 0.79f);
                break;
            case SlotIcon.HeroValueType.ATK:
                value = heroData.modAtk.ToString() + string.Empty;
                color = new Color(0.94f, 0.47f, 0.44f);
                break;
            case SlotIcon.HeroValueType.DEF:
                value = heroData.modDef.ToString() + string.Empty;
                color = new Color(0.74f, 0.5f, 0.99f);
                break;
            case SlotIcon.HeroValueType.RCV:
                value = heroData.modRcv.ToString() + string.Empty;
                color = new Color(0.7f, 0.96f, 0.41f);
                break;
            case SlotIcon.HeroValueType.ID:
                // Card numbers are zero-padded to three digits: 7 gives "NO.007", while 1234 stays
                // "NO.1234".
                value = string.Format("NO.{0:000}", heroData.cardNo);
                break;
            case SlotIcon.HeroValueType.SIZE:
                value = heroData.size.ToString() + string.Empty;
                break;
            case SlotIcon.HeroValueType.FEED_EXP:
                value = heroData.feedExp.ToString() + string.Empty;
                break;
            case SlotIcon.HeroValueType.SELL_COIN:
                value = heroData.sellPrice.ToKiloOnlyNumberString();
                break;
            case SlotIcon.HeroValueType.PREDEFINED:
                // Leaves value empty, so the label is written blank.
                break;
            case SlotIcon.HeroValueType.SKILL_LEVEL:
                value = heroData.isSuperSkillMax ? "max" : "Lv " + heroData.superSkillLevel;
                break;
            case SlotIcon.HeroValueType.QUANTITY:
                // Reads the quantity from userAsset, so this type needs slotIconData.userAsset to
                // be set.
                value = "X" + slotIconData.userAsset.quantity;
                break;
            case SlotIcon.HeroValueType.LEVEL:
            // Any value type not listed above falls back to the level text.
            default:
                value = GetLevelText();
                break;
        }
        // Colour multiplication works per channel, so a stat colour is darkened by the visibility
        // tint rather than replaced by it. NORMAL and other types keep the colour as it is.
        switch (visibleType)
        {
            case SlotIcon.VisibleType.DARK:
                color = color * SlotIcon.DARK_COLOR;
                break;
            case SlotIcon.VisibleType.DIM:
                color = color * SlotIcon.DIM_COLOR;
                break;
        }
        // With a question mark the text is cleared, but its colour is left as it was.
        if (!slotIconData.isShowQuestionMark)
        {
            valueText.color = color;
            valueText.text = value;
        }
        else
        {
            valueText.text = string.Empty;
        }
    }

    /// <summary>
    /// For example, max level with two breaks gives "max 2", max level with none gives "max", and
    /// level 12 below max gives "Lv 12".
    /// </summary>
    public string GetLevelText()
    {
        if (heroData.isMaxLevel)
        {
            if (heroData.breakedTimes > 0)
                return "max " + heroData.breakedTimes;
            else
                return "max";
        }
        else
        {
            return "Lv " + heroData.level;
        }
    }
}
