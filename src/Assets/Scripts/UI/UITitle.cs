using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title canvas of the older menu pages: the page's title, a count (such as heroes/slots) and the sorting button
/// </summary>
public class UITitle : UI
{
	public delegate void ClickedSortingCallback();

	public Text titleText;
	public Text countText;
	public Button sortingButton;
	public Text sortingButtonText;

	ClickedSortingCallback clickedSortingCallback;

	protected override void Awake()
	{
		sortingButton.onClick.AddListener(OnClickSorting);
	}

	public void Show(string title, ClickedSortingCallback clickedSortingCallback, string count)
	{
		gameObject.SetActive(true);
		titleText.text = title;
		setCountText(count);

		this.clickedSortingCallback = clickedSortingCallback;
		sortingButton.gameObject.SetActive(clickedSortingCallback != null);
	}

	public override void Hide()
	{
		gameObject.SetActive(false);
	}

	public void setCountText(string count)
	{
		countText.gameObject.SetActive(!string.IsNullOrEmpty(count));
		countText.text = count;
	}

	public void setSortingButtonText(UIDefine.ListOrder listOrder)
	{
		sortingButtonText.text = SortAndFilter.GetOrderingText(listOrder);
	}

	public void OnClickSorting()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		if (clickedSortingCallback != null)
		{
			clickedSortingCallback();
		}
	}
}
