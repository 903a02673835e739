/*
 * Abstract per-item data for a list view: Setup stores the item's index, its top position and a
 * tap callback. Subclasses supply the height, and the end and center positions are derived from
 * it.
 */
using System;
using UnityEngine;

public abstract class ListViewData
{
    public Action<int, ListViewData> onItemTap { get; private set; }

    public int listViewIndex { get; private set; }

    public float positionY { get; private set; }

    public float positionYEnd
    {
        get
        {
            return positionY + this.GetHeight();
        }
    }

    public float positionCenter
    {
        get
        {
            // For example, positionY 100 with height 40 gives a center of 120 and an end of 140.
            return positionY + this.GetHeight() / 2;
        }
    }

    public void Setup(System.Action<int, ListViewData> onItemTap, int listViewIndex, float position)
    {
        this.positionY = position;
        this.listViewIndex = listViewIndex;
        this.onItemTap = onItemTap;
    }

    public abstract float GetHeight();
}
