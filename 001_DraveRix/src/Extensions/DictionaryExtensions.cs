/*
 * Finds the position of a key or value by counting entries in the dictionary's enumeration order,
 * returning -1 when absent. When values repeat, the value overload returns the first match.
 */
using System;
using System.Collections.Generic;

namespace DraveRix.Extensions
{
    public static class DictionaryExtensions
    {
        public static int IndexOf<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            int i = 0;

            foreach (var iterator in dictionary)
            {
                // Uses Equals rather than the dictionary's own comparer, so a custom comparer
                // given to the dictionary plays no part here.
                if (iterator.Key.Equals(key))
                {
                    return i;
                }
                i++;
            }

            return -1;
        }

        public static int IndexOf<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TValue value)
        {
            int i = 0;

            foreach (var iterator in dictionary)
            {
                if (iterator.Value.Equals(value))
                {
                    return i;
                }
                i++;
            }

            return -1;
        }
    }
}
