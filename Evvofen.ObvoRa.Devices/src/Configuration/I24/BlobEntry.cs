/*
 * Decodes a fixed-layout record into its typed members; BlobTable builds one entry per record and
 * passes it that record's bytes.
 */
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor.I24.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public abstract class BlobEntry
    {
        public abstract IEnumerable<I24DataType> Members { get; }

        public I24DataType this[int index] => Members.ElementAt(index);

        /// <summary>
        /// Copies consecutive slices into each member's existing Data array, in Members order. For
        /// example, members of length 2 and 4 take bytes 0-1 and 2-5. The input must be at least as
        /// long as all members together.
        /// </summary>
        public void FromBytes(byte[] bytes)
        {
            var index = 0;
            var member = 0;

            while (index < Members.Count())
            {
                Array.Copy(bytes, member, this[index].Data, 0, this[index].Data.Length);
                member += this[index++].Data.Length;
            }
        }
    }
}
