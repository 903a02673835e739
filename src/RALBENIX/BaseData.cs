using System;
using System.Collections.Generic;

[Serializable]
public class BaseData
{
    public int baseID;
}
