using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The classroom shown when the tutorial battle is lost: the stage's tutorial tips, and the buttons to try again or give up.
/// </summary>
public class NewTutorialRetry : MonoBehaviour
{
    public delegate void RetryCallback();

    public Text tipsText;
    public Button retryButton;
    public Button giveupButton;

    List<TutorialData> tutorials = new List<TutorialData>();
    RetryCallback retryCallback;
    RetryCallback giveupCallback;

    void Awake()
    {
        retryButton.onClick.AddListener(OnClickRetry);
        giveupButton.onClick.AddListener(OnClickGiveup);
    }

    public void setup(TutorialData tutorial)
    {
        tutorials.Add(tutorial);
    }

    public void SetRetryCallBack(RetryCallback callback)
    {
        retryCallback = callback;
    }

    public void SetGiveupCallback(RetryCallback callback)
    {
        giveupCallback = callback;
    }

    public void show()
    {
        List<string> tips = new List<string>();
        foreach (TutorialData tutorial in tutorials)
        {
            tips.Add(StringDefine.Translate(tutorial.title));
        }
        tipsText.text = string.Join("\n", tips.ToArray());
        gameObject.SetActive(true);
    }

    void OnClickRetry()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_ok_button");
        gameObject.SetActive(false);
        if (retryCallback != null)
        {
            retryCallback();
        }
    }

    void OnClickGiveup()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        gameObject.SetActive(false);
        if (giveupCallback != null)
        {
            giveupCallback();
        }
    }
}
