using System;
using System.Collections.Generic;

[Serializable]
public class HeroSkillUpData
{
    /// <summary>
    /// The only field, so the bag id is all this request carries.
    /// </summary>
    public int bagID;
}
