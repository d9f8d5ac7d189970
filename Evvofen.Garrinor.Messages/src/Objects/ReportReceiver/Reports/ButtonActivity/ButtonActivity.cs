/*
 * Builds a button press or release report: GetReportData writes ButtonID and then the two DeviceID
 * bytes, and SetReportData reads them back from the same offsets. Action is stored through the
 * Flag character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.ButtonActivity
{
    public class ButtonActivity: ReportBase
    {
        protected override ReportType ReportType => ReportType.ButtonActivity;

        /// <summary>
        /// Every flag other than 'P', including '\0', reads back as Release.
        /// </summary>
        public ButtonAction Action { get { return Flag != 'P' ? ButtonAction.Release : ButtonAction.Press; } set { Flag = value == ButtonAction.Press ? 'P' : 'R'; } }

        public byte ButtonID { get; set; }

        public ushort DeviceID { get; set; }
        
        protected override IEnumerable<byte> GetReportData()
        { 
            var data = new List<byte> { ButtonID};
            // BitConverter writes in machine byte order, little-endian on common platforms, so
            // DeviceID 0x0102 adds 0x02 then 0x01.
            data.AddRange(BitConverter.GetBytes(DeviceID));
            return data;
        }

        protected override void SetReportData(IEnumerable<byte> reportData)
        {
            // DeviceID needs three bytes; with fewer it keeps its earlier value.
            var repList = reportData as IList<byte> ?? reportData.ToList();
            // Empty data leaves ButtonID unchanged.
            if (repList.Count > 0)
            { ButtonID = repList.First(); }
            if (repList.Count >= 3)
            { DeviceID = BitConverter.ToUInt16(repList.ToArray(), 1); }
        }
    }
}
