using System;
using System.Collections.Generic;

[Serializable]
public class GiftData
{
    public int giftID;
}
