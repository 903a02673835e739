/*
 * Result popup that instantiates every component prefab in order, hands each the result data, then
 * plays them one after another before popping in the buttons. Show fades and scales the dialog in
 * and starts AutoPlay when that tween completes. SkipPlease can cut the sequence short once by
 * forcing unfinished components to their end. The buttons are OK, plus an extra-coins video button
 * when a video is available.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIBattleResult_Loot_Popup : UIBattleResult_PopupBase 
{
	// === SERIALIZED FIELDS === //
	public Transform dialog_T;
	public RectTransform componentContainer_RT;
	public GameObject[] componentPrefabs;

	// === PRIVATE FIELDS === //
	private UIBattleResult_Data resultData;
	private List<UIBattleResult_Component> components = new List<UIBattleResult_Component>();
	private bool isSkipped = false;
	private MainUIGeneralPopup_ButtonControl buttonControl;

	public void Show(UIBattleResult_Data resultData, System.Action onAfterDismiss)
	{
		this.resultData = resultData;
		this.onAfterDismiss = onAfterDismiss;
		// Load components
		foreach(var prefab in componentPrefabs)
		{
			var newComponent = prefab.InstantiateAt<UIBattleResult_Component>(componentContainer_RT, true);
			newComponent.Setup(resultData);
			components.Add(newComponent);
		}

		SetupControl();

		// Play
		Tween.Add(gameObject, 0.26f, () => 
		{
			// The start callback zeroes the alpha, the dialog scale and the button scale, so the
			// buttons stay hidden until ShowNext grows them.
			alpha = 0f;
			dialog_T.localScale = Vector3.zero;
			buttonControl.localScale = 0f;
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
		}, (offset) => 
		{
			alpha = offset;
			var scale = Easing.easeOutBack(0f, 1f, offset);
			dialog_T.localScale = new Vector3(scale, scale, scale);
		}, () => 
		{
			StartCoroutine(AutoPlay());
		}, EaseType.linear);
	}

	// ====== PRIVATE METHODS ====== //

	private void SetupControl()
	{
		var okData = new MainUIGeneralPopup_ButtonData("OK", () => 
		{
			OnClickedNext();
		});

		// Without a STAGE_CLEAR video only OK is shown; otherwise the colourful video button comes
		// first and OK second.
		if(!ServerConnection.GetInstance().HasVideo(JalnorexConfig.VideoType.STAGE_CLEAR))
		{
			SetupButton(okData);
		}
		else
		{
			var videoData = new MainUIGeneralPopup_ButtonData("MONETIZATION_BUTTON_EXTRA_COINS", () => 
			{
				OnClickedVideo();
			});
			videoData.SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.COLORFUL);

			SetupButton(videoData, okData);
		}

	}

	private IEnumerator AutoPlay()
	{
		foreach(var component in components)
		{
			// Each component's Play runs as a coroutine of this popup, so StopAllCoroutines in
			// SkipPlease ends it along with AutoPlay.
			yield return StartCoroutine(component.Play());

			yield return new WaitForSeconds(0.2f);
		}

		ShowNext();
	}

	private IEnumerator ForceDone()
	{
		foreach(var component in components)
		{
			if(component.GetCanSkip())
			{
				// This stops coroutines the component started itself, such as the mission
				// component's per-row ones, before it jumps to its end state.
				component.StopAllCoroutines();
				component.ForceDone();
			}
		}

		yield return new WaitForSeconds(0.5f);

		ShowNext();
	}

	private void ShowNext()
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/ScoreBoard/ok_button_pop_up");

		Tween.Add(gameObject, 0.26f, (offset) => 
		{
			buttonControl.localScale = offset;
		}, EaseType.easeOutBack);
	}

	private void OnClickedVideo()
	{
		new API.Monetization.StageComplete((UserAssetCollection userAssetCollection) => 
		{
			MainUIConfig.GetInstance().GetRewardPopup().SetupAndShow(userAssetCollection);
			AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_collect_all_gift");

			// The buttons are rebuilt after the reward, so the video button appears again only if
			// HasVideo still reports one.
			SetupControl();
		});
	}

	public void SkipPlease()
	{
		if(!isSkipped)
		{
			isSkipped = true;

			// isSkipped is already set, so when every component has finished, this first call just
			// returns, later calls are ignored, and AutoPlay carries on.
			var hasNotPlayed = components.Exists(x => x.GetCanSkip());
			if(!hasNotPlayed)
				return;

			StopAllCoroutines();
			StartCoroutine(ForceDone());
		}
	}

	private void SetupButton(MainUIGeneralPopup_ButtonData buttonData01
		, MainUIGeneralPopup_ButtonData buttonData02 = null)
	{
		// UGLY AS SHIT
		if(buttonControl == null)
		{
			// The button control is fetched once under mainContent_T and reused; later calls only
			// replace its button data.
			buttonControl = MainUIConfig.GetInstance().GetGeneralPopupButtonControl(mainContent_T);
		}

		buttonControl.Setup(buttonData01, buttonData02);
	}
}
