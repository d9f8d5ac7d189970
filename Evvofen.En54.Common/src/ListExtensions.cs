/*
 * List helpers for sorted insertion, adding and returning an item, and copying under a lock.
 */
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.En54.Common
{
    public static class ListExtensions
    {
        public static void BinaryInsert<T>(this List<T> list, T item, IComparer<T> comparer, bool allowDuplicates = false)
        {
            // The list must already be sorted by comparer. A negative result is the bitwise
            // complement of the insertion point, so -3 means insert at index 2.
            var index = list.BinarySearch(item, comparer);
            if (index < 0)
            {
                list.Insert(~index, item);
            }
            else if (allowDuplicates)
            {
                // An equal item already exists here, so without allowDuplicates nothing is
                // inserted.
                list.Insert(index, item);
            }
        }

        public static void BinaryInsert<T>(this List<T> list, T item, bool allowDuplicates = false)
        {
            list.BinaryInsert(item, Comparer<T>.Default, allowDuplicates);
        }

        public static T AddAndReturn<T>(this List<T> list, T item)
        {
            list.Add(item);
            return item;
        }

        public static List<T> ToListSafely<T>(this List<T> list, object syncLock = null)
        {
            // This locks syncLock when given and the list itself otherwise, so writers must lock
            // the same object.
            lock (syncLock ?? list)
            {
                return list.Select(item => item).ToList();
            }
        }
    }
}
