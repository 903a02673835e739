/*
 * Stage section of the ranking home, always laid out. It shows the stage banner at its texture's
 * size. The detail and enter sections show while the stage is available, and the ended section
 * shows otherwise. While the stage is available, the section shows the AP cost and a countdown to
 * the stage end date. When the countdown finishes, the layout is run again to check availability.
 */
using UnityEngine;
using UnityEngine.UI;

using DLC;

public class UIRankingHome_Component_StageInfo : UIRankingHome_ComponentBase
{
	public RectTransform stageDetailSection_RT;
	public RectTransform stageEndedSection_RT;
	public RectTransform enterStageSection_RT;

	public RawImage stageBanner;
	public LayoutElement stageBanner_LE;
	public Text ap_Label;
	public Text timeLeft_Label;

	protected override bool ShouldSetup ()
	{
		return true;
	}

	protected override void SetupLayout ()
	{
		// Stage Banner
		stageBanner.texture = rankingData.GetBannerTexture ();

		// Without a texture, the layout element keeps its previous preferred size.
		if (stageBanner.texture != null) {
			stageBanner_LE.preferredWidth = stageBanner.texture.width;
			stageBanner_LE.preferredHeight = stageBanner.texture.height;
		}
		stageDetailSection_RT.gameObject.SetActive (rankingData.isStageAvailable);
		stageEndedSection_RT.gameObject.SetActive (!rankingData.isStageAvailable);
		enterStageSection_RT.gameObject.SetActive (rankingData.isStageAvailable);

		// Stage Info
		if (rankingData.isStageAvailable) {
			ap_Label.text = rankingData.stageData.requiredAp.ToString ();

			TimerComponent.Add (gameObject, rankingData.stageEndDate, TimerController.TimeStringType.CHINESE, (string timeLabel) => {
				timeLeft_Label.text = timeLabel;
			}, () => {
				SetupLayout ();
			});
		}
	}

	// Actions

	public void OnClicked_StageDetail ()
	{
		// Both buttons ignore clicks once the stage is no longer available.
		if (rankingData.isStageAvailable) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

			var stageInfoPopup = MainUIConfig.GetInstance ().GetStageInfoPopup ();
			stageInfoPopup.SetupAndPreview (rankingData.stageData);
		}
	}

	public void OnClicked_EnterStage ()
	{
		if (rankingData.isStageAvailable) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/stage_island_select");
			// The partner selection page receives the stage data as its parameter.
			Game.mainUIController.PageShow (MainUIController.MainUIPage.PARTNER_SELECTION, true, rankingData.stageData);
		}
	}
}
