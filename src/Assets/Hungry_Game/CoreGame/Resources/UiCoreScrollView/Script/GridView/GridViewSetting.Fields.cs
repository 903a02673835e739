using System;
using UnityEngine;

public partial class GridViewSetting
{
    public GameObject gridViewObjectPrefab;
    public RectTransform parent_RT;

    public Vector2 itemSize;
    public int rowItemCount = 1;

    public float marginLeft = 0;
    public float marginRight = 0;
    public float marginTop = 0;
    public float marginBottom = 0;

    public float objectsPaddingX = 0;
    public float objectsPaddingY = 0;

    public bool haveMask = true;

    public float overflowTop = 0;
    public float overflowBottom = 0;

    public Action<float, float> onPositionUpdate;

    public GridViewSetting SetOnPositionUpdate(Action<float, float> onPositionUpdate)
    {
        this.onPositionUpdate = onPositionUpdate;
        return this;
    }
}
