/*
 * Describes a table of query-code entries: the table links a handle to the QueryCodeTable class ID
 * through BlobTable, and each entry exposes four fields through Members.
 */
using Evvofen.Garrinor.I24.Types;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics
{
    public class QueryCodeTable : BlobTable<QueryCodeTable.QueryCodeEntry>
    {
        public QueryCodeTable(ushort handle) : base(handle)
        {
        }

        public override ClassIDs ID { get { return ClassIDs.QueryCodeTable; } }

        public class QueryCodeEntry : BlobEntry
        {
            public UBYTE TableID { get; set; }
            public UBYTE MaxPromptNumber { get; set; }
            public UWORD QueryCode { get; set; }
            /// <summary>
            /// PromptVector is the only evvofenBitSet field here, and Members yields it last, after
            /// TableID, MaxPromptNumber and QueryCode.
            /// </summary>
            public evvofenBitSet PromptVector { get; set; }

            public override IEnumerable<I24DataType> Members
            {
                get
                {
                    yield return TableID;
                    yield return MaxPromptNumber;
                    yield return QueryCode;
                    yield return PromptVector;
                }
            }
        }
    }
}
