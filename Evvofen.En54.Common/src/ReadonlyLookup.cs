/*
 * Maps non-negative int keys to values through a plain array indexed by key, built once from
 * key/value pairs and read-only afterwards. Slots without an entry hold default(T), and every read
 * path (ContainsKey, TryGetValue, the indexer, Contains, Keys, Values and enumeration) treats such
 * a slot as absent. Keys, Count and enumeration rescan the whole array on each call. The
 * non-generic subclass fixes T to string and only forwards its constructors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.En54.Common
{
    [Obsolete("THIS CLASS HAS BEEN REPLACED BY THE GENERIC VERSION SO USE THE GENERIC VERSION.")]
    public class ReadonlyLookup : ReadonlyLookup<string>
    {
        public ReadonlyLookup(IEnumerable<KeyValuePair<int, string>> lookup)
            : base(lookup)
        {
        }

        public ReadonlyLookup(KeyValuePair<int, string>[] lookup)
            : base(lookup)
        {
        }
    }

    public class ReadonlyLookup<T> : IDictionary<int, T>, ICollection<KeyValuePair<int, T>>,
        IEnumerable<KeyValuePair<int, T>>, IEnumerable
    {
        /// <summary>
        /// Marks an empty slot; for T = int this is 0, so a pair such as 4→0 is reported as
        /// missing.
        /// </summary>
        private static T NULL = default(T);

        private readonly T[] values;

        /// <summary>
        /// ToArray reads the sequence once, so finding the largest key and filling the slots see
        /// the same pairs.
        /// </summary>
        public ReadonlyLookup(IEnumerable<KeyValuePair<int, T>> lookup)
            : this(lookup.ToArray())
        {
        }

        public ReadonlyLookup(KeyValuePair<int, T>[] lookup)
        {
            // Array size is the largest key plus one; for example keys 2 and 5 give 6 slots.
            // Negative keys throw.
            var maxKey = lookup.Length > 0 ? lookup.Max(i => i.Key) + 1 : 0;
            // Memory follows the largest key, not the entry count: one pair with key 1000000
            // allocates 1000001 slots.
            values = new T[maxKey];
            for (var i = 0; i < maxKey; i++)
            {
                values[i] = NULL;
            }

            // A later pair overwrites an earlier one with the same key, so 3→"a" followed by 3→"b"
            // leaves "b".
            foreach (var item in lookup)
            {
                values[item.Key] = item.Value;
            }
        }

        public bool ContainsKey(int key)
        {
            // Entries equal to default(T) count as missing, so a null value cannot be stored.
            return key >= 0 && key < values.Length && !Equals(values[key], NULL);
        }

        public bool TryGetValue(int key, out T value)
        {
            if (ContainsKey(key))
            {
                value = values[key];
                return true;
            }
            value = default(T);
            return false;
        }

        public T this[int key]
        {
            get
            {
                T value;
                // Out-of-range keys and empty slots both end here and throw KeyNotFoundException.
                if (!TryGetValue(key, out value))
                    throw new KeyNotFoundException("Invalid key. use ContainsKey to check for key or use TryGetValue instead.");
                return value;
            }
            set { throw new NotSupportedException("Collection is readonly"); }
        }

        public bool Contains(KeyValuePair<int, T> item)
        {
            T value;
            // Both the key and the value must match; the values are compared with object.Equals.
            return TryGetValue(item.Key, out value) && object.Equals(item.Value, value);
        }

        public int Count
        {
            // Count is the number of keys, not the slot count, so a copy holds only the entries.
            get { return Keys.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public ICollection<int> Keys
        {
            // Keeps the indexes of slots that are not empty.
            get { return values.Select((value, key) => Equals(NULL, value) ? -1 : key).Where(key => key >= 0).ToArray(); }
        }

        public ICollection<T> Values
        {
            get { return values.Where(v => !Equals(NULL, v)).ToArray(); }
        }

        public IEnumerator<KeyValuePair<int, T>> GetEnumerator()
        {
            // Pairs come out in ascending key order because Keys scans the array by index, so keys
            // given as 5 then 2 enumerate as 2, 5.
            return Keys.Select(key => new KeyValuePair<int, T>(key, values[key])).GetEnumerator();
        }

        #region Not Implemented Interfaces

        bool IDictionary<int, T>.Remove(int key)
        {
            throw new NotSupportedException("collection is readonly");
        }

        void IDictionary<int, T>.Add(int key, T value)
        {
            throw new NotSupportedException("collection is readonly");
        }

        void ICollection<KeyValuePair<int, T>>.Add(KeyValuePair<int, T> item)
        {
            throw new NotSupportedException("collection is readonly");
        }

        void ICollection<KeyValuePair<int, T>>.Clear()
        {
            throw new NotSupportedException("collection is readonly");
        }
        void ICollection<KeyValuePair<int, T>>.CopyTo(KeyValuePair<int, T>[] array, int arrayIndex)
        {
            // Items are written from arrayIndex on; a target array that is too short throws after
            // the earlier items are already copied.
            foreach (var item in this)
            {
                array[arrayIndex++] = item;
            }
        }

        bool ICollection<KeyValuePair<int, T>>.Remove(KeyValuePair<int, T> item)
        {
            throw new NotSupportedException("collection is readonly");
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion Not Implemented Interfaces
    }
}
