/*
 * Base for a grid cell view. Setup records the cell index and a lookup that asks the owning grid
 * for that index's current data on every call, then draws it at once through the subclass's
 * Refresh.
 */
using System;

using UnityEngine;

public abstract class GridViewObject : iMono
{
  public int gridViewIndex { get; private set; }

  public Func<GridViewData> GetGridViewData;

  protected GridViewObject()
  {
  }

  public void Setup<TData, TObject>(GridView<TData, TObject> gridView, int gridViewIndex)
      where TData : GridViewData
      where TObject : GridViewObject
  {
    this.gridViewIndex = gridViewIndex;
    this.GetGridViewData = () =>
    {
      return gridView.GetCurrentDataByIndex(gridViewIndex);
    };

    UpdateContent();
  }

  public void UpdateContent()
  {
    Refresh(GetGridViewData());
  }

  protected abstract void Refresh(GridViewData gridViewData);

  public virtual void OnListPositionUpdate(float offset)
  {
  }

  /// <summary>
  /// Does nothing when the lookup yields null or the data has no tap handler.
  /// </summary>
  public void OnClick()
  {
    var data = GetGridViewData();
    if (data != null && data.onItemTap != null)
    {
      data.onItemTap(gridViewIndex, data);
    }
  }
}
