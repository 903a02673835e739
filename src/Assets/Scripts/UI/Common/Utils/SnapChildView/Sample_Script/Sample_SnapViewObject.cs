using UnityEngine;
using UnityEngine.UI;

public class Sample_SnapViewObject : SnapViewObject
{
    public Image image;

    protected override void Refresh(SnapViewData snapViewData)
    {
        // The cast means this cell only works with Sample_SnapViewData items.
        var data = (Sample_SnapViewData)snapViewData;
        image.color = data.color;
        image.rectTransform.sizeDelta = data.size;
    }
}
