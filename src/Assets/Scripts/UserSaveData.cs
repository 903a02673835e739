using System;

/// <summary>
/// What the game keeps on this device for the player between sessions.
/// </summary>
[Serializable]
public class UserSaveData
{
}
