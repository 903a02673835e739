using System;
using System.Collections.Generic;

[Serializable]
public class Team
{
    public int teamId;
    public List<BagHeroes> heroes;
}
