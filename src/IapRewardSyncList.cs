using System;

/// <summary>
/// Adds no members. All list behaviour comes from SyncList&lt;IapRewardSyncData&gt;.
/// </summary>
[Serializable]
public class IapRewardSyncList : SyncList<IapRewardSyncData>
{
}
