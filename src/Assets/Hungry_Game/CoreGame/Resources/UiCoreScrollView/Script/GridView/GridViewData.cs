/*
 * Base for the data behind one grid cell: its index, tap callback, centre position and size, all
 * written together by Setup and read-only everywhere else.
 */
using System;
using UnityEngine;

public abstract class GridViewData
{
    public Action<int, GridViewData> onItemTap { get; private set; }

    public int gridViewIndex { get; private set; }
    public float positionY { get; private set; }
    public float positionX { get; private set; }
    public float width { get; private set; }
    public float height { get; private set; }

    /// <summary>
    /// positionY is the cell's vertical centre, so with positionY 100 and height 110 the cell spans
    /// 45 to 155.
    /// </summary>
    public float positionYStart { get { return positionY - height / 2f; } }
    public float positionYEnd { get { return positionY + height / 2f; } }

    protected GridViewData()
    {
    }

    public void Setup(Action<int, GridViewData> onItemTap, int gridViewIndex, Vector2 position, Vector2 size)
    {
        positionX = position.x;
        positionY = position.y;
        width = size.x;
        height = size.y;

        this.gridViewIndex = gridViewIndex;
        this.onItemTap = onItemTap;
    }
}
