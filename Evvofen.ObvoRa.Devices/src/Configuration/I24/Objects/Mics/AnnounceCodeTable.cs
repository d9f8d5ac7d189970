/*
 * Describes a table of announce-code entries: the table links a handle to the AnnounceCodeTable
 * class ID through BlobTable, and each nested entry holds seven typed fields.
 */
using Evvofen.Garrinor.I24.Types;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics
{
    public class AnnounceCodeTable : BlobTable<AnnounceCodeTable.AnnounceCodeEntry>
    {
        /// <summary>
        /// The handle goes straight to BlobTable; this class adds no state of its own.
        /// </summary>
        public AnnounceCodeTable(ushort handle) : base(handle)
        {
        }

        public override ClassIDs ID { get { return ClassIDs.AnnounceCodeTable; } }

        public class AnnounceCodeEntry : BlobEntry
        {
            public UBYTE TableID { get; set; }
            public BOOLEAN UseMessageTextFlag { get; set; }
            public UWORD AnnounceMessageTextCode { get; set; }
            public UBYTE AnnounceProgressTextCode { get; set; }
            public UBYTE ReadyLedState { get; set; }
            public UBYTE BusyLedState { get; set; }
            public UBYTE BeeperState { get; set; }

            /// <summary>
            /// Yields the seven fields in declaration order, TableID first and BeeperState last, so
            /// moving a yield changes the sequence every reader of Members sees.
            /// </summary>
            public override IEnumerable<I24DataType> Members
            {
                get
                {
                    yield return TableID;
                    yield return UseMessageTextFlag;
                    yield return AnnounceMessageTextCode;
                    yield return AnnounceProgressTextCode;
                    yield return ReadyLedState;
                    yield return BusyLedState;
                    yield return BeeperState;
                }
            }
        }
    }
}
