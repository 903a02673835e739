using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Liv's classroom dialog: shows the tips of tutorials one after another (around again when isLoop).
/// </summary>
public class UILivClassroomDialog : iMono
{
    public class Setting
    {
        public List<int> tutorialIDs = new List<int>();
        public bool isLoop = false;
    }

    const float TIP_SECONDS = 5f;

    public Text tipLabel;

    Setting setting;

    public static UILivClassroomDialog Create(Setting setting, RectTransform parentRT)
    {
        UILivClassroomDialog dialog = CreateGameObject<UILivClassroomDialog>("UILivClassroomDialog", parentRT);
        dialog.setting = setting;
        return dialog;
    }

    void Start()
    {
        StartCoroutine(ShowTips());
    }

    IEnumerator ShowTips()
    {
        do
        {
            foreach (int id in setting.tutorialIDs)
            {
                TutorialData tutorialData = Game.runtimeData.db.tutorialDataTable.FindByKey(id);
                if (tutorialData != null)
                {
                    tipLabel.text = StringDefine.Translate(tutorialData.title);
                    yield return new WaitForSeconds(TIP_SECONDS);
                }
            }
            yield return null;
        }
        while (setting.isLoop);
    }
}
