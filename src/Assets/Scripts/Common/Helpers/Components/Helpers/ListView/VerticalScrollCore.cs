using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scrolling part of a ListView or GridView (made from MainUIConfig.verticalScrollCore_GO): a mask, the content
/// sized to the list's height, the scroll position, and the label shown when the list is empty.
/// Each change of the position calls onScrollUpdate(normalized position, top of the visible part, forced).
/// </summary>
public class VerticalScrollCore : iMono
{
    public ScrollRect scrollRect;
    public RectTransform maskRectT;
    public RectTransform contentRectT;
    public Text empty_Label;

    public Action<float, float, bool> onScrollUpdate;

    private float contentHeight = 0f;
    private float appliedPosition = 1f;

    public float canvasHeight
    {
        get { return maskRectT.rect.height; }
    }

    public void Apply<TData, TObject>(ListView<TData, TObject> listView, float normalizedPosition) where TData : ListViewData where TObject : ListViewObject
    {
        Apply(listView.contentHeight, normalizedPosition, listView.listViewSetting.isAlwaysScrollable);
    }

    public void Apply<TData, TObject>(GridView<TData, TObject> gridView, float normalizedPosition) where TData : GridViewData where TObject : GridViewObject
    {
        Apply(gridView.contentHeight, normalizedPosition, false);
    }

    void Apply(float height, float normalizedPosition, bool isAlwaysScrollable)
    {
        contentHeight = height;
        contentRectT.sizeDelta = new Vector2(contentRectT.sizeDelta.x, height);
        scrollRect.vertical = isAlwaysScrollable || height > canvasHeight;
        SetPosition(normalizedPosition, true);
    }

    void SetPosition(float normalizedPosition, bool force)
    {
        appliedPosition = Mathf.Clamp01(normalizedPosition);
        scrollRect.verticalNormalizedPosition = appliedPosition;

        float positionFrom = (1f - appliedPosition) * Mathf.Max(0f, contentHeight - canvasHeight);
        contentRectT.anchoredPosition = new Vector2(contentRectT.anchoredPosition.x, positionFrom);

        if (onScrollUpdate != null)
        {
            onScrollUpdate(appliedPosition, positionFrom, force);
        }
    }

    //a drag moves the scroll rect's position
    void LateUpdate()
    {
        if (scrollRect.verticalNormalizedPosition != appliedPosition)
        {
            SetPosition(scrollRect.verticalNormalizedPosition, false);
        }
    }

    public void SetEmptyLabel(string text)
    {
        empty_Label.gameObject.SetActive(!string.IsNullOrEmpty(text));
        empty_Label.text = text ?? string.Empty;
    }

    public void ScrollToTop()
    {
        SetPosition(1f, false);
    }

    public void ScrollToBottom()
    {
        SetPosition(0f, false);
    }
}
