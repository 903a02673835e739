using System;
using System.Collections.Generic;

/// <summary>
/// Two rarity values as plain ints; nothing here checks their range.
/// </summary>
[Serializable]
public class SkillUpSyncData
{
    public int rarity;
    public int useRarity;
}
