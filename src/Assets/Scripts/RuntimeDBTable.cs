using System;
using System.Collections.Generic;

/// <summary>
/// A table of the runtime DB: its rows in order, and by their ID.
/// </summary>
public abstract class RuntimeDBTable<T> : iMono
{
    public List<T> dataList = new List<T>();
    public Dictionary<int, T> dataDict = new Dictionary<int, T>();

    public bool isNotEmpty
    {
        get { return dataList.Count > 0; }
    }

    public abstract int GetID(T data);

    public abstract object GetRawObject(T data);

    public void CleanAll()
    {
        dataList.Clear();
        dataDict.Clear();
    }

    public void DataReplace(List<T> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    /// <summary>Adds the rows, replacing those with the same ID.</summary>
    public void DataUpdate(List<T> datas)
    {
        if (datas == null)
        {
            return;
        }

        foreach (T data in datas)
        {
            if (data == null)
            {
                continue;
            }

            int id = GetID(data);
            T old;
            if (dataDict.TryGetValue(id, out old))
            {
                dataList[dataList.IndexOf(old)] = data;
            }
            else
            {
                dataList.Add(data);
            }
            dataDict[id] = data;
        }
    }

    public void DataDelete(List<int> ids)
    {
        if (ids == null)
        {
            return;
        }

        foreach (int id in ids)
        {
            T old;
            if (dataDict.TryGetValue(id, out old))
            {
                dataList.Remove(old);
                dataDict.Remove(id);
            }
        }
    }

    public void DataDelete(List<T> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> ids = new List<int>();
        foreach (T data in datas)
        {
            if (data != null)
            {
                ids.Add(GetID(data));
            }
        }
        DataDelete(ids);
    }

    public T FindByKey(int id)
    {
        T data;
        dataDict.TryGetValue(id, out data);
        return data;
    }

    public List<T> FindAllByKey(List<int> ids)
    {
        List<T> result = new List<T>();
        foreach (int id in ids)
        {
            T data;
            if (dataDict.TryGetValue(id, out data))
            {
                result.Add(data);
            }
        }
        return result;
    }

    public T Find(Predicate<T> match)
    {
        return dataList.Find(match);
    }

    public List<T> FindAll(Predicate<T> match)
    {
        return dataList.FindAll(match);
    }

    public int Count(Predicate<T> match)
    {
        return dataList.FindAll(match).Count;
    }

    public bool IsExists(Predicate<T> match)
    {
        return dataList.Exists(match);
    }
}
