/*
 * Lets the player pick list filters and one sort order for the hero, equip, friend or partner
 * screens. setup reads the saved filter and order strings for the given type, lays out one order
 * button per allowed order on a four-column grid, sizes the background, and calls updateUI to turn
 * the strings back into lit buttons. Clicks then edit filterList and sortingOrder directly.
 * onClickOK encodes them into strings, saves the changed ones to GlobalData, reports through the
 * callback whether anything changed, and closes the popup via onClickBack.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UISortingPopup : MainUI
{
	/// <summary>
	/// BG_H1 and ORDER_Y1 set the default layout and BG_H2 and ORDER_Y2 set the equip layout. The
	/// SLOT values place order buttons on a four-column grid, and rows step downward because SLOT_H
	/// is negative.
	/// </summary>
	private const	float BG_H1				= 476.8f;
	private const	float BG_H2				= 175.0f;
	private const	float SLOT_X			= -208.6f;
	private const	float SLOT_Y			= -47.4f;
	private const	float SLOT_W			= 139.3f;
	private const	float SLOT_H			= -72.6f;
	private const	float ORDER_Y1			= -7.7f;
	private const	float ORDER_Y2			= 72.9f;

	public			List<Button>			filterButtonList;
	public			List<SortingButton>		orderButtonList;
	public 			RectTransform 			bg;
	public			GameObject				filterGroup;
	public			Transform				orderGroup;

	private			SortingType				sortingType;
	private			List<UIDefine.ListFilter> filterList;
	private			UIDefine.ListOrder		sortingOrder;
	/// <summary>
	/// Holds the order values allowed for the current type, index for index with the active buttons
	/// in orderButtonList.
	/// </summary>
	private			List<UIDefine.ListOrder> _orderButtonList;

	/// <summary>
	/// filterStr is a string of '0' and '1' in which filter value v sits v places from the right
	/// end; orderStr is the order enum's number in decimal.
	/// </summary>
	private			string					filterStr		= string.Empty;
	private			string					orderStr		= string.Empty;
	/// <summary>
	/// These hold the values read in setup, which onClickOK compares against to find what changed.
	/// </summary>
	private			string					fromFilterStr	= string.Empty;
	private			string					fromOrderStr	= string.Empty;

	private			SortingUpdateCallback	sortingUpdateCallback;

	public enum SortingType
	{
		HERO,
		EQUIP,
		FRIEND,
		PARTNRE
	}

	public delegate void SortingUpdateCallback(bool update);

	protected override void Awake()
	{
		base.Awake();

		filterList			= new List<UIDefine.ListFilter>();
	}

	public override void Show()
	{
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void onClickBack()
	{
		uIController.hideSortingPopup();
	}

	public void onClickOK()
	{
		// Encodes filterList into filterStr. Example with values 2 then 0: value 2 pads "" to "00"
		// and prepends "1", giving "100"; value 0 finds index 3 - 0 - 1 = 2 and sets it to '1',
		// giving "101". An empty selection saves "0".
		if(filterList.Count>0)
		{
			filterStr = string.Empty;

			foreach(UIDefine.ListFilter filter in filterList)
			{
				int filterValue = (int)filter;
				// A value at or past the current length needs the string widened on the left
				// first; a smaller value already has a place to set.
				if(filterStr.Length<=filterValue)
				{
					int filterLength = filterStr.Length;
					for(int i=filterLength;i<filterValue;i++)
						{filterStr="0"+filterStr;}
					filterStr="1"+filterStr;
				}
				else
				{
					int insertId = filterStr.Length-filterValue-1;
					filterStr=filterStr.Remove(insertId,1);
					filterStr=filterStr.Insert(insertId,"1");
				}
			}
		}
		else
			{filterStr="0";}

		orderStr					= ((int)sortingOrder).ToString();

		// Only strings that differ from those read in setup are saved below.
		bool updateFilter			= (fromFilterStr.CompareTo(filterStr)==0) ? false : true;
		bool updateOrder			= (fromOrderStr.CompareTo(orderStr)==0) ? false : true;

		// Each type writes to its own save keys and to its matching gameSetting fields.
		switch(sortingType)
		{
		case SortingType.HERO:
			if(updateFilter)
			{
				GlobalData.GetInstance().Save("heroFilter", filterStr);
				GlobalData.GetInstance().gameSetting.heroFilter	= filterStr;
			}
			if(updateOrder)
			{
				GlobalData.GetInstance().Save("heroOrder", orderStr);
				GlobalData.GetInstance().gameSetting.heroOrder = orderStr;
			}
			break;
		case SortingType.EQUIP:
			if(updateFilter)
			{
				GlobalData.GetInstance().Save("equipFilter",filterStr);
				GlobalData.GetInstance().gameSetting.equipFilter	= filterStr;
			}
			if(updateOrder)
			{
				GlobalData.GetInstance().Save("equipOrder", orderStr);
				GlobalData.GetInstance().gameSetting.equipOrder = orderStr;
			}
			break;
		case SortingType.FRIEND:
			if(updateFilter)
			{
				GlobalData.GetInstance().Save("friendFilter", filterStr);
				GlobalData.GetInstance().gameSetting.friendFilter	= filterStr;
			}
			if(updateOrder)
			{
				GlobalData.GetInstance().Save("friendOrder", orderStr);
				GlobalData.GetInstance().gameSetting.friendOrder = orderStr;
			}
			break;
		case SortingType.PARTNRE:
			if(updateFilter)
			{
				GlobalData.GetInstance().Save("partnerFilter", filterStr);
				GlobalData.GetInstance().gameSetting.partnerFilter	= filterStr;
			}
			if(updateOrder)
			{
				GlobalData.GetInstance().Save("partnerOrder", orderStr);
				GlobalData.GetInstance().gameSetting.partnerOrder = orderStr;
			}
			break;
		default:
			break;
		}

		// The callback gets true when either the filters or the order changed, and the popup
		// closes afterwards either way.
		if(sortingUpdateCallback!=null)
			{sortingUpdateCallback(updateFilter || updateOrder);}

		onClickBack();
	}

	public void setup(SortingType sortingType, SortingUpdateCallback sortingUpdateCallback)
	{
		// Call this before the popup is used: it sets the type and callback, loads the saved
		// strings, and builds the order list that updateUI and sortingButtonCallback index into.
		this.sortingType						= sortingType;
		this.sortingUpdateCallback				= sortingUpdateCallback;

		_orderButtonList						= new List<UIDefine.ListOrder>();
		float backgroundHeight					= BG_H1;
		float titlePosY							= ORDER_Y1;

		switch (sortingType)
		{
		case SortingType.HERO:
			filterStr							= GlobalData.GetInstance().gameSetting.heroFilter;
			orderStr							= GlobalData.GetInstance().gameSetting.heroOrder;

			_orderButtonList.Add(UIDefine.ListOrder.GET);
			_orderButtonList.Add(UIDefine.ListOrder.FAV);
			_orderButtonList.Add(UIDefine.ListOrder.LEVEL);
			_orderButtonList.Add(UIDefine.ListOrder.COST);
			_orderButtonList.Add(UIDefine.ListOrder.HP);
			_orderButtonList.Add(UIDefine.ListOrder.ATK);
			_orderButtonList.Add(UIDefine.ListOrder.DEF);
			_orderButtonList.Add(UIDefine.ListOrder.RCV);
			_orderButtonList.Add(UIDefine.ListOrder.RARE);
			_orderButtonList.Add(UIDefine.ListOrder.ELEMENT);
			_orderButtonList.Add(UIDefine.ListOrder.RACE);
			_orderButtonList.Add(UIDefine.ListOrder.AOE_TYPE);

			break;
		case SortingType.EQUIP:
			filterStr							= GlobalData.GetInstance().gameSetting.equipFilter;
			orderStr							= GlobalData.GetInstance().gameSetting.equipOrder;

			_orderButtonList.Add(UIDefine.ListOrder.GET);
			_orderButtonList.Add(UIDefine.ListOrder.FAV);
			_orderButtonList.Add(UIDefine.ListOrder.LEVEL);
			_orderButtonList.Add(UIDefine.ListOrder.HP);
			_orderButtonList.Add(UIDefine.ListOrder.ATK);
			_orderButtonList.Add(UIDefine.ListOrder.DEF);
			_orderButtonList.Add(UIDefine.ListOrder.RCV);

			// Equip lists offer fewer orders and use the shorter background and a higher order
			// title; the filter group is hidden for them below.
			backgroundHeight					= BG_H2;
			titlePosY							= ORDER_Y2;

			break;
		case SortingType.FRIEND:
			filterStr							= GlobalData.GetInstance().gameSetting.friendFilter;
			orderStr							= GlobalData.GetInstance().gameSetting.friendOrder;

			_orderButtonList.Add(UIDefine.ListOrder.ACTIVE);
			_orderButtonList.Add(UIDefine.ListOrder.FAV);
			_orderButtonList.Add(UIDefine.ListOrder.RANK);
			_orderButtonList.Add(UIDefine.ListOrder.LEVEL);
			_orderButtonList.Add(UIDefine.ListOrder.COST);
			_orderButtonList.Add(UIDefine.ListOrder.HP);
			_orderButtonList.Add(UIDefine.ListOrder.ATK);
			_orderButtonList.Add(UIDefine.ListOrder.DEF);
			_orderButtonList.Add(UIDefine.ListOrder.RCV);
			_orderButtonList.Add(UIDefine.ListOrder.RARE);
			_orderButtonList.Add(UIDefine.ListOrder.ELEMENT);
			_orderButtonList.Add(UIDefine.ListOrder.RACE);
			_orderButtonList.Add(UIDefine.ListOrder.AOE_TYPE);

			break;
		case SortingType.PARTNRE:
			filterStr							= GlobalData.GetInstance().gameSetting.partnerFilter;
			orderStr							= GlobalData.GetInstance().gameSetting.partnerOrder;

			_orderButtonList.Add(UIDefine.ListOrder.ACTIVE);
			_orderButtonList.Add(UIDefine.ListOrder.FAV);
			_orderButtonList.Add(UIDefine.ListOrder.RANK);
			_orderButtonList.Add(UIDefine.ListOrder.LEVEL);
			_orderButtonList.Add(UIDefine.ListOrder.COST);
			_orderButtonList.Add(UIDefine.ListOrder.HP);
			_orderButtonList.Add(UIDefine.ListOrder.ATK);
			_orderButtonList.Add(UIDefine.ListOrder.DEF);
			_orderButtonList.Add(UIDefine.ListOrder.RCV);
			_orderButtonList.Add(UIDefine.ListOrder.RARE);
			_orderButtonList.Add(UIDefine.ListOrder.ELEMENT);
			_orderButtonList.Add(UIDefine.ListOrder.RACE);
			_orderButtonList.Add(UIDefine.ListOrder.AOE_TYPE);

			break;
		}

		fromFilterStr									= filterStr;
		fromOrderStr									= orderStr;

		// All buttons are hidden first, so any left over from a longer list stay hidden.
		foreach(SortingButton sortingButton in orderButtonList)
			{sortingButton.gameObject.SetActive(false);}

		// orderButtonList must already hold at least one button, which is cloned under the same
		// parent until there is one button per order value.
		for(int i=orderButtonList.Count;i<_orderButtonList.Count;i++)
		{
			SortingButton sortingButton					= Instantiate(orderButtonList[0]) as SortingButton;
			sortingButton.transform.SetParent(orderButtonList[0].transform.parent);
			orderButtonList.Add(sortingButton);
		}

		for(int i=0;i<_orderButtonList.Count;i++)
		{
			string text					= UIResource.getOrderText(_orderButtonList[i]);
			orderButtonList[i].setup(text, _orderButtonList[i], sortingButtonCallback);
			// Example: i = 5 is column 1, row 1, so x = -208.6 + 139.3 = -69.3 and y = -47.4 -
			// 72.6 = -120.
			orderButtonList[i].transform.localPosition	= new Vector3(SLOT_X + SLOT_W * (i%4), SLOT_Y + SLOT_H * (i/4), 0f);
			// SetParent keeps world position by default and so changes local scale, which is reset
			// here.
			orderButtonList[i].transform.localScale		= new Vector3(1f,1f,1f);
			orderButtonList[i].gameObject.SetActive(true);
		}

		// The background grows by one row step for each row after the first: hero's 12 orders give
		// (12 - 1) / 4 = 2 rows, so the height is 476.8 + 145.2 = 622.
		bg.sizeDelta								= new Vector2(bg.sizeDelta.x, backgroundHeight - SLOT_H * ((_orderButtonList.Count-1)/4));
		filterGroup.SetActive(sortingType != SortingType.EQUIP);
		orderGroup.transform.localPosition			= new Vector3(orderGroup.transform.localPosition.x, titlePosY, orderGroup.transform.localPosition.z);

		updateUI();
	}

	/// <summary>
	/// Rebuilds the selection from the strings: all buttons go off and filterList is cleared, then
	/// every '1' in filterStr and the saved order are turned back on.
	/// </summary>
	public void updateUI()
	{
		// filter
		filterList.Clear();
		foreach(Button button in filterButtonList)
			{	setButton(button, false);}

		// order
		foreach(SortingButton orderButton in orderButtonList)
			{setButton(orderButton.GetComponent<Button>(), false);}

		// filter
		for(int i=0;i<filterStr.Length;i++)
		{
			if(filterStr.Substring(i,1).CompareTo("1")==0)
			{
				// The character at i stands for value Length - i - 1, so "101" gives values 2 and
				// 0.
				int filterValue							= filterStr.Length-i-1;
				filterList.Add((UIDefine.ListFilter) filterValue);
				setButton(filterButtonList[getFilterButtonId((UIDefine.ListFilter) filterValue)], true);
			}
		}

		// order
		sortingOrder								= (UIDefine.ListOrder) int.Parse(orderStr);
		if(sortingOrder!=UIDefine.ListOrder.NO)
			{setButton(orderButtonList[ _orderButtonList.IndexOf(sortingOrder) ].GetComponent<Button>(), true);}
	}

	public void onClickFilter(int filterId)
	{
		// Clicking a filter button toggles it: getListFilter turns the button index into a filter
		// value, which is then added or removed.
		UIDefine.ListFilter listFilter							= getListFilter(filterId);
		if(filterList.Contains(listFilter))
		{
			setButton(filterButtonList[filterId], false);
			filterList.Remove(listFilter);
		}
		else
		{
			setButton(filterButtonList[filterId], true);
			filterList.Add(listFilter);
		}
	}

	private void setButton(Button button, bool turnOn)
	{
		// The button's first child holds the label text, an icon, or both; whichever is present is
		// tinted along with the button.
		Transform mask						= button.transform.GetChild(0);
		Text text							= mask.GetComponent<Text>();
		Image image							= mask.GetComponent<Image>();

		if(turnOn)
		{
			button.image.color				= new Color(1f, 1f, 1f);

			if(text!=null)
				{text.color					= new Color(0.8f, 0.4f, 0.0f);}
			if(image!=null)
				{image.color				= new Color(1f, 1f, 1f);}
		}
		else
		{
			button.image.color				= new Color(0.85f, 0.82f, 0.72f);

			if(text!=null)
				{text.color					= new Color(0.6f, 0.4f, 0.2f);}
			if(image!=null)
				{image.color				= new Color(0.85f, 0.82f, 0.72f);}
		}
	}

	/// <summary>
	/// This is the inverse of getListFilter; a filter value not listed falls back to button 0.
	/// </summary>
	private int getFilterButtonId(UIDefine.ListFilter listFilter)
	{
		int filterIndex									= 0;
		switch(listFilter)
		{
		case UIDefine.ListFilter.ELEMENTS_WATER:
			filterIndex									= 0;
			break;
		case UIDefine.ListFilter.ELEMENTS_FIRE:
			filterIndex									= 1;
			break;
		case UIDefine.ListFilter.ELEMENTS_WOOD:
			filterIndex									= 2;
			break;
		case UIDefine.ListFilter.ELEMENTS_LIGHT:
			filterIndex									= 3;
			break;
		case UIDefine.ListFilter.ELEMENTS_DARK:
			filterIndex									= 4;
			break;
		case UIDefine.ListFilter.RACE_MYTHICAL:
			filterIndex									= 5;
			break;
		case UIDefine.ListFilter.RACE_LEGEND:
			filterIndex									= 6;
			break;
		case UIDefine.ListFilter.RACE_HERO:
			filterIndex									= 7;
			break;
		case UIDefine.ListFilter.RACE_CHAOS:
			filterIndex									= 8;
			break;
		case UIDefine.ListFilter.RACE_GROUP:
			filterIndex									= 9;
			break;
		case UIDefine.ListFilter.RACE_WILD:
			filterIndex									= 10;
			break;
		case UIDefine.ListFilter.AOE_MELEE:
			filterIndex									= 11;
			break;
		case UIDefine.ListFilter.AOE_RANGE:
			filterIndex									= 12;
			break;
		case UIDefine.ListFilter.AOE_MAGE:
			filterIndex									= 13;
			break;
		}

		return filterIndex;
	}

	private UIDefine.ListFilter getListFilter(int filterId)
	{
		// Button indexes 0 to 13 map to filter values, and any other index gives NO.
		UIDefine.ListFilter filter						= UIDefine.ListFilter.NO;
		switch(filterId)
		{
		case 0:
			filter										= UIDefine.ListFilter.ELEMENTS_WATER;
			break;
		case 1:
			filter										= UIDefine.ListFilter.ELEMENTS_FIRE;
			break;
		case 2:
			filter										= UIDefine.ListFilter.ELEMENTS_WOOD;
			break;
		case 3:
			filter										= UIDefine.ListFilter.ELEMENTS_LIGHT;
			break;
		case 4:
			filter										= UIDefine.ListFilter.ELEMENTS_DARK;
			break;
		case 5:
			filter										= UIDefine.ListFilter.RACE_MYTHICAL;
			break;
		case 6:
			filter										= UIDefine.ListFilter.RACE_LEGEND;
			break;
		case 7:
			filter										= UIDefine.ListFilter.RACE_HERO;
			break;
		case 8:
			filter										= UIDefine.ListFilter.RACE_CHAOS;
			break;
		case 9:
			filter										= UIDefine.ListFilter.RACE_GROUP;
			break;
		case 10:
			filter										= UIDefine.ListFilter.RACE_WILD;
			break;
		case 11:
			filter										= UIDefine.ListFilter.AOE_MELEE;
			break;
		case 12:
			filter										= UIDefine.ListFilter.AOE_RANGE;
			break;
		case 13:
			filter										= UIDefine.ListFilter.AOE_MAGE;
			break;
		}

		return filter;
	}

	public void sortingButtonCallback(UIDefine.ListOrder listOrder, SortingButton sortingButton)
	{
		// Only one order is selected at a time: the old button is turned off before the new one is
		// turned on, so clicking the current one again leaves it selected.
		if(sortingOrder==UIDefine.ListOrder.NO)
		{
			sortingOrder								= listOrder;
			setButton(sortingButton.GetComponent<Button>(), true);
		}
		else
		{
			setButton(orderButtonList[ _orderButtonList.IndexOf(sortingOrder) ].GetComponent<Button>(), false);
			sortingOrder								= listOrder;
			setButton(sortingButton.GetComponent<Button>(), true);
		}
	}
}
