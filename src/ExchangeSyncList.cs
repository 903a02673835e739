using System;

/// <summary>
/// Holds ExchangeSyncData entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class ExchangeSyncList : SyncList<ExchangeSyncData>
{
}
