/*
 * Plays the open and close animation of a popup panel. Each animation fades the panel's alpha and
 * scales mainContent_T, and holds the event system's popup lock while it runs. Show releases the
 * lock before calling its callback. Dismiss calls its callback first and releases the lock
 * afterwards.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class DLCCanvasAnimationControl : iMono
{
    public RectTransform mainContent_T;

    public void Show(Action onAfterShow)
    {
        EventSystemManager.AddPopupHold(this, "SHOW");
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
        Tween.Add(this.gameObject, 0.26f, () =>
        {
            EventSystemManager.AddPopupHold(this, "SHOW");
            this.alpha = 0f;
            // The start callback sets alpha to zero and the scale to almost nothing, so the first
            // tweened frame begins from a hidden state.
            mainContent_T.localScale = Vector3.one * 0.01f;
        }, (offset) =>
        {
            this.alpha = Easing.easeOutCubic(0f, 1f, offset);
            float p = Easing.easeOutBack(1.3f, 1f, offset);
            mainContent_T.localScale = new Vector3(p, p, p);
        }, () =>
        {
            EventSystemManager.RemovePopupHold(this, "SHOW");
            onAfterShow();
        }, EaseType.linear);
    }

    public virtual void Dismiss(Action onAfterDismiss)
    {
        EventSystemManager.AddPopupHold(this, "DISMISS");
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_menu_cross_button");
        Tween.Add(this.gameObject, 0.2f, () =>
        {
        }, (offset) =>
        {
            this.alpha = Easing.easeOutCubic(1f, 0f, offset);
            // Over 0.2 seconds the alpha goes from 1 to 0 while the scale shrinks from 1 to 0.5.
            float p = Easing.easeInCubic(1f, 0.5f, offset);
            mainContent_T.localScale = new Vector3(p, p, p);
        }, () =>
        {
            // The callback runs while the DISMISS hold is still in place, which is the reverse of
            // the order in Show.
            onAfterDismiss();
            EventSystemManager.RemovePopupHold(this, "DISMISS");
        }, EaseType.linear);
    }


}
