using UnityEngine;

/// <summary>
/// The app's versions: the client's route version and the server config version it has (MainUIConfig.appSetting)
/// </summary>
public class GameConfig_AppSetting : ScriptableObject
{
    public string clientRouteVersion;
    /// <summary>
    /// Held as an int, so comparisons with it are numeric, unlike the string route version.
    /// </summary>
    public int serverConfigVersion;
}
