/*
 * List helpers: a reorder driven by the caller's Random, and a bounds check for an index.
 */
using System.Collections.Generic;

public static class ListExtensions
{
    /// <summary>
    /// Fisher-Yates shuffle in place.
    /// </summary>
    public static void Shuffle<T>(this List<T> list, System.Random rng)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // j can equal i, so an element may stay put; lists with fewer than two items are left
            // unchanged.
            int j = rng.Next(i + 1);
            T t = list[i];
            list[i] = list[j];
            list[j] = t;
        }
    }

    public static bool WithinRange<T>(this List<T> list, int index)
    {
        return index >= 0 && index < list.Count;
    }
}
