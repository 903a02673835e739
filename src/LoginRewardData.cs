using System;
using System.Collections.Generic;

/// <summary>
/// Holds only the day number. If it is never set, it reads as 0.
/// </summary>
[Serializable]
public class LoginRewardData
{
    public int day;
}
