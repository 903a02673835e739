/*
 * Shows the player's hero coin and lets the player cycle through bases with next and previous
 * buttons that wrap around. Setup puts a default base with ID 0 at index 0, ahead of the user coin
 * table entries. It starts on the entry whose ID matches the profile's in-game base, or on index 0
 * when none matches. rawBaseData keeps the starting base and currentBaseData the one on screen;
 * the profile canvas compares the two to decide whether to save.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPlayerInfo_CharacterControl : iMono
{
	UIHeroData heroData;

	int currentBaseIndex = 0;
	public BaseData rawBaseData;
	public BaseData currentBaseData;

	List<BaseData> baseDataList = new List<BaseData>();
	public RectTransform baseSwitches_RT;

	UIHeroCoin heroCoin;
	public RectTransform heroCoinContainer_RT;

	public void Setup (int cardID)
	{
		heroData = new UIHeroData (ServerConnection.GetInstance ().GetHeroCard (cardID));
		heroCoin = UIHeroCoin.CreateAt (heroCoinContainer_RT);
		heroCoin.Setup (heroData, true);

		foreach (var baseData in Game.runtimeData.db.userCoinTable.dataList) {
			baseDataList.Add (baseData);
		}

		baseDataList.Insert (0, new BaseData (0, "base_0"));

		currentBaseIndex = baseDataList.FindIndex (x => x.baseID == GlobalData.GetInstance ().playerProfile.ingameBase);

		if (currentBaseIndex < 0) {
			currentBaseIndex = 0;
		}

		rawBaseData = baseDataList[currentBaseIndex];

		SetupBase ();

		// The switch buttons are hidden when only the default base exists.
		baseSwitches_RT.gameObject.SetActive (baseDataList.Count > 1);
	}

	public void OnClicked_BaseNext ()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_right");
		currentBaseIndex++;

		// Wraps to the start. For example, with 4 bases, index 3 moves to 0.
		if (currentBaseIndex >= baseDataList.Count) {
			currentBaseIndex = 0;
		}

		SetupBase ();
	}

	public void OnClicked_BasePrev ()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_left");
		currentBaseIndex--;

		if (currentBaseIndex < 0) {
			currentBaseIndex = baseDataList.Count - 1;
		}

		SetupBase ();
	}

	void SetupBase ()
	{
		currentBaseData = baseDataList[currentBaseIndex];

		heroCoin.SetupBase (currentBaseData);
	}
}
