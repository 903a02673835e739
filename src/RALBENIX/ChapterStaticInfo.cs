using System;
using System.Collections.Generic;

[Serializable]
public class ChapterStaticInfo
{
    public int chapterID;
    public int worldID;
    public int hardModeID;
    public string name;
    public int chapterNo;
    public string banner;
}
