using System;

/// <summary>
/// A restriction on the teams a stage accepts: of this type, with this value (an element, race, attack type or
/// size number, or a cost or level bound).
/// </summary>
[Serializable]
public class StageRestrictSyncData
{
    public Stage.StageRestrictionType type;
    public int value;
}
