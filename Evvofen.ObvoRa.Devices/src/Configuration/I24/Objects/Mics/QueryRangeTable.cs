/*
 * Describes a table of query-range entries, linked to the QueryRangeTable class ID through
 * BlobTable. Each entry pairs a lowest and a highest UWORD entry code with a UWORD query code and
 * a flag, and Members yields them in declaration order.
 */
using Evvofen.Garrinor.I24.Types;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics
{
    public class QueryRangeTable : BlobTable<QueryRangeTable.QueryRangeEntry>
    {
        public QueryRangeTable(ushort handle) : base(handle)
        {
        }

        public override ClassIDs ID { get { return ClassIDs.QueryRangeTable; } }

        public class QueryRangeEntry : BlobEntry
        {
            public UBYTE TableID { get; set; }
            /// <summary>
            /// The two bounds are independent fields; nothing in this class relates LowestEntryCode
            /// to HighestEntryCode.
            /// </summary>
            public UWORD LowestEntryCode { get; set; }
            public UWORD HighestEntryCode { get; set; }
            public UWORD QueryCode { get; set; }
            public BOOLEAN MicFlag { get; set; }

            public override IEnumerable<I24DataType> Members
            {
                get
                {
                    yield return TableID;
                    yield return LowestEntryCode;
                    yield return HighestEntryCode;
                    yield return QueryCode;
                    yield return MicFlag;
                }
            }
        }
    }
}
