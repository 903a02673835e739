/*
 * Fills one row of the chapter unlock popup with a world label and a chapter name. The world label
 * is prefixed with a translated adventure or battle title according to the chapter's entry group,
 * and any other group shows the bare world title.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIChapterUnlockPopup_Row : iMono
{
    [SerializeField] public Text worldLabel;
    [SerializeField] public Text chapterLabel;

    public void Setup(UIChapterData chapterData)
    {
        switch (chapterData.GetEntryGroup())
        {
            case UIChapterData.EntryGroup.ADVENTURE:
                worldLabel.text = Translate.T("HOME_TITLE_ADVENTURE") + ": " + chapterData.worldData.title;
                break;
            case UIChapterData.EntryGroup.BATTLE:
                worldLabel.text = Translate.T("HOME_TITLE_BATTLE_ENTRY") + ": " + chapterData.worldData.title;
                break;
            default:
                worldLabel.text = chapterData.worldData.title;
                break;
        }

        chapterLabel.text = chapterData.chapterName;
    }
}
