using System;
using System.Collections.Generic;

/// <summary>
/// An objective of a stage, as the stage list shows it.
/// </summary>
[Serializable]
public class StageObjectiveSyncData
{
    /// <summary>
    /// isMain marks an objective that decides the win. The others give stars.
    /// </summary>
    public int stageObjectiveID;
    public string name;
    public string description;
    public bool isMain;

    public string translatedDescription
    {
        get { return StringDefine.Translate(description); }
    }
}
