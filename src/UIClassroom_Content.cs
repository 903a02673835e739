/*
 * One clickable tutorial entry. It shows the tutorial's title and hands that tutorial to the
 * callback given in Setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIClassroom_Content : iMono
{
    public Text title_Label;

    private TutorialData tutorialData;
    private Action<TutorialData> onClicked;

    public void Setup(TutorialData tutorialData, Action<TutorialData> onClicked)
    {
        this.onClicked = onClicked;

        this.tutorialData = tutorialData;
        this.title_Label.text = tutorialData.title;
    }

    public void OnClicked()
    {
        // Clicks before Setup, or with a null callback, do nothing.
        if(onClicked != null)
        {
            onClicked(tutorialData);
        }
    }
}
