/*
 * Shows a virtualized vertical grid: data items are laid out row by row, rowItemCount per row, and
 * a view object exists only for items near the visible window. Setup stores the data and gives
 * each item its center position through SetupDataList. It then creates or reuses the scroll core,
 * whose scroll callback OnVerticalListViewPositionUpdate works out the visible index range. That
 * callback hides objects that leave the range into cachedObjects and binds cached or newly
 * instantiated objects to items that enter it. Taps go from the data items through OnItemTapped to
 * the selection callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridView<Tdata, Tobject>
    where Tdata : GridViewData
    where Tobject : GridViewObject
{
    public GameObject vecticalScrollPrefab;
    private VerticalScrollCore scrollCore;
    public GridViewSetting gridViewSetting;
    /// <summary>
    /// Height of the rows and the padding between them, without the top and bottom margins;
    /// contentHeight adds those margins back.
    /// </summary>
    private float listOnlyContentHeight;

    private Transform _poolT;

    private Action<Tdata, Tobject> onItemSelected;

    /// <summary>
    /// A value of -1 means no range has been computed yet. Setup resets both fields to -1, so the
    /// next position update always counts as a change and rebuilds the visible objects.
    /// </summary>
    private int currentVisibleIndexFrom = -1;
    private int currentVisibleIndexTo = -1;
    /// <summary>
    /// visibleObjects holds objects bound to data, kept sorted by gridViewIndex. cachedObjects
    /// holds deactivated objects that wait to be reused.
    /// </summary>
    private List<Tobject> visibleObjects = new List<Tobject>();
    private List<Tobject> cachedObjects = new List<Tobject>();
    private Tdata[] currentDatas = new Tdata[0];

    /// <summary>
    /// Last normalized position reported by the scroll core, where 1 is the top. Refresh passes it
    /// back to Setup to keep the scroll position.
    /// </summary>
    private float cachedPosition = 1;

    public GridView(GridViewSetting gridViewSetting)
    {
        this.gridViewSetting = gridViewSetting;
    }

    public float currentY { get; private set; }
    public float currentNormalizedY { get; private set; }

    private RectTransform parent_RT { get { return gridViewSetting.parent_RT; } }
    public float alpha {
        get {
            // Returns 0 until Setup has created the scroll core.
            if (scrollCore == null)
            {
                return 0;
            }
            return this.scrollCore.alpha;
        }
        set
        {
            if (scrollCore != null)
            {
                this.scrollCore.alpha = value;
            }
        }
    }

    public void SetActive(bool isActive)
    {
        if (scrollCore != null)
        {
            this.scrollCore.SetActive(isActive);
        }
    }

    /// <summary>
    /// Uses scrollCore without a null check, so Setup must have run first.
    /// </summary>
    public bool canScroll
    {
        get { return this.scrollCore.scrollRect.vertical; }
        set { this.scrollCore.scrollRect.vertical = value; }
    }

    public Tdata[] GetCurrentDatas()
    {
        return currentDatas;
    }

    public void ForceDestroy()
    {
        scrollCore.Destroy(null);
    }

    public float contentHeight
    {
        get
        {
            return listOnlyContentHeight + gridViewSetting.marginTop + gridViewSetting.marginBottom;
        }
    }

    public float CalculateContentHeight(Tdata[] gridDataArray)
    {
        if (gridDataArray == null)
        {
            return 0;
        }

        int gridNumber = gridDataArray.Length;
        // For example, 7 items with rowItemCount 3 give ceil(7/3) = 3 rows. With itemSize.y 100
        // and objectsPaddingY 10, that is 300 + 2*10 = 320, plus the margins.
        int rowNumber = Mathf.CeilToInt(gridNumber / (float)gridViewSetting.rowItemCount);
        float contentHeight = (rowNumber * gridViewSetting.itemSize.y) + ((rowNumber - 1) * gridViewSetting.objectsPaddingY);

        return contentHeight + gridViewSetting.marginTop + gridViewSetting.marginBottom;
    }

    public float canvasHeight
    {
        get
        {
            return this.scrollCore.canvasHeight;
        }
    }

    private Transform poolT
    {
        get
        {
            if (_poolT == null)
            {
                _poolT = new GameObject("GridObject Pool").transform;
                _poolT.SetParent(parent_RT);
                _poolT.localPosition = Vector3.zero;
                _poolT.localScale = Vector3.one;
                _poolT.gameObject.SetActive(false);
            }
            return _poolT;
        }
    }

    public Tdata GetCurrentDataByIndex(int index)
    {
        if (Common.IsArrayIndexExist(currentDatas, index))
        {
            return currentDatas[index];
        }
        return default(Tdata);
    }
    public Tobject GetCurrentObjectByIndex(int index)
    {
        return visibleObjects.Find(x => x.gridViewIndex == index);
    }
    public List<Tobject> GetVisibleObjectList()
    {
        if(visibleObjects == null)
        {
            return new List<Tobject>();
        }
        
        return visibleObjects;
    }


    /// <summary>
    /// Keeps the previously stored selection callback. When restorePosition is false, the list
    /// opens at the top (1).
    /// </summary>
    public void Refresh(Tdata[] gridDatas, bool restorePosition = true)
    {
        Setup(gridDatas, onItemSelected, restorePosition ? cachedPosition : 1);
    }

    public void Refresh(Tdata[] gridDatas, Action<Tdata, Tobject> onItemSelected, bool restorePosition = true)
    {
        Setup(gridDatas, onItemSelected, restorePosition ? cachedPosition : 1);
    }



    /// <summary>
    /// Passes a no-op callback, so taps do nothing.
    /// </summary>
    public void Setup(Tdata[] gridDatas, float initNormalizedPosition = 1)
    {
        Setup(gridDatas, (d, o) => { }, initNormalizedPosition);
    }

    public void Setup(Tdata[] gridDatas, Action<Tdata> onItemSelected, float initNormalizedPosition = 1)
    {
        Setup(gridDatas, (d, o) => { onItemSelected(d); }, initNormalizedPosition);
    }

    public void Setup(Tdata[] gridDatas, Action<Tdata, Tobject> onItemSelected, float initNormalizedPosition = 1)
    {
        this.onItemSelected = onItemSelected;

        // Clears the remembered range so the next scroll update reloads every visible item against
        // the new data.
        currentVisibleIndexFrom = -1;
        currentVisibleIndexTo = -1;

        SetupDataList(gridDatas);

        if (scrollCore != null)
        {
            // Moves all current objects into the cache before Apply, so the new data starts from
            // an empty visible list and reuses the old objects.
            UnloadObjects();
            scrollCore.Apply<Tdata, Tobject>(this, initNormalizedPosition);
        }
        else
        {
            //初始化。
            scrollCore = MainUIConfig.GetInstance().GetVerticalScrollCore(parent_RT);
            scrollCore.SetLayerRecursively(parent_RT);

            //相当于适配MainUI分辨率，那MainUI也不用改动代码了。
            scrollCore.localScale = 1;
            scrollCore.transform.localPosition = Vector3.zero;

            // This callback is the only place where objects get loaded or unloaded while
            // scrolling.
            scrollCore.onScrollUpdate = OnVerticalListViewPositionUpdate;
            scrollCore.Apply<Tdata, Tobject>(this, initNormalizedPosition);
        }

        // The empty label shows only when emptyText is set and the data is null or empty. Every
        // other case clears it, so a later Setup with data removes a stale label.
        if (string.IsNullOrEmpty(gridViewSetting.emptyText) == false)
        {
            if (gridDatas == null || gridDatas.Length <= 0)
            {
                scrollCore.SetEmptyLabel(Translate.T(gridViewSetting.emptyText));
            }
            else
            {
                scrollCore.SetEmptyLabel(null);
            }
        }
        else
        {
            scrollCore.SetEmptyLabel(null);
        }
    }

    /// <summary>
    /// Turns a pixel offset from the top into a normalized position where 1 is the top. For
    /// example, canvas 500 and total 1500 leave 1000 scrollable, so target 250 gives 1 - 0.25 =
    /// 0.75. Content that fits the canvas always gives 1.
    /// </summary>
    public float GetNormalizedPosition(float targetPosition, float totalHeight)
    {
        var canvasHeight = gridViewSetting.canvasSize.y;

        if (totalHeight > canvasHeight)
        {
            totalHeight = totalHeight - canvasHeight;
            return Mathf.Clamp(1f - ((targetPosition) / totalHeight), 0, 1);
        }
        else
        {
            return 1;
        }
    }

    #region data manager
    public void SetupDataList(Tdata[] gridDatas)
    {
        // Stores the given array itself and calls Setup on its items. A null array becomes an
        // empty array.
        this.currentDatas = gridDatas ?? new Tdata[0];

        //Grid Position 布局。
        for (int i = 0; i < currentDatas.Length; i++)
        {
            // For example, with rowItemCount 3 and i = 4, the item is at row 1, column 1. With
            // itemSize (100,100), padding 10, marginTop 20 and marginLeft 10: y = 100+10+50+20 =
            // 180 and x = 100+10+50+10 = 170. These are item centers, with y measured downward
            // from the top.
            int rowIndex = Mathf.FloorToInt(i / (float)gridViewSetting.rowItemCount);
            int colIndex = (i % gridViewSetting.rowItemCount);

            //(x * 高) + (x * padding) + (高 /2)
            var y =
                (rowIndex * gridViewSetting.itemSize.y) +
                (rowIndex * gridViewSetting.objectsPaddingY) +
                (gridViewSetting.itemSize.y / 2f) +
                gridViewSetting.marginTop;

            //(x * 宽) + (x * padding) + (宽 /2)
            var x =
                (colIndex * gridViewSetting.itemSize.x) +
                (colIndex * gridViewSetting.objectsPaddingX) +
                (gridViewSetting.itemSize.x / 2f) +
                gridViewSetting.marginLeft;

            // Each item gets the tap handler, its own index, its center and the item size.
            currentDatas[i].Setup(OnItemTapped, i, new Vector2(x, y), gridViewSetting.itemSize);
        }


        // Subtracts the margins that CalculateContentHeight added, so contentHeight does not count
        // them twice.
        this.listOnlyContentHeight = this.CalculateContentHeight(gridDatas) - gridViewSetting.marginTop - gridViewSetting.marginBottom;
    }
    /// <summary>
    /// The replacement data takes over the old item's position. If the index is out of range, the
    /// array is left unchanged.
    /// </summary>
    public void UpdateSingle(int targetIndex ,Tdata data)
    {
        if (Common.IsArrayIndexExist(currentDatas, targetIndex))
        {
            var oldData = currentDatas[targetIndex];
            data.Setup(OnItemTapped, targetIndex, new Vector2(oldData.positionX, oldData.positionY), gridViewSetting.itemSize);
            currentDatas[targetIndex] = data;
        }

        if(visibleObjects != null)
        {
            // Only a visible object that shows this index is redrawn. Items that are off-screen
            // take the new data when they are next loaded.
            var index = visibleObjects.FindIndex(x => x.gridViewIndex == targetIndex);
            if(index >= 0)
            {
                visibleObjects[index].UpdateContent();
            }
        }
    }
    public void UpdateAll()
    {
        foreach (Tobject tobject in visibleObjects)
        {
            tobject.UpdateContent();
        }
    }

    void OnItemTapped(int _index, GridViewData listViewData)
    {
        if (onItemSelected != null)
        {
            // The object is null when the tapped item has no visible object bound to it.
            onItemSelected(currentDatas[_index], visibleObjects.Find(x => x.gridViewIndex == _index));
        } 
    }
    #endregion

    void OnVerticalListViewPositionUpdate(float normalizedPosition, float positionFrom, bool forceSetup)
    {
        this.cachedPosition = normalizedPosition;

        currentY = positionFrom;
        currentNormalizedY = normalizedPosition;

        int indexFrom = -1;
        int indexTo = -1;

        // overflowTop moves the window start upward, so items a little above the mask are loaded
        // too. The window is as tall as the mask.
        positionFrom = positionFrom - gridViewSetting.overflowTop;
        float positionTo = positionFrom + scrollCore.maskRectT.rect.height;

        // indexFrom is the first item whose bottom reaches the window start. indexTo is the last
        // item whose top is not below the window end. Because items are stored row by row, the
        // items in between form the visible range.
        for (int i = 0; i < currentDatas.Length; i++)
        {
            if (currentDatas[i].positionYEnd >= positionFrom)
            {
                if(indexFrom == -1)
                {
                    indexFrom = i;
                }
            }

            if (currentDatas[i].positionYStart <= positionTo)
            {
                indexTo = i;
            }
        }

        // Objects are changed only when the range moves; otherwise the method goes straight to the
        // position callbacks.
        if (indexFrom != currentVisibleIndexFrom || indexTo != currentVisibleIndexTo)
        {
            if (indexFrom != currentVisibleIndexFrom)
            {
                currentVisibleIndexFrom = indexFrom;
            }

            if (indexTo != currentVisibleIndexTo)
            {
                currentVisibleIndexTo = indexTo;
            }

            //all expecting to be loaded.
            List<int> loadingIndexes = new List<int>();

            // With no data, both ends stay -1 and the i >= 0 check skips -1, so nothing is loaded.
            for (int i = currentVisibleIndexFrom; i <= currentVisibleIndexTo; i++)
            {
                if (i >= 0)
                {
                    if (loadingIndexes.Contains(i) == false)
                    {
                        loadingIndexes.Add(i);
                    }
                }
            }

            List<int> unloadingIndexes = new List<int>();
            // Objects that already show a needed index stay as they are and are removed from the
            // load list. All other objects are marked for unloading.
            for (int i = 0; i < visibleObjects.Count; i++)
            {
                var visibleIndex = visibleObjects[i].gridViewIndex;

                if (loadingIndexes.Contains(visibleIndex))
                {
                    loadingIndexes.Remove(visibleIndex);
                }
                else
                {
                    unloadingIndexes.Add(visibleIndex);
                }
            }

            //unload needed indexes.
            for (int i = 0; i < unloadingIndexes.Count; i++)
            {
                UnloadObject(unloadingIndexes[i]);
            }

            //push visible indexes.
            for (int i = 0; i < loadingIndexes.Count; i++)
            {
                LoadObject(GetCurrentDatas()[loadingIndexes[i]]);
            }
        }

        if (gridViewSetting != null)
        {
            if (gridViewSetting.onPositionUpdate != null)
            {
                // Reports 1 when vertical scrolling is off and the position is at or below 0, so a
                // non-scrollable list reads as being at the top. positionFrom here already
                // includes the overflowTop shift.
                gridViewSetting.onPositionUpdate(normalizedPosition <= 0 && !scrollCore.scrollRect.vertical ? 1 : normalizedPosition, positionFrom);

                foreach (Tobject visibleObject in visibleObjects)
                {
                    if (visibleObject != null && visibleObject.GetGridViewData() != null)
                        visibleObject.OnListPositionUpdate((visibleObject.GetGridViewData().positionY - positionFrom) / (positionTo - positionFrom));
                }
            }
        }
    }

    private void LoadObject(Tdata gridData)
    {
        if (cachedObjects == null)
        {
            cachedObjects = new List<Tobject>();
        }

        if (visibleObjects == null)
        {
            visibleObjects = new List<Tobject>();
        }

        //已经生成了。不用再生成了。
        if (visibleObjects.Exists(x => x.gridViewIndex == gridData.gridViewIndex))
        {
            return;
        }

        Tobject nextObject = null;

        // Takes the first cached object if there is one. Only new instances need to be parented to
        // the content.
        if (cachedObjects.Count > 0)
        {
            nextObject = cachedObjects[0];
            cachedObjects.RemoveAt(0);
        }
        else
        {
            nextObject = GameObject.Instantiate(gridViewSetting.gridViewObjectPrefab).GetComponent<Tobject>();
            nextObject.SetParent(scrollCore.contentRectT);
        }

        visibleObjects.Add(nextObject);

        nextObject.SetActive(true);

        // Anchors at the top-left, so anchoredPosition is measured from the content's top-left
        // corner. y is negated because item positions grow downward.
        nextObject.rectTransform.anchorMin = new Vector2(0, 1);
        nextObject.rectTransform.anchorMax = new Vector2(0, 1);
        nextObject.rectTransform.anchoredPosition = new Vector3(gridData.positionX, -gridData.positionY);
        
        nextObject.rectTransform.sizeDelta = new Vector2(
            gridViewSetting.itemSize.x, gridViewSetting.itemSize.y);
        
        nextObject.Setup<Tdata, Tobject>(this, gridData.gridViewIndex);
        nextObject.SetLayerRecursively(scrollCore.contentRectT);

        nextObject.name = nextObject + "[" + gridData.gridViewIndex + "]";

        // Sorting and then setting sibling indices keeps the hierarchy order the same as the data
        // order, whatever order the objects were loaded in.
        visibleObjects.Sort((x, y) => x.gridViewIndex.CompareTo(y.gridViewIndex));

        for (int i = 0; i < visibleObjects.Count; i++)
        {
            if (visibleObjects[i] != null)
            {
                visibleObjects[i].rectTransform.SetSiblingIndex(i);
            }
        }
    }

    /// <summary>
    /// An index without a visible object is ignored.
    /// </summary>
    private void UnloadObject(int _index)
    {
        var matchingListObject = visibleObjects.FindIndex(x => x.gridViewIndex == _index);
        if (matchingListObject >= 0)
        {
            var nextObject = visibleObjects[matchingListObject];
            visibleObjects.RemoveAt(matchingListObject);
            UnloadObject(nextObject);
        }
    }

    private void UnloadObject(Tobject listObject)
    {
        // The object stays parented under the content, so LoadObject can reuse it without
        // parenting it again.
        listObject.SetActive(false);
        cachedObjects.Add(listObject);
    }

    private void UnloadObjects()
    {
        foreach (var listObjcet in visibleObjects)
        {
            //只读取了visibleObjects
            UnloadObject(listObjcet);
        }

        // The list is replaced after the loop because removing items inside the foreach would
        // break the enumeration.
        visibleObjects = new List<Tobject>();
    }

    public void ScrollToTop()
    {
        // Does nothing until Setup has created the scroll core.
        if(scrollCore != null)
        {
            this.scrollCore.ScrollToTop();
        }
    }

    public void ScrollToBottom()
    {
        if (scrollCore != null)
        {
            this.scrollCore.ScrollToBottom();
        }
    }
}
