using System;
using System.Collections.Generic;

[Serializable]
public class WorldStaticInfo
{
    public int worldID;
    public World.WorldType type;
    public string name;
}
