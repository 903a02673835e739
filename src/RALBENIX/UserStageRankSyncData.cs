using System;
using System.Collections.Generic;

[Serializable]
public class UserStageRankSyncData
{
    public int stageRankID;
}
