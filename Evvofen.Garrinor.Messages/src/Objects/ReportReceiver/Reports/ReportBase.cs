/*
 * A full report is the ReportType byte, then Flag as one ASCII byte, then the subclass's data.
 * SetFullReport does not check byte 0. It takes Flag from byte 1, or '\0' for shorter input, and
 * passes everything after byte 1 to SetReportData.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
// ReSharper disable InconsistentNaming

namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports
{
    public abstract class ReportBase
    {
        protected abstract ReportType ReportType { get; }

        public char Flag { get; set; }

        internal byte[] GetFullReport()
        {
            var report = new List<byte> {(byte) ReportType};
            report.AddRange(Encoding.ASCII.GetBytes(new[] {Flag}));
            report.AddRange(GetReportData());
            return report.ToArray(); 
        }

        internal void SetFullReport(byte[] fullReport)
        {
            Flag = fullReport.Length > 1 ? Encoding.ASCII.GetChars(fullReport, 1, 1)[0] : '\0';
            SetReportData(fullReport.Skip(2).ToArray());
        }

        protected abstract IEnumerable<byte> GetReportData();

        protected abstract void SetReportData(IEnumerable<byte> reportData);
    }
}
