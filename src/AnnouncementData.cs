using System;
using System.Collections.Generic;

/// <summary>
/// One announcement entry: an ID and two banner fields.
/// </summary>
[Serializable]
public class AnnouncementData
{
    public int announcementID;
    public string banner;
    public string banner2;
}
