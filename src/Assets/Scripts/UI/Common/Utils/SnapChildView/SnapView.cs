using UnityEngine;

/// <summary>
/// Pages shown one at a time, side by side (or one above the other): Next and Prev slide to the next page
/// (round to the first one when the setting can loop), then the view stands by on it.
/// </summary>
public class SnapView<TData, TObject> where TData : SnapViewData where TObject : SnapViewObject
{
    const float SLIDE_DURATION = 0.2f;

    public SnapViewSetting snapViewSetting;

    public int currentIndex { get; private set; }

    private TData[] datas = new TData[0];
    private RectTransform container_RT;
    //the pages before, at and after the current one
    private TObject[] objects;
    private bool isMoving = false;

    public SnapView(SnapViewSetting snapViewSetting)
    {
        this.snapViewSetting = snapViewSetting;
    }

    float pageSize
    {
        get
        {
            return snapViewSetting.mode == SnapViewSetting.Mode.HORIZONTAL ? snapViewSetting.canvasSize.x : snapViewSetting.canvasSize.y;
        }
    }

    Vector2 GetPosition(float offset)
    {
        return snapViewSetting.mode == SnapViewSetting.Mode.HORIZONTAL ? new Vector2(offset, 0f) : new Vector2(0f, -offset);
    }

    public void Setup(TData[] datas, int index)
    {
        this.datas = datas ?? new TData[0];
        currentIndex = Mathf.Clamp(index, 0, Mathf.Max(0, this.datas.Length - 1));

        if (container_RT == null)
        {
            container_RT = new GameObject("SnapView", typeof(RectTransform)).GetComponent<RectTransform>();
            container_RT.SetParent(snapViewSetting.parent_RT, false);

            objects = new TObject[3];
            for (int i = 0; i < objects.Length; i++)
            {
                objects[i] = iMono.InstantiateAt<TObject>(snapViewSetting.snapViewObjectPrefab, container_RT);
                objects[i].rectTransform.anchoredPosition = GetPosition((i - 1) * pageSize);
            }
        }

        RefreshObjects();

        if (snapViewSetting.onStandBy != null)
        {
            snapViewSetting.onStandBy();
        }
    }

    public void Next()
    {
        Move(1);
    }

    public void Prev()
    {
        Move(-1);
    }

    void Move(int step)
    {
        int newIndex = GetIndex(currentIndex + step);
        if (isMoving || newIndex < 0 || newIndex == currentIndex)
        {
            return;
        }

        isMoving = true;
        if (snapViewSetting.onStartUpdate != null)
        {
            snapViewSetting.onStartUpdate();
        }

        Tween.Add(container_RT.gameObject, SLIDE_DURATION, (offset) => {
            float position = -step * offset * pageSize;
            container_RT.anchoredPosition = GetPosition(position);
            if (snapViewSetting.onPositionUpdate != null)
            {
                snapViewSetting.onPositionUpdate(offset, position);
            }
        }, () => {
            currentIndex = newIndex;
            container_RT.anchoredPosition = Vector2.zero;
            RefreshObjects();
            isMoving = false;

            if (snapViewSetting.onStandBy != null)
            {
                snapViewSetting.onStandBy();
            }
        }, EaseType.easeOutCubic);
    }

    //the index of a page, -1 when there is none
    int GetIndex(int index)
    {
        if (datas.Length == 0)
        {
            return -1;
        }
        if (snapViewSetting.canLoop && datas.Length > 1)
        {
            return (index % datas.Length + datas.Length) % datas.Length;
        }
        return index >= 0 && index < datas.Length ? index : -1;
    }

    void RefreshObjects()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            int index = i == 1 ? (datas.Length > 0 ? currentIndex : -1) : (datas.Length > 1 ? GetIndex(currentIndex + i - 1) : -1);
            objects[i].SetActive(index >= 0);
            if (index >= 0)
            {
                objects[i].Setup(datas[index]);
            }
        }
    }
}
