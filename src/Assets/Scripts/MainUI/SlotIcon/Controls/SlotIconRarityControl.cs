/*
 * Shows a row of star images for a rarity count, reusing star objects across calls and tinting
 * them by the visibility type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotIconRarityControl : iMono
{
    public GameObject starPrefab;

    private int currentStarCount = 0;
    private List<Image> stars = new List<Image>();
    
    public void Setup(int starCount, SlotIcon.VisibleType visibleType = SlotIcon.VisibleType.NORMAL)
    {
        // A changed count hides all stars, creates only the shortfall, then activates the first
        // starCount. For example, holding 3 and asking for 5 adds 2; a later call for 2 hides all
        // and reactivates two, and destroys none.
        if (currentStarCount != starCount)
        {
            foreach (Image star in stars)
            {
                star.gameObject.SetActive(false);
            }

            for(int i = 0, count = starCount - stars.Count; i < count; ++i)
            {
                stars.Add(InstantiateAt<Image>(starPrefab, rectTransform, true));
            }
            for (int i = 0; i < starCount; ++i)
            {
                stars[i].gameObject.SetActive(true);
            }

            currentStarCount = starCount;
        }

        // Tinting runs on every call over all held stars, hidden ones included.
        foreach (Image star in stars)
        {
            switch (visibleType)
            {
                case SlotIcon.VisibleType.DARK:
                    star.color = SlotIcon.DARK_COLOR;
                    break;
                case SlotIcon.VisibleType.DIM:
                    star.color = SlotIcon.DIM_COLOR;
                    break;
                default:
                    star.color = Color.white;
                    break;
            }
        }
    }
}
