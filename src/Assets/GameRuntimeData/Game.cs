/*
 * Gathers static shortcuts to the game's singletons and shared data, so other code reaches the UI
 * controller, server connection, player profile, runtime data and config through one class. Config
 * values come from DB config rows parsed as JSON. A small Setting object is loaded lazily from
 * PlayerPrefs and written back by its own Save.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// ^  ^     Wow!
/// _( X)_,()Mr/ Game
/// ^ 'W'^~('</summary>
public class Game
{
    private static MainUIController __mainUIController;

    /// <summary>
    /// The controller is cached only when the `as` cast succeeds; if the instance is not a
    /// MainUIController, the field stays null and the lookup repeats on every access.
    /// </summary>
    public static MainUIController mainUIController { get { if (__mainUIController == null) { __mainUIController = UIController.getInstance() as MainUIController; } return __mainUIController; } }

    public static RuntimeData runtimeData { get { return RuntimeData._instance; } }

    public static ServerConnection serverConnection { get { return ServerConnection.GetInstance(); } }

    public static PlayerProfile playerData { get { return GlobalData.GetInstance().playerProfile; } }

    /// <summary>
    /// Builds a new UIHeroData around the first hero of the first team on each access, so no
    /// wrapper is shared between callers.
    /// </summary>
    public static UIHeroData playerHeroData { get { return new UIHeroData(ServerConnection.GetInstance().GetTeamList()[0].heroes[0]); } }

    public static UITutorialController tutorial { get { return UITutorialController.GetInstance(); } }

    public static T GetConfigValue<T>(string key)
    {
            return GetConfigValue<T>(key, default(T));
    }

    /// <summary>
    /// Scans the rows for the first one whose name equals key and whose value is non-empty, then
    /// parses that value as JSON. With no rows or no such match it returns defaultValue, which the
    /// one-argument overload sets to default(T), such as 0 for int.
    /// </summary>
    public static T GetConfigValue<T>(string key, T defaultValue)
    {     
        var dataList = DB.GetInstance().getConfig(key);

        if (dataList != null && dataList.Count > 0)
        {
            foreach (var data in dataList)
            {
                if (!string.IsNullOrEmpty(data.name) && !string.IsNullOrEmpty(data.value) && data.name == key)
                {
                    return Parser.JsonParse<T>(data.value);
                }
            }
        }

        return defaultValue;
    }

    public static MainUIConfig config { get { return MainUIConfig.GetInstance(); } }
    
    public static UserSaveData userSave { get { return runtimeData.userSave; } }

    [Serializable]
    public class Setting : JsonBase
    {
        public const string KEY = "HF_GAME_SETTING";

        public bool isReverseSorting = false;

        public void Save()
        {        
            // PlayerPrefs.Save writes the stored string to disk straight away instead of waiting
            // for the application to quit.
            PlayerPrefs.SetString(KEY, ToJson());
            PlayerPrefs.Save();
        }
    }

    private static Setting __setting;
    public static Setting setting
    {
        get
        {
            // Loaded only once; a missing key, or JSON that yields null, leaves a fresh Setting
            // whose isReverseSorting is false.
            if (__setting == null)
            {
                var json = PlayerPrefs.GetString(Setting.KEY, string.Empty);
                if (!string.IsNullOrEmpty(json))
                    __setting = JsonUtility.FromJson<Setting>(json);                

                if (__setting == null)
                {
                    __setting = new Setting();
                }
            }

            return __setting;
        }
    }
}
