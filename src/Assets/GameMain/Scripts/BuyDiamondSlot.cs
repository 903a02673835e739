/*
 * Styles one row of the diamond shop list from a UIIAPData record and passes taps back to the shop
 * popup. setup must run before any tap, because POPUP_onClickButton reads the data it stores.
 * Outside a popup it picks background, badge and text colours by item status and fills both label
 * lists; inside a popup it only writes the first label and price text.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuyDiamondSlot : MonoBehaviour
{
	/// <summary>
	/// Delegate type taking the tapped tk2dButton.
	/// </summary>
	public delegate void BuyDiamondSlotCallback(tk2dButton sender);

	public Image bg1;
	public Image bg2;
	public Image onSaleBg;
	public Image onSaleText;
	public GameObject bgPattarn;
	/// <summary>
	/// Each list needs at least two entries when setup runs outside a popup, since indices 0 and 1
	/// are both written. Inside a popup only index 0 is used.
	/// </summary>
	public List<Text> nameLabel;
	public List<Text> price;
	public tk2dButton button;
	public int slotId;
	/// <summary>
	/// Stored by setup and read later when the button is clicked.
	/// </summary>
	private UIIAPData buyDiamondData;
	private bool isPopup = false;

	public void setup(bool isPopup, UIIAPData buyDiamondData)
	{
		this.buyDiamondData = buyDiamondData;
		this.isPopup = isPopup;
		// The status is set to NO here rather than read from the data, so the switch below uses
		// this local value.
		ShopItemData.ShopItemStatus status = ShopItemData.ShopItemStatus.NO;
		string title = buyDiamondData.title;
		string priceTag = buyDiamondData.priceTag;

		if (!isPopup) {
			switch (status) {
			case ShopItemData.ShopItemStatus.NO:
				// The NO style uses the first sprite in each background table, hides both sale
				// badges and shows the background pattern.
				this.bg1.sprite = UIResource.GetInstance ().shopOnSaleBg1 [0] as Sprite;
				this.bg2.sprite = UIResource.GetInstance ().shopOnSaleBg2 [0] as Sprite;
				this.nameLabel [1].color = new Color (0.59f, 0.36f, 0.1f, 1.0f);
				this.nameLabel [0].color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				this.price [1].color = new Color (1.0f, 0.88f, 0.24f, 1.0f);
				this.price [0].color = new Color (0.42f, 0.2f, 0.04f, 1.0f);
				this.onSaleBg.gameObject.SetActive (false);
				this.onSaleText.gameObject.SetActive (false);
				this.bgPattarn.SetActive (true);
				break;
			case ShopItemData.ShopItemStatus.HOT:
				// HOT and SALES share index 1 of the background tables and the same colours. They
				// differ only in badge sprite: HOT uses index 1 and SALES uses index 0.
				this.bg1.sprite = UIResource.GetInstance ().shopOnSaleBg1 [1] as Sprite;
				this.bg2.sprite = UIResource.GetInstance ().shopOnSaleBg2 [1] as Sprite;
				this.onSaleBg.gameObject.SetActive (true);
				this.onSaleText.gameObject.SetActive (true);
				this.onSaleBg.sprite = UIResource.GetInstance ().shopOnSaleTextBg [1] as Sprite;
				this.onSaleText.sprite = UIResource.GetInstance ().shopOnSaleText [1] as Sprite;
				// Resizes the badge text image to match the sprite just assigned, so a swapped
				// sprite is not stretched to the old size.
				this.onSaleText.SetNativeSize ();
				// bgPattarn is null-checked here but not in the NO branch.
				if (this.bgPattarn != null) {
					this.bgPattarn.SetActive (false);
				}
				this.nameLabel [1].color = new Color (0.97f, 0.89f, 0.48f, 1.0f);
				this.nameLabel [0].color = new Color (0.64f, 0.45f, 0.23f, 1.0f);
				this.price [1].color = new Color (0.64f, 0.45f, 0.23f, 1.0f);
				this.price [0].color = new Color (1.0f, 0.81f, 0.43f, 1.0f);
				break;
			case ShopItemData.ShopItemStatus.SALES:
				this.bg1.sprite = UIResource.GetInstance ().shopOnSaleBg1 [1] as Sprite;
				this.bg2.sprite = UIResource.GetInstance ().shopOnSaleBg2 [1] as Sprite;
				this.onSaleBg.gameObject.SetActive (true);
				this.onSaleText.gameObject.SetActive (true);
				this.onSaleBg.sprite = UIResource.GetInstance ().shopOnSaleTextBg [0] as Sprite;
				this.onSaleText.sprite = UIResource.GetInstance ().shopOnSaleText [0] as Sprite;
				this.onSaleText.SetNativeSize ();
				if (this.bgPattarn != null) {
					this.bgPattarn.SetActive (false);
				}
				this.nameLabel [1].color = new Color (0.97f, 0.89f, 0.48f, 1.0f);
				this.nameLabel [0].color = new Color (0.64f, 0.45f, 0.23f, 1.0f);
				this.price [1].color = new Color (0.64f, 0.45f, 0.23f, 1.0f);
				this.price [0].color = new Color (1.0f, 0.81f, 0.43f, 1.0f);
				break;
			}
			// The chained assignment writes the same title into both label entries; the two
			// entries only differ in the colours set above.
			this.nameLabel [0].text = (this.nameLabel [1].text = title);
			this.price [0].text = (this.price [1].text = priceTag);
		} else {
			// The popup layout sets text only and leaves colours and badges as they already are.
			this.nameLabel [0].text = title;
			this.price [0].text = priceTag;
		}
	}

	/// <summary>
	/// Calling this before setup leaves buyDiamondData null, so reading iAPDataContent would throw.
	/// </summary>
	public void POPUP_onClickButton()
	{
		UIController.getInstance().uIShopBuyDiamondPopup.OnClickListIcon(this, this.buyDiamondData.iAPDataContent);
	}
}
