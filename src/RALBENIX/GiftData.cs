using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class GiftData
{
    public int giftID;
    public string name;
    public string description;
    public int rewardID;
    [SerializeField]
    public DateTime expireDate;
}
