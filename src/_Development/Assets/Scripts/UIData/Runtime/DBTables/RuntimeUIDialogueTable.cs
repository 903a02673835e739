/*
 * Holds dialogue records built from UIDialogueJsonData and keyed by id. Update wraps each non-null
 * JSON entry in a UIDialogData, and delete collects dialogueIDs. GetRawObject returns the wrapped
 * JSON entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuntimeUIDialogueTable : RuntimeDBTable<UIDialogData>
{
    public RuntimeUIDialogueTable() : base()
    {
    }
    public override int GetID(UIDialogData data)
    {
        return data.id;
    }

    public void DataReplace(List<UIDialogueJsonData> datas)
    {
        // CleanAll runs before DataUpdate. A null list still runs CleanAll and then adds nothing.
        this.CleanAll();
        this.DataUpdate(datas);
    }
    public void DataUpdate(List<UIDialogueJsonData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIDialogData> updateDatas = new List<UIDialogData>();
        foreach (UIDialogueJsonData serverData in datas)
        {
            if (serverData != null)
            {
                updateDatas.Add(new UIDialogData(serverData));
            }
        }

        base.DataUpdate(updateDatas);
    }
    public void DataDelete(List<UIDialogueJsonData> datas)
    {
        if (datas == null)
        {
            return;
        }

        //批量移除
        List<int> deleteIds = new List<int>();
        foreach (UIDialogueJsonData serverData in datas)
        {
            if (serverData != null)
            {
                // The delete key is dialogueID from the JSON entry, while GetID reads id from the
                // wrapped record, so both must carry the same number for a delete to match.
                deleteIds.Add(serverData.dialogueID);
            }
        }

        base.DataDelete(deleteIds);
    }
    public override object GetRawObject(UIDialogData data)
    {
        return data.dialogueJsonData;
    }
}
