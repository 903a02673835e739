/*
 * Stores the controller from Setup so End can make it skip its opening.
 */
using UnityEngine;

public class SCOpening : iMono
{
    CoverPageController coverPage = null;

    public SCOpening()
    {

    }

    public void Setup(CoverPageController coverPage)
    {
        this.coverPage = coverPage;
    }

    public void End()
    {
        // Does nothing before Setup or after Setup with null.
        if (this.coverPage != null)
        {
            this.coverPage.SkipOpening(true);
        }
    }
}
