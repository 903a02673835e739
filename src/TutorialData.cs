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
    /// <summary>The group and the category the tutorial list shows the page under.</summary>
    public string area;
    public string cate;

    /// <summary>A page as the tutorial file lists it (keys named as the fields).</summary>
    public static TutorialData Parse(Dictionary<string, object> d)
    {
        TutorialData t = new TutorialData();
        // Missing keys give 0, false or an empty string, and a null title, area or cate also gives
        // empty. Present values go through Convert, which throws on a value it cannot convert.
        t.id = d.ContainsKey("id") ? Convert.ToInt32(d["id"]) : 0;
        t.title = d.ContainsKey("title") && d["title"] != null ? d["title"].ToString() : string.Empty;
        t.inGame = d.ContainsKey("inGame") && Convert.ToBoolean(d["inGame"]);
        t.isTutorial = d.ContainsKey("isTutorial") && Convert.ToBoolean(d["isTutorial"]);
        t.tips = d.ContainsKey("tips") && Convert.ToBoolean(d["tips"]);
        t.area = d.ContainsKey("area") && d["area"] != null ? d["area"].ToString() : string.Empty;
        t.cate = d.ContainsKey("cate") && d["cate"] != null ? d["cate"].ToString() : string.Empty;
        return t;
    }

    /// <summary>A page of the tutorial file read as a JSON tree (the tutorial list's form).</summary>
    public static TutorialData Parse(JSONObject o)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        // keys and list are read as parallel by index. Nodes other than string, number or bool are
        // skipped, so those fields keep their defaults. Float numbers are stored from the integer
        // field.
        for (int i = 0; i < o.keys.Count; i++)
        {
            JSONObject v = o.list[i];
            if (v.type == JSONObject.Type.STRING)
                d[o.keys[i]] = v.str;
            else if (v.type == JSONObject.Type.INTEGER || v.type == JSONObject.Type.FLOAT)
                d[o.keys[i]] = v.i;
            else if (v.type == JSONObject.Type.BOOL)
                d[o.keys[i]] = v.b;
        }
        return Parse(d);
    }
}
