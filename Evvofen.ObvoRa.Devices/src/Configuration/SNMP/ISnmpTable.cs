/*
 * A read-only view of SNMP table rows. The params indexer accepts one or more integers as a row's
 * index parts.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.SNMP
{
    using System.Collections.Generic;

    public interface ISnmpTable<out TEntryType>
        where TEntryType : SnmpTableEntry
    {
        IEnumerable<TEntryType> Rows { get; }
        TEntryType this[params int[] i] { get; }
    }
}
