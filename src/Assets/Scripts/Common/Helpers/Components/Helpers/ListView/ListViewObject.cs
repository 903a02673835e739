/*
 * Abstract list cell bound to one index of a ListView. Setup stores a closure that asks the list
 * for that index's current data, then refreshes the cell at once. Because UpdateContent and
 * OnClick fetch through the closure on each call, they read whatever data the list holds at that
 * moment rather than a stored copy.
 */
using System;
using UnityEngine;

public abstract class ListViewObject : iMono
{
    public int listViewIndex { get; private set; }

    public Func<ListViewData> getListViewData;

    public void Setup<TData, TObject>(ListView<TData, TObject> listView, int listViewIndex) where TData : ListViewData where TObject : ListViewObject
    {
        this.listViewIndex = listViewIndex;
        this.getListViewData = () =>
        {
            return listView.GetCurrentListViewDataByIndex(listViewIndex);
        };
        this.UpdateContent();
    }

    public void UpdateContent()
    {
        Refresh(getListViewData());
    }

    public virtual void OnListPositionUpdate(float offset)
    {

    }

    public virtual void OnClick()
    {
        var listViewData = getListViewData();
        // A tap is ignored when no data comes back or no callback was passed to
        // ListViewData.Setup.
        if (listViewData != null && listViewData.onItemTap != null)
        {
            listViewData.onItemTap(listViewIndex, listViewData);
        }
    }

    protected abstract void Refresh(ListViewData listViewData);
}
