/*
 * Sample snap-view item data; its constructor keeps the given size and replaces the transparent
 * default with a random opaque color.
 */
using System;
using UnityEngine;

public class Sample_SnapViewData : SnapViewData
{
    public Color color = new Color(1, 1, 1, 0);
    public Vector2 size = Vector2.one;

    public Sample_SnapViewData(Vector2 size)
    {
        this.color = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1);
        this.size = size;
    }
}
