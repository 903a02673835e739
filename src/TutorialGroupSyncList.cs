using System;

/// <summary>
/// Adds no members; only fixes the element type to TutorialGroupData.
/// </summary>
[Serializable]
public class TutorialGroupSyncList : SyncList<TutorialGroupData>
{
}
