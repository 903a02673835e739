using System;

/// <summary>
/// Adds no members. All list behaviour comes from SyncList&lt;IAPDataContent&gt;.
/// </summary>
[Serializable]
public class IapSyncList : SyncList<IAPDataContent>
{
}
