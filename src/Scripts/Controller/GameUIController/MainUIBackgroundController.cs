using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The background behind the main menu pages: when a page switch goes to a page with another background,
/// the old one fades out with the old page and the new one fades in with the new page
/// </summary>
public class MainUIBackgroundController : iMono
{
	public Image background_Image;
	public Sprite[] backgroundSprites;

	private MainUIController.BgId currentBgId = MainUIController.BgId.NO;
	private MainUIController.BgId targetBgId = MainUIController.BgId.NO;
	private bool isChanging = false;

	public void SetTargetBackground(MainUICanvasSetting setting, object[] parameters)
	{
		targetBgId = setting != null ? GetBgId(setting.mainUICanvasId, parameters) : currentBgId;
		isChanging = targetBgId != currentBgId;
	}

	static MainUIController.BgId GetBgId(MainUIController.MainUIPage page, object[] parameters)
	{
		switch (page)
		{
			case MainUIController.MainUIPage.MAIN:
			case MainUIController.MainUIPage.CAMP:
			case MainUIController.MainUIPage.ADVENTURE:
			case MainUIController.MainUIPage.BATTLE_ENTRY:
			case MainUIController.MainUIPage.HOME_TUTORIAL:
				return MainUIController.BgId.MAIN;

			case MainUIController.MainUIPage.HERO_BAG:
			case MainUIController.MainUIPage.HERO_SELL:
			case MainUIController.MainUIPage.HERO_UPGRADE:
			case MainUIController.MainUIPage.HERO_SKILLUP:
			case MainUIController.MainUIPage.HERO_EVOLUTION:
			case MainUIController.MainUIPage.HERO_BREAK:
			case MainUIController.MainUIPage.HERO_GALLERY:
			case MainUIController.MainUIPage.HEROBAG_SELECT_SPECIFY:
			case MainUIController.MainUIPage.EQUIPMENT_BAG:
			case MainUIController.MainUIPage.EQUIPMENT_SELL:
			case MainUIController.MainUIPage.EQUIPMENT_FUSE:
			case MainUIController.MainUIPage.EQUIPMENT_MERGE:
			case MainUIController.MainUIPage.EQUIPMENT_GALLERY:
			case MainUIController.MainUIPage.TEAM_OVERVIEW:
			case MainUIController.MainUIPage.TEAM_HERO_SELECT:
			case MainUIController.MainUIPage.TEAM_EQUIPMENT_SELECT:
				return MainUIController.BgId.HERO;

			case MainUIController.MainUIPage.GACHA:
			case MainUIController.MainUIPage.GACHAPAGE:
			case MainUIController.MainUIPage.GACHA_DRAW:
			case MainUIController.MainUIPage.GACHA_RESULT:
			case MainUIController.MainUIPage.GACHA_TUTORIAL:
				return MainUIController.BgId.GACHA;

			case MainUIController.MainUIPage.SHOP_MENU:
			case MainUIController.MainUIPage.SHOP_GENERAL:
			case MainUIController.MainUIPage.SHOP_IAP:
			case MainUIController.MainUIPage.SHOP_IAP_PACKAGE:
			case MainUIController.MainUIPage.SHOPBUYCOIN:
			case MainUIController.MainUIPage.SHOPLUCKYBAG:
			case MainUIController.MainUIPage.EXCHANGE:
				return MainUIController.BgId.SHOP;

			case MainUIController.MainUIPage.CHAPTER_SELECTION:
			case MainUIController.MainUIPage.STAGE_SELECTION:
			case MainUIController.MainUIPage.STAGE_SELECTION_TUTORIAL:
				UIChapterData chapterData = parameters != null && parameters.Length > 0 ? parameters[0] as UIChapterData : null;
				if (chapterData != null && chapterData.worldData != null && chapterData.worldData.worldType == World.WorldType.HARDSTORY)
				{
					return MainUIController.BgId.NIGHT_WORLD;
				}
				return MainUIController.BgId.ISLAND;

			default:
				return MainUIController.BgId.NORMAL;
		}
	}

	public void StartFadeOut()
	{
		if (isChanging)
		{
			SetAlpha(1f);
		}
	}

	public void FadeOut(float offset)
	{
		if (isChanging)
		{
			SetAlpha(1f - offset);
		}
	}

	public void EndFadeOut()
	{
		if (isChanging)
		{
			currentBgId = targetBgId;
			if (Common.IsArrayIndexExist(backgroundSprites, (int)currentBgId))
			{
				background_Image.sprite = backgroundSprites[(int)currentBgId];
			}
			background_Image.gameObject.SetActive(currentBgId != MainUIController.BgId.NO);
			SetAlpha(0f);
		}
	}

	public void StartFadeIn()
	{
		if (isChanging)
		{
			SetAlpha(0f);
		}
	}

	public void FadeIn(float offset)
	{
		if (isChanging)
		{
			SetAlpha(offset);
		}
	}

	public void EndFadeIn()
	{
		SetAlpha(1f);
		isChanging = false;
	}

	void SetAlpha(float alpha)
	{
		Color color = background_Image.color;
		color.a = alpha;
		background_Image.color = color;
	}
}
