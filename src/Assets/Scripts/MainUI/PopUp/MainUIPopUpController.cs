using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The popups that are registered: the last one is shown, those before it wait hidden under it.
/// Unregister ends the popups' flow (the shown one and those waiting), ShowLastPopup goes back to the one before.
/// </summary>
public static class MainUIPopUpController
{
    private static List<MainUIPopUp> popups = new List<MainUIPopUp>();

    private static MainUIPopUp current
    {
        get
        {
            popups.RemoveAll(x => x == null);
            return popups.Count > 0 ? popups[popups.Count - 1] : null;
        }
    }

    public static void Register(MainUIPopUp popup, bool hideCurrent = true)
    {
        MainUIPopUp lastPopup = current;
        if (lastPopup != null && lastPopup != popup && hideCurrent)
        {
            lastPopup.Dismiss(DismissAnimationType.POP_DOWN, false);
        }

        popups.Remove(popup);
        popups.Add(popup);

        popup.SetParentAsPopupLayer();
        popup.SetActive(true);
        popup.Show();
    }

    /// <summary>
    /// Closes the shown popup and the ones waiting under it
    /// </summary>
    public static void Unregister()
    {
        MainUIPopUp popup = current;
        if (popup != null)
        {
            Unregister(popup);
        }
    }

    public static void Unregister(MainUIPopUp popup)
    {
        if (!popups.Contains(popup))
        {
            return;
        }

        if (popup == current)
        {
            popups.Remove(popup);
            foreach (MainUIPopUp waiting in popups)
            {
                if (waiting != null)
                {
                    waiting.Destroy();
                }
            }
            popups.Clear();
        }
        else
        {
            popups.Remove(popup);
        }
        popup.Dismiss();
    }

    /// <summary>
    /// Closes the shown popup and shows again the one waiting under it
    /// </summary>
    public static void ShowLastPopup()
    {
        MainUIPopUp popup = current;
        if (popup == null)
        {
            return;
        }

        popups.Remove(popup);
        popup.Dismiss();

        MainUIPopUp lastPopup = current;
        if (lastPopup != null && !lastPopup.gameObject.activeSelf)
        {
            lastPopup.SetActive(true);
            lastPopup.Show();
        }
    }

    public static void Show(MainUIPopupData popupData)
    {
        MainUIConfig.GetInstance().GetGeneralPopup().SetupAndShow(popupData);
    }

    public static void ShowSimple(string message, Action onClicked)
    {
        ShowSimple(message, StringDefine.OK, onClicked);
    }

    public static void ShowSimple(string message, string buttonText, Action onClicked)
    {
        MainUIPopupData popupData = new MainUIPopupData(message);
        popupData.SetButton01(new MainUIGeneralPopup_ButtonData(buttonText, onClicked).SetBackAction());
        Show(popupData);
    }

    /// <summary>
    /// A message shown over the current popup without hiding it
    /// </summary>
    public static void ShowStackable(string message, string title)
    {
        MainUIPopupData popupData = new MainUIPopupData(message);
        popupData.title = title;
        popupData.SetButton01(new MainUIGeneralPopup_ButtonData(StringDefine.OK, ShowLastPopup, false).SetBackAction());
        MainUIConfig.GetInstance().GetGeneralPopup().SetupAndShow(popupData, false);
    }

    /// <summary>
    /// The Android back button goes to the shown popup first; true when a popup took it
    /// </summary>
    public static bool SendBackButtonEvent()
    {
        MainUIPopUp popup = current;
        if (popup == null)
        {
            return false;
        }
        if (!popup.isBusy)
        {
            popup.OnClicked_BackButton();
        }
        return true;
    }
}
