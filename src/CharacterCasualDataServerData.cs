/*
 * Holds one character's display data read from a JSON object: an id, a prefab name, a display
 * name, four position records and a list of extra prefab names. Parse reads each key, sends each
 * position sub-object to that type's own Parse, and collects the "special" array before it calls
 * the constructor. Only getters are exposed, so the fields are fixed after construction. The list
 * is handed out by reference, though, so callers can still change its contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterCasualDataServerData {

    private float mId;
    private string mPrefab;
    private string mName;
    private DialoguePositionServerData mDialoguePosition;
    private InBattlePositionServerData mInBattlePosition;
    private ProfilePositionServerData mProfilePosition;
    private DialogueEffectPositionServerData mDialogueEffectPosition;
    /// <summary>
    /// The only constructor always replaces this empty list with the list it is given, even when
    /// that is null.
    /// </summary>
    private List<string> mSpecialPrefab = new List<string>();

    /// <summary>
    /// Stores each argument exactly as given, with no null checks.
    /// </summary>
    public CharacterCasualDataServerData(float _id, string _prefab, string _name, DialoguePositionServerData _DialoguePosition, InBattlePositionServerData _InBattlePosition, ProfilePositionServerData _ProfilePosition, DialogueEffectPositionServerData _DialogueEffectPosition, List<string> _specialPrefab)
    {
        mId = _id;
        mPrefab = _prefab;
        mName = _name;
        mDialoguePosition = _DialoguePosition;
        mInBattlePosition = _InBattlePosition;
        mProfilePosition = _ProfilePosition;
        mDialogueEffectPosition = _DialogueEffectPosition;
        mSpecialPrefab = _specialPrefab;
    }

    /// <summary>
    /// ID值
    /// </summary>
    public float id { get { return this.mId; } }

    /// <summary>
    /// prefab名稱
    /// </summary>
    public string prefab { get { return this.mPrefab; } }

    /// <summary>
    /// 暱稱
    /// </summary>
    public string name { get { return this.mName; } }

    /// <summary>
    /// 對話模式位置
    /// </summary>   
    public DialoguePositionServerData DialoguePosition { get { return this.mDialoguePosition; } }

    /// <summary>
    /// 戰鬥中位置 
    /// </summary>
    public InBattlePositionServerData InBattlePosition { get { return this.mInBattlePosition; } }

    /// <summary>
    /// banner大頭貼位置
    /// </summary>
    public ProfilePositionServerData ProfilePosition { get { return this.mProfilePosition; } }

    /// <summary>
    /// 對話特效位置
    /// </summary>
    public DialogueEffectPositionServerData DialogueEffectPosition { get { return this.mDialogueEffectPosition; } }

    /// <summary>
    /// 子形態
    /// </summary>
    public List<string> specialPrefab { get { return this.mSpecialPrefab; } }

    #region Parse

    /// <summary>
    /// Parse
    /// </summary>
    public static CharacterCasualDataServerData Parse(JSONObject obj)
    {
        JSONObject id = obj["id"];
        // A missing "id" key leaves 0. When the key is present, the value is read through .i and
        // stored as a float.
        float id_T = 0; if (id != null) { id_T = obj["id"].i; }

        JSONObject prefab = obj["prefab"];
        // A missing "prefab" key leaves an empty string. The "name" key below is handled the same
        // way.
        string prefab_T = string.Empty; if (prefab != null) { prefab_T = obj["prefab"].str; }

        JSONObject name = obj["name"];
        string name_T = string.Empty; if (name != null) { name_T = obj["name"].str; }

        JSONObject DialoguePosition = obj["DialoguePosition"];
        // The sub-object is passed on even when the key is absent, so
        // DialoguePositionServerData.Parse decides what a null input produces. The three other
        // position types follow the same pattern.
        DialoguePositionServerData DialoguePosition_T = DialoguePositionServerData.Parse(DialoguePosition);

        JSONObject InBattlePosition = obj["InBattlePosition"];
        InBattlePositionServerData InBattlePosition_T = InBattlePositionServerData.Parse(InBattlePosition);

        JSONObject ProfilePosition = obj["ProfilePosition"];
        ProfilePositionServerData ProfilePosition_T = ProfilePositionServerData.Parse(ProfilePosition);

        JSONObject DialogueEffectPosition = obj["DialogueEffectPosition"];
        DialogueEffectPositionServerData DialogueEffectPosition_T = DialogueEffectPositionServerData.Parse(DialogueEffectPosition);

        List<string> specialPrefab_T = new List<string>();

        // "special" is optional. A missing key, a null lookup, a JSON null or a null list all
        // leave specialPrefab_T empty rather than null.
        if (obj.HasField("special") && obj["special"] != null)
        {
            if (obj["special"].type != JSONObject.Type.NULL)
            {
                List<JSONObject> list = obj["special"].list;
                if (list != null)
                { 
                    foreach (JSONObject jo in list)
                    {
                        // Each element is converted through Parser.JsonParse<string> and appended
                        // in array order, and duplicates are kept.
                        string specialprefab = Parser.JsonParse<string>(jo);
                        specialPrefab_T.Add(specialprefab);
                    }
                }
            }
        }

        // The arguments must follow the constructor's parameter order, since several of them share
        // a type.
        CharacterCasualDataServerData newObj = new CharacterCasualDataServerData(id_T,prefab_T,name_T,DialoguePosition_T,InBattlePosition_T,ProfilePosition_T,DialogueEffectPosition_T, specialPrefab_T);
        return newObj;
    }

    #endregion
}
