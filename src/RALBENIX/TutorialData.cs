using System;
using System.Collections.Generic;

/// <summary>
/// A tutorial page: its title, where it is shown (in battles or not), and whether it is a tip.
/// </summary>
[Serializable]
public class TutorialData
{
    public int id;
    public string title;
    public bool inGame;
    public bool isTutorial;
    public bool tips;

    /// <summary>A page as the tutorial file lists it (keys named as the fields).</summary>
    public static TutorialData Parse(Dictionary<string, object> d)
    {
        TutorialData t = new TutorialData();
        t.id = d.ContainsKey("id") ? Convert.ToInt32(d["id"]) : 0;
        t.title = d.ContainsKey("title") && d["title"] != null ? d["title"].ToString() : string.Empty;
        t.inGame = d.ContainsKey("inGame") && Convert.ToBoolean(d["inGame"]);
        t.isTutorial = d.ContainsKey("isTutorial") && Convert.ToBoolean(d["isTutorial"]);
        t.tips = d.ContainsKey("tips") && Convert.ToBoolean(d["tips"]);
        return t;
    }
}
