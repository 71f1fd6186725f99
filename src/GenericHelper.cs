using System.Collections.Generic;

/// <summary>
/// Small copies between collections.
/// </summary>
public static class GenericHelper
{
    public static T[] DicToArray<T>(ICollection<T> values)
    {
        T[] array = new T[values.Count];
        values.CopyTo(array, 0);
        return array;
    }

    /// <summary>
    /// Adds every pair of source to target; a key target already holds is overwritten.
    /// </summary>
    public static void DicAddAll<TKey, TValue>(Dictionary<TKey, TValue> target, Dictionary<TKey, TValue> source)
    {
        foreach (KeyValuePair<TKey, TValue> pair in source)
        {
            target[pair.Key] = pair.Value;
        }
    }
}
