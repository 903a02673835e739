using UnityEngine;

/// <summary>
/// The device's display: how many pixels a point of the screen is (its density, dpi / 160).
/// </summary>
public static class DeviceDisplay
{
    public static float scaleFactor
    {
        get { return Screen.dpi > 0 ? Mathf.Max(1f, Screen.dpi / 160f) : 1f; }
    }
}
