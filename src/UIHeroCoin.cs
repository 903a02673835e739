using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero's coin as it stands in battle: the hero's face on its coin base (made from MainUIConfig.mainUIHeroCoin_GO)
/// </summary>
public class UIHeroCoin : iMono
{
	public Image face_Image;
	public Image base_Image;

	public static UIHeroCoin CreateAt(RectTransform parent_RT)
	{
		return InstantiateAt<UIHeroCoin>(MainUIConfig.GetInstance().mainUIHeroCoin_GO, parent_RT, true);
	}

	//isUserBase: on the coin base the player chose
	public void Setup(UIHeroData heroData, bool isUserBase)
	{
		face_Image.sprite = UIHeroData.GetHeroSprite(heroData.cardID, UIHeroData.AssetType.INGAME_NORMAL);
		if (isUserBase)
		{
			base_Image.sprite = UIResource.GetCurrentSprite();
		}
	}

	public void SetupBase(BaseData baseData)
	{
		base_Image.sprite = UIResource.GetBaseSprite(baseData);
	}
}
