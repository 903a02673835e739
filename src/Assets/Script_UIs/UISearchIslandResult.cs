/*
 * Shows what an island search brought back. Show asks the server to end the search for a chapter,
 * and the EXPLORER_END reply, delivered to endExplorerCallback through the listener Awake
 * registers, fills a five-column grid with hero cards, equipment, key tickets, mystery-bag tickets
 * and empty placeholders up to ten cells. Slot objects are reused from the serialized lists and
 * cloned from each list's first element when more are needed. The reply is kept in result so that
 * holding a hero or equipment cell can open its details by the index stored in the slot button's
 * tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISearchIslandResult : UIPopup
{
	/// <summary>
	/// Grid origin and step: the column x starts at -217.9 and moves by 109, and the row y starts
	/// at 51 and moves by -102, which is downwards. getSlotPos applies them.
	/// </summary>
	private const float SLOT_X = -217.9f;

	private const float SLOT_Y = 51f;

	private const float SLOT_W = 109f;

	private const float SLOT_H = -102f;

	public GameObject content;

	public List<HeroSlot> heroSlotList;

	public List<EQSlot> equipSlotList;

	public List<GameObject> ticketSlotList;

	public List<GameObject> emptySlotList;

	private MainUIController mainUIController;

	private SearchResultData result;

	private int chapterId;

	/// <summary>
	/// Touch tracking shared by both icon handlers. -0.01 in lastTouchY and draggedDis marks that
	/// no touch is tracked yet, and a finger that travels more than CHECK_DRAG_DIS vertically
	/// counts as a drag rather than a hold.
	/// </summary>
	private float CHECK_DRAG_DIS = 20f;
	private bool dragged;
	private float PADDINGY = -138f;
	private float draggedDis = -0.01f;
	private float lastTouchY = -0.01f;

	public UISearchIslandResult()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.mainUIController = (this.uIController as MainUIController);
		EventManager.GetInstance().addEventListener(ServerEvent.EXPLORER_END, base.gameObject, "endExplorerCallback", EventManager.Priority.NORMAL);
		foreach (HeroSlot current in this.heroSlotList)
		{
			current.button.viewCamera = this.mainUIController.mCamera;
		}
		foreach (EQSlot current2 in this.equipSlotList)
		{
			current2.button.viewCamera = this.mainUIController.mCamera;
		}
	}

	public void Show(int chapterId)
	{
		this.chapterId = chapterId;
		// Only asks the server here; the grid stays hidden until endExplorerCallback succeeds and
		// activates content.
		ServerConnection.GetInstance().EndExplorer(chapterId);
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back", 0f);
	}

	public override void Hide()
	{
		this.content.SetActive(false);
	}

	public override void onClickBack()
	{
		this.mainUIController.hideIslandSearchResult();
		this.mainUIController.uISearchIsland.resultCallback();
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button", 0f);
	}

	public void endExplorerCallback(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			this.result = (SearchResultData)e.arguments["result"];
			// Deactivates every existing slot first, so cells from an earlier result don't linger
			// when this one has fewer items.
			foreach (HeroSlot current in this.heroSlotList)
			{
				current.gameObject.SetActive(false);
			}
			foreach (EQSlot current2 in this.equipSlotList)
			{
				current2.gameObject.SetActive(false);
			}
			foreach (GameObject current3 in this.ticketSlotList)
			{
				current3.gameObject.SetActive(false);
			}
			foreach (GameObject current4 in this.emptySlotList)
			{
				current4.gameObject.SetActive(false);
			}
			// num is the next free grid cell. Heroes, then equipment, then tickets take cells in
			// that order, so each kind starts where the previous one ended.
			int num = 0;
			if (this.result.cards != null)
			{
				for (int i = 0; i < this.result.cards.Count; i++)
				{
					HeroSlot heroSlot = null;
					// The list needs at least one slot to clone. The clone is parented and scaled
					// like the template so it sits in the same grid, and it is appended so later
					// results reuse it.
					if (i >= this.heroSlotList.Count)
					{
						heroSlot = UnityEngine.Object.Instantiate<HeroSlot>(this.heroSlotList[0]);
						heroSlot.transform.SetParent(this.heroSlotList[0].transform.parent);
						heroSlot.transform.localScale = this.heroSlotList[0].transform.localScale;
						this.heroSlotList.Add(heroSlot);
					}
					else
					{
						heroSlot = this.heroSlotList[i];
					}
					BagHeroes bagHeroes = this.result.cards[i];
					// The tag is the index into result.cards, which OnTouchHeroIcon uses to find
					// the hero to show.
					heroSlot.button.buttonTag = i;
					heroSlot.bg.sprite = UIResource.GetRankBgSprite(bagHeroes.rarity);
					heroSlot.charIcon.sprite = UIResource.GetHeroIconSprite(bagHeroes.cardNo);
					heroSlot.elementIcon.sprite = UIResource.GetElementIconSprite(bagHeroes.element);
					string text = string.Empty;
					// The star label shows one '*' per rarity point; for example, rarity 3 gives
					// '***' and rarity 0 leaves the label empty.
					for (int j = 0; j < bagHeroes.rarity; j++)
					{
						text += "*";
					}
					heroSlot.starLabel.text = text;
					heroSlot.gameObject.SetActive(true);
					heroSlot.transform.localPosition = this.getSlotPos(num);
					num++;
				}
			}
			if (this.result.equipments != null)
			{
				for (int k = 0; k < this.result.equipments.Count; k++)
				{
					EQSlot eQSlot = null;
					if (k >= this.equipSlotList.Count)
					{
						eQSlot = UnityEngine.Object.Instantiate<EQSlot>(this.equipSlotList[0]);
						eQSlot.transform.SetParent(this.equipSlotList[0].transform.parent);
						eQSlot.transform.localScale = this.equipSlotList[0].transform.localScale;
						this.equipSlotList.Add(eQSlot);
					}
					else
					{
						eQSlot = this.equipSlotList[k];
					}
					EquipmentsServerData equipmentsServerData = this.result.equipments[k];
					eQSlot.button.buttonTag = k;
					eQSlot.bg.sprite = UIResource.GetEQRankBgSprite((int)equipmentsServerData.rarity);
					eQSlot.eqIcon.sprite = UIResource.GetEquipIconSprite((int)equipmentsServerData.equipNo);
					eQSlot.eqIcon.SetNativeSize();
					eQSlot.gameObject.SetActive(true);
					eQSlot.transform.localPosition = this.getSlotPos(num);
					num++;
				}
			}
			// Key tickets and mystery-bag tickets share ticketSlotList. Keys take indexes 0 to
			// explorerKey-1 and bags continue after them; for example, 2 keys and 1 bag give slots
			// 0 and 1 the search icon and slot 2 the lucky-bag icon.
			int num2 = 0;
			for (int l = 0; l < this.result.explorerKey; l++)
			{
				GameObject gameObject = null;
				if (l >= this.ticketSlotList.Count)
				{
					gameObject = UnityEngine.Object.Instantiate<GameObject>(this.ticketSlotList[0]);
					gameObject.transform.SetParent(this.ticketSlotList[0].transform.parent);
					gameObject.transform.localScale = this.ticketSlotList[0].transform.localScale;
					this.ticketSlotList.Add(gameObject);
				}
				else
				{
					gameObject = this.ticketSlotList[l];
				}
				gameObject.GetComponent<Image>().sprite = UIResource.getSearchTicketIcon();
				gameObject.gameObject.SetActive(true);
				gameObject.transform.localPosition = this.getSlotPos(num);
				num++;
				num2++;
			}
			for (int m = num2; m < this.result.mysteryBag + num2; m++)
			{
				GameObject gameObject2 = null;
				if (m >= this.ticketSlotList.Count)
				{
					gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.ticketSlotList[0]);
					gameObject2.transform.SetParent(this.ticketSlotList[0].transform.parent);
					gameObject2.transform.localScale = this.ticketSlotList[0].transform.localScale;
					this.ticketSlotList.Add(gameObject2);
				}
				else
				{
					gameObject2 = this.ticketSlotList[m];
				}
				gameObject2.GetComponent<Image>().sprite = UIResource.getLuckyBagTicketIcon();
				gameObject2.gameObject.SetActive(true);
				gameObject2.transform.localPosition = this.getSlotPos(num);
				num++;
			}
			// Pads the grid with empty placeholders up to ten cells, and the placeholder index
			// equals the cell index. For example, 7 items leave cells 7 to 9 as placeholders; with
			// ten or more items no placeholder is shown.
			for (int n = num; n < 10; n++)
			{
				GameObject gameObject3 = null;
				if (n >= this.emptySlotList.Count)
				{
					gameObject3 = UnityEngine.Object.Instantiate<GameObject>(this.emptySlotList[0]);
					gameObject3.transform.SetParent(this.emptySlotList[0].transform.parent);
					gameObject3.transform.localScale = this.emptySlotList[0].transform.localScale;
					this.emptySlotList.Add(gameObject3);
				}
				else
				{
					gameObject3 = this.emptySlotList[n];
				}
				gameObject3.gameObject.SetActive(true);
				gameObject3.transform.localPosition = this.getSlotPos(n);
			}
			this.content.SetActive(true);
		}
		else
		{
			this.uIController.showErrorPopup(e.error, null, null);
		}
	}

	/// <summary>
	/// Maps a cell index to a five-column grid. For example, id 7 gives column 2 and row 1, so x =
	/// -217.9 + 218 = 0.1 and y = 51 - 102 = -51.
	/// </summary>
	private Vector3 getSlotPos(int id)
	{
		int num = id % 5;
		int num2 = id / 5;
		return new Vector3(-217.9f + 109f * (float)num, 51f + -102f * (float)num2, 0f);
	}

	/// <summary>
	/// Runs for every touch phase of a hero cell. It does nothing while the controller is fading or
	/// more than one finger is down.
	/// </summary>
	public void OnTouchHeroIcon(tk2dButton sender)
	{
		if (this.mainUIController.fading || Common.GetTouchCount() > 1)
		{
			return;
		}
		// A DOWN event, or having no tracked position, starts a new gesture from the current
		// finger y. Later events add the absolute vertical change to draggedDis; for example,
		// moves of +12 then -10 total 22 and mark a drag.
		if (this.lastTouchY == -0.01f || sender.touchEvent == tk2dButton.TouchEvent.DOWN)
		{
			this.draggedDis = -0.01f;
			this.lastTouchY = -0.01f;
			this.dragged = false;
			this.lastTouchY = Common.GetTouchPosition(0).y;
		}
		else
		{
			float y = Common.GetTouchPosition(0).y;
			float num = y - this.lastTouchY;
			num = ((num >= 0f) ? num : (num * -1f));
			this.lastTouchY = y;
			this.draggedDis += num;
			if (this.draggedDis > this.CHECK_DRAG_DIS)
			{
				this.dragged = true;
			}
		}
		switch (sender.touchEvent)
		{
		case tk2dButton.TouchEvent.HOLD:
			// Opens the profile only for a hold longer than half a second that stays on the button
			// without dragging, so scrolling the grid doesn't open it.
			if (!sender.touchOutside && !this.dragged && sender.holdTime > 0.5f)
			{
				sender.SetDisableOne();
				this.mainUIController.ShowHeroProfile(this.result.cards[sender.buttonTag], false, true, false, false);
			}
			break;
		// Releasing resets the tracking so the next touch starts fresh.
		case tk2dButton.TouchEvent.UP:
			this.draggedDis = -0.01f;
			this.lastTouchY = -0.01f;
			this.dragged = false;
			break;
		}
	}

	/// <summary>
	/// Uses the same gesture tracking and fields as OnTouchHeroIcon. A qualifying hold loads the
	/// equipment at the button's tag into the favourite popup before showing it.
	/// </summary>
	public void OnTouchEquipIcon(tk2dButton sender)
	{
		if (this.mainUIController.fading || Common.GetTouchCount() > 1)
		{
			return;
		}
		if (this.lastTouchY == -0.01f || sender.touchEvent == tk2dButton.TouchEvent.DOWN)
		{
			this.draggedDis = -0.01f;
			this.lastTouchY = -0.01f;
			this.dragged = false;
			this.lastTouchY = Common.GetTouchPosition(0).y;
		}
		else
		{
			float y = Common.GetTouchPosition(0).y;
			float num = y - this.lastTouchY;
			num = ((num >= 0f) ? num : (num * -1f));
			this.lastTouchY = y;
			this.draggedDis += num;
			if (this.draggedDis > this.CHECK_DRAG_DIS)
			{
				this.dragged = true;
			}
		}
		switch (sender.touchEvent)
		{
		case tk2dButton.TouchEvent.HOLD:
			if (!sender.touchOutside && !this.dragged && sender.holdTime > 0.5f)
			{
				sender.SetDisableOne();
				this.mainUIController.uIEquipFav.setup(null, this.result.equipments[sender.buttonTag]);
				this.mainUIController.ShowEquipFav();
			}
			break;
		case tk2dButton.TouchEvent.UP:
			this.draggedDis = -0.01f;
			this.lastTouchY = -0.01f;
			this.dragged = false;
			break;
		}
	}
}
