/*
 * Fills the more-info panel with the break count, boost progress, up to four favourite equipment
 * items with owned counts, the hero coin and the story text. Setup creates the slot icons and coin
 * once, then calls Refresh. Sections 0 to 4 are shown or hidden depending on whether the hero can
 * be upgraded and whether favourite equipment exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIHeroProfilePopup_MoreInfo : iMono
{
	UIHeroProfilePopup heroProfile;
	
	UIHeroData heroData {
		get {
			return heroProfile.heroData;
		}
	}

	public Text break_Label;
	public Text totalBoost_Label;
	public Text[] boost_Labels;
	public Text[] owned_Labels;
	public Text story_Label;
	
	public RectTransform[] equipmentContainer_RTs;
	SlotIcon[] equipments;

	public RectTransform heroCoinContainer_RT;
	UIHeroCoin heroCoin;
	
	public RectTransform[] sections;
	
	public void Setup (UIHeroProfilePopup heroProfile)
	{
		this.heroProfile = heroProfile;

		if (equipments == null) {
			equipments = new SlotIcon[4];
			equipments [0] = SlotIcon.Load (equipmentContainer_RTs [0]);
			equipments [1] = SlotIcon.Load (equipmentContainer_RTs [1]);
			equipments [2] = SlotIcon.Load (equipmentContainer_RTs [2]);
			equipments [3] = SlotIcon.Load (equipmentContainer_RTs [3]);
		}

		if (heroCoin == null) {
			heroCoin = UIHeroCoin.CreateAt (heroCoinContainer_RT);
		}

		Refresh ();
	}
	
	public void Refresh ()
	{		
		// Section 0, the break counter, needs both rarity 5 or more and canUpgrade, while sections
		// 1 and 2 need only canUpgrade.
		if (heroData.rarity >= 5 && heroData.canUpgrade) {
			sections [0].gameObject.SetActive (true);
			
			break_Label.text = heroData.breakedTimes + "/" + heroData.maxBreakTimes;
		} else {
			sections [0].gameObject.SetActive (false);
		}
		
		if (heroData.canUpgrade) {
			sections [1].gameObject.SetActive (true);
			sections [2].gameObject.SetActive (true);
			
			totalBoost_Label.text = heroData.totalBoosted + "/" + heroData.totalBoostMax;
			
			boost_Labels [0].text = heroData.boostHpTimes + "/" + heroData.boostHpMax;
			boost_Labels [1].text = heroData.boostAtkTimes + "/" + heroData.boostAtkMax;
			boost_Labels [2].text = heroData.boostDefTimes + "/" + heroData.boostDefMax;
			boost_Labels [3].text = heroData.boostRcvTimes + "/" + heroData.boostRcvMax;
		} else {
			sections [1].gameObject.SetActive (false);
			sections [2].gameObject.SetActive (false);
		}
		
		List<int> favEquipmentIDs = ServerConnection.GetInstance ().GetFavouriteEquipmentByCardID (heroData.cardID);
		// Favourites beyond the fourth are ignored, and unused slots show empty icons and '--'.
		if (favEquipmentIDs.Count > 0) {
			sections [3].gameObject.SetActive (true);
			sections [4].gameObject.SetActive (true);
			
			for (int i = 0; i < 4; i++) {
				if (favEquipmentIDs.Count > i) {
					// Fresh equipment data is built from the server record for each favourite on
					// every Refresh.
					equipments [i].Setup (new SlotIconData (new UIEquipmentData (ServerConnection.GetInstance ().GetEquipByID (favEquipmentIDs [i], 0), heroData.heroServerData), false, false).SetEquipmentLayoutType (SlotIcon.EquipmentLayoutType.THIN));
					
					// The owned count is the number of bag rows with this equipment ID. FindAll
					// runs immediately, so the lambda reads the current i.
					owned_Labels [i].text = Game.runtimeData.db.equipmentBagTable.FindAll (x => x.equipmentID == favEquipmentIDs [i]).Count.ToString ();
				} else {
					equipments [i].SetupEmpty ();
					
					owned_Labels [i].text = "--";
				}
			}
		} else {
			sections [3].gameObject.SetActive (false);
			sections [4].gameObject.SetActive (false);
		}

		heroCoin.Setup (heroData, true);
		
		story_Label.text = heroData.story;
	}
}
