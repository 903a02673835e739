/*
 * Describes a mystery bag offer: its ID, text, currency amount, start and end times, and the items
 * it holds. It can be built field by field or copied from another bag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class MysteryBagData
{
    /// <summary>
    /// Copies the scalar fields and both dates but not items, so a copy's items list stays null.
    /// </summary>
    public MysteryBagData(MysteryBagData cloneData)
    {
        this.mysteryBagID = cloneData.mysteryBagID;
        this.name = cloneData.name;
        this.description = cloneData.description;
        this.currency = cloneData.currency;
        this.startDate = cloneData.startDate;
        this.endDate = cloneData.endDate;
    }

    public MysteryBagData(int _mysteryBagID, string _name, string _description, int _currency, System.DateTime _startDate, System.DateTime _endDate)
    {
        this.mysteryBagID = _mysteryBagID;
        this.name = _name;
        this.description = _description;
        this.currency = _currency;
        this.startDate = _startDate;
        this.endDate = _endDate;
    }

    public int mysteryBagID;
    public string name;
    public string description;
    public int currency;
    [SerializeField]
    public DateTime startDate;
    [SerializeField]
    public DateTime endDate;
    public List<MysteryBagItemSyncData> items;
}
