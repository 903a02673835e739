/*
 * Grid view options set through two constructors, a canvasSize accessor on the parent
 * RectTransform and a chainable SetOverflow.
 */
using UnityEngine;

public partial class GridViewSetting
{
    /// <summary>
    /// Leaves parent_RT, itemSize and rowItemCount at their defaults, so canvasSize cannot be used
    /// after this constructor.
    /// </summary>
    public GridViewSetting(GameObject gridViewObjectPrefab)
    {
        this.gridViewObjectPrefab = gridViewObjectPrefab;
    }

    public GridViewSetting(GameObject gridViewObjectPrefab, RectTransform parent_RT, Vector2 itemSize, int rowItemCount)
    {
        this.parent_RT = parent_RT;
        this.gridViewObjectPrefab = gridViewObjectPrefab;
        this.itemSize = itemSize;
        this.rowItemCount = rowItemCount;
    }

    /// <summary>
    /// The getter reports the rect size while the setter writes sizeDelta, and the two agree only
    /// when the parent's anchors coincide.
    /// </summary>
    public Vector2 canvasSize
    {
        get { return new Vector2(parent_RT.rect.width, parent_RT.rect.height); }
        set { parent_RT.sizeDelta = value; }
    }

    public GridViewSetting SetOverflow(float overflowTop, float overflowBottom)
    {
        this.overflowTop = overflowTop;
        this.overflowBottom = overflowBottom;
        return this;
    }

    public string emptyText = string.Empty;

}
