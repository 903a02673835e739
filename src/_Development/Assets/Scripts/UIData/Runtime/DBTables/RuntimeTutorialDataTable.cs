/*
 * Holds tutorial entries keyed by id and selects the tip entries whose inGame flag is false,
 * applying a stricter filter while tutorial mode is on.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家教程进度;
/// </summary>
public class RuntimeTutorialDataTable : RuntimeDBTable<TutorialData>
{
    public RuntimeTutorialDataTable() : base()
    {
    }
    public List<TutorialData> GetAvailableTips()
    {
        // In tutorial mode, which is read from the UITutorialController instance, a tip must also
        // have isTutorial set. Otherwise any tip with inGame false qualifies.
        bool isTutorial = UITutorialController.GetInstance().isTutorial;
        if(isTutorial)
        {
            return FindAll(delegate (TutorialData x) {
                return x.inGame == false && x.isTutorial == true && x.tips == true;
            });
        }
        else
        {
            return FindAll(delegate(TutorialData x) { return x.inGame == false && x.tips==true;});
        }
    }
    public override int GetID(TutorialData data)
    {
        return data.id;
    }
    
    public override object GetRawObject(TutorialData data)
    {
        return data;
    }
}
