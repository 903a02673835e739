using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The frame of a hero list page (made from MainUIConfig.heroListContainer_GO): the list's container, the
/// sorting button that opens the sorting popup, and the count panel
/// </summary>
public class HeroListContainer : iMono
{
	public RectTransform container;
	public Button sortButton;
	public Text sortLabel;
	public MainUICountPanel countPanel;

	private SortAndFilter.Type sortingType;
	private Action onSort;

	public static HeroListContainer Get(RectTransform parent_RT)
	{
		return InstantiateAt<HeroListContainer>(MainUIConfig.GetInstance().heroListContainer_GO, parent_RT, true);
	}

	public void Setup(SortAndFilter.Type sortingType, Action onSort)
	{
		// Kept for the sorting popup, which opens with this type and calls onSort back.
		this.sortingType = sortingType;
		this.onSort = onSort;
		sortLabel.text = SortAndFilter.GetOrderingText(SortAndFilter.GetSavedOrdering(sortingType));
		// Each call adds one more listener, so calling Setup twice opens the popup twice per
		// click.
		sortButton.onClick.AddListener(OnClicked_Sort);
	}

	public void SetCount(int max, int current)
	{
		// The argument order flips: this method takes max first, the panel takes current first.
		countPanel.Setup(current, max);
	}

	void OnClicked_Sort()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		MainUIConfig.GetInstance().GetSortingPopup().SetupAndShow(new MainUISortingPopup.Setting(sortingType, (haveUpdate, order, filter) => {
			// The label follows the chosen order even without a change; onSort runs only when the
			// popup reports an update.
			sortLabel.text = SortAndFilter.GetOrderingText(order);
			if (haveUpdate)
			{
				onSort();
			}
		}));
	}
}
