/*
 * Sends a connection action with a variable list of input/output pairs and returns the pairs the
 * device reports back. The pair count differs per call, so ExecuteAsync clears and rebuilds both
 * parameter lists on the instance each time, and overlapping calls on one instance would overwrite
 * each other's layout. InterpretResponse reads a count followed by that many pairs.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ConnectMultiple : I24Method<List<ConnectMultipleRecord>>
    {
        /// <summary>
        /// Values run from None = 0 to Set1To1 = 6 and are sent as one byte.
        /// </summary>
        public enum ConnectionActions : byte
        {
            None,
            Disconnect,
            Connect,
            ConnectNew,
            ClearAll,
            SetAll,
            Set1To1
        }

        public async Task<List<ConnectMultipleRecord>> ExecuteAsync(ConnectionActions action, ILookup<UBYTE, UBYTE> connections)
        {
            var p = new List<I24DataType>();

            this.SendTypeList.Clear();
            this.ReplyTypeList.Clear();

            addSendParameter("Action", UBYTE.TypeID);
            p.Add((UBYTE)(byte)action);

            addSendParameter("NumberofConnections", UWORD.TypeID);
            // This sends the number of input/output pairs, not the number of keys (inputs). An
            // input with two outputs counts twice here, matching the two pairs added below.
            p.Add((UWORD)(ushort)connections.Sum(g => g.Count()));

            // i numbers pairs across all keys, so the labels stay unique when one input has
            // several outputs.
            int i = 0;
            addReplyParameter("Numberofconnections", UWORD.TypeID);
            // Example: inputs 1 to {2, 3} and 4 to {5} send the action, a count of 3, then 1, 2,
            // 1, 3, 4, 5; an empty lookup sends only the action and a count of 0.
            foreach (var lookup in connections)
            {
                foreach (var value in lookup)
                {
                    addSendParameter($"Connection {i} Input", UBYTE.TypeID);
                    p.Add(lookup.Key);

                    addSendParameter($"Connection {i} Output", UBYTE.TypeID);
                    p.Add(value);

                    addReplyParameter($"Connection {i} Input", UBYTE.TypeID);
                    addReplyParameter($"Connection {i} Output", UBYTE.TypeID);
                    ++i;
                }
            }

            return await base.ExecuteAsync(p.ToArray());
        }

        protected override List<ConnectMultipleRecord> InterpretResponse(i24Message response)
        {
            UWORD count = (UWORD)response.Parameters[0];

            List<ConnectMultipleRecord> records = new List<ConnectMultipleRecord>();

            // The loop runs to the count the device reports, with pair i at indexes 2i+1 and 2i+2,
            // so pair 1 reads parameters 3 and 4.
            for (int i = 0; i < count.Value; i++)
            {
                records.Add(new ConnectMultipleRecord((UBYTE)response.Parameters[i * 2 + 1], (UBYTE)response.Parameters[i * 2 + 2]));
            }

            return records;
        }
    }

    public class ConnectMultipleRecord
    {
        public ConnectMultipleRecord(UBYTE inputNumber, UBYTE outputNumber)
        {
            this.InputNumber = inputNumber;
            this.OutputNumber = outputNumber;
        }

        public UBYTE InputNumber { get; }
        public UBYTE OutputNumber { get; }
    }
}
