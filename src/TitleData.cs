using System;

/// <summary>
/// A title the player can hold (shown with the nickname).
/// </summary>
[Serializable]
public class TitleData
{
    /// <summary>
    /// Identifies the title; the class holds no other data.
    /// </summary>
    public int titleID;
}
