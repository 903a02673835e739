/*
 * Shows an array of data items as a vertically scrolling list that only keeps scene objects for
 * the items near the visible window. Setup (or Refresh) computes each item's vertical offset and
 * the total content height, gets or reuses a VerticalScrollCore and hands this list to it. The
 * scroll core's onScrollUpdate callback then drives OnVerticalListViewPositionUpdate, which works
 * out the visible index range. It moves objects that left the range into a pool of deactivated
 * objects and loads objects for newly visible items, reusing pooled ones before instantiating the
 * prefab. Setup must run before members that read scrollCore directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ListView<Tdata, Tobject> where Tdata : ListViewData where Tobject : ListViewObject
{
    public float currentY { get; private set; }
    public float currentNormalizedY { get; private set; }

    /// <summary>
    /// Returns 0 and ignores writes until Setup has created the scroll core.
    /// </summary>
    public float alpha
    {
        get
        {
            if (scrollCore == null)
            {
                return 0;
            }

            return scrollCore.alpha;
        }
        set
        {
            if (scrollCore != null)
            {
                scrollCore.alpha = value;
            }
        }
    }

    public void SetActive(bool isActive)
    {
        if (scrollCore != null)
        {
            scrollCore.SetActive(isActive);
        }
    }

    /// <summary>
    /// Reads scrollCore without a null check, so it is only usable after Setup.
    /// </summary>
    public bool canScroll
    {
        get { return scrollCore.scrollRect.vertical; }
        set { scrollCore.scrollRect.vertical = value; }
    }

    public GameObject vecticalScrollPrefab;

    public VerticalScrollCore scrollCore;

    RectTransform parent_RT;

    public ListViewSetting listViewSetting;
    /// <summary>
    /// Index range of the items that currently have objects; -1 means no range has been computed
    /// yet.
    /// </summary>
    int currentVisibleIndexFrom = -1;

    int currentVisibleIndexTo = -1;

    /// <summary>
    /// Objects currently shown, kept sorted by listViewIndex after every load.
    /// </summary>
    List<Tobject> visibleObjects = new List<Tobject>();

    /// <summary>
    /// Deactivated objects waiting for reuse; objects are only ever added here, never destroyed.
    /// </summary>
    List<Tobject> cachedObjects = new List<Tobject>();

    Tdata[] currentListViewDatas = new Tdata[] { };

    /// <summary>
    /// Sum of item heights plus the paddings between them, without the top and bottom margins.
    /// </summary>
    float listOnlyContentHeight = 0;

    Transform _poolT;

    /// <summary>
    /// Last normalized position reported by the scroll core, used by Refresh to restore the scroll
    /// position.
    /// </summary>
    float cachedPosition = 1;

    public ListView(RectTransform parent_RT, ListViewSetting listViewSetting)
    {
        this.parent_RT = parent_RT;
        this.listViewSetting = listViewSetting;
    }

    public Tdata[] GetCurrentListViewDatas()
    {
        return this.currentListViewDatas;
    }

    public void ForceDestroy()
    {
        this.scrollCore.Destroy();
    }

    public float contentHeight
    {
        get
        {
            return this.listOnlyContentHeight + this.listViewSetting.listMarginTop + this.listViewSetting.listMarginBottom;
        }
    }

    /// <summary>
    /// Computes the same total as contentHeight without changing state. Example: heights 100 and
    /// 50, padding 10, margins 20 and 30 give 110 + 60 - 10 + 50 = 210; an empty array gives just
    /// the two margins.
    /// </summary>
    public float CalculateContentHeight(Tdata[] listDataArray)
    {
        float height = 0;

        if (listDataArray.Length > 0)
        {
            for (int i = 0; i < listDataArray.Length; i++)
            {
                height += listDataArray[i].GetHeight() + this.listViewSetting.objectsPadding;
            }
            height -= this.listViewSetting.objectsPadding;
        }

        return height + this.listViewSetting.listMarginTop + this.listViewSetting.listMarginBottom;
    }

    public float canvasHeight
    {
        get
        {
            return this.scrollCore.canvasHeight;
        }
    }

    Transform poolT
    {
        get
        {
            if (_poolT == null)
            {
                _poolT = new GameObject("ListObject Pool").transform;
                _poolT.SetParent((Transform)this.parent_RT);
                _poolT.localPosition = Vector3.zero;
                _poolT.localScale = Vector3.one;
                _poolT.gameObject.SetActive(false);
            }

            return _poolT;
        }
    }

    /// <summary>
    /// Data가 없을 경우 null로 리턴함으로 꼭 체크 해주어야 함
    /// </summary>
    public Tdata GetCurrentListViewDataByIndex(int index)
    {
        if (Common.IsArrayIndexExist(this.currentListViewDatas, index))
        {
            return currentListViewDatas[index];
        }

        return null;
    }

    /// <summary>
    /// ListObject가 없을 경우 null로 리턴함으로 꼭 체크 해주어야 함
    /// </summary>
    public Tobject GetCurrentListViewObjectByIndex(int index)
    {
        return null;
    }

    /// <summary>
    /// Returns a copy, so callers can iterate it while the list loads or unloads objects.
    /// </summary>
    public List<Tobject> GetVisibleObjectList()
    {
        List<Tobject> objs = new List<Tobject>();

        foreach (var obj in visibleObjects)
        {
            objs.Add(obj);
        }

        return objs;
    }

    /// <summary>
    /// Reuses the callback stored by the last Setup. Without restorePosition the list opens at 1,
    /// the value GetNormalizedPosition gives when no scrolling is needed.
    /// </summary>
    public void Refresh(Tdata[] listDataArray, bool restorePosition = true)
    {
        this.Setup(listDataArray, this.onItemSelected, restorePosition ? this.cachedPosition : 1);
    }

    public void Refresh(Tdata[] listDataArray, System.Action<Tdata, Tobject> onItemSelected, bool restorePosition = true)
    {
        this.Setup(listDataArray, onItemSelected, restorePosition ? this.cachedPosition : 1);
    }

    /// <summary>
    /// Passes an empty callback, so onItemSelected is never null after this overload.
    /// </summary>
    public void Setup(Tdata[] listDataArray, float initNormalizedPosition = 1)
    {
        this.Setup(listDataArray, (d, o) => { }, initNormalizedPosition);
    }

    public void Setup(Tdata[] listDataArray, System.Action<Tdata> onItemSelected, float initNormalizedPosition = 1)
    {
        this.Setup(listDataArray, (d, o) => { onItemSelected(d); }, initNormalizedPosition);
    }

    System.Action<Tdata, Tobject> onItemSelected;

    public void Setup(Tdata[] listDataArray, System.Action<Tdata, Tobject> onItemSelected, float initNormalizedPosition = 1)
    {
        this.onItemSelected = onItemSelected;

        // Resetting to -1 makes the next position update see a changed range and load objects for
        // the new data.
        this.currentVisibleIndexFrom = -1;
        this.currentVisibleIndexTo = -1;

        this.SetupDataList(listDataArray);

        if (this.scrollCore != null)
        {
            // Existing objects go back to the pool before Apply so stale items are not left on
            // screen.
            this.UnloadObjects();
            this.scrollCore.Apply(this, initNormalizedPosition);
        }
        else
        {
            this.scrollCore = MainUIConfig.GetInstance().GetVerticalScrollCore(this.parent_RT);

            this.scrollCore.SetLayerRecursively(this.parent_RT);
            this.scrollCore.localScale = 1;
            this.scrollCore.transform.localPosition = Vector3.zero;

            // From here on, every scroll update runs OnVerticalListViewPositionUpdate.
            this.scrollCore.onScrollUpdate = new System.Action<float, float, bool>(this.OnVerticalListViewPositionUpdate);

            scrollCore.Apply(this, initNormalizedPosition);
        }

        // The label is shown only for a configured text with null or empty data; passing null
        // clears a previous label.
        if (!string.IsNullOrEmpty(this.listViewSetting.emptyText) && (listDataArray == null || listDataArray.Length <= 0))
        {
            this.scrollCore.SetEmptyLabel(Translate.T(this.listViewSetting.emptyText));
        }
        else
        {
            this.scrollCore.SetEmptyLabel(null);
        }
    }

    /// <summary>
    /// Converts a content offset into a normalized scroll value using the configured canvas height.
    /// Example: canvas 500, total 1500, target 250 gives 1 - 250/1000 = 0.75. Results are clamped
    /// to 0..1, and content that fits the canvas always gives 1.
    /// </summary>
    public float GetNormalizedPosition(float targetPosition, float totalHeight)
    {
        var canvasHeight = this.listViewSetting.canvasSize.y;

        if (totalHeight > canvasHeight)
        {
            totalHeight = totalHeight - canvasHeight;
            return Mathf.Clamp(1 + (-(targetPosition) / totalHeight), 0, 1);
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Each item gets its index, the tap callback and its offset: top margin plus all earlier
    /// heights and paddings. Example: heights 100 and 50, padding 10, margin 20 give offsets 20 and
    /// 130 and a list height of 160. A null array is treated as empty.
    /// </summary>
    public void SetupDataList(Tdata[] listDataArray)
    {
        this.listOnlyContentHeight = 0;

        this.currentListViewDatas = listDataArray ?? new Tdata[] { };

        for (int i = 0; i < this.currentListViewDatas.Length; i++)
        {
            this.currentListViewDatas[i].Setup(new System.Action<int, ListViewData>(this.OnItemTapped), i, this.listOnlyContentHeight + this.listViewSetting.listMarginTop);
            this.listOnlyContentHeight += this.currentListViewDatas[i].GetHeight() + this.listViewSetting.objectsPadding;
        }

        // Removes the padding added after the last item, since padding only sits between items.
        if (this.currentListViewDatas.Length > 0)
        {
            this.listOnlyContentHeight -= this.listViewSetting.objectsPadding;
        }
    }

    /// <summary>
    /// All offsets are recomputed because the new item's height may differ. The matching visible
    /// object, if any, is only told to update its content.
    /// </summary>
    public void UpdateSingle(int targetIndex, Tdata data)
    {
        if (Common.IsArrayIndexExist(this.currentListViewDatas, targetIndex))
        {
            this.currentListViewDatas[targetIndex] = data;
            this.SetupDataList(this.currentListViewDatas);
        }

        if (visibleObjects != null)
        {
            var targetIndexInObjectList = visibleObjects.FindIndex(x => x.listViewIndex == targetIndex);
            if (targetIndexInObjectList >= 0)
            {
                visibleObjects[targetIndexInObjectList].UpdateContent();
            }
        }
    }

    /// <summary>
    /// The object argument is null when the tapped item has no visible object.
    /// </summary>
    void OnItemTapped(int _index, ListViewData listViewData)
    {
        if (this.onItemSelected != null)
        {
            this.onItemSelected(this.currentListViewDatas[_index], visibleObjects.Find(x => x.listViewIndex == _index));
        }
    }

    void OnVerticalListViewPositionUpdate(float normalizedPosition, float positionFrom, bool forceSetup)
    {
        cachedPosition = normalizedPosition;

        this.currentY = positionFrom;
        this.currentNormalizedY = normalizedPosition;

        int newVisibleIndexFrom = -1;
        int newVisibleIndexTo = -1;

        // Shifting the window start up by overflowTop keeps objects loaded for items just above
        // the visible area.
        positionFrom -= this.listViewSetting.overflowTop;
        float positionTo = positionFrom + scrollCore.maskRectT.rect.height;

        //Overflow Setup
        for (int i = 0; i < currentListViewDatas.Length; i++)
        {
            // The start is the first item whose end reaches the window and the end is the last
            // item starting inside it; both rely on item positions increasing with index, as
            // SetupDataList lays them out. With no data both stay -1.
            if (currentListViewDatas[i].positionYEnd >= positionFrom && newVisibleIndexFrom == -1)
            {
                newVisibleIndexFrom = i;
            }
            if (currentListViewDatas[i].positionY <= positionTo)
            {
                newVisibleIndexTo = i;
            }
        }

        if (newVisibleIndexFrom != currentVisibleIndexFrom || newVisibleIndexTo != currentVisibleIndexTo)
        {
            if (newVisibleIndexFrom != currentVisibleIndexFrom)
            {
                currentVisibleIndexFrom = newVisibleIndexFrom;
            }
            if (newVisibleIndexTo != currentVisibleIndexTo)
            {
                currentVisibleIndexTo = newVisibleIndexTo;
            }

            // Indices to load: the new range minus those that already have objects. Objects
            // outside the range are collected first and unloaded afterwards, so visibleObjects is
            // not changed while it is being enumerated.
            List<int> newVisibleIndexList = new List<int>();
            List<int> removedVisibleIndeixList = new List<int>();

            for (int i = currentVisibleIndexFrom; i <= currentVisibleIndexTo; i++)
            {
                if (i >= 0 && !newVisibleIndexList.Contains(i))
                    newVisibleIndexList.Add(i);
            }

            foreach (var obj in visibleObjects)
            {
                if (newVisibleIndexList.Contains(obj.listViewIndex))
                {
                    newVisibleIndexList.Remove(obj.listViewIndex);
                }
                else
                {
                    removedVisibleIndeixList.Add(obj.listViewIndex);
                }
            }

            foreach (var index in removedVisibleIndeixList)
            {
                UnloadObject(index);
            }
            foreach (var newIndex in newVisibleIndexList)
            {
                LoadObject(currentListViewDatas[newIndex]);
            }
        }

        if (this.listViewSetting != null && this.listViewSetting.onPositionUpdate != null)
        {
            // When scrolling is disabled a position at or below 0 is reported as 1. The offset
            // passed here already includes the overflowTop shift.
            this.listViewSetting.onPositionUpdate(normalizedPosition <= 0 && !scrollCore.scrollRect.vertical ? 1 : normalizedPosition, positionFrom);

            foreach (var visibleObj in visibleObjects)
            {
                if (visibleObj != null && visibleObj.getListViewData() != null)
                {
                    // Gives each object its center's place in the window, 0 at its start and 1 at
                    // its end. Example: center 300 in a window from 200 to 700 gives 0.2.
                    visibleObj.OnListPositionUpdate((visibleObj.getListViewData().positionCenter - positionFrom) / (positionTo - positionFrom));
                }
            }
        }
    }

    void LoadObject(Tdata listViewData)
    {
        if (this.cachedObjects == null)
            this.cachedObjects = new List<Tobject>();
        if (this.visibleObjects == null)
            this.visibleObjects = new List<Tobject>();

        // Skips items that already have an object, so a repeated load cannot create duplicates.
        if (this.visibleObjects.Exists(x => x.listViewIndex == listViewData.listViewIndex))
        {
            return;
        }

        Tobject targetObject = null;

        if (this.cachedObjects.Count > 0)
        {
            targetObject = cachedObjects[0];
            this.cachedObjects.RemoveAt(0);
        }
        else
        {
            targetObject = GameObject.Instantiate(this.listViewSetting.listViewObjectPrefab).GetComponent<Tobject>();
            targetObject.SetParent(this.scrollCore.contentRectT);
        }

        this.visibleObjects.Add(targetObject);
        targetObject.SetActive(true);
        // The offset is negated because item offsets grow downward while anchored y decreases
        // downward.
        targetObject.rectTransform.anchoredPosition = new Vector3(0, -listViewData.positionY);
        targetObject.rectTransform.sizeDelta = new Vector2(targetObject.rectTransform.sizeDelta.x, listViewData.GetHeight());
        targetObject.Setup(this, listViewData.listViewIndex);
        targetObject.SetLayerRecursively(this.scrollCore.contentRectT);
        targetObject.name = listViewData.ToString() + listViewData.listViewIndex;

        // Sorting and resetting sibling indices keeps the hierarchy order in line with the list
        // order after pooled objects are reused out of order.
        this.visibleObjects.Sort((x, y) => { return x.listViewIndex.CompareTo(y.listViewIndex); });

        for (int i = 0; i < this.visibleObjects.Count; i++)
        {
            if (this.visibleObjects[i] != null)
            {
                this.visibleObjects[i].rectTransform.SetSiblingIndex(i);
            }
        }
    }

    void UnloadObject(int _index)
    {
        var targetIndexInObjectList = visibleObjects.FindIndex(x => x.listViewIndex == _index);
        if (targetIndexInObjectList >= 0)
        {
            var listObject = visibleObjects[targetIndexInObjectList];
            visibleObjects.RemoveAt(targetIndexInObjectList);
            UnloadObject(listObject);
        }
    }

    /// <summary>
    /// Only deactivates and pools the object; the caller is responsible for taking it out of
    /// visibleObjects.
    /// </summary>
    void UnloadObject(Tobject listObject)
    {
        listObject.SetActive(false);
        this.cachedObjects.Add(listObject);
    }

    void UnloadObjects()
    {
        foreach (var obj in visibleObjects)
        {
            UnloadObject(obj);
        }
        // UnloadObject does not remove entries, so the list is replaced once all objects are
        // pooled.
        visibleObjects = new List<Tobject>();
    }

    #region ScrollTo

    public void ScrollToTop()
    {
        if (this.scrollCore != null)
        {
            this.scrollCore.ScrollToTop();
        }
    }

    public void ScrollToBottom()
    {
        if (this.scrollCore != null)
        {
            this.scrollCore.ScrollToBottom();
        }
    }

    #endregion
}
