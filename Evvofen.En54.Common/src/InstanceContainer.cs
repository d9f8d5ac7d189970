/*
 * Holds one object per Type key, with typed lookup and enumeration in the order objects were
 * added.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Evvofen.En54.Common
{
    public class InstanceContainer: IEnumerable<object>
    {
        private readonly Comparer<Type> KeyComparer;
        private readonly SortedList<Type, object> Lookup;
        private readonly List<object> Values;

        public InstanceContainer()
        {
            // Keys are ordered and matched by Type.GetHashCode, so the sorted list treats two keys
            // with equal hash codes as the same key.
            KeyComparer = Comparer<Type>.Create((a, b) => a.GetHashCode().CompareTo(b.GetHashCode()));
            Lookup = new SortedList<Type, object>(KeyComparer);
            Values = new List<object>();
        }

        public object this[Type key]
        {
            get
            {
                object value;
                // A missing key leaves value null, so the indexer returns null instead of
                // throwing.
                Lookup.TryGetValue(key, out value);
                return value;
            }
        }

        public T Get<T>()
        {
            return (T)this[typeof(T)];
        }

        public void Add(Type key, object value)
        {
            // SortedList.Add throws on a duplicate key before Values is touched, which keeps both
            // collections in step.
            Lookup.Add(key, value);
            Values.Add(value);
        }

        public T Add<T>(object value)
        {
            Add(typeof(T), value);
            return (T)value;
        }

        public void ClearAll()
        {
            Lookup.Clear();
            Values.Clear();
        }

        public IEnumerator<object> GetEnumerator() { return Values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
