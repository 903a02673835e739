/*
 * Holds the display settings for one slot icon: it wraps a UserAsset, maps that asset's kind to
 * its own Type, and keeps layout, value, selection and tap-action options. Settings come from the
 * constructors and from chained Set methods, each of which returns the same instance. The
 * favourite and equipped flags are not stored; they are read from the hero or equipment data each
 * time, and only when the matching auto flag was passed to a hero or equipment constructor.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Slot icon data.
/// Use to setup the SlotIcon
/// </summary>
public class SlotIconData {
	/// <summary>
	/// The parameterless constructor never sets type, so it keeps the enum default 0, which is
	/// NONE.
	/// </summary>
	public enum Type {NONE=0x00, HERO=0x01, EQUIPMENT=0x02, ITEM=0x03};

	// Variables -------------------------------------
	public SlotIconData.Type type;
	public SlotIcon.VisibleType visibleType;
	
	/* For SlotIconView display */
	public bool isAutoLongTapAction;
	public bool isTapAutoLongTapAction;
	/// <summary>
	/// -1 is the default here and in SetSelection, so an unconfigured icon and SetSelection() give
	/// the same value.
	/// </summary>
	public int selection = -1;

	/* Auto-icon-display */
	private bool isAutoShowFavouriteIcon;
	/// <summary>
	/// Only the hero and equipment constructors set these two flags, and there are no setters. With
	/// any other constructor they stay false, and the favourite and equipped icons never show.
	/// </summary>
	private bool isAutoShowEquippedIcon;

	/* Shadow Effect */
	public bool isShowShadow;

	/* Hero popup simple version */
	public bool isSimpleHeroPopup;
	
	/* Layout configuration for SlotIconView, references to SlotIcon.HeroLayoutType */
	public SlotIcon.HeroLayoutType  heroLayoutType      = SlotIcon.HeroLayoutType.STANDARD;
	public SlotIcon.EquipmentLayoutType equipmentLayoutType = SlotIcon.EquipmentLayoutType.STANDARD;
    public SlotIcon.ItemLayoutType itemLayoutType = SlotIcon.ItemLayoutType.STANDARD;


	/* Layout configuration for SlotIconView, references to SlotIcon.HeroValueType */
	public SlotIcon.HeroValueType   heroValueType       = SlotIcon.HeroValueType.LEVEL;
	public SlotIcon.EquipmentValueType equipmentValueType = SlotIcon.EquipmentValueType.LEVEL;

	private bool _isShowQuestionMark;

	public string predefinedText { get; private set; }

	public UserAsset userAsset { get; private set; }
	/// <summary>
	/// Both accessors read userAsset with no null check. After the parameterless constructor it is
	/// null, and reading either one throws NullReferenceException.
	/// </summary>
	public UIHeroData heroData          { get{return userAsset.hero;}
	}
	public UIEquipmentData equipmentData  { get{return userAsset.equip;}
	}
	/// <summary>
	/// Reads through equipmentData, so it needs userAsset to be set.
	/// </summary>
	public bool isHeroExclusive  {get{return equipmentData.isAttachedExclusiveHero; } }
	public List<UIEquipmentData> attachedEquipments = new List<UIEquipmentData>();
	/// <summary>
	/// Assigning null through SetAttachedEquipments makes this getter throw, because it reads
	/// Count.
	/// </summary>
	public bool isHeroAttachedEquipments  {get{return attachedEquipments.Count>0; } }

	/// <summary>
	/// With the auto flag on, a HERO with hero data returns heroData.isFavourite and an EQUIPMENT
	/// with equipment data returns isFavourited. ITEM, NONE or missing data returns false.
	/// </summary>
	public bool isShowFavouriteIcon { get { if (isAutoShowFavouriteIcon) {
				if (this.type == SlotIconData.Type.HERO && heroData != null) {
					return heroData.isFavourite;
				} else if (this.type == SlotIconData.Type.EQUIPMENT && equipmentData != null) {
					return equipmentData.isFavourited;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Same gating as the favourite icon. A hero counts as equipped when heroData.isHasTeam is
	/// true, equipment when equipmentData.isEquipped is true.
	/// </summary>
	public bool isShowEquippedIcon { get { if (isAutoShowEquippedIcon) {
				if (this.type == SlotIconData.Type.HERO && heroData != null) {
					return heroData.isHasTeam;
				} else if (this.type == SlotIconData.Type.EQUIPMENT && equipmentData != null) {
					return equipmentData.isEquipped;
				}
			}
			return false;
		}
	}
	public bool isShowQuestionMark { get { return _isShowQuestionMark; } private set { _isShowQuestionMark = value; } }

	// Initialization ---------------------------------

	public SlotIconData() {} // Non-Interface Initialization

	public SlotIconData(UserAsset userAsset) {
		Setup (userAsset);
	}

	public SlotIconData(UIHeroData heroData,
						bool isAutoShowFavouriteIcon=false, bool isAutoShowEquippedIcon=false
						) {
		this.Setup (new UserAsset (heroData));
		this.isAutoShowFavouriteIcon = isAutoShowFavouriteIcon;
		this.isAutoShowEquippedIcon = isAutoShowEquippedIcon;
	}

	public SlotIconData(UIEquipmentData equipmentData,
						bool isAutoShowFavouriteIcon=false, bool isAutoShowEquippedIcon=false
						) {
		this.Setup (new UserAsset (equipmentData));
		this.isAutoShowFavouriteIcon = isAutoShowFavouriteIcon;
		this.isAutoShowEquippedIcon = isAutoShowEquippedIcon;
	}

	// Basic setup part ----------------------------------------

	/// <summary>
	/// 绑定到对应 Type 以及预定义配置里
	/// </summary>
	/// <param name="userAsset">User asset.</param>
	private void Setup(UserAsset userAsset) {
		this.userAsset = userAsset;
		// UserAsset.Type.ITEM and any value not listed fall through to ITEM, so an asset never
		// produces NONE here.
		switch (userAsset.type) {
		case UserAsset.Type.HERO:
			this.type = SlotIconData.Type.HERO;
			break;
		case UserAsset.Type.EQUIP:
			this.type = SlotIconData.Type.EQUIPMENT;
			break;
		case UserAsset.Type.ITEM:
		default:
			this.type = SlotIconData.Type.ITEM;
			break;
		}
	}

	/// <summary>
	///  Layout & Value & Other Configuration Bindings
	/// </summary>
	public SlotIconData SetQuestionMark(bool isShow=true) {
		// Like every Set method below, this returns this so calls can be chained, for example new
		// SlotIconData(hero).SetQuestionMark().SetSelection(2).
		this.isShowQuestionMark = isShow;
		return this;
	}
	public SlotIconData SetSelection(int selection = -1) {
		this.selection = selection;
		return this;
	}
	public SlotIconData SetVisibleType(SlotIcon.VisibleType visibleType) {
		this.visibleType = visibleType;
		return this;
	}
	// All customize bindings for slot icon display type

	public SlotIconData SetHeroLayoutType(SlotIcon.HeroLayoutType heroLayoutType) {
		this.heroLayoutType = heroLayoutType;
		return this;
	}
	public SlotIconData SetEquipmentLayoutType(SlotIcon.EquipmentLayoutType equipmentLayoutType) {
		this.equipmentLayoutType = equipmentLayoutType;
		return this;
	}
    public SlotIconData SetItemLayoutType(SlotIcon.ItemLayoutType itemLayoutType)
    {
        this.itemLayoutType = itemLayoutType;
        return this;
    }
    public SlotIconData SetHeroValueType(SlotIcon.HeroValueType heroValueType) {
		this.heroValueType = heroValueType;
		return this;
	}
	public SlotIconData SetEquipmentValueType(SlotIcon.EquipmentValueType equipmentValueType) {
		this.equipmentValueType = equipmentValueType;
		return this;
	}
	
	// Action Bindings ---------------------
	/// <summary>
	/// Sets the auto long tap action.
	/// </summary>
	/// <returns>The auto long tap action.</returns>
	/// <param name="isAutoLongTapAction">乃否 setup 以为前自带动作</param>
	/// <param name="isTapAlso">且 tap 也一并绑定 了 long tap detection</param>
	public SlotIconData SetIsAutoLongTapAction(bool isAutoLongTapAction=true, bool isTapAlso = false) {
		this.isAutoLongTapAction = isAutoLongTapAction;
		// isTapAlso is stored as isTapAutoLongTapAction and is false unless passed, so
		// SetIsAutoLongTapAction() turns on only the long-tap action.
		this.isTapAutoLongTapAction= isTapAlso;
		return this;
	}
	public SlotIconData SetSimpleHeroPopUp(bool isSimpleHeroPopup = true)
	{
		this.isSimpleHeroPopup = isSimpleHeroPopup;
		return this;
	}
	public SlotIconData SetShadow(bool isShowShadow=true)
	{
		this.isShowShadow = isShowShadow;
		return this;
	}

	public SlotIconData SetPredefinedText(string predefinedText)
	{
		this.predefinedText = predefinedText;
		return this;
	}

    public SlotIconData SetAttachedEquipments(List<UIEquipmentData> attachedEquipments)
    {
        // Stores the caller's list itself, not a copy, so later changes to it show in
        // isHeroAttachedEquipments.
        this.attachedEquipments = attachedEquipments;
        return this;
    }
}
