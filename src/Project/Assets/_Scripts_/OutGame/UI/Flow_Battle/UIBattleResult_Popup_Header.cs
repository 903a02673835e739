/*
 * Fills the result popup's header with the stage and chapter names. Outside ranking and hunting
 * results it also creates one objective star per objective under the star container. Each star is
 * set up from its objective and, by default, snapped straight to its finished state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIBattleResult_Popup_Header : iMono
{
    public Text stageName_Label;
    public Text chapterName_Label;

    public GameObject objectiveStar_Prefab;
    public RectTransform objectiveStarContainer_RT;

    // Instance
    public List<UIBattleResult_Popup_Header_ObjectiveStar> objectiveStars
        = new List<UIBattleResult_Popup_Header_ObjectiveStar>();

    /// <summary>
    /// isForceDone defaults to true, so callers that leave it out get stars that are already shown
    /// as done instead of animating.
    /// </summary>
    public void Setup(UIBattleResult_Data resultData, bool isForceDone = true)
    {
        stageName_Label.text = resultData.stageName;
        chapterName_Label.text = resultData.chapterName;

        if (resultData.flow == UIBattleResult_Data.Flow.RANKING || resultData.isHuntingMode)
        {
            stageName_Label.gameObject.SetActive(true);
            chapterName_Label.gameObject.SetActive(true); ;
        }
        else
        {
            stageName_Label.gameObject.SetActive(true);
            chapterName_Label.gameObject.SetActive(false);

            foreach (UIBattleResult_Data.Objective objective in resultData.objectives)
            {
                var objectiveStar = InstantiateAt<UIBattleResult_Popup_Header_ObjectiveStar>(objectiveStar_Prefab, objectiveStarContainer_RT, forceSetSize: true);
                objectiveStar.Setup(objective);
                if (isForceDone)
                    objectiveStar.ForceDone();

                // Each call adds new stars without clearing the list, so calling Setup twice keeps
                // both sets in the list and in the container.
                objectiveStars.Add(objectiveStar);
            }
        }
    }
}
