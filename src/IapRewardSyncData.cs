using System;
using System.Collections.Generic;

/// <summary>
/// Links one purchase package to one reward by ID. A package with several rewards takes several
/// entries.
/// </summary>
[Serializable]
public class IapRewardSyncData
{
    public int iapPackageID;
    public int rewardID;
}
