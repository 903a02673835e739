/*
 * Holds announcements keyed by announcementID, stored as their own raw objects; the two getters
 * read dataList directly and return the entries whose banner, or banner2, is neither null nor
 * empty.
 */
using System.Collections.Generic;

public class RuntimeAnnouncementTable : RuntimeDBTable<AnnouncementData>
{
    public RuntimeAnnouncementTable()
    {
    }

    public List<AnnouncementData> GetAvailableAnnouncement()
    {
        return dataList.FindAll(x => !string.IsNullOrEmpty(x.banner));
    }

    public List<AnnouncementData> GetAvailableBanner()
    {
        return dataList.FindAll(x => !string.IsNullOrEmpty(x.banner2));
    }

    public override int GetID(AnnouncementData data)
    {
        return data.announcementID;
    }

    public override object GetRawObject(AnnouncementData data)
    {
        return data;
    }
}
