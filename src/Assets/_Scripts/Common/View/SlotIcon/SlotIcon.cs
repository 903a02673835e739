/*
 * Shows a hero, equipment or item in a pooled UI slot, using one child control for each kind. The
 * control is built from its prefab under mainContainer_RT the first time it is needed. Setup
 * stores the SlotIconData, activates the matching control and destroys the other two. BaseSetup
 * then resets the button actions, status icons, hidden state and question mark, and only after
 * that are the data's auto long-tap handlers and visual flags applied, because BaseSetup clears
 * the actions. OnRectTransformDimensionsChange rescales rescaler_RT to fit the slot, and
 * SlotIconButton turns touches into the actions set here.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SlotIcon : iMono {

	// Class Definition ------------------------------------------------------------

	// Color Configure //
	public static Color WHITE 		= new Color(1.0f, 1.0f, 1.0f, 1.0f);
	/// <summary>
	/// These colours are multipliers rather than final colours: in SetStatusIcons white times
	/// DIM_COLOR gives (0.5, 0.5, 0.5, 1), which halves RGB and keeps alpha.
	/// </summary>
	public static Color DIM_COLOR 	= new Color(0.5f, 0.5f, 0.5f, 1.0f);
	public static Color DARK_COLOR	= new Color(0.3f, 0.3f, 0.3f, 1.0f);


	// Edit ------------------------------------------------------------------------
	// Public //
	public RectTransform rescaler_RT;
	public Image favouriteIconImage;
	public Image equippedIconImage;
	public Image questionMarkIconImage;
	public Image selectNumberPanelImage;
	public Text selectNumText;
	/// <summary>
	/// The three prefabs are instantiated lazily, one kind at a time, when Setup first meets that
	/// data type.
	/// </summary>
	public GameObject heroControl_Prefab;
	public GameObject equipmentControl_Prefab;
	public GameObject itemControl_Prefab;
	public RectTransform mainContainer_RT;
	public SlotIconButton slotIconButton;

	// Private //
	private SlotIconHeroControl heroControl;
	private SlotIconEquipmentControl equipmentControl;
	private SlotIconItemControl itemControl;
	/// <summary>
	/// These cache the last shown state so ForceSetEquippedIcon and ForceSetFavouriteIcon can
	/// change one icon and keep the other as it was.
	/// </summary>
	private bool isShowFavouriteIcon;
	private bool isShowEquippedIcon;

    // Runtime ---------------------------------------------------------------------
    public SlotIconData slotIconData { get; private set; }
	/// <summary>
	/// Starting at -1 means the first dimension change with any other area triggers a rescale.
	/// </summary>
	private float lastRectSize = -1;


	// Setup ---------------------------------------------------------------------------
	public static SlotIcon Load(){
		// Returns a pooled instance as it is, without reparenting or stretching it.
		return SlotIconPool.Load();
	}
    /// <summary>
    /// Anchors at 0..1 with zero offsets stretch the icon to exactly fill parent_T, whatever size
    /// the pooled instance had before.
    /// </summary>
    public static SlotIcon Load(RectTransform parent_T){
		SlotIcon slotIcon = SlotIconPool.Load();
		slotIcon.transform.SetParent (parent_T);
        slotIcon.transform.localPosition = Vector3.zero;
		slotIcon.localScale = 1.0f;
		slotIcon.rectTransform.anchorMin = Vector2.zero;
		slotIcon.rectTransform.anchorMax = Vector2.one;
		slotIcon.rectTransform.offsetMin = Vector2.zero;
		slotIcon.rectTransform.offsetMax = Vector2.zero;
		slotIcon.SetLayerRecursively(parent_T);
		return slotIcon;
	}

	/// <summary>
	/// Hands the instance back to the pool, so a caller must not keep using its reference
	/// afterwards.
	/// </summary>
	public void Unload(){
        SlotIconPool.Unload(this);
	}

    /// <summary>
    /// Controls are only hidden here, not destroyed, so a later Setup of the same type can reuse
    /// them. SetSelection(-1) hides the number panel because -1 is not above 0.
    /// </summary>
    public SlotIcon SetupEmpty()
	{
        slotIconData = null;
		
		if (heroControl != null) {
			heroControl.SetActive(false);
		}
		if (equipmentControl != null) {
			equipmentControl.SetActive(false);
		}
		if (itemControl != null) {
			itemControl.SetActive(false);
		}
		SetSelection(-1);
		
		return BaseSetup ();
	}

	public SlotIcon Setup(SlotIconData slotIconData)
	{
		this.slotIconData = slotIconData;

		// Layout checking ////
		switch (slotIconData.type) 
		{
		case SlotIconData.Type.HERO:
			if(heroControl == null){
				heroControl = InstantiateAt<SlotIconHeroControl> (heroControl_Prefab, mainContainer_RT, false);
			}
			heroControl.SetActive (true);
			heroControl.Setup (this, slotIconData);
			// After a typed Setup only the matching control survives; the others are destroyed and
			// nulled so PlayAnimation and later Setups see a single control.
			if (equipmentControl != null) {
				equipmentControl.Destroy ();
			}
			if (itemControl != null) {
				itemControl.Destroy ();
			}
			equipmentControl = null;
			itemControl = null;
			break;
		case SlotIconData.Type.EQUIPMENT:
			if(equipmentControl == null){
				equipmentControl = InstantiateAt<SlotIconEquipmentControl> (equipmentControl_Prefab, mainContainer_RT, false);
			}
			equipmentControl.SetActive (true);
			equipmentControl.Setup (this, slotIconData);
			if (heroControl != null) {
				heroControl.Destroy ();
			}
			if (itemControl != null) {
				itemControl.Destroy ();
			}
			heroControl = null;
			itemControl = null;
			break;
		case SlotIconData.Type.ITEM:
			if (itemControl == null) {
				itemControl = InstantiateAt<SlotIconItemControl> (itemControl_Prefab, mainContainer_RT, false);
			}
			itemControl.SetActive (true);
			// Unlike the hero and equipment controls, the item control is set up from the data
			// alone, without this SlotIcon.
			itemControl.Setup (slotIconData);
			if (heroControl != null) {
				heroControl.Destroy ();
			}
			if (equipmentControl != null) {
				equipmentControl.Destroy ();
			}
			heroControl = null;
			equipmentControl = null;
			break;
		// NONE and any unknown type go to SetupEmpty, which clears the slotIconData property. The
		// code below still reads the parameter, but SetStatusIcons then finds the property null
		// and leaves the icons untinted.
		case SlotIconData.Type.NONE:default:
			SetupEmpty ();
			break;
		}

		// Base checking ////
		BaseSetup ();

		// Auto-Triggers checking ////
		if (slotIconData.isAutoLongTapAction) {
			// These handlers must come after BaseSetup, which nulls both button actions.
			if (slotIconData.type == SlotIconData.Type.HERO) {
				this.SetOnLongTapAsHeroIcon (slotIconData.isTapAutoLongTapAction);
			} else if (slotIconData.type == SlotIconData.Type.EQUIPMENT) {
				this.SetOnLongTapAsEquipmentIcon (mode:UIEquipmentPopup.Mode.NORMAL, isOnClickAlso:slotIconData.isTapAutoLongTapAction);
			} else if (slotIconData.type == SlotIconData.Type.ITEM) {
				this.SetOnLongTapAsItemIcon (slotIconData.isTapAutoLongTapAction);
			}
		}

		// Universial visual configuration ////
		SetStatusIcons (slotIconData.isShowFavouriteIcon, slotIconData.isShowEquippedIcon);
		SetQuestionMark (slotIconData.isShowQuestionMark);
		// Runs last because SetupEmpty and BaseSetup would otherwise overwrite the selection and
		// the question mark.
		SetSelection (slotIconData.selection);
		return this;
	}
	/// <summary>
	/// With both icons shown, the favourite icon sits at (25,42) and the equipped icon at (42,25),
	/// side by side near the corner. A single icon takes (42,42). The tint follows visibleType:
	/// DARK multiplies the RGB by 0.3, DIM by 0.5.
	/// </summary>
	private void SetStatusIcons(bool isShowFavouriteIcon, bool isShowEquippedIcon){
		Color favouriteIconColor = Color.white;
		Color equippedIconColor = Color.white;

		this.isShowFavouriteIcon = isShowFavouriteIcon;
		this.isShowEquippedIcon = isShowEquippedIcon;

		if (isShowFavouriteIcon && isShowEquippedIcon) {
			favouriteIconImage.rectTransform.anchoredPosition = new Vector2 (25.0f, 42.0f);
			equippedIconImage.rectTransform.anchoredPosition = new Vector2 (42.0f, 25.0f);
		} else if (isShowFavouriteIcon) {
			favouriteIconImage.rectTransform.anchoredPosition = new Vector2 (42.0f, 42.0f);
		} else if (isShowEquippedIcon) {
			equippedIconImage.rectTransform.anchoredPosition = new Vector2 (42.0f, 42.0f);
		}
		favouriteIconImage.gameObject.SetActive (isShowFavouriteIcon);
		equippedIconImage.gameObject.SetActive (isShowEquippedIcon);

		// The property is null during SetupEmpty and for NONE data, so the icons stay plain white.
		if (slotIconData != null) {
			switch (slotIconData.visibleType)	
			{
			case VisibleType.DARK:
                favouriteIconColor *= DARK_COLOR;
                equippedIconColor *= DARK_COLOR;
				break;
			case VisibleType.DIM:
                favouriteIconColor *= DIM_COLOR;
                equippedIconColor *= DIM_COLOR;
				break;
			default: // Normal
                favouriteIconColor *= WHITE;
                equippedIconColor *= WHITE;
				break;
			}
		}

        favouriteIconImage.color = favouriteIconColor;
        equippedIconImage.color = equippedIconColor;
    }
    /// <summary>
    /// Also re-applies the position and tint, because SetStatusIcons always recomputes both icons
    /// together.
    /// </summary>
    public void ForceSetEquippedIcon(bool isShow)
    {
        SetStatusIcons (isShowFavouriteIcon, isShow);
    }
    public void ForceSetFavouriteIcon(bool isShow)
    {
        SetStatusIcons (isShow, isShowEquippedIcon);
    }

	private SlotIcon SetQuestionMark(bool isShow)
	{
		questionMarkIconImage.gameObject.SetActive (isShow);
		return this;
	}

	/// <summary>
	/// The panel shows only for selection above 0, but the text is written in every case. With 0,
	/// for example, the panel is hidden and its text is "0".
	/// </summary>
	public SlotIcon SetSelection(int selection)
	{
		selectNumberPanelImage.gameObject.SetActive (selection > 0);
		selectNumText.text = selection.ToString();
		return this;
	}

	// Re-Adjustment ---------------------------------------------------------------------

	// Readjust the size with basic constant icon
    private float scale { get { return Mathf.Min(rectWidth / rescaler_RT.rect.width, rectHeight / rescaler_RT.rect.height); } }
	// Auto re-scale with new rect size
    private float rectSize { get {return rectWidth*rectHeight; } }


	// Unity Commands ----------------------------------------------------

    private SlotIcon BaseSetup()
    {
		SetActive (true);
        
        // Clearing both actions also turns off raycastTarget on the button, so the slot ignores
        // touches until a new action is set.
        slotIconButton.SetOnLongTapAction(null);
        slotIconButton.SetOnClickAction(null);
        // Resets any Hold or Release pose left over from the icon's previous use in the pool.
        slotIconButton.animation.Play("Idle");
        // This also resets the cached isShow flags to false, which ForceSetEquippedIcon and
        // ForceSetFavouriteIcon rely on.
        SetStatusIcons(false, false);
        SetHidden(false);
		SetQuestionMark (false);

		return this;
	}
	private void OnRectTransformDimensionsChange(){
		// Only the area is compared, so a resize that keeps width×height the same, such as 100×200
		// to 200×100, leaves the scale as it was.
		if (lastRectSize != rectSize)
		{
			lastRectSize = rectSize;
			// The scale fits the rescaler inside the slot uniformly. For a 200×100 slot and a
			// 100×100 rescaler, min(200/100, 100/100) = 1.
			rescaler_RT.localScale = new Vector3(scale, scale, scale);
		}
	}

	// Intergration ------------------

	// Set On Long Tap Detection Action

	public void SetOnLongTap(Action onLongTap)
	{
		slotIconButton.SetOnLongTapAction (onLongTap);
	}
	/// <summary>
	/// The lambda reads slotIconData when it is tapped, not when it is created, so a later Setup
	/// changes what it shows. isSimpleHeroPopup chooses the plain hero popup over the profile popup
	/// that also shows the attached equipment.
	/// </summary>
	public void SetOnLongTapAsHeroIcon(bool isOnClickAlso=false)
	{
		Action action = () => {
			if(this.slotIconData.heroData != null){
				if(!this.slotIconData.isSimpleHeroPopup)
					UIHeroProfilePopup.Get().SetupAndShow(this.slotIconData.heroData, this.slotIconData.attachedEquipments, mode:UIHeroProfilePopup.Mode.NORMAL, onAfterDismiss:null);
				else
					UIHeroPopup.Get().SetupAndShow(this.slotIconData.heroData, mode:UIHeroPopup.Mode.NORMAL, onAfterDismiss:null);
			}
		};
		this.SetOnLongTap (action);
		if (isOnClickAlso) {
			this.SetOnClick (action);
		}
	}
	public void SetOnLongTapAsEquipmentIcon (UIEquipmentPopup.Mode mode = UIEquipmentPopup.Mode.NORMAL, bool isOnClickAlso=false)
	{
		Action action = () => {
			// With null equipmentData the tap does nothing.
			if(this.slotIconData.equipmentData != null){
				UIEquipmentPopup.Get ().SetupAndShow (this.slotIconData.equipmentData, mode, null);
			}
		};
		this.SetOnLongTap (action);
		if (isOnClickAlso) {
			this.SetOnClick (action);
		}
	}
	public void SetOnLongTapAsItemIcon(bool isOnClickAlso=false)
	{
		Action action = () => {
			// With no userAsset the tap does nothing.
			if(this.slotIconData.userAsset != null){
				UIItemPopup.Get().SetupAndShow(this.slotIconData.userAsset, null);
			}
		};
		this.SetOnLongTap (action);
		if (isOnClickAlso) {
			this.SetOnClick (action);
		}
	}

	// Set On Tap Detection Action
	public void SetOnClick(Action onClick)
	{
		slotIconButton.SetOnClickAction(onClick);
	}
	public void SetHidden(bool isHidden)
	{
		rescaler_RT.gameObject.SetActive(!isHidden);
	}

	public enum AnimationType
	{
		BREAK_DOWN, HIGHLIGHT
	}

	/// <summary>
	/// With no data it returns 0. Otherwise it returns whatever value the active control returns,
	/// and that control exists because Setup created it for the same type.
	/// </summary>
	public float PlayAnimation(AnimationType animationType, bool isSlient=false)
	{
		switch (slotIconData != null ? slotIconData.type : SlotIconData.Type.NONE) 
		{
		case SlotIconData.Type.HERO:
			return heroControl.PlayAnimation (animationType, isSlient);
		case SlotIconData.Type.EQUIPMENT:
			return equipmentControl.PlayAnimation (animationType, isSlient);
		case SlotIconData.Type.ITEM:
			return itemControl.PlayAnimation (animationType, isSlient);
		default:
			return 0.0f;
		}
	}


	/// <summary>
	/// Each base layout is its own bit, and the DISPLAY_* values are masks over them. For example,
	/// DISPLAY_VALUE is 0x04|0x20|0x40 = 0x64, so a layout shows a value when (layout &amp;
	/// DISPLAY_VALUE) != 0. DISPLAY_ICON and DISPLAY_ELEMENT have the same value.
	/// </summary>
	public enum HeroLayoutType 
	{
		EMPTY 			= 0x00000001,
		STANDARD 		= 0x00000002,
		WITH_VALUE		= 0x00000004,
		WITH_STAR_1		= 0x00000008,
		WITH_STAR_2		= 0x00000010,
		FULL_INFO_1		= 0x00000020,
		FULL_INFO_2		= 0x00000040,

		DISPLAY_PANEL 	= EMPTY | STANDARD | WITH_VALUE | WITH_STAR_1 | WITH_STAR_2 | FULL_INFO_1 | FULL_INFO_2,
		DISPLAY_ICON 	= STANDARD | WITH_VALUE | WITH_STAR_1 | WITH_STAR_2 | FULL_INFO_1 | FULL_INFO_2,
		DISPLAY_ELEMENT = STANDARD | WITH_VALUE | WITH_STAR_1 | WITH_STAR_2 | FULL_INFO_1 | FULL_INFO_2,
		DISPLAY_VALUE 	= WITH_VALUE | FULL_INFO_1 | FULL_INFO_2,
		DISPLAY_STAR	= WITH_STAR_1 | WITH_STAR_2 | FULL_INFO_1 | FULL_INFO_2,

		/// <summary>
		/// These names reuse single layout bits rather than adding new ones.
		/// </summary>
		DISPLAY_ICON_LEVEL			= WITH_STAR_1,
		DISPLAY_ICON_RARITY			= WITH_STAR_2,
		DISPLAY_ICON_VALUE			= FULL_INFO_1,
		DISPLAY_ICON_VALUE_MERGE	= FULL_INFO_2
	}

	public enum HeroValueType {
		PREDEFINED, 
		LEVEL, 
		SKILL_LEVEL,
		HP,
		ATK,
		DEF,
		RCV,
		FEED_EXP,
		SELL_COIN, 
		SIZE, 
		RARE,
		COST,
		ID,
		QUANTITY
	}


	public enum EquipmentLayoutType 
	{
		EMPTY 				= 0x00000001,
		EMPTY_THIN			= 0x00000002,
		STANDARD 			= 0x00000004,
		THIN				= 0x00000008,
        ITEM_ONLY           =0x00000010,
		STANDARD_WITHOUT_VALUE = 0x00000020,

		/// <summary>
		/// DISPLAY_PANEL leaves out ITEM_ONLY, and DISPLAY_ICON leaves out both empty layouts.
		/// </summary>
		DISPLAY_PANEL 		= EMPTY | EMPTY_THIN | STANDARD | THIN | STANDARD_WITHOUT_VALUE,
		DISPLAY_ICON 		= STANDARD | THIN | ITEM_ONLY | STANDARD_WITHOUT_VALUE,
		DISPLAY_VALUE  		= STANDARD | THIN
	}

	public enum EquipmentValueType {
		PREDEFINED, 
		LEVEL, 
		HP,
		ATK,
		DEF,
		RCV,
		ID,
		SELL_COIN
	}

    public enum ItemLayoutType
    {
        STANDARD            = 0x00000001,
        DISPLAY_QUANTITY    = 0x00000002,
        ITEM_ONLY           = 0x00000004,
    }
    /// <summary>
    /// The aliases share numeric values, so the switch in SetStatusIcons treats LOCKED_WITH_STAR
    /// exactly like DARK.
    /// </summary>
    public enum VisibleType
    {
        NORMAL = 0,
        DIM = 1,
        DARK = 2,

        COLORED = NORMAL,
        VISIBLE = NORMAL,
        LOCKED_WITH_STAR = DARK,
    }
}
