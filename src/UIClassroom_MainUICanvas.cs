/*
 * Builds the classroom page from the tutorial table. Tutorials are grouped by area, then by
 * category. Each area becomes a section, which builds its own categories and entries. A click on
 * any entry opens the classroom popup for that one tutorial, and Back returns to the game menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIClassroom_MainUICanvas : MainUICanvas
{
    public RectTransform sectionContainer_RT;
    public GameObject section_Prefab;
    public TheFirst_Resources tutorialResources;
    TheFirstContent theTutorScript;

    private List<UIClassroom_Section> sections = new List<UIClassroom_Section>();

    public override MainUITitleBar.Setting SetupTitleBar()
    {
        var staminaSetting = new MainUITitleBar.Setting("TITLE_TUTORIAL");
        return staminaSetting;
    }

    public override void Setup()
    {
        // Outer key is the area and inner key is the category. Each inner list keeps the table
        // order of its tutorials.
        var tutorialSortingDict = new Dictionary<string, Dictionary<string, List<TutorialData>>>();

        foreach (var tutorr in Game.runtimeData.db.tutorialDataTable.dataList)
        {
            // Creates the area and category buckets the first time each key is seen.
            if (!tutorialSortingDict.ContainsKey(tutorr.area)) { tutorialSortingDict.Add(tutorr.area, new Dictionary<string, List<TutorialData>>()); }
            if (!tutorialSortingDict[tutorr.area].ContainsKey(tutorr.cate)) { tutorialSortingDict[tutorr.area].Add(tutorr.cate, new List<TutorialData>()); }
            tutorialSortingDict[tutorr.area][tutorr.cate].Add(tutorr);
        }

        sections = new List<UIClassroom_Section>();
        // One section is created per area, in the order the dictionary enumerates them.
        foreach (var areaDict in tutorialSortingDict)
        {
            var section = section_Prefab.InstantiateAt<UIClassroom_Section>(at: sectionContainer_RT, groundOnly: true);
            section.Setup(areaDict.Key, areaDict.Value, this.OnClicked);
            sections.Add(section);
        }

        base.Setup();
    }

    private void OnClicked(TutorialData tutorialData)
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        // The popup is given a one-element array holding the clicked tutorial's id.
        UILivClassroomPopup.Create().SetupAndShow(new[] { tutorialData.id });
    }



    #region Back Logic
    public override void OnClickBack()
    {
        Game.mainUIController.PageShow(MainUIController.MainUIPage.GAME_MENU);
    }
    #endregion

    #region theFirst

    public void theFirstContentCallback()
    {
        theTutorScript.gameObject.SetActive(false);
    }
    #endregion
}
