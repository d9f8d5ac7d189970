// Stand-in for Lextm.SharpSnmpLib.Pipeline: the managed-object model an agent answers from
// (ISnmpObject, ScalarObject, TableObject, IQueryableRepository).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lextm.SharpSnmpLib.Pipeline
{
    /// <summary>
    /// An object of the agent's MIB. Objects order by ObjectId, so a sorted list of them can be
    /// binary-searched.
    /// </summary>
    public interface ISnmpObject : IComparable<ISnmpObject>
    {
        ObjectIdentifier ObjectId { get; }

        /// <summary>
        /// The scalar answering a GET of <paramref name="id"/>, or null.
        /// </summary>
        ScalarObject MatchGet(ObjectIdentifier id);

        /// <summary>
        /// The first scalar after <paramref name="id"/> in OID order, or null.
        /// </summary>
        ScalarObject MatchGetNext(ObjectIdentifier id);
    }

    public abstract class ScalarObject : ISnmpObject
    {
        protected ScalarObject(ObjectIdentifier id)
        {
            ObjectId = id;
        }

        public ObjectIdentifier ObjectId { get; protected set; }

        public abstract ISnmpData Data { get; set; }

        public virtual ScalarObject MatchGet(ObjectIdentifier id) => ObjectId == id ? this : null;

        public virtual ScalarObject MatchGetNext(ObjectIdentifier id) => ObjectId.CompareTo(id) > 0 ? this : null;

        public int CompareTo(ISnmpObject other) => other is null ? 1 : ObjectId.CompareTo(other.ObjectId);
    }

    /// <summary>
    /// A table: its cells are scalars under the table's OID.
    /// </summary>
    public abstract class TableObject : ISnmpObject
    {
        public ObjectIdentifier ObjectId { get; protected set; }

        protected abstract IEnumerable<ScalarObject> Objects { get; }

        public virtual ScalarObject MatchGet(ObjectIdentifier id) => Objects.FirstOrDefault(o => o.MatchGet(id) != null);

        public virtual ScalarObject MatchGetNext(ObjectIdentifier id)
        {
            ScalarObject next = null;
            foreach (var cell in Objects)
            {
                if (cell.MatchGetNext(id) != null && (next == null || cell.ObjectId.CompareTo(next.ObjectId) < 0))
                {
                    next = cell;
                }
            }

            return next;
        }

        public int CompareTo(ISnmpObject other) => other is null ? 1 : ObjectId.CompareTo(other.ObjectId);
    }

    /// <summary>
    /// What the GET/GETNEXT/GETBULK handlers ask.
    /// </summary>
    public interface IQueryableRepository
    {
        ScalarObject GetObject(ObjectIdentifier id);

        ScalarObject GetNextObject(ObjectIdentifier id);
    }
}
