/*
 * Shows a hero's level and experience preview while a power-up is pending, and hides itself
 * otherwise or once the result plays. RefreshUI reads the hero and the control's preview data, and
 * when the preview reaches a higher level it fetches the hero card at that level to compare base
 * stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHeroUpgrade_PowerUpPreviewer : UIHeroUpgrade_Base {
	public Text[] labels;
	public UIHeroUpgrade_PowerUpPreviewer_Attribute[] attributes;
	public Image expProgressImage;
	public Image expOverLevelImage;
	
	#region Base
	protected override void SetupUI() {
		attributes[0].Setup("ATTRIBUTE_HP_SHORT");
		attributes[1].Setup("ATTRIBUTE_ATK_SHORT");
		attributes[2].Setup("ATTRIBUTE_DEF_SHORT");
		attributes[3].Setup("ATTRIBUTE_RCV_SHORT");
	}
	
	public override void RefreshUI() {
		if(control.isPowerUp == true) {
			SetActive(true);
			labels[0].text = targetHeroData.level.ToString();
			labels[1].text = control.expPreviewData.targetLevel.ToString();
			// The percentage is a 0–1 fraction shown with up to two decimals; for example, 0.4567
			// becomes 45.67%.
			labels[2].text = control.expPreviewData.isLevelMax == true ? "MAX" : string.Format("{0:0.##}%", control.expPreviewData.targetExpPercentage * 100f);
			labels[3].text = string.Format("EXP +{0}", control.expPreviewData.totalFeedExp);
			// The over-level bar is full when the preview reaches a higher level, and empty
			// otherwise.
			expOverLevelImage.fillAmount = control.expPreviewData.targetLevel > targetHeroData.level ? 1 : 0;
			expProgressImage.fillAmount = control.expPreviewData.targetExpPercentage;

			if(control.expPreviewData.targetLevel > targetHeroData.level) {
				UIHeroData toHeroData = new UIHeroData(ServerConnection.GetInstance().GetHeroCard(targetHeroData.cardID, control.expPreviewData.targetLevel));
				// The third argument is the bonus above the base stat; for example, modHp 1200
				// with baseHp 1000 passes 200.
				attributes[0].RefreshUI(targetHeroData.baseHp, toHeroData.baseHp, targetHeroData.modHp - targetHeroData.baseHp);
				attributes[1].RefreshUI(targetHeroData.baseAtk, toHeroData.baseAtk, targetHeroData.modAtk - targetHeroData.baseAtk);
				attributes[2].RefreshUI(targetHeroData.baseDef, toHeroData.baseDef, targetHeroData.modDef - targetHeroData.baseDef);
				attributes[3].RefreshUI(targetHeroData.baseRcv, toHeroData.baseRcv, targetHeroData.modRcv - targetHeroData.baseRcv);
			} else {
				attributes[0].RefreshUI(targetHeroData.modHp);
				attributes[1].RefreshUI(targetHeroData.modAtk);
				attributes[2].RefreshUI(targetHeroData.modDef);
				attributes[3].RefreshUI(targetHeroData.modRcv);
			}
		} else {
			SetActive(false);
		}
	}

	public override void OnPlayResult() {
		SetActive(false);
	}
	#endregion
}
