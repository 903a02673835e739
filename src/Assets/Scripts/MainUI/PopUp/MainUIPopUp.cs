using UnityEngine;
using System;

/// <summary>
/// The base of the main menu's popups: Register() puts the popup on the popup layer (over the popups before it) and shows it,
/// Unregister() dismisses it. The buttons at its bottom come from SetupButton.
/// </summary>
public class MainUIPopUp : iMono
{
    public RectTransform mainContent_T;

    public Action onAfterShow;
    public Action onAfterDismiss;

    public bool isBusy = false;
    public bool useDefaultSound = true;

    protected MainUIGeneralPopup_ButtonControl buttonControl;
    protected MainUIGeneralPopup_CurrencyPanel currencyPanel;

    private bool isDismissing = false;
    private bool destroyOnDismissEnd = false;

    public void Register()
    {
        MainUIPopUpController.Register(this);
    }

    public void Unregister()
    {
        MainUIPopUpController.Unregister(this);
    }

    public virtual void Show(ShowAnimationType showType = ShowAnimationType.POP_UP)
    {
        // isBusy stays true until the show animation ends. Clearing isDismissing lets a later
        // Dismiss start its own animation instead of only merging its destroy flag.
        isBusy = true;
        isDismissing = false;

        if (useDefaultSound)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
        }

        Tween.Add(gameObject, 0.2f, () => {
            // Input is held under the key "SHOW" until the end callback removes it. Removal
            // matches both owner and key, so the two keys must stay equal.
            EventSystemManager.AddPopupHold(this, "SHOW");
            alpha = 0f;
            mainContent_T.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        }, (offset) => {
            alpha = Easing.easeOutCubic(0f, 1f, offset);
            // The scale starts at 0.01 rather than 0. easeOutBack briefly passes 1 before it
            // settles, which gives the pop.
            float popOffset = Easing.easeOutBack(0.01f, 1f, offset);
            mainContent_T.localScale = new Vector3(popOffset, popOffset, popOffset);
        }, () => {
            EventSystemManager.RemovePopupHold(this, "SHOW");
            isBusy = false;
            if (onAfterShow != null)
            {
                onAfterShow();
            }
        }, EaseType.linear);
    }

    public virtual void Dismiss(DismissAnimationType dismissType = DismissAnimationType.POP_DOWN, bool destroyAutomatically = true)
    {
        // A Dismiss called while one is running starts no second animation. It only merges the
        // destroy flag, so any call asking for destruction wins: Dismiss(x, false) then Dismiss(x,
        // true) ends in Destroy().
        if (isDismissing)
        {
            destroyOnDismissEnd |= destroyAutomatically;
            return;
        }
        isDismissing = true;
        destroyOnDismissEnd = destroyAutomatically;
        isBusy = true;

        if (useDefaultSound)
        {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_cross_button");
        }

        Tween.Add(gameObject, 0.2f, () => {
            EventSystemManager.AddPopupHold(this, "DISMISS");
        }, (offset) => {
            alpha = Easing.easeOutCubic(1f, 0f, offset);
            float popOffset = Easing.easeInCubic(1f, 0.5f, offset);
            mainContent_T.localScale = new Vector3(popOffset, popOffset, popOffset);
        }, () => {
            EventSystemManager.RemovePopupHold(this, "DISMISS");
            isBusy = false;
            isDismissing = false;
            // onAfterDismiss runs only on the destroy path, and before Destroy(). A popup that is
            // only hidden never calls it.
            if (destroyOnDismissEnd)
            {
                if (onAfterDismiss != null)
                {
                    onAfterDismiss();
                }
                Destroy();
            }
            else
            {
                SetActive(false);
            }
        }, EaseType.linear);
    }

    /// <summary>
    /// The Android back button: the popup's back button (MainUIGeneralPopup_ButtonData.SetBackAction) is clicked
    /// </summary>
    public virtual void OnClicked_BackButton()
    {
        // With no buttons set up, the back button does nothing.
        if (buttonControl != null)
        {
            buttonControl.OnClicked_BackButton();
        }
    }

    public void SetupButton(MainUIGeneralPopup_ButtonData buttonData01, MainUIGeneralPopup_ButtonData buttonData02)
    {
        // The control is made once under mainContent_T and then reused. Later calls only set it up
        // again, so buttons are never doubled.
        if (buttonControl == null)
        {
            buttonControl = MainUIConfig.GetInstance().GetGeneralPopupButtonControl(mainContent_T);
        }
        buttonControl.Setup(buttonData01, buttonData02);
    }

    public void SetupCurrencyPanel(UICurrencyData currencyData)
    {
        // Made once and reused, as the button control is.
        if (currencyPanel == null)
        {
            currencyPanel = MainUIConfig.GetInstance().GetGeneralPopupCurrencyPanel(mainContent_T);
        }
        currencyPanel.Setup(currencyData);
    }
}
