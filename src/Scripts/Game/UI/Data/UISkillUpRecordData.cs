using System;
using System.Collections.Generic;

public class UISkillUpRecordData
{
    public UISkillUpRecordData(HeroSkillUpData userSkillUpServerData)
    {
        this.userSkillUpServerData = userSkillUpServerData;
    }

    /// <summary>No skill-up tried on this hero yet.</summary>
    public UISkillUpRecordData(int bagID) : this(new HeroSkillUpData { bagID = bagID })
    {
    }

    public HeroSkillUpData userSkillUpServerData { get; private set; }

    /// <summary>
    /// Read from the wrapped record on each access, not copied at construction.
    /// </summary>
    public int bagID { get { return userSkillUpServerData.bagID; } }
}
