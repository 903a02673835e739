/*
 * Configuration for a snap view, holding the layout mode, cell prefab, optional parent and canvas
 * size, mask and loop flags, and event callbacks. Each Set method assigns its callback and returns
 * the same instance, so callbacks can be chained after a constructor.
 */
using System;
using UnityEngine;

public class SnapViewSetting
{
    public enum Mode
    {
        HORIZONTAL = 0,
        VERTICAL = 1
    }

    /// <summary>
    /// This stays zero with the two-argument constructor unless it is assigned directly.
    /// </summary>
    public Vector2 canvasSize = new Vector2(0,0);

    public GameObject snapViewObjectPrefab;

    public bool haveMask = true;
    
    public bool canLoop = true;

    public Action onStartUpdate;

    public Action onStandBy;

    public Action<float, float> onPositionUpdate;

    public RectTransform parent_RT;

    public Mode mode;

    public SnapViewSetting(Mode mode, GameObject snapViewObjectPrefab)
    {
        this.mode = mode;
        this.snapViewObjectPrefab = snapViewObjectPrefab;
    }

    public SnapViewSetting(Mode mode, GameObject snapViewObjectPrefab, RectTransform rectTransform)
    {
        this.parent_RT = rectTransform;
        this.mode = mode;
        // The sizeDelta is a Vector2 struct, so it is copied once here. Resizing the RectTransform
        // later does not change canvasSize.
        this.canvasSize = rectTransform.sizeDelta;
        this.snapViewObjectPrefab = snapViewObjectPrefab;
    }

    public SnapViewSetting SetOnPositionUpdate(Action<float, float> onPositionUpdate)
    {
        this.onPositionUpdate = onPositionUpdate;
        return this;
    }

    public SnapViewSetting SetOnStandBy(Action onStandBy)
    {
        this.onStandBy = onStandBy;
        return this;
    }

    public SnapViewSetting SetOnStartUpdate(Action onStartUpdate)
    {
        this.onStartUpdate = onStartUpdate;
        return this;
    }
}
