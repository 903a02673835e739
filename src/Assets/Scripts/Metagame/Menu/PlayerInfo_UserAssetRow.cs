/*
 * One asset row: Setup builds a UserAsset for the type and shows its sprite, title and held count
 * as "x N". A click opens the item popup for that asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo_UserAssetRow : iMono
{
	public Text name_Label;
	public Text quantity_Label;
	public Image image;

	UserAsset userAsset;

	public void Setup (UserAsset.Type type)
	{
		userAsset = new UserAsset (type);

		image.sprite = userAsset.sprite;
		name_Label.text = userAsset.title;
		quantity_Label.text = "x " + userAsset.userHoldingCount.ToNumberString ();
	}

	public void OnClicked ()
	{
		UIItemPopup.Get ().SetupAndShow (userAsset);
	}
}
