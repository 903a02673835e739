/*
 * Animated panel of a power-up result. SetupResult shows the hero's old level, exp and attributes.
 * Play then runs as a coroutine in up to three timed stages: it fills the exp bar to full and
 * switches to the new level if the level rose, then eases the bar to the new exp fraction, then
 * counts the attributes up after a level rise. Every frame of every stage plays the level bar
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIHeroUpgrade_PowerUpResult_Play : iMono {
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
		levelLabel.text = fromHeroData.level.ToString();
		percentageLabel.text = fromHeroData.isMaxLevel == true ? "MAX" : string.Format("{0:0.##}%", fromHeroData.expProgress * 100f);
		expProgressImage.fillAmount = fromHeroData.expProgress;
	}

	public IEnumerator Play() {
		// Holds where the bar starts for the second stage: the old exp fraction, or 0 after a
		// level-up.
		float tempProgress = fromHeroData.expProgress;

		// Play exp progress bar
		if(fromHeroData.level < toHeroData.level) {
			float levelUpOffset = 0f;
			while(levelUpOffset < 1f) {
				// Dividing by 0.5 makes the stage last about half a second. The offset can pass 1
				// on the last frame, which Mathf.Lerp clamps.
				levelUpOffset += Time.deltaTime / 0.5f;
				percentageLabel.text = string.Format("{0:0.##}%", Mathf.Lerp(fromHeroData.expProgress, 1f, levelUpOffset) * 100f);
				expProgressImage.fillAmount = Mathf.Lerp(fromHeroData.expProgress, 1f, levelUpOffset);

				AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/blue_level_bar", 0f, true);
				yield return null;
			}

			// Level up
			yield return new WaitForSeconds(0.25f);
			tempProgress = 0f;
			levelLabel.text = toHeroData.level.ToString();
			percentageLabel.text = toHeroData.isMaxLevel == true ? "MAX" : string.Format("{0:0.##}%", tempProgress);
			expProgressImage.fillAmount = tempProgress;
		}

		// Skipped at max level or when the bar already sits at the target, for example a level-up
		// that lands exactly on 0 progress.
		if(toHeroData.isMaxLevel == false && toHeroData.expProgress != tempProgress) {
			float expOffset = 0f;
			while(expOffset < 1f) {
				expOffset += Time.deltaTime / 0.5f;
				percentageLabel.text = string.Format("{0:0.##}%", Mathf.Lerp(tempProgress, toHeroData.expProgress, expOffset) * 100f);
				expProgressImage.fillAmount = Mathf.Lerp(tempProgress, toHeroData.expProgress, expOffset);

				AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/blue_level_bar", 0f, true);
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
		}


		if(fromHeroData.level < toHeroData.level) {
			float attributeOffset = 0f;
			while(attributeOffset < 1f) {
				// Attributes count up only after a level-up, over about 0.3 seconds.
				attributeOffset += Time.deltaTime / 0.3f;
				attributes[0].Play(attributeOffset);
				attributes[1].Play(attributeOffset);
				attributes[2].Play(attributeOffset);
				attributes[3].Play(attributeOffset);

				AudioController.Play("Sounds/SFX Master/ogg/UI/Fuse/blue_level_bar", 0f, true);
				yield return null;
			}
		}
		yield return new WaitForSeconds(0.1f);
	}
}
