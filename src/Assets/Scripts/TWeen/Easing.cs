using UnityEngine;

/// <summary>
/// Easing equations: each returns the value between start and end at the progress value (0 to 1)
/// </summary>
public static class Easing
{
    public delegate float EasingMethod(float start, float end, float value);

    public static EasingMethod GetMethod(EaseType easeType)
    {
        switch (easeType)
        {
            case EaseType.easeInCubic:
                return easeInCubic;
            case EaseType.easeOutCubic:
                return easeOutCubic;
            case EaseType.easeInOutCubic:
                return easeInOutCubic;
            case EaseType.easeOutCirc:
                return easeOutCirc;
            case EaseType.easeOutBack:
                return easeOutBack;
            default:
                return linear;
        }
    }

    public static float linear(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, value);
    }

    public static float easeInCubic(float start, float end, float value)
    {
        end -= start;
        return end * value * value * value + start;
    }

    public static float easeOutCubic(float start, float end, float value)
    {
        value--;
        end -= start;
        return end * (value * value * value + 1) + start;
    }

    public static float easeInOutCubic(float start, float end, float value)
    {
        value /= .5f;
        end -= start;
        if (value < 1) return end / 2 * value * value * value + start;
        value -= 2;
        return end / 2 * (value * value * value + 2) + start;
    }

    public static float easeOutCirc(float start, float end, float value)
    {
        value--;
        end -= start;
        return end * Mathf.Sqrt(1 - value * value) + start;
    }

    public static float easeOutBack(float start, float end, float value)
    {
        float s = 1.70158f;
        end -= start;
        value = value - 1;
        return end * (value * value * ((s + 1) * value + s) + 1) + start;
    }
}
