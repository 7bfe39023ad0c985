/*
 * Shuffles lists and arrays in place with one Random shared by every call. Each uses the same
 * backward Fisher–Yates pass and returns the very object it was given. An IndexOf shortcut is
 * added for any array.
 */
using System;
using System.Collections.Generic;

namespace Peldevia.myleave.SharedLib.Helpers
{
    public static class ListExtensions
    {
        static Random random = new Random();

        public static List<T> Shuffle<T>(this List<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                // k ranges over 0..n inclusive, so an item may swap with itself and stay put. For
                // 3 items, n becomes 2 and then 1, giving two swaps before the loop ends.
                int k = random.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
            return list;
        }

        public static T[] Shuffle<T>(this T[] list)
        {
            int n = list.Length;
            while (n > 1)
            {
                n--;
                int k = random.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
            return list;
        }

        public static int IndexOf(this Array array, object item)
        {
            // Gives -1 for a zero-based array when the item is absent, as Array.IndexOf does.
            return Array.IndexOf(array, item);
        }
    }
}
