/*
 * Wraps a report of any ReportBase type in object 0x4200, message 0x1, with NoResponse. The
 * payload is one length byte followed by the report's full bytes, or just 0 when Report is null.
 * SetFields drops the length byte unchecked and passes the rest on.
 */
using System.Collections.Generic;
using System.Linq;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports;

namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver
{
    public sealed class ReportMessage<TReportType> : GarrinorMessageBase<NoResponse> where TReportType: ReportBase, new()
    {
        public override ushort ObjectID => 0x4200;

        public override ushort MessageID => 0x1; 

        public TReportType Report { get; set; } = new TReportType();

        public override byte[] GetFields()
        {
            var report = Report?.GetFullReport();
            var fields = new List<byte> {(byte) (Report != null ? report.Length : 0)};
            if (Report != null)
            { fields.AddRange(report); }

            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        { Report.SetFullReport(fields.Skip(1).ToArray()); }
    }
}
