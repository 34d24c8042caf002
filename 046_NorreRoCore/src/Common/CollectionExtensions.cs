/*
 * Helpers for non-generic collections: the position of a key in an OrderedDictionary, found by a
 * linear scan, and a typed, checked unpacking of a DictionaryEntry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace NorreRo.Core.Common
{
    public static class CollectionExtensions
    {
        public static int IndexOfKey(this OrderedDictionary source, object key)
        {
            // A null dictionary or key gives -1, the same as a key that is not found.
            if (source == null || key == null)
            {
                return -1;
            }

            int i = 0;
            foreach (object item in source.Keys)
            {
                // Equals on the stored key decides a match; for keys "a", "b", "c" and key "b" the
                // result is 1.
                if (item.Equals(key))
                {
                    return i;
                }

                i++;
            }

            return -1;
        }

        public static bool TryGetTypedEntryValues<TKey, TValue>(this DictionaryEntry entry, out (TKey Key, TValue Value) values)
        {
            // values is reset first because an out parameter must be assigned on every return
            // path.
            values = default;

            TKey typedKey;
            TValue typedValue;

            // A pattern match fails on null, so a null key or a null value makes the method return
            // false even for reference types.
            if (entry.Key is TKey key)
            {
                typedKey = key;
            }
            else
            {
                return false;
            }

            if (entry.Value is TValue value)
            {
                typedValue = value;
            }
            else
            {
                return false;
            }

            values = (typedKey, typedValue);
            return true;
        }
    }
}
