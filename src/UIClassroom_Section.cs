/*
 * A collapsible classroom section. Setup creates its categories and starts it collapsed. The
 * expand handler flips the state. Switch applies each state: it resizes the title and changes the
 * bottom padding, and shows or hides every category.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UIClassroom_Section : iMono
{
    bool isShow = false;

    public VerticalLayoutGroup verticalLayoutGroup;
    public LayoutElement sectionTitle_LE;
    public Text sectionTitle_Label;

    public RectTransform categoryContainer_RT;
    public GameObject category_Prefab;

    private List<UIClassroom_Category> categories = new List<UIClassroom_Category>();

    public void Setup(string title, Dictionary<string, List<TutorialData>> categoryDict, Action<TutorialData> onClick)
    {
        sectionTitle_Label.text = title;

        categories = new List<UIClassroom_Category>();
        foreach (var category in categoryDict)
        {
            var content = this.category_Prefab.InstantiateAt<UIClassroom_Category>(at: this.categoryContainer_RT, groundOnly: true);
            content.Setup(category.Key, category.Value, onClick);
            categories.Add(content);
        }

        // Categories are created first, so this first Switch can hide them.
        Switch(isShow: false);
    }

    public void OnClickedExpand()
    {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
        Switch(isShow: !this.isShow);
    }

    private void Switch(bool isShow)
    {
        this.isShow = isShow;
        // Expanded titles are wider and shorter (600 by 50); collapsed ones are 450 by 55.
        this.sectionTitle_LE.preferredWidth = isShow ? 600 : 450;
        this.sectionTitle_LE.preferredHeight = isShow ? 50 : 55;

        if (categories != null)
        {
            foreach (var category in categories)
            {
                category.SetActive(isShow);
            }
        }

        // A new RectOffset is built because only the bottom padding changes: 10 when expanded, 30
        // when collapsed. The other three sides are kept.
        this.verticalLayoutGroup.padding = new RectOffset(this.verticalLayoutGroup.padding.left, this.verticalLayoutGroup.padding.right, this.verticalLayoutGroup.padding.top, isShow ? 10 : 30);
    }
}
