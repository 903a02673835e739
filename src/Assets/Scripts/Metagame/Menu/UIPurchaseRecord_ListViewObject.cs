/*
 * Purchase record row: casts the list data to the purchase record type and copies its purchase
 * date, title and expiry text into the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseRecord_ListViewObject : ListViewObject
{
	public Text purchaseDateLabel;
	public Text nameLabel;
	public Text expireDateLabel;

	protected override void Refresh (ListViewData listViewData)
	{
		var data = (UIPurchaseRecord_ListViewData)listViewData;

		purchaseDateLabel.text = data.purchaseDateText;
		nameLabel.text = data.titleText;
		expireDateLabel.text = data.expireDateText;
	}
}
