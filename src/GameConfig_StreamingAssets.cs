using UnityEngine;

/// <summary>
/// The streaming assets the app ships with (MainUIConfig.streammingAssets)
/// </summary>
public class GameConfig_StreamingAssets : ScriptableObject
{
}
