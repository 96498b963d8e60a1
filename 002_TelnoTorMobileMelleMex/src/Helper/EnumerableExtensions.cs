/*
 * Extension helpers: a linear position search over any sequence, concatenation of two byte arrays
 * into a new array, and insert-or-overwrite for dictionaries.
 */
using System.Collections;
using System.Collections.Generic;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    public static class EnumerableExtensions
    {
        public static int IndexOf(this IEnumerable self, object obj)
        {
            int index = -1; int count = 0;
            IEnumerator PetEnumerator = self.GetEnumerator();
            while (PetEnumerator.MoveNext())
            {
                // The == operator on object operands compares references, so a separately boxed
                // equal value never matches; empty or unmatched input returns -1.
                if (PetEnumerator.Current == obj)
                { index = count; break; }
                count++;
            }
            return index;
        }
        public static byte[] Append(this byte[] arrayInitial, byte[] arrayToAppend)
        {
            byte[] arrResult = new byte[arrayInitial.Length + arrayToAppend.Length];
            arrayInitial.CopyTo(arrResult, 0);
            // For 3 and 2 bytes, the second array fills offsets 3 and 4 of a 5-byte result.
            arrayToAppend.CopyTo(arrResult, arrayInitial.Length);
            System.GC.Collect();
            return arrResult;
        }
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            // Overwriting an existing key here keeps Add from throwing on a duplicate.
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = value;
            }
            else
            {
                dictionary.Add(key, value);
            }
        }
    }
}
