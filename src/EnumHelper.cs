using System;
using System.Collections.Generic;

/// <summary>
/// Enum names without the cost of Enum.ToString on every call: each name is worked out once and
/// kept. PresetFastToString fills the store for a whole enum ahead of time.
/// </summary>
public static class EnumHelper
{
    private static class NameCache<T> where T : struct, Enum
    {
        public static readonly Dictionary<T, string> _Names = new Dictionary<T, string>();
    }

    public static string FastToString<T>(this T value) where T : struct, Enum
    {
        string name;
        if (!NameCache<T>._Names.TryGetValue(value, out name))
        {
            name = value.ToString();
            NameCache<T>._Names[value] = name;
        }
        return name;
    }

    public static void PresetFastToString<T>() where T : struct, Enum
    {
        foreach (T value in Enum.GetValues(typeof(T)))
        {
            value.FastToString();
        }
    }
}
