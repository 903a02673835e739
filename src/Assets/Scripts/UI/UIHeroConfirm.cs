/*
 * Drives a confirmation popup that either sells the selected heroes or spends them to level up a
 * target hero. Show sets the texts for the chosen page, stores the selection, cost and target,
 * grows the slot pool by cloning, and lays the icons out five per row. OnClickSell sends the
 * matching server request, and the reply arrives later through the handlers registered in Awake,
 * which refresh coins and close the popup or show an error. Show must run before OnClickSell,
 * OnClickHero or either handler, since they all read the fields it stores.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class UIHeroConfirm : UIPopup
{
	private const int MAX_SELECT = 10;
	/// <summary>
	/// Grid origin and steps for slot icons; ICON_H is negative so each new row sits lower than the
	/// one before.
	/// </summary>
	private const float ICON_X = -212.3f;
	private const float ICON_Y = -66;
	private const float ICON_H = -110.8f;
	private const float ICON_W = 106.15f;
	/// <summary>
	/// Panel height for a single row of up to five slots.
	/// </summary>
	private const float SLOT_BG_H = 384.5f;

	public List<HeroSlot> heroSlotList;
	public UnityEngine.UI.Text moneyLabel;
	public UnityEngine.RectTransform background;
	public tk2dTextMesh titleLabel;
	public List<UnityEngine.GameObject> slotBg;
	public UnityEngine.UI.Text desLabel;
	public UnityEngine.UI.Text priceTitle;


	private MainUIController mainUIController;
	private List<BagHeroes> selectedHeroList;
	private int canSellMoney;
	private BagHeroes targetHero;
	private MainUIController.MainUIPage mainUIPage;

	protected override void Awake()
	{
		base.Awake();
		mainUIController = uIController as MainUIController;
		selectedHeroList = new List<BagHeroes>();

		foreach(HeroSlot slot in heroSlotList)
		{
			slot.button.viewCamera = mainUIController.mCamera;
		}

		// Handlers are named by string, so the methods below must keep these names; OnDestroy
		// removes the listeners.
		EventManager.GetInstance().addEventListener(ServerEvent.SELL_HERO.ToString(), gameObject, "SellHeroEventHandler");
		EventManager.GetInstance().addEventListener(ServerEvent.POWERUP.ToString(), gameObject, "ProgressionEventHandler");
	}

	public void Show(MainUIController.MainUIPage mainUIPage, List<BagHeroes> selectedHeroList, int canSellMoney, BagHeroes targetHero = null)
	{
		switch(mainUIPage)
		{
			case MainUIController.MainUIPage.SELLHERO:
				titleLabel.text = StringDefine.TITLE_SELL_HERO;
				desLabel.text = StringDefine.SELLHERO_DES;
				priceTitle.text = StringDefine.SELLHERO_PRICE_DES;
				break;
			case MainUIController.MainUIPage.HEROLEVELUP:
				titleLabel.text = StringDefine.TITLE_LEVEL_UP;
				desLabel.text = StringDefine.LEVLEUPHERO_DES;
				priceTitle.text = StringDefine.LEVLEUPHERO_PRICE_DES;
				mainUIController.playTutorial();
				break;
		}

		this.mainUIPage = mainUIPage;
		this.selectedHeroList = selectedHeroList;
		this.canSellMoney = canSellMoney;
		this.targetHero = targetHero;
	
		int size = selectedHeroList.Count;

		// Five or fewer heroes fit in one row, so the second row background is hidden and the
		// panel shrinks.
		if(size <= 5)
		{
			background.sizeDelta = new UnityEngine.Vector2(background.sizeDelta.x, SLOT_BG_H);
			slotBg[1].gameObject.SetActive(false);
		}
		else
		{
			background.sizeDelta = new UnityEngine.Vector2(background.sizeDelta.x, 495.3f);
			slotBg[1].gameObject.SetActive(true);
		}


		// Grows the pool by cloning slot 0; clones stay in the list for later calls, and buttonTag
		// = i lets OnClickHero index selectedHeroList.
		for (int i=heroSlotList.Count; i<size; i++)
		{
			HeroSlot hs = UnityEngine.Object.Instantiate(heroSlotList[0]);
			hs.transform.SetParent(heroSlotList[0].transform.parent);
			hs.transform.localScale = heroSlotList[0].transform.localScale;
			hs.button.buttonTag = i;
			heroSlotList.Add(hs);	
		}

		for (int i=0; i<heroSlotList.Count; i++)
		{
			if(i<size)
			{
				heroSlotList[i].gameObject.SetActive(true);
				heroSlotList[i].elementIcon.sprite = UIResource.GetElementIconSprite(selectedHeroList[i].element);
				heroSlotList[i].charIcon.sprite = UIResource.GetHeroIconSprite(selectedHeroList[i].cardNo);
				heroSlotList[i].bg.sprite = UIResource.GetRankBgSprite(selectedHeroList[i].rarity);
				heroSlotList[i].label.text = "Lv " + selectedHeroList[i].level;
				heroSlotList[i].FavIcon.gameObject.SetActive(selectedHeroList[i].rarity>=4);
				// Column is i%5 and row is i/5, so for i=7 x = -212.3 + 106.15*2 = 0 and y = -66 -
				// 110.8 = -176.8.
				heroSlotList[i].transform.localPosition = new UnityEngine.Vector3(ICON_X +ICON_W*(i%5), ICON_Y + ICON_H* (i/5), 0);
			}
			else
			{
				heroSlotList[i].gameObject.SetActive(false);
			}
		}

		// Below 1000 the number is printed plainly, which also keeps 0 from becoming an empty
		// string under "#,#"; above that, 12500 prints as "12,500".
		if(canSellMoney <1000)
		{
			moneyLabel.text = canSellMoney + "";
		}
		else
		{
			moneyLabel.text = canSellMoney.ToString("#,#", CultureInfo.InvariantCulture);
		}
	}

	public override void Hide()
	{}

	public override void onClickBack()
	{
		mainUIController.HideHeroConfirm();

		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_back_button");
	}

	public void OnClickSell()
	{
		switch(mainUIPage)
		{
			case MainUIController.MainUIPage.SELLHERO:
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_buy_sell_button");

			ServerConnection.GetInstance().SellHeroes(selectedHeroList);
			break;
			
			case MainUIController.MainUIPage.HEROLEVELUP:
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button");

			// In level-up mode canSellMoney holds the cost; with too few coins no request is sent.
			if(GlobalData.GetInstance().playerProfile.coin >= canSellMoney)
			{
				ServerConnection.GetInstance().Progression(targetHero.bagID, selectedHeroList);
			}
			else
			{
				mainUIController.insufficientCoinPopup();
			}
			break;
		}
	}
	
	public void OnClickHero(tk2dButton sender)
	{

		if(mainUIController.fading)
		{
			return;
		}
		tk2dButton.TouchEvent touchEvent = sender.touchEvent;
		int btnId = sender.buttonTag;

		switch (touchEvent)
		{
		case tk2dButton.TouchEvent.HOLD:
			// Only a hold longer than 0.5 seconds that stays on the button opens the profile of
			// the hero at that slot index.
			if (!sender.touchOutside && sender.holdTime > 0.5f)
				{
					sender.SetDisableOne();
					mainUIController.ShowHeroProfile(selectedHeroList[btnId], false, true, false, false);
				}
				break;
			case tk2dButton.TouchEvent.UP:
				break;
			default:
				break;
		}	
	}

	private void ProgressionEventHandler(ServerEvent e)
	{
		if(e.result==ServerEvent.ServerResultCode.SUCCESS)
		{
			// The level-up page gets the result, target and consumed heroes before it is shown,
			// then this popup closes.
			ProgressionResultServerData data = (ProgressionResultServerData) e.arguments["result"];
			ServerConnection.GetInstance().LoadPlayerInfo();
			(UIController.getInstance() as MainUIController).uIPlayerInfo.UpdateCoin();

			mainUIController.uIHeroLevelUpPage.setup(data, targetHero, selectedHeroList);
			mainUIController.PageShow(MainUIController.MainUIPage.HEROLEVELUPPAGE);
			mainUIController.HideHeroConfirm();
			mainUIController.playTutorial();
		}
		else
		{
			mainUIController.showErrorPopup(e.error);
		}
	}

	private void SellHeroEventHandler(ServerEvent e)
	{
		if(e.result==ServerEvent.ServerResultCode.SUCCESS)
		{
			// The sell result is a Hashtable; its moneyGain is added to the displayed coins while
			// player info reloads, and the sell page is reset.
			int moneyGain = (int) ((System.Collections.Hashtable)e.arguments["result"])["moneyGain"];
			ServerConnection.GetInstance().LoadPlayerInfo();
			(UIController.getInstance() as MainUIController).uIPlayerInfo.AddCoin(moneyGain);
			mainUIController.uISellHero.reset(true);
			mainUIController.HideHeroConfirm();
		}
		else
		{
			mainUIController.showErrorPopup(e.error);
		}
	}

	private void OnDestroy()
	{
		// Unregisters this object from every event so handlers do not run on a destroyed popup.
		EventManager.RemoveAllEventListeners(gameObject);
	}
}
