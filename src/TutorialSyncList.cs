using System;

/// <summary>
/// Adds no members; only fixes the element type to TutorialData.
/// </summary>
[Serializable]
public class TutorialSyncList : SyncList<TutorialData>
{
}
