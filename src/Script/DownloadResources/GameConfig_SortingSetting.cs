using UnityEngine;
using System;

/// <summary>
/// The sorting orders of the lists: the name of each order and what it compares heroes and equipments by,
/// and for each kind of list the orders it offers and its default one (MainUIConfig.sortingSetting)
/// </summary>
public class GameConfig_SortingSetting : ScriptableObject
{
	[Serializable]
	public class OrderSetting
	{
		public UIDefine.ListOrder listOrder;
		public string name;
		public SortAndFilter.HeroesComparison.Type[] heroCriterias;
		public SortAndFilter.EquipmentComparison.Type[] equipmentCriterias;
	}

	[Serializable]
	public class ListSetting
	{
		public SortAndFilter.Type sortingType;
		public UIDefine.ListOrder defaultOrder;
		public UIDefine.ListOrder[] orders;
	}

	public OrderSetting[] orderSettings;
	public ListSetting[] listSettings;

	OrderSetting GetOrderSetting(UIDefine.ListOrder listOrder)
	{
		return Array.Find(orderSettings ?? new OrderSetting[0], x => x != null && x.listOrder == listOrder);
	}

	ListSetting GetListSetting(SortAndFilter.Type sortingType)
	{
		return Array.Find(listSettings ?? new ListSetting[0], x => x != null && x.sortingType == sortingType);
	}

	public string GetOrderingName(UIDefine.ListOrder listOrder)
	{
		OrderSetting orderSetting = GetOrderSetting(listOrder);
		return orderSetting != null ? orderSetting.name : listOrder.ToString();
	}

	public UIDefine.ListOrder GetDefaultOrdering(SortAndFilter.Type sortingType)
	{
		ListSetting listSetting = GetListSetting(sortingType);
		return listSetting != null ? listSetting.defaultOrder : UIDefine.ListOrder.NO;
	}

	public UIDefine.ListOrder[] GetOrderings(SortAndFilter.Type sortingType)
	{
		ListSetting listSetting = GetListSetting(sortingType);
		return listSetting != null && listSetting.orders != null ? listSetting.orders : new UIDefine.ListOrder[0];
	}

	public SortAndFilter.HeroesComparison.Type[] GetHeroCriterias(UIDefine.ListOrder listOrder)
	{
		OrderSetting orderSetting = GetOrderSetting(listOrder);
		return orderSetting != null && orderSetting.heroCriterias != null ? orderSetting.heroCriterias : new SortAndFilter.HeroesComparison.Type[0];
	}

	public SortAndFilter.EquipmentComparison.Type[] GetEquipmentCriterias(UIDefine.ListOrder listOrder)
	{
		OrderSetting orderSetting = GetOrderSetting(listOrder);
		return orderSetting != null && orderSetting.equipmentCriterias != null ? orderSetting.equipmentCriterias : new SortAndFilter.EquipmentComparison.Type[0];
	}
}
