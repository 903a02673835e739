using System;

/// <summary>
/// The state of the content download in progress.
/// </summary>
[Serializable]
public class DownloadingInfo
{
}
