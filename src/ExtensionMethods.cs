using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loops and checks over the lists and dictionaries of the server's replies, and a scroll helper.
/// </summary>
public static class ExtensionMethods
{
    /// <summary>
    /// Builds a name from its parts in the builder (emptied first) and gives it as a string.
    /// </summary>
    public static string Concat(this System.Text.StringBuilder builder, params object[] parts)
    {
        builder.Length = 0;
        for (int i = 0; i < parts.Length; ++i)
        {
            builder.Append(parts[i]);
        }
        return builder.ToString();
    }

    public static void ExForeach(this IList list, System.Action<object> action)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            action(list[i]);
        }
    }

    public static void ExForeach<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, System.Action<TKey, TValue> action)
    {
        foreach (KeyValuePair<TKey, TValue> pair in dictionary)
        {
            action(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// True when the dictionary holds every key of keys.
    /// </summary>
    public static bool ExContainsKeyList<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, List<TKey> keys)
    {
        for (int i = 0; i < keys.Count; ++i)
        {
            if (!dictionary.ContainsKey(keys[i]))
            {
                return false;
            }
        }
        return true;
    }

    public static void ScrollList_ScrollYAxis(UIScrollList scrollList, int index)
    {
        scrollList.ScrollToItem(index, 0f);
    }
}
