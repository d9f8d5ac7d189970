/*
 * Models a report whose Flag character marks a fault or a clear, with report data made of a fault
 * type byte, an item number byte and an optional third byte. GetReportData and SetReportData are
 * the ReportBase overrides that write and read those bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.FaultReport
{
    /// <summary>
    /// GARRINOR Fault type report
    /// </summary>
    public class FaultReport : ReportBase
    {
        public FaultAction Action
        {
            // Any flag other than 'F' reads as Clear, and setting anything other than Fault writes
            // 'C'.
            get { return Flag == 'F' ? FaultAction.Fault : FaultAction.Clear; }
            set { Flag = (value == FaultAction.Fault) ? 'F' : 'C'; }
        }

        /// <summary>
        /// Type of fault that was indicated.
        /// </summary>
        public byte FaultType { get; set; }

        /// <summary>
        /// Number ID of the fault indicated by the FaultType.
        /// </summary>
        public byte ItemNumber { get; set; }
        /// <summary>
        /// Written only when it has a value, and read only when the data has more than two bytes.
        /// </summary>
        public byte? Optional { get; set; }

        protected override ReportType ReportType
        {
            get { return ReportType.Faults; }
        }

        protected override IEnumerable<byte> GetReportData()
        {
            var results = new List<byte> {FaultType, ItemNumber};
            if (Optional != null)
            {
                results.Add(Optional.Value);
            }

            return results;
        }

        protected override void SetReportData(IEnumerable<byte> reportData)
        {
            // An existing IList is used directly instead of being copied; fewer than 2 bytes
            // throws on indexing.
            var reportArray = (reportData as IList<byte> ?? reportData.ToList());
            FaultType = reportArray[0];
            ItemNumber = reportArray[1];
            // With only two bytes, Optional keeps whatever value it already had.
            if (reportArray.Count > 2)
            {
                Optional = reportArray[2];
            }
        }
    }
}
