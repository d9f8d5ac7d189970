using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.En54.Common
{
    /// <summary>
    /// A list of IDisposables that disposes the items when the list is disposed
    /// </summary>
    public class DisposableList<T> : List<T>, IDisposable
    {
        public DisposableList()
        {
        }

        public DisposableList(IEnumerable<T> collection) : base(collection)
        {
        }

        public void Dispose()
        {
            // Items that are not IDisposable are skipped; the list itself is not cleared
            // afterwards.
            foreach (var item in this.OfType<IDisposable>())
            {
                item?.Dispose();
            }
        }
    }
}
