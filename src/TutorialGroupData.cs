using System;
using System.Collections.Generic;

[Serializable]
public class TutorialGroupData
{
    /// <summary>
    /// Group number; the only data the class holds.
    /// </summary>
    public int gid;
}
