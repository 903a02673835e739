/*
 * Plays a scripted dialogue: a hero portrait slides in and each message is typed out character by
 * character, and a tap advances to the next message. Create instantiates the popup under the
 * staging layer. SetupAndShow loads the dialogue by id, downloads the portrait, sizes and places
 * it, and queues PlayScript to start after the show animation. Taps arrive through
 * OnClicked_BackButton and take effect only once the current message has fully appeared. After the
 * last message the popup unregisters. Show and Dismiss replace the base animations with a slide
 * and fade of the portrait and the dialogue box.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DLC;

public class UIDialoguePopup : MainUIPopUp
{
    [SerializeField] public RectTransform heroAnchor_RT;
    [SerializeField] public RectTransform dialog_RT;
    [SerializeField] public Text nameLabel;
    [SerializeField] public Text dialogueLabel;
    [SerializeField] public RawImage heroProfileImage;
    [SerializeField] public GameObject nextArrowGO;
    private UIDialogData dialogData;
    /// <summary>
    /// Index into the dialogue's messages. It advances on each accepted tap.
    /// </summary>
    private int currentScriptPointer = 0;
    /// <summary>
    /// True once the current message is fully typed and a tap is awaited. It also drives the next
    /// arrow's visibility.
    /// </summary>
    bool isWaitAction;
    float scriptInterval = 0.02f;


    public static UIDialoguePopup Create()
    {
        UIDialoguePopup dialoguePopup = UnityEngine.Object.Instantiate<GameObject>(MainUIConfig.GetInstance().mainUIDialoguePopup_GO).GetComponent<UIDialoguePopup>();
        dialoguePopup.transform.SetParent(Game.mainUIController.mainContentStagingLayer_RT);
        dialoguePopup.transform.localPosition = Vector3.zero;

        return dialoguePopup;
    }

    public void SetupAndShow(int dialogID, Action onAfterDismiss)
    {
        // The callback is added before validation, so it is attached even when the dialogue turns
        // out to be invalid.
        this.onAfterDismiss += onAfterDismiss;

        dialogData = Game.runtimeData.db.uiDialogueTable.FindByKey(dialogID);

        // A missing or invalid dialogue is destroyed without being shown, and the callback is run
        // from the destroy completion.
        if (dialogData == null || !dialogData.isValid)
        {
            Destroy(() =>
            {
                if (onAfterDismiss != null) onAfterDismiss();
            });
            return;
        }

        var tempDialogData = dialogData;

        Controller.AddAsset(dialogData.GetHeroProfileAsset());
        Controller.StartDownload((assets) =>
        {
            var rawBundle = tempDialogData.GetHeroProfileTextureRawBundle();
            heroProfileImage.texture = rawBundle.GetTexture();
            // Scales the texture to a base of 100 pixels per unit, e.g. 200 ppu and an 800-pixel
            // width give 800 / 2 = 400.
            var multiplier = rawBundle.pixelsPerUnit / 100.0f;
            var w = rawBundle.width / multiplier;
            var h = rawBundle.height / multiplier;
            heroProfileImage.rectTransform.sizeDelta = new Vector2(w, h);
            heroProfileImage.rectTransform.anchoredPosition = new Vector2(rawBundle.dialogueOffsetX, rawBundle.dialogueOffsetY);
            heroProfileImage.enabled = true;
            nameLabel.text = tempDialogData.name;
            dialogueLabel.text = string.Empty;

            // The script starts typing only after the show animation completes.
            onAfterShow += () =>
            {
                StartCoroutine(PlayScript());
            };

            Register();
        }, DownloadType.SHORT_DOWNLOAD);
    }

    /// <summary>
    /// Typing coroutine. It reveals one more character per step and waits two fixed updates per
    /// character while scriptInterval is positive. When the pointer is past the last message it
    /// unregisters the popup instead.
    /// </summary>
    public IEnumerator PlayScript()
    {
        isWaitAction = false;
        if (dialogData.messages.Count > currentScriptPointer)
        {
            var currentScript = dialogData.messages[currentScriptPointer];

            for (int i = 0; i < currentScript.Length; i++)
            {
                dialogueLabel.text = currentScript.Substring(0, i + 1);
                if (scriptInterval > 0)
                {
                    yield return new WaitForFixedUpdate();
                    yield return new WaitForFixedUpdate();
                }
            }

            isWaitAction = true;
        }
        else
        {
            Unregister();
        }

    }


    /// <summary>
    /// Taps while a message is still typing are ignored. A tap after a message completes advances
    /// the pointer and restarts typing, and that call unregisters when no messages remain.
    /// </summary>
    public override void OnClicked_BackButton()
    {
        if (isWaitAction)
        {
            currentScriptPointer += 1;
            isWaitAction = false;
            StartCoroutine(PlayScript());
        }
    }

    /// <summary>
    /// Over 0.26 seconds, fades in from 0, slides the hero from x -500 and the dialogue box from y
    /// -500 to 0, and brightens the portrait from black to white. A popup hold blocks input during
    /// the animation, and onAfterShow runs when it ends.
    /// </summary>
    public override void Show(ShowAnimationType showType = ShowAnimationType.POP_UP)
    {
        isBusy = true;
        if (useDefaultSound) AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
        Tween.Add(gameObject, 0.26f, () =>
        {
            EventSystemManager.AddPopupHold(this, "SHOW");

            alpha = 0.0f;
            heroAnchor_RT.anchoredPosition = new Vector2(-500.0f, heroAnchor_RT.anchoredPosition.y);
            dialog_RT.anchoredPosition = new Vector2(dialog_RT.anchoredPosition.x, -500.0f);
            heroProfileImage.color = new Color(0, 0, 0);
        }, (offset) =>
        {
            alpha = Easing.easeOutCubic(0.0f, 1.0f, offset);
            heroProfileImage.color = Color.Lerp(new Color(0, 0, 0), Color.white, offset);
            heroAnchor_RT.anchoredPosition = new Vector2(Mathf.Lerp(-500.0f, 0.0f, offset), heroAnchor_RT.anchoredPosition.y);
            dialog_RT.anchoredPosition = new Vector2(dialog_RT.anchoredPosition.x, Mathf.Lerp(-500.0f, 0.0f, offset));
        }, () =>
        {
            EventSystemManager.RemovePopupHold(this, "SHOW");
            if (onAfterShow != null) onAfterShow();
            isBusy = false;
        }, EaseType.easeOutCubic);
    }

    /// <summary>
    /// Mirrors Show: the hero slides out to x +500, the box drops to y -500 and the portrait
    /// darkens. With destroyAutomatically the dismiss callback runs before the popup is destroyed.
    /// Otherwise the popup is only deactivated and the callback is not invoked here.
    /// </summary>
    public override void Dismiss(DismissAnimationType dismissType = DismissAnimationType.POP_DOWN, bool destroyAutomatically = true)
    {
        isBusy = true;
        if (useDefaultSound) AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_cross_button");
        Tween.Add(gameObject, 0.26f, () =>
        {
            EventSystemManager.AddPopupHold(this, "DISMISS");
        }, (offset) =>
        {
            this.alpha = Easing.easeOutCubic(1.0f, 0.0f, offset);
            heroProfileImage.color = Color.Lerp(Color.white, new Color(0, 0, 0), offset);
            heroAnchor_RT.anchoredPosition = new Vector2(Mathf.Lerp(0.0f, 500.0f, offset), heroAnchor_RT.anchoredPosition.y);
            dialog_RT.anchoredPosition = new Vector2(dialog_RT.anchoredPosition.x, Mathf.Lerp(0.0f, -500.0f, offset));
        }, () =>
        {
            EventSystemManager.RemovePopupHold(this, "DISMISS");

            if (destroyAutomatically)
            {
                if (onAfterDismiss != null) onAfterDismiss();
                Destroy();
            }
            else
            {
                SetActive(false);
            }

            isBusy = false;
        }, EaseType.easeInCubic);
    }

    /// <summary>
    /// Keeps the next arrow in step with isWaitAction every fixed update.
    /// </summary>
    void FixedUpdate()
    {
        nextArrowGO.SetActive(isWaitAction);
    }
}
