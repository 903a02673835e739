using System;
using System.Collections.Generic;

/// <summary>
/// A mission of a stage and whether the player has cleared it.
/// </summary>
[Serializable]
public class StageMissionSyncData
{
    public int stageMissionID;
    public int stageID;
    public bool clear;
    public string name;
    public string description;
    public string param;

    /// <summary>
    /// These translate name and description on each read.
    /// </summary>
    public string translatedName
    {
        get { return StringDefine.Translate(name); }
    }

    public string translatedDescription
    {
        get { return StringDefine.Translate(description); }
    }
}
