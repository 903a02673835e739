using System.Collections.Generic;

/// <summary>
/// Translates a text key with the loaded text table (StringDefine), filling in the {0}, {1}... arguments
/// </summary>
public static class Translate
{
    static Dictionary<string, string> cache = new Dictionary<string, string>();

    public static string T(string key, params object[] args)
    {
        if (string.IsNullOrEmpty(key))
        {
            return string.Empty;
        }

        string text;
        if (!cache.TryGetValue(key, out text))
        {
            text = StringDefine.GetString(key, key);
            if (StringDefine.jsObj != null)
            {
                cache[key] = text;
            }
        }

        if (args != null && args.Length > 0)
        {
            return string.Format(text, args);
        }
        return text;
    }

    public static void Clear()
    {
        cache.Clear();
    }
}
