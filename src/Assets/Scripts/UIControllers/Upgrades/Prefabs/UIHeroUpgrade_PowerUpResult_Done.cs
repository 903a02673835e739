/*
 * Final-state panel of a power-up result. Once SetupResult supplies the new hero data, it fills
 * the four attributes, the level, the exp percentage and the bar with the new values. Setup must
 * be called first, because Refresh reads fromHeroData for the starting values and bonus offsets.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroUpgrade_PowerUpResult_Done : iMono {
	private UIHeroData fromHeroData;
	private UIHeroData toHeroData;

	public Text levelLabel;
	public Text percentageLabel;
	public Image expProgressImage;
	public UIHeroUpgrade_PowerUpResult_Attribute[] attributes;
	
	public void Setup(UIHeroData fromHeroData) {
		this.fromHeroData = fromHeroData;
	}

	public void SetupResult(UIHeroData toHeroData) {
		this.toHeroData = toHeroData;
		Refresh();
	}

	private void Refresh() {
		attributes[0].Setup("ATTRIBUTE_HP_SHORT", fromHeroData.baseHp, toHeroData.baseHp, fromHeroData.modHp - fromHeroData.baseHp);
		attributes[1].Setup("ATTRIBUTE_ATK_SHORT", fromHeroData.baseAtk, toHeroData.baseAtk, fromHeroData.modAtk - fromHeroData.baseAtk);
		attributes[2].Setup("ATTRIBUTE_DEF_SHORT", fromHeroData.baseDef, toHeroData.baseDef, fromHeroData.modDef - fromHeroData.baseDef);
		attributes[3].Setup("ATTRIBUTE_RCV_SHORT", fromHeroData.baseRcv, toHeroData.baseRcv, fromHeroData.modRcv - fromHeroData.baseRcv);
		levelLabel.text = toHeroData.level.ToString();
		percentageLabel.text = toHeroData.isMaxLevel == true ? "MAX" : string.Format("{0:0.##}%", toHeroData.expProgress * 100f);
		expProgressImage.fillAmount = toHeroData.expProgress;
	}

	public void ForceDone() {
		// Attribute Setup inside Refresh leaves the old values showing, so ForceDone must follow
		// to jump each attribute to its new value.
		attributes[0].ForceDone();
		attributes[1].ForceDone();
		attributes[2].ForceDone();
		attributes[3].ForceDone();
	}
}
