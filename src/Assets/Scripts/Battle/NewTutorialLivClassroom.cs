using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Liv's classroom in the tutorial battle: shows the stage's tutorial pages (all, or a part of them) one after
/// another; when the last one is closed it calls back once (the battle then goes on).
/// </summary>
public class NewTutorialLivClassroom : MonoBehaviour
{
    public delegate void ClassroomCallback();

    public Text titleText;
    public Text pageText;
    public Button nextButton;

    List<TutorialData> tutorials = new List<TutorialData>();
    ClassroomCallback callback;
    int pageIndex;
    int lastIndex;

    void Awake()
    {
        nextButton.onClick.AddListener(OnClickNext);
    }

    public void setup(TutorialData tutorial)
    {
        tutorials.Add(tutorial);
    }

    public void SetupCallBack(ClassroomCallback callback)
    {
        this.callback = callback;
    }

    /// <summary>No more calls back: the battle goes on without waiting for the classroom.</summary>
    public void StopListening()
    {
        callback = null;
    }

    public void show()
    {
        show(0, tutorials.Count);
    }

    /// <summary>Shows the pages from fromIndex up to (not with) toIndex; up to the last one when toIndex is not after fromIndex.</summary>
    public void show(int fromIndex, int toIndex)
    {
        if (toIndex <= fromIndex || toIndex > tutorials.Count)
        {
            toIndex = tutorials.Count;
        }
        if (fromIndex < 0 || fromIndex >= toIndex)
        {
            Finish();
            return;
        }
        pageIndex = fromIndex;
        lastIndex = toIndex - 1;
        gameObject.SetActive(true);
        ShowPage();
    }

    void ShowPage()
    {
        titleText.text = StringDefine.Translate(tutorials[pageIndex].title);
        pageText.text = (pageIndex + 1) + "/" + tutorials.Count;
    }

    public void OnClickNext()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        if (pageIndex < lastIndex)
        {
            pageIndex++;
            ShowPage();
        }
        else
        {
            Finish();
        }
    }

    void Finish()
    {
        gameObject.SetActive(false);
        ClassroomCallback cb = callback;
        callback = null;
        if (cb != null)
        {
            cb();
        }
    }
}
