/*
 * Fills the attribute panel of the hero profile: name, description, level, stats, stars, break
 * marks, skills, equipment slots, experience, portrait, and super and leader skills. It reads hero
 * data and the attached equipment list through the parent popup, so Setup must store that popup
 * before any property or Refresh is used. Displayed stats are computed here rather than taken from
 * the hero: base plus boost, plus the first two attached equipment items.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroProfilePopup_Attribute : iMono
{
	UIHeroProfilePopup heroProfile;
	
	UIHeroData heroData {
		get {
			return heroProfile.heroData;
		}
	}

	UIHeroProfilePopup.Mode mode {
		get {
			return heroProfile.mode;
		}
	}
	
	public Text nameLabel;
	public Text numberLabel;
	public Text descriptionLabel;
	public Text levelLabel;
	public Text maxLevelLabel;

	public Text nextExpLabel;
	public Image expProgressImage;

	public Text hpLabel;
	public Text atkLabel;
	public Text defLabel;
	public Text rcvLabel;

	public Text hpBoostLabel;
	public Text atkBoostLabel;
	public Text defBoostLabel;
	public Text rcvBoostLabel;

	public Text cost_Label;

	public Text atkRangeLabel;

	public Image[] starImages;
	public Image elementIconImage;
	public Image[] breakThroughImages;

	public RectTransform[] skillIconContainer_RTs;
	/// <summary>
	/// Slots 0 and 1 hold passive skills, and slots 2 and 3 hold equipment skills.
	/// </summary>
	SkillIcon[] skillIcons;

	public RectTransform equipmentSection_RTs;
	public RectTransform[] equipmentContainer_RTs;
	SlotIcon[] equipments;

	public bool haveEquipment1 {
		// Only entries 0 and 1 of the list are read in this class, and a null or short list counts
		// as missing.
		get { return heroProfile.attachedEquipmentDatas != null && heroProfile.attachedEquipmentDatas.Count > 0; }
	}

	public bool haveEquipment2 {
		get { return heroProfile.attachedEquipmentDatas != null && heroProfile.attachedEquipmentDatas.Count > 1; }
	}

	/// <summary>
	/// Each equipment stat getter yields 0 when that slot is missing, so the sums below need no
	/// null checks.
	/// </summary>
	int equipment1Hp {
		get {
			return haveEquipment1 ? heroProfile.attachedEquipmentDatas [0].modHp : 0;
		}
	}

	int equipment1Atk {
		get {
			return haveEquipment1 ? heroProfile.attachedEquipmentDatas [0].modAtk : 0;
		}
	}

	int equipment1Def {
		get {
			return haveEquipment1 ? heroProfile.attachedEquipmentDatas [0].modDef : 0;
		}
	}

	int equipment1Rcv {
		get {
			return haveEquipment1 ? heroProfile.attachedEquipmentDatas [0].modRcv : 0;
		}
	}

	int equipment2Hp {
		get {
			return haveEquipment2 ? heroProfile.attachedEquipmentDatas [1].modHp : 0;
		}
	}

	int equipment2Atk {
		get {
			return haveEquipment2 ? heroProfile.attachedEquipmentDatas [1].modAtk : 0;
		}
	}

	int equipment2Def {
		get {
			return haveEquipment2 ? heroProfile.attachedEquipmentDatas [1].modDef : 0;
		}
	}

	int equipment2Rcv {
		get {
			return haveEquipment2 ? heroProfile.attachedEquipmentDatas [1].modRcv : 0;
		}
	}

	public int baseHp {
		get { return heroProfile.heroData.baseHp + heroProfile.heroData.boostHp; }
	}

	public int baseAtk {
		get { return heroProfile.heroData.baseAtk + heroProfile.heroData.boostAtk; }
	}

	public int baseDef {
		get { return heroProfile.heroData.baseDef + heroProfile.heroData.boostDef; }
	}

	public int baseRcv {
		get { return heroProfile.heroData.baseRcv + heroProfile.heroData.boostRcv; }
	}

	/// <summary>
	/// Example: baseHp 1000 and boostHp 50 give a base of 1050. With equipment hp 200 and no second
	/// item, modHp is 1250.
	/// </summary>
	public int modHp {
		get { return baseHp + equipment1Hp + equipment2Hp; }
	}

	public int modAtk {
		get { return baseAtk + equipment1Atk + equipment2Atk; }
	}

	public int modDef {
		get { return baseDef + equipment1Def + equipment2Def; }
	}

	public int modRcv {
		get { return baseRcv + equipment1Rcv + equipment2Rcv; }
	}

	public RawImage heroProfileImage;
	
	public Image shadowImage;
	
	public Text superSkillNameLabel;
	
	public Text superSkillDescriptionLabel;

	public Image superSkillAttackRangeImage;

	public Text leaderSkillNameLabel;
	
	public Text leaderSkillDescriptionLabel;
	
	public void Setup (UIHeroProfilePopup heroProfile)
	{
		this.heroProfile = heroProfile;

		// Child icons are created once and reused when Setup is called again for a new hero.
		if (skillIcons == null) {
			skillIcons = new SkillIcon[4];
			skillIcons [0] = SkillIcon.Load (skillIconContainer_RTs [0]);
			skillIcons [1] = SkillIcon.Load (skillIconContainer_RTs [1]);
			skillIcons [2] = SkillIcon.Load (skillIconContainer_RTs [2]);
			skillIcons [3] = SkillIcon.Load (skillIconContainer_RTs [3]);
		}

		if (equipments == null) {
			equipments = new SlotIcon[2];
			equipments [0] = SlotIcon.Load (equipmentContainer_RTs [0]);
			equipments [1] = SlotIcon.Load (equipmentContainer_RTs [1]);
		}
	}
	
	public void Refresh ()
	{
		nameLabel.text = heroData.name;
		descriptionLabel.text = Translate.T ("HERO_PROFILE_DESCRIPTION", UIHeroData.GetElementName (heroData), UIHeroData.GetAttackTypeName (heroData), UIHeroData.GetRaceName (heroData), UIHeroData.GetCoinSizeName (heroData));
		numberLabel.text = Translate.T ("HERO_PROFILE_NUMBER", heroData.cardNo);
		levelLabel.text = heroData.level.ToString ();
		maxLevelLabel.text = Translate.T ("HERO_PROFILE_MAX_LEVEL", heroData.maxLevel);
		
		hpLabel.text = modHp.ToString ();
		atkLabel.text = modAtk.ToString ();
		defLabel.text = modDef.ToString ();
		rcvLabel.text = modRcv.ToString ();
		
		// Boost labels show only positive boosts; a zero or negative boost leaves the label empty.
		hpBoostLabel.text = heroData.boostHp > 0 ? Translate.T ("HERO_PROFILE_BOOST", heroData.boostHp) : string.Empty;
		atkBoostLabel.text = heroData.boostAtk > 0 ? Translate.T ("HERO_PROFILE_BOOST", heroData.boostAtk) : string.Empty;
		defBoostLabel.text = heroData.boostDef > 0 ? Translate.T ("HERO_PROFILE_BOOST", heroData.boostDef) : string.Empty;
		rcvBoostLabel.text = heroData.boostRcv > 0 ? Translate.T ("HERO_PROFILE_BOOST", heroData.boostRcv) : string.Empty;
		
		cost_Label.text = heroData.cost.ToString ();

		// Normal hero
		if (heroData.attackRange2 <= 0f) {
			atkRangeLabel.text = heroData.attackRange1.ToString ();
		} 
		// Hybrid hero
		else {
			// Ranges are sorted so the label reads low to high; for example, ranges 3 and 1 show
			// as 1-3.
			float min = Mathf.Min (heroData.attackRange1, heroData.attackRange2);
			float max = Mathf.Max (heroData.attackRange1, heroData.attackRange2);

			atkRangeLabel.text = string.Format ("{0}-{1}", min, max);
		}
		
		elementIconImage.sprite = heroData.elementIconSprite;
		
		for (int i=0; i<starImages.Length; i++) {
			// Star i shows when rarity exceeds i, so rarity 3 lights stars 0 to 2.
			starImages [i].gameObject.SetActive (heroData.rarity > i);
		}
		
		for (int i=0; i<breakThroughImages.Length; i++) {
			breakThroughImages [i].sprite = UIResource.GetElementBreakSprite (heroData.element);
			// Every break mark gets the element sprite, but only the first breakedTimes marks are
			// enabled.
			breakThroughImages [i].enabled = (heroData.breakedTimes > i);
		}

		SetSkillIcon (0, heroData.GetPassiveSkill (0));
		SetSkillIcon (1, heroData.GetPassiveSkill (1));
		// equipIndex packs equipment skills into slots 2 and 3 without gaps. If only the second
		// item has a skill, it lands in slot 2 and slot 3 is cleared.
		int equipIndex = 0;
		for (int i=0; i<2; i++) {
			if(heroProfile.attachedEquipmentDatas != null && heroProfile.attachedEquipmentDatas.Count > i && heroProfile.attachedEquipmentDatas[i].haveSkill) {
				SetSkillIcon (equipIndex + 2, heroProfile.attachedEquipmentDatas[i].skillData);
				equipIndex++;
			}
		}
		// Remaining equipment skill slots get a null skill, which still receives a click handler
		// in SetSkillIcon.
		for(int i = equipIndex; i < 2; i++) {
			SetSkillIcon (i + 2, null);
		}

		if (haveEquipment1) {
			equipments [0].Setup (new SlotIconData (heroProfile.attachedEquipmentDatas [0], false, false).SetEquipmentLayoutType (SlotIcon.EquipmentLayoutType.THIN));
		} else {
			equipments [0].SetupEmpty ();
		}

		if (haveEquipment2) {
			equipments [1].Setup (new SlotIconData (heroProfile.attachedEquipmentDatas [1], false, false).SetEquipmentLayoutType (SlotIcon.EquipmentLayoutType.THIN));
		} else {
			equipments [1].SetupEmpty ();
		}

		// The equipment section is hidden entirely when neither slot has an item.
		equipmentSection_RTs.gameObject.SetActive (haveEquipment1 || haveEquipment2);

		// Remaining experience is this level's max minus current; for example, 500 and 320 show
		// 180.
		nextExpLabel.text = Translate.T ("HERO_PROFILE_EXP_LEFT", heroData.thisLevelMaxExp - heroData.thisLevelExp);
		expProgressImage.fillAmount = heroData.expProgress;
		
		// The portrait comes from the PROFILE sprite asset, and a null bundle hides the image.
		HeroProfile_TextureRawBundle heroProfileBundle = heroData.GetSpriteAsset (UIHeroData.AssetType.PROFILE).LoadTextureRawBundle<HeroProfile_TextureRawBundle> ();
		
		if (heroProfileBundle != null) {
			heroProfileImage.texture = heroProfileBundle.GetTexture ();
			
			// Texture pixels are scaled by pixelsPerUnit over 100, so a 512-pixel-wide texture at
			// 200 pixels per unit becomes 256 UI units wide.
			float profileWidth = heroProfileBundle.width / (heroProfileBundle.pixelsPerUnit / 100f);
			float profileHeight = heroProfileBundle.height / (heroProfileBundle.pixelsPerUnit / 100f);
			heroProfileImage.rectTransform.sizeDelta = new Vector2 (profileWidth, profileHeight);
			heroProfileImage.rectTransform.anchoredPosition = heroProfileBundle.GetFixedProfileOffset ();
			shadowImage.rectTransform.sizeDelta = heroProfileBundle.GetFixedShadowSize ();
			heroProfileImage.enabled = true;
		} else {
			// Without a bundle, the portrait is hidden and its previous size and offset are left
			// unchanged.
			heroProfileImage.enabled = false;
		}
		
		if (heroData.haveSuperSkill) {
			// The level suffix shows MAX when isSuperSkillMax is set, and otherwise the numeric
			// skill level.
			superSkillNameLabel.text = heroData.superSkill.skillName + " / Lv " + (heroData.isSuperSkillMax ? "MAX" : heroData.superSkill.skillLevel.ToString ());
			superSkillDescriptionLabel.text = heroData.superSkill.skillDescription;
			superSkillAttackRangeImage.sprite = UIResource.GetSuperSkillRangeType (SuperSkillDefine.GetSuperSkillData (heroData.superSkill.skillServerData).rangeType);
			superSkillAttackRangeImage.enabled = true;
		} else {
			// Missing skills show a question-mark placeholder name and an empty description.
			superSkillNameLabel.text = "??";
			superSkillDescriptionLabel.text = string.Empty;
			superSkillAttackRangeImage.enabled = false;
		}
		
		if (heroData.haveLeaderSkill) {
			leaderSkillNameLabel.text = heroData.leaderSkill.skillName;
			leaderSkillDescriptionLabel.text = heroData.leaderSkill.skillDescription;
		} else {
			leaderSkillNameLabel.text = "??";
			leaderSkillDescriptionLabel.text = string.Empty;
		}
	}

	void SetSkillIcon (int index, UISkillData skillData)
	{
		skillIcons [index].Setup (skillData);
		skillIcons [index].SetOnClick (() => {
			heroProfile.ShowSkill (skillData);
		});
	}
}
