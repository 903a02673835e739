using System;

/// <summary>
/// Which menus show a red dot (something new to see).
/// </summary>
[Serializable]
public class RedDotDisplay
{
}
