/*
 * Formatting and small-utility extensions used across the client for numbers, percentages, dates,
 * strings, UI alpha, shuffling, file sizes and prefab instantiation. Most methods are stateless.
 * The time helpers read the current time from TimerController's singleton instead of the system
 * clock. Percentages depend on RoundUp, and the kilo formats fall back to ToNumberString below
 * their thresholds, so changes to those two helpers alter several outputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionMethods
{
    #region Percentage
    /// <summary>
    /// Scales by 100 and truncates through RoundUp: 0.1234 with 1 place gives 12.34, then
    /// floor(123.4)/10 = 12.3, so the result is "12.3%".
    /// </summary>
    public static string ToPercentageString(this float @this, int deciamlPlaces = 0)
    {
        return (@this * 100f).RoundUp(deciamlPlaces) + "%";
    }

    public static float ToRadian(this float @this)
    {
        return Mathf.PI * @this / 180;
    }

    #endregion

    #region Number to String
    /// <summary>
    /// Rounds to an int first (Mathf.RoundToInt sends .5 to the even neighbour), then groups digits
    /// with the current culture's separator: 1234.5 gives "1,234" in an English culture.
    /// </summary>
    public static string ToNumberString(this float @this)
    {
        return string.Format("{0:N0}", Mathf.RoundToInt(@this));
    }

    public static string ToNumberString(this int @this)
    {
        return string.Format("{0:N0}", @this);
    }

    public static string ToNumberString(this long @this)
    {
        return string.Format("{0:N0}", @this);
    }
    #endregion

    #region String to DateTime
    /// <summary>
    /// TryParse leaves default(DateTime), which equals DateTime.MinValue, on null or unparsable
    /// input, so callers test for MinValue instead of catching. ToDateTime below behaves the same
    /// way.
    /// </summary>
    public static DateTime GetConvertFromString(this string str)
    {
        DateTime time = DateTime.MinValue;

        DateTime.TryParse(str, out time);
        return time;
    }

    public static DateTime ToDateTime(this string @this)
    {
        DateTime time = DateTime.MinValue;

        DateTime.TryParse(@this, out time);
        return time;
    }
    #endregion

    #region Alpha
    public static void SetAlpha(this Graphic @this, float alpha)
    {
        @this.color = new Color(@this.color.r, @this.color.g, @this.color.b, Mathf.Clamp(alpha, 0f, 1f));
    }
    #endregion

    #region Time
    public static bool IsPast(this DateTime @this)
    {
        return (@this - TimerController.getInstance().getCurrentTime()).TotalSeconds <= 0d;
    }

    /// <summary>
    /// Elapsed time is now minus this, so a past date gives a positive span. This is the opposite
    /// sign to GetTimeSpanFromNow.
    /// </summary>
    public static string ToDurationText(this DateTime @this)
    {
        return TimerController.getInstance().timeToString(TimerController.getInstance().getCurrentTime() - @this, TimerController.TimeStringType.ACTIVE);
    }

    public static TimeSpan GetTimeSpanFromNow(this DateTime @this)
    {
        return @this - TimerController.getInstance().getCurrentTime();
    }

    /// <summary>
    /// Returns true only after pastSecond seconds have gone by: with 5, the difference must reach
    /// -5 s.
    /// </summary>
    public static bool IsPast(this DateTime @this, float pastSecond)
    {
        return (@this - TimerController.getInstance().getCurrentTime()).TotalSeconds <= -pastSecond;
    }

    /// <summary>
    /// Looks forward: returns true when this time is at least 365 days after now, so past dates
    /// never qualify.
    /// </summary>
    public static bool IsOverYear(this DateTime @this)
    {
        return (@this - TimerController.getInstance().getCurrentTime()).TotalDays >= 365;
    }
    #endregion

    #region Int
    public static int Clamp(this int @this, int min, int max)
    {
        return Mathf.Clamp(@this, min, max);
    }
    #endregion

    #region String
    /// <summary>
    /// Keeps the last length characters, and the "..." goes on top of that length: "abcdef" with 3
    /// and true gives "...def".
    /// </summary>
    public static string SubStringRight(this string @this, int length, bool shouldAddDot)
    {
        if (@this.Length <= length) return @this;

        return (shouldAddDot ? "..." : string.Empty) + @this.Substring(@this.Length - length);
    }

    /// <summary>The name of the file in the player's language (the language suffix added).</summary>
    public static string AddTranslationSuffix(this string @this)
    {
        return @this + ServerConnection.GetInstance().GetSuffix();
    }
    #endregion

    #region KiloNumber
    /// <summary>
    /// Below 10000 the full grouped number is shown. Above that, the value is truncated to K, M or
    /// B with no decimals: 12345 gives "12K", and 2,500,000 gives "2M".
    /// </summary>
    public static string ToKiloNumberString(this int @this)
    {
        if (@this < 10000) return @this.ToNumberString();
        if (@this < 1000000) return Mathf.FloorToInt(@this / 1000f) + "K";
        if (@this < 1000000000) return Mathf.FloorToInt(@this / 1000000f) + "M";
        return Mathf.FloorToInt(@this / 1000000000f) + "B";
    }

    /// <summary>
    /// The K threshold is 1000 here, and there is no M or B, so 2,500,000 gives "2500K".
    /// </summary>
    public static string ToKiloOnlyNumberString(this int @this)
    {
        if (@this < 1000) return @this.ToNumberString();

        return Mathf.FloorToInt(@this / 1000f) + "K";
    }

    public static string ToKiloNumberString(this long @this)
    {
        if (@this < 10000) return @this.ToNumberString();
        if (@this < 1000000) return Mathf.FloorToInt(@this / 1000f) + "K";
        if (@this < 1000000000) return Mathf.FloorToInt(@this / 1000000f) + "M";
        return Mathf.FloorToInt(@this / 1000000000f) + "B";
    }
    #endregion

    #region RoundUp

    /// <summary>
    /// Floors after shifting by 10^decimalPlaces, so it truncates toward negative infinity: 1.239
    /// gives 1.23, and -1.231 gives -1.24.
    /// </summary>
    public static float RoundUp(this float @this, int decimalPlaces)
    {
        return Mathf.Floor(@this * Mathf.Pow(10, decimalPlaces)) / Mathf.Pow(10, decimalPlaces);
    }
    #endregion

    #region UTF8 Length

    /// <summary>
    /// The result is Length + ceil((byteCount - Length) / 2). "a가" has 2 chars and 4 bytes, so this
    /// is 2 + 1 = 3. ASCII-only text returns its Length.
    /// </summary>
    public static int GetUTF8Length(this string @this)
    {
        var koreanLength = @this.Length;
        var byteCount = Encoding.GetEncoding("utf-8").GetByteCount(@this);
        var modValue = Mathf.CeilToInt((byteCount - koreanLength) / 2f);
        return koreanLength - modValue + (modValue * 2);
    }
    #endregion

    #region Suffle
    /// <summary>
    /// In-place Fisher–Yates shuffle that swaps each slot from the end with a random index in 0..n.
    /// Lists of 0 or 1 items are left untouched.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        System.Random random = new System.Random();
        while (n > 1)
        {
            n--;
            int k = random.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
    #endregion

    #region File Size
    public static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

    /// <summary>
    /// mag is floor(log1024). If rounding would reach 1000, the next unit is used: 1,048,000 is
    /// 1023.4 KB, so it becomes 0.9994 MB and prints "1.0 MB". Zero always prints "0.0 bytes".
    /// </summary>
    public static string ToFileSizeSuffix(this int value, int decimalPlaces = 1)
    {
        if (value < 0) { return "-" + ToFileSizeSuffix(-value, decimalPlaces); }
        if (value == 0) { return "0.0 bytes"; }

        int mag = (int)Math.Log(value, 1024);
        decimal adjustedSize = (decimal)value / (1L << (mag * 10));

        if (Math.Round(adjustedSize, decimalPlaces) >= 1000)
        {
            mag += 1;
            adjustedSize /= 1024;
        }

        return string.Format("{0:n" + decimalPlaces + "} {1}", adjustedSize, SizeSuffixes[mag]);
    }
    #endregion

    #region Instantiate
    public static T InstantiateAt<T>(this GameObject prefab, RectTransform at, bool groundOnly = false) where T : Component
    {
        return iMono.InstantiateAt<T>(prefab, at, groundOnly);
    }

    public static T InstantiateAt<T>(this T prefab, RectTransform at, bool groundOnly = false) where T : Component
    {
        return iMono.InstantiateAt<T>(prefab.gameObject, at, groundOnly);
    }

    public static T InstantiateAtStaging<T>(this GameObject prefab) where T : Component
    {
        return iMono.InstantiateAtStaging<T>(prefab);
    }
    #endregion
}
