using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The hero upgrade page (parameters: the target's bag id, and whether it is boost up): pick the heroes to feed,
/// confirm the price, then the result plays
/// </summary>
public class UIHeroUpgrade_MainUICanvas : MainUICanvas {
	public UIHeroUpgrade_SelectSection selectSection;
	public UIHeroUpgrade_PowerUpPreviewer powerUpPreviewer;
	public UIHeroUpgrade_PowerUpResult powerUpResult;
	public GameObject confirmation_Prefab;

	private UIHeroUpgrade_Control control;

	public override void Setup() {
		control = new UIHeroUpgrade_Control(GetParameter<bool>(1), RefreshUI);
		control.Reload(GetParameter<int>(0), true);

		selectSection.Setup(this, control);
		powerUpPreviewer.Setup(this, control);
		powerUpResult.Setup(this, control.targetHeroData);

		RefreshUI();

		base.Setup();
	}

	private void RefreshUI() {
		selectSection.RefreshUI();
		powerUpPreviewer.RefreshUI();
	}

	public void OnClicked_Confirmed() {
		if(!control.cost.isEnough) {
			Game.mainUIController.insufficientCoinPopup();
			return;
		}

		UIHeroData fromHeroData = control.targetHeroData;
		List<UIHeroData> heroDatas = control.inventoryHeros.FindAll(x => control.selectedBagIds.Contains(x.bagID));

		UIHeroUpgrade_Confirmation confirmation = this.Instantiate<UIHeroUpgrade_Confirmation>(confirmation_Prefab);
		confirmation.SetupAndShow(fromHeroData, heroDatas, () => {
			new API.Hero.PowerUp(fromHeroData, heroDatas, () => {
				control.Reload(fromHeroData.bagID, true);
				StartCoroutine(PlayResult(fromHeroData));
			});
		});
	}

	private IEnumerator PlayResult(UIHeroData fromHeroData) {
		selectSection.OnPlayResult();
		powerUpPreviewer.OnPlayResult();

		powerUpResult.Setup(this, fromHeroData);
		powerUpResult.SetupResult(control.targetHeroData);
		yield return StartCoroutine(powerUpResult.Play());

		RefreshUI();
	}
}
