/*
 * Runs the island search popup. Show stores the island info and the combined rating. If a search
 * has already ended it jumps straight to the result page; otherwise setup fills the popup. setup
 * refreshes the search timer state, labels and sprite, then lays out each explorer reward item in
 * a six-column grid. An item is drawn as a locked slot showing its required rating when that
 * rating is above totalRating, and as a hero or equipment icon otherwise. Slots come from
 * serialized lists and are cloned from element 0 when more are needed. Holding an icon opens the
 * hero profile or equipment view unless the touch moved too far.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UISearchIsland : UIPopup
{
		private const float SLOT_X = -232.8f;
		private const float SLOT_Y = 91.1f;
		private const float SLOT_W = 94f;
		private const float SLOT_H = -94f;
		private float CHECK_DRAG_DIS = 20f;
		private float PADDINGY = -138f;
		/// <summary>
		/// -0.01 marks "no touch tracked yet" for lastTouchY and draggedDis. Both touch handlers
		/// share these fields.
		/// </summary>
		private float draggedDis = -0.01f;
		private float lastTouchY = -0.01f;
		private bool dragged = false;

		public tk2dTextMesh ticketLabel;
		public tk2dTextMesh starLabel;
		public Text nameLabel;
		public Text needTimeLabel;
		public Image islandSprite;
		public GameObject searchingGroup;
		public GameObject searchingGroup2;
		public GameObject nonSearchingGroup;
		public Text searchText;
		public tk2dTextMesh searchTimerLabel;
		public Image searchIcon;
		public List<HeroSlot> heroSlot;
		public List<EQSlot> eqSlot;
		public List<HeroSlot> heroLockSlot;
		public List<HeroSlot> eqLockSlot;
		public GameObject freeIcon;

		MainUIController mainUIController;
		ChapterStaticInfo info;
		TimerComponent timer;
		UIIsland uIIsland;
		int totalRating;
		bool isFree;

		protected override void Awake ()
		{
				base.Awake ();
				
				mainUIController = uIController as MainUIController;
		
				//custom button camera
				foreach (HeroSlot hs in heroSlot) {
						hs.button.viewCamera = mainUIController.mCamera;
				}
				foreach (EQSlot es in eqSlot) {
						es.button.viewCamera = mainUIController.mCamera;
				}
		}

		public void Show (ChapterStaticInfo info, int hardRating, UIIsland uIIsland)
		{

				this.uIIsland = uIIsland;
				// Reward items that need more than this combined rating are drawn locked.
				totalRating = hardRating + info.rating;
				//init timer
				timer = GetComponent<TimerComponent> ();
				// An existing timer is reused but disabled, so it stays off until updateTimer
				// re-arms it.
				if (timer == null) {
						timer = gameObject.AddComponent<TimerComponent> ();
				} else {
						timer.enable = false;
				}

				this.info = info;
		
				//go to result page directly
				if (checkEnd()) {
						// Returning here skips setup and the free-search check.
						mainUIController.showIslandSearchResult(info.id);
						return;
				}

				setup ();
				// A free search lets onClickOk go ahead even when the player has no explorer keys.
				isFree = ServerConnection.GetInstance().IsFreeExplorer();
				freeIcon.SetActive(isFree);
		}

		public override void Hide ()
		{
			
		}
		
		public override void onClickBack ()
		{	
				AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_back_button");
				mainUIController.hideIslandSearchPopup ();
		}

		/// <summary>
		/// Returns true only when explorer info exists and the current time is past its end date;
		/// with no search running it returns false.
		/// </summary>
		private bool checkEnd() {
				return info.explorerInfo != null && TimerController.getInstance().getCurrentTime() > info.explorerInfo.endDate;
		}

		void setTimerLabel (string txt)
		{
				searchTimerLabel.text = txt;
		}

		/// <summary>
		/// When the countdown ends, the timer is stopped, the result page opens for this island and
		/// the island view is told it can search again.
		/// </summary>
		void timerEndCallback ()
		{
				timer.enable = false;
				mainUIController.showIslandSearchResult (info.id);
				uIIsland.setCanSearch ();
		}
	
		/// <summary>
		/// setup(true) reloads explorer info from the server. The error sound plays only if the
		/// popup was hidden before it is shown again here.
		/// </summary>
		public void resultCallback ()
		{
				setup (true);
				if (!gameObject.activeSelf) {
						AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_error_menu_pop_up");
				}
				gameObject.SetActive (true);

		}

		public void updateTicketLabel ()
		{
				ticketLabel.text = GlobalData.GetInstance ().playerProfile.explorerKey + string.Empty;		
		}


		/// <summary>
		/// The searching groups are shown only while explorer info exists. In that case the timer
		/// is re-armed to count down to its end date, writing HMMSS text through setTimerLabel, and
		/// the typing animation starts. Otherwise the animation is stopped by name. Either way the
		/// island view is refreshed with the info.
		/// </summary>
		public void updateTimer (bool updateInfo = false)
		{
				if (updateInfo) {
						info.explorerInfo = ServerConnection.GetInstance ().GetExplorer (info.id);
				}

				searchingGroup.SetActive (info.explorerInfo != null);
				searchingGroup2.SetActive (info.explorerInfo != null);
				nonSearchingGroup.SetActive (info.explorerInfo == null);
				
				if (info.explorerInfo != null) {	
						timer = GetComponent<TimerComponent> ();
						if (timer == null) {
								timer = gameObject.AddComponent<TimerComponent> ();
						} else {
								timer.enable = false;
						}

						timer.addTimer (setTimerLabel, info.explorerInfo.endDate, TimerController.TimeStringType.HMMSS, timerEndCallback);
						StartCoroutine ("searchTextAnim");
				} else {
						StopCoroutine ("searchTextAnim");
				}

				uIIsland.setupSearch (info);
		}
		
		void setup (bool update = false)
		{
				updateTimer (update);
				nameLabel.text = info.name;
				needTimeLabel.text = ServerConnection.GetInstance ().explorerPeriod/60 + " 分鐘";
				updateTicketLabel ();
				starLabel.text = totalRating + string.Empty;

				islandSprite.sprite = UIResource.GetIslandSprite (info.chapterNo);

				int heroSlotUsed = 0;
				int eqSlotUsed = 0;
				int heroLockSlotUsed = 0;

				// Every slot is hidden first, so slots left over from an island with more items
				// stay hidden after the layout below.
				foreach(HeroSlot hs in heroSlot) {
						hs.gameObject.SetActive(false);
				}
				foreach(EQSlot es in eqSlot) {
						es.gameObject.SetActive(false);
				}
				foreach(HeroSlot hs in heroLockSlot) {
						hs.gameObject.SetActive(false);
				}
				foreach(HeroSlot hs in eqLockSlot) {
						hs.gameObject.SetActive(false);
				}

				// Each item's grid cell comes from its index i in explorerItems, not from the
				// per-type counters. Hero, equipment and locked slots therefore sit in item order,
				// and items of other types leave their cell empty.
				for (int i = 0; i < info.explorerItems.Count; i++) {
						switch (info.explorerItems [i].type) {
						case Stage.RewardType.HERO:
								BagHeroes tbcard = ServerConnection.GetInstance ().GetHeroCard (info.explorerItems [i].value, info.explorerItems [i].level);
								//rating
								if(info.explorerItems[i].rating > totalRating) {
										//current slot
										HeroSlot lockSlot;
										// Slots are taken from the list in order. When the list
										// runs out, a clone of element 0 is made under the same
										// parent and appended, so the list grows across calls.
										if(heroLockSlotUsed >= heroLockSlot.Count){
												//create new
												lockSlot = Instantiate(heroLockSlot[0]);
												lockSlot.transform.SetParent(heroLockSlot[0].transform.parent);
												lockSlot.transform.localScale = heroLockSlot[0].transform.localScale;
												heroLockSlot.Add(lockSlot);
										}else{
												//exist one
												lockSlot = heroLockSlot[heroLockSlotUsed];
										}

										lockSlot.bg.sprite = UIResource.GetRankBgSprite (tbcard.rarity);
										// The locked label shows the required rating, e.g. "X 5"
										// for rating 5.
										lockSlot.label.text = "X "+info.explorerItems[i].rating;

										lockSlot.gameObject.SetActive(true);
										lockSlot.transform.localPosition = getSlotPos(i);
										heroLockSlotUsed ++;
								}else{
										//display
										HeroSlot cSlot;
										if(heroSlotUsed >= heroSlot.Count){
												//create new
												cSlot = Instantiate(heroSlot[0]);
												cSlot.transform.SetParent(heroSlot[0].transform.parent);
												cSlot.transform.localScale = heroSlot[0].transform.localScale;
												heroSlot.Add(cSlot);
										}else{
												//exist one
												cSlot = heroSlot[heroSlotUsed];
										}

										// buttonTag keeps the item index so the touch handlers can
										// look the item up in explorerItems.
										cSlot.button.buttonTag = i;
										cSlot.bg.sprite = UIResource.GetRankBgSprite (tbcard.rarity);
										cSlot.charIcon.sprite = UIResource.GetHeroIconSprite (tbcard.cardNo);
										cSlot.elementIcon.sprite = UIResource.GetElementIconSprite (tbcard.element);
										string star = string.Empty;
										// One "*" per rarity point, so rarity 3 shows "***".
										for (int j = 0; j < tbcard.rarity; j++) {
												star += "*";
										}
										cSlot.starLabel.text = star;

										cSlot.gameObject.SetActive(true);
										cSlot.transform.localPosition = getSlotPos(i);
										heroSlotUsed ++;
								}
								break;
						case Stage.RewardType.EQUIPMENT:
								EquipmentsServerData tbeq = ServerConnection.GetInstance ().GetEquipByID (info.explorerItems [i].value, info.explorerItems [i].level);
								//rating
								if(info.explorerItems[i].rating > totalRating) {
										//current slot
										HeroSlot lockSlot;
										if(heroLockSlotUsed >= eqLockSlot.Count){
												//create new
												lockSlot = Instantiate(eqLockSlot[0]);
												lockSlot.transform.SetParent(eqLockSlot[0].transform.parent);
												lockSlot.transform.localScale = eqLockSlot[0].transform.localScale;
												eqLockSlot.Add(lockSlot);
										}else{
												//exist one
												lockSlot = eqLockSlot[heroLockSlotUsed];
										}
										
										lockSlot.bg.sprite = UIResource.GetEQRankBgSprite ((int)tbeq.rarity);
										lockSlot.label.text = "X "+info.explorerItems[i].rating;
										
										lockSlot.gameObject.SetActive(true);
										lockSlot.transform.localPosition = getSlotPos(i);
										heroLockSlotUsed ++;
								}else{
										//display
										EQSlot cSlot;
										if(eqSlotUsed >= eqSlot.Count){
												//create new
												cSlot = Instantiate(eqSlot[0]);
												cSlot.transform.SetParent(eqSlot[0].transform.parent);
												cSlot.transform.localScale = eqSlot[0].transform.localScale;
												eqSlot.Add(cSlot);
										}else{
												//exist one
												cSlot = eqSlot[eqSlotUsed];
										}

										cSlot.button.buttonTag = i;
										cSlot.bg.sprite = UIResource.GetEQRankBgSprite ((int)tbeq.rarity);
										cSlot.eqIcon.sprite = UIResource.GetEquipIconSprite ((int)tbeq.equipNo);
										// SetNativeSize resizes the image to the equipment
										// sprite's own pixel size.
										cSlot.eqIcon.SetNativeSize();

										cSlot.gameObject.SetActive(true);
										cSlot.transform.localPosition = getSlotPos(i);
										eqSlotUsed ++;
								}
								break;
						default:
								break;
						}
				}

		}

		/// <summary>
		/// Six items per row. Index 8 gives column 2, row 1: (-232.8 + 188, 91.1 - 94) = (-44.8,
		/// -2.9).
		/// </summary>
		Vector3 getSlotPos(int id) {
				int indexX = id % 6;
				int indexY = id/6;
				return new Vector3(SLOT_X + SLOT_W*indexX, SLOT_Y+SLOT_H*indexY, 0);
		}

		/// <summary>
		/// Checks run in order. If checkHeroSlotFullPopup or checkEquipSlotFullPopup reports true,
		/// its popup is shown instead. Otherwise the confirm popup opens when the player has an
		/// explorer key or the search is free; if neither holds, an insufficient-key alert appears.
		/// </summary>
		public void onClickOk ()
		{
				AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
				if (mainUIController.checkHeroSlotFullPopup ()) {
						mainUIController.showHeroSlotFullPopup ();
				} else if (mainUIController.checkEquipSlotFullPopup ()) {
						mainUIController.showEquipSlotFullPopup ();
				} else if (GlobalData.GetInstance().playerProfile.explorerKey > 0 || isFree)
						mainUIController.showIslandSearchConfirm (isFree, info.id);
				else {
						mainUIController.showAlertPopup (StringDefine.ALERT_INSUFFICIENT_EXPLORERKEY, StringDefine.OK);
				}
		}

		/// <summary>
		/// Ignores input during a fade or with more than one touch. A DOWN event, or any event with
		/// no tracked touch, restarts tracking at the current y. Later events add the absolute y
		/// change to draggedDis, and beyond CHECK_DRAG_DIS the touch counts as a drag. A HOLD
		/// longer than 0.5 s that stayed inside and did not drag disables the button once and opens
		/// the hero profile for the item at buttonTag. UP clears the tracking.
		/// </summary>
		public void OnTouchHeroIcon (tk2dButton sender)
		{
				if (mainUIController.fading)
						return;
				
				if (Common.GetTouchCount () > 1) {
						return;
				}
		
				if (lastTouchY == -0.01f || sender.touchEvent == tk2dButton.TouchEvent.DOWN) {
						draggedDis = -0.01f;
						lastTouchY = -0.01f;
						dragged = false;
						lastTouchY = Common.GetTouchPosition (0).y;
				} else {
						float posY = Common.GetTouchPosition (0).y;
						float distance = posY - lastTouchY;
						distance = distance < 0 ? distance * -1f : distance;
			
						lastTouchY = posY;
						draggedDis += distance;

						if (draggedDis > CHECK_DRAG_DIS) {
								dragged = true;
						}
				}
		
				switch (sender.touchEvent) {
				case tk2dButton.TouchEvent.HOLD:
						if (!sender.touchOutside && !dragged && sender.holdTime > .5f) {
								sender.SetDisableOne ();
								BagHeroes cHero = ServerConnection.GetInstance ().GetHeroCard (info.explorerItems [sender.buttonTag].value,
				                                                                              info.explorerItems [sender.buttonTag].level);
								mainUIController.ShowHeroProfile (cHero, false, true);
						}
						break;
				case tk2dButton.TouchEvent.UP:
						draggedDis = -0.01f;
						lastTouchY = -0.01f;
						dragged = false;
						break;
				}
		}
		
		/// <summary>
		/// Uses the same drag and hold tracking as OnTouchHeroIcon. A qualifying hold loads the
		/// item's equipment into the equipment view and shows it.
		/// </summary>
		public void OnTouchEquipIcon (tk2dButton sender)
		{
				if (mainUIController.fading)
						return;
				
				if (Common.GetTouchCount () > 1) {
						return;
				}
		
				if (lastTouchY == -0.01f || sender.touchEvent == tk2dButton.TouchEvent.DOWN) {
						draggedDis = -0.01f;
						lastTouchY = -0.01f;
						dragged = false;
						lastTouchY = Common.GetTouchPosition (0).y;
				} else {
						float posY = Common.GetTouchPosition (0).y;
						float distance = posY - lastTouchY;
						distance = distance < 0 ? distance * -1f : distance;
			
						lastTouchY = posY;
						draggedDis += distance;
			
						if (draggedDis > CHECK_DRAG_DIS) {
								dragged = true;
						}
				}
		
				switch (sender.touchEvent) {
				case tk2dButton.TouchEvent.HOLD:
						if (!sender.touchOutside && !dragged && sender.holdTime > .5f) {
								sender.SetDisableOne ();
								mainUIController.uIEquipFav.setup (null, ServerConnection.GetInstance ().GetEquipByID (info.explorerItems [sender.buttonTag].value, info.explorerItems [sender.buttonTag].level));
								mainUIController.ShowEquipFav ();
						}
						break;
				case tk2dButton.TouchEvent.UP:
						draggedDis = -0.01f;
						lastTouchY = -0.01f;
						dragged = false;
						break;
				}
		}

		/// <summary>
		/// Clears the label, types the searching text one character every 0.07 s, pauses 1.5 s and
		/// repeats until updateTimer stops it.
		/// </summary>
		private IEnumerator searchTextAnim() {
				string _txt = StringDefine.SEARCH_ISLAND_SEARCHING;
				while(true)
				{
						string txt = string.Empty;
						searchText.text = txt;
						yield return new WaitForSeconds(0.07f);

						for (int i=0; i<_txt.Length; i++) {
								txt += _txt[i];
								searchText.text = txt;
								yield return new WaitForSeconds(0.07f);
						}

						yield return new WaitForSeconds(1.5f);
				}
		}
}
