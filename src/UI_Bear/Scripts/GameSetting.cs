using System;

/// <summary>
/// The player's settings on this device (GlobalData loads and saves them in PlayerPrefs).
/// </summary>
[Serializable]
public class GameSetting
{
    public float bgmValue = 1f;
    public float sfxValue = 1f;
    public float flickValue = 0.5f;
    public float flickDisplay = 1f;
    public float notificationEnable = 1f;
    public bool receiveFriendInvite = true;
    public bool receiveMail = true;
    public bool elementIndicator = true;
    public bool specialEffects = true;
    public bool isForceFlick = false;
    public bool isSpeedUp = false;
    public int lastTeam = 0;
    public string heroFilter = string.Empty;
    public string heroOrder = "0";
    public string equipFilter = string.Empty;
    public string equipOrder = "0";
    public string friendFilter = string.Empty;
    public string friendOrder = string.Empty;
    public string partnerFilter = string.Empty;
    public string partnerOrder = string.Empty;
    public string currentLanguage = "EN";
}
