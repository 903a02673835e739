using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Liv's classroom popup: shows the chosen tutorial pages one after another; after the last one it closes.
/// </summary>
public class UILivClassroomPopup : MainUIPopUp
{
    public Text title_Text;
    public Text page_Text;
    public Button next_Button;

    private List<TutorialData> tutorials = new List<TutorialData>();
    private int pageIndex = 0;

    public static UILivClassroomPopup Create()
    {
        return iMono.InstantiateAtStaging<UILivClassroomPopup>(MainUIConfig.GetInstance().livClassroomPopup_GO);
    }

    public void SetupAndShow(int[] tutorialIDs)
    {
        tutorials = new List<TutorialData>();
        foreach (int id in tutorialIDs)
        {
            TutorialData tutorialData = Game.runtimeData.db.tutorialDataTable.FindByKey(id);
            if (tutorialData != null)
            {
                tutorials.Add(tutorialData);
            }
        }

        next_Button.onClick.AddListener(OnClicked_Next);
        pageIndex = 0;
        ShowPage();
        Register();
    }

    private void ShowPage()
    {
        if (pageIndex < tutorials.Count)
        {
            title_Text.text = StringDefine.Translate(tutorials[pageIndex].title);
            page_Text.text = (pageIndex + 1) + "/" + tutorials.Count;
        }
    }

    public void OnClicked_Next()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        if (pageIndex < tutorials.Count - 1)
        {
            pageIndex++;
            ShowPage();
        }
        else
        {
            Unregister();
        }
    }

    public override void OnClicked_BackButton()
    {
        Unregister();
    }
}
