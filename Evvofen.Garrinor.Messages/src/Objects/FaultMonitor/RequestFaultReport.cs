using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.FaultMonitor
{
    /// <summary>
    /// User requested fault status response
    /// </summary>
    public sealed class RequestFaultStatusResponse : ResponseBase
    {
        /// <summary>
        /// The number of GARRINOR time bytes per report 
        /// </summary>
        public int ReportLength { get; set; }=2;

        /// <summary>
        /// Zone faults/disables reported by the EVVOFEN device
        /// </summary>
        public List<FaultRecord> FaultList { get; set; }

        /// <summary>
        /// Number of reports the device itself is reporting.
        /// </summary>
        public ushort ReportCount { get; set; }

        /// <summary>
        /// One fault entry, two bytes long, or three when the response uses the extended length.
        /// </summary>
        public class FaultRecord
        {
            public FaultRecord(byte faultType, byte faultNumber)
            {
                FaultType = faultType;
                FaultNumber = faultNumber;
            }
            public byte FaultType { get;}
            public byte FaultNumber { get;  }
            public byte? Optional { get; set; }
        }

        public override ushort ObjectID
        {
            get { return 0x3000; } // 12288
        }

        public override ushort MessageID
        {
            get { return 0x8002; } // 32770
        }

        /// <summary>
        /// Layout: base fields, then the count(2) with bit 15 marking 3-byte records, then the
        /// records. For example, 5 records of 3 bytes send a count of 0x8005.
        /// </summary>
        public override byte[] GetFields()
        {
            var results = new List<byte>();
            results.AddRange(base.GetFields());
            var hasOverflow = ReportLength == 3;
            // this is funky, but the high bit of this uint16 will be set if this uses 3 bytes per field instead of 2
            // so we mask it
            results.AddRange(BitConverter.GetBytes(hasOverflow ? (UInt16)(ReportCount | 0x8000) : ReportCount));

            foreach (var fault in FaultList)
            {
                results.Add(fault.FaultType);
                results.Add(fault.FaultNumber);
                if (ReportLength == 3)
                {
                    // A missing Optional is sent as 0 so that every record stays 3 bytes.
                    results.Add(fault.Optional ?? 0);
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Assumes the base part takes byte 0, so the count is at bytes 1–2 and the records start
        /// at byte 3.
        /// </summary>
        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            var numFieldsWOverflowDetection = BitConverter.ToUInt16(fields, 1);
            // this is funky, but the high bit of this uint16 will be set if this uses 3 bytes per field instead of 2
            ReportLength = (numFieldsWOverflowDetection & 0x8000) == 0x8000 ? 3 : 2;

            // The count is kept as reported, while the list is built from however many bytes
            // follow.
            ReportCount = (ushort)(numFieldsWOverflowDetection & 0x7FFF);

            FaultList = new List<FaultRecord>();
            for (var i=3; i < fields.Length; i += ReportLength)
            {
                var faultType = fields[i];
                var faultNumber = fields[i+1];
                var record = new FaultRecord(faultType, faultNumber);
                if (ReportLength == 3)
                {
                    record.Optional = fields[i + 2];
                }
               
                FaultList.Add(record);
            }
        }
    }

    /// <summary>
    /// Request the current fault report from the EVVOFEN device.
    /// </summary>
    public sealed class RequestFaultStatus : EmptyGarrinorMessageBase<RequestFaultStatusResponse>
    {
        public override ushort ObjectID
        {
            get { return 0x3000; } // 12288
        }

        public override ushort MessageID
        {
            get { return 2; }
        }
    }

    /// <summary>
    /// User Initialize command for the Fault monitor
    /// </summary>
    public sealed class Initialize : EmptyGarrinorMessageBase<GenericResponse>
    {
        public override ushort ObjectID
        {
            get { return 0x3000; } // 12288
        }

        public override ushort MessageID
        {
            get { return 1; }
        }
    }
}
