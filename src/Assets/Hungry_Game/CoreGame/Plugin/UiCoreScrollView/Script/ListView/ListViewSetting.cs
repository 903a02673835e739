/*
 * Holds the options a list view is built from: the item prefab, overflow, empty-list text, scroll
 * bar and mask switches, spacing, margins and a two-float position callback. Fields are public and
 * start with defaults, and SetOverflow and SetOnPositionUpdate return the same instance so calls
 * can chain.
 */
using System;
using UnityEngine;

public class ListViewSetting
{
    public GameObject listViewObjectPrefab;

    public float overflowTop = 0;
    public float overflowBottom = 0;

    public string emptyText = string.Empty;

    public bool isAlwaysScrollable = false;

    public bool haveScrollBar = true;
    public float scrollBarMargin = 5;

    public bool haveMask = true;

    public bool haveTk2dMask = false;

    public float objectsPadding = 0;

    public float listMarginTop = 0;

    public float listMarginBottom = 0;

    public Action<float, float> onPositionUpdate;

    private RectTransform parent_RT;

    public ListViewSetting(GameObject listViewObjectPrefab)
    {
        this.listViewObjectPrefab = listViewObjectPrefab;
    }

    public ListViewSetting(GameObject listViewObjectPrefab, RectTransform parent_RT)
    {
        this.parent_RT = parent_RT;
        this.listViewObjectPrefab = listViewObjectPrefab;
    }

    /// <summary>
    /// Needs the two-argument constructor, because parent_RT stays null otherwise. The getter reads
    /// the rect size but the setter writes sizeDelta, and the two match only when the parent's
    /// anchors coincide.
    /// </summary>
    public Vector2 canvasSize
    {
        get { return new Vector2(parent_RT.rect.width, parent_RT.rect.height); }
        set { parent_RT.sizeDelta = value; }
    }

    public ListViewSetting SetOverflow(float overflowTop, float overflowBottom)
    {
        this.overflowTop = overflowTop;
        this.overflowBottom = overflowBottom;
        return this;
    }

    public ListViewSetting SetOnPositionUpdate(Action<float, float> onPositionUpdate)
    {
        this.onPositionUpdate = onPositionUpdate;
        return this;
    }
}
