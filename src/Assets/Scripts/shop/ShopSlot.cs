/*
 * Fills one shop entry from item data. The sale status picks the backgrounds, the sale badge and
 * the text colours, and the slot then hides its hero, equipment and base icons and writes the
 * price. Each of the name and price lists holds two Text items, both set to the same string with
 * different colours. The callback is only stored here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopSlot : MonoBehaviour
{
	public HeroSlot heroSlot;
	public EQSlot eqSlot;
	public List<Text> nameLabel;
	public Image onSaleBg;
	public Image onSaleText;
	public List<Text> price;
	public Image bg1;
	public Image bg2;
	public GameObject bgPattarn;
	public Image currencyIcon;
	public tk2dButton button;
	public GameObject soldOutSprite;
	public Image baseIcon;
	public ShopSlotCallback shopSlotCallback;
	public EquipmentsServerData equipmentsServerData;
	public BagHeroes bagHeroes;
	
	public delegate void ShopSlotCallback(ShopSlot shopSlot);
	
	public void setup(ShopItemData shopItemData) {
		string s = string.Empty;

		// Index 0 of each UIResource sprite array goes with the plain look. HOT and SALES share
		// background 1 and differ only in the badge: HOT uses badge 1 and SALES uses badge 0. Any
		// other status leaves the styling from the previous setup in place.
		switch (shopItemData.status) {
		case ShopItemData.ShopItemStatus.NO:
			bg1.sprite = UIResource.GetInstance().shopOnSaleBg1[0];
			bg2.sprite = UIResource.GetInstance().shopOnSaleBg2[0];
			onSaleBg.gameObject.SetActive(false);
			onSaleText.gameObject.SetActive(false);
			bgPattarn.SetActive(true);
			nameLabel[1].color = new Color(0.59f, 0.36f, 0.1f);
			nameLabel[0].color = new Color(1f, 1f, 1f);
			price[1].color = new Color(1f, 0.88f, 0.24f);
			price[0].color = new Color(0.42f, 0.2f, 0.04f);
			break;
		case ShopItemData.ShopItemStatus.HOT:
			bg1.sprite = UIResource.GetInstance().shopOnSaleBg1[1];
			bg2.sprite = UIResource.GetInstance().shopOnSaleBg2[1];
			onSaleBg.gameObject.SetActive(true);
			onSaleText.gameObject.SetActive(true);
			onSaleBg.sprite = UIResource.GetInstance().shopOnSaleTextBg[1];
			onSaleText.sprite = UIResource.GetInstance().shopOnSaleText[1];
			// Resizes the badge text to the sprite's own dimensions, since the HOT and SALES
			// sprites are swapped into the same Image.
			onSaleText.SetNativeSize();
			bgPattarn.SetActive(false);
			nameLabel[1].color = new Color(0.97f, 0.89f, 0.48f);
			nameLabel[0].color = new Color(0.64f, 0.45f, 0.23f);
			price[1].color = new Color(0.64f, 0.45f, 0.23f);
			price[0].color = new Color(1f, 0.81f, 0.43f);
			break;
		case ShopItemData.ShopItemStatus.SALES:
			bg1.sprite = UIResource.GetInstance().shopOnSaleBg1[1];
			bg2.sprite = UIResource.GetInstance().shopOnSaleBg2[1];
			onSaleBg.gameObject.SetActive(true);
			onSaleText.gameObject.SetActive(true);
			onSaleBg.sprite = UIResource.GetInstance().shopOnSaleTextBg[0];
			onSaleText.sprite = UIResource.GetInstance().shopOnSaleText[0];
			onSaleText.SetNativeSize();
			bgPattarn.SetActive(false);
			nameLabel[1].color = new Color(0.97f, 0.89f, 0.48f);
			nameLabel[0].color = new Color(0.64f, 0.45f, 0.23f);
			price[1].color = new Color(0.64f, 0.45f, 0.23f);
			price[0].color = new Color(1f, 0.81f, 0.43f);
			break;
		}

		heroSlot.gameObject.SetActive(false);
		eqSlot.gameObject.SetActive(false);
		baseIcon.gameObject.SetActive(false);
		// Both name labels are set to the empty string in s.
		nameLabel[0].text = s;
		nameLabel[1].text = s;
		price[0].text = shopItemData.amount + string.Empty;
		price[1].text = shopItemData.amount + string.Empty;
		// The sold-out overlay is shown exactly when the item has no stock.
		soldOutSprite.SetActive(!shopItemData.hasStock);
	}
	
	public void setShopSlotCallback(ShopSlotCallback shopSlotCallback) {
		this.shopSlotCallback = shopSlotCallback;
	}
}
