/*
 * One category block on the classroom page. Setup writes the title and creates one content item
 * under the container for each tutorial, passing the same click callback to each item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UIClassroom_Category : iMono
{
    public Text catrgoryTitle_Label;

    public RectTransform contentContainer_RT;
    public GameObject content_Prefab;

    private List<UIClassroom_Content> contents = new List<UIClassroom_Content>();

    public void Setup(string title, List<TutorialData> tutorialDatas, Action<TutorialData> onClick)
    {
        this.catrgoryTitle_Label.text = title;

        // The list is replaced, not cleared. Items created by an earlier Setup call stay under the
        // container.
        contents = new List<UIClassroom_Content>();
        foreach (var tutorialData in tutorialDatas)
        {
            var content = this.content_Prefab.InstantiateAt<UIClassroom_Content>(at: this.contentContainer_RT, groundOnly: true);
            content.Setup(tutorialData, onClick);
            contents.Add(content);
        }
    }
}
