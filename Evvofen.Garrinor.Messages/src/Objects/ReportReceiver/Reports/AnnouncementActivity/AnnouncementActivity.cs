/*
 * Encodes and decodes the data of an announcement activity report. The order is: type, a byte
 * combining the emergency flag and announcement ID, source, message number, class, audio bus, a
 * zone byte, then the zones. SetReportData reads the zones as plain numbers, or, when bit 7 of the
 * zone byte is set, as a bitmap expanded by ZoneBitMapListToZones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AnnouncementActivity
{
    public class AnnouncementActivity: ReportBase
    {
        protected override ReportType ReportType => ReportType.AnnouncementActivity;

        public AnnouncementType AnnouncementType { get; set; }

        public bool IsEmergency { get; set; }

        public byte AnnouncementID { get; set; }

        public byte SourceID { get; set; }

        public byte MessageNumber { get; set; }

        public byte AnnouncementClass { get; set; }

        public byte AudioBusUsed { get; set; }

        public IEnumerable<byte> Zones { get; set; }

        protected override IEnumerable<byte> GetReportData()
        {
            // Bit 0 holds IsEmergency and the announcement ID is shifted up by two, matching
            // how SetReportData reads those upper bits back as AnnouncementID.
            byte severityLevel = (byte)((IsEmergency ? 0x1 : 0x0) + (AnnouncementID << 2));
            // With IsEmergency set and ID 5, the second byte is 1 + 20 = 21, which reads back as
            // 21>>2 = 5. IDs above 63 lose their high bits in the byte cast.
            var data = new List<byte>
            {
                (byte) AnnouncementType,
                severityLevel,
                SourceID,
                MessageNumber,
                AnnouncementClass,
                AudioBusUsed,
                (byte)Zones.Count()
            };

            data.AddRange(Zones);

            return data;
        }

        private static IEnumerable<byte> ZoneBitMapListToZones(byte[] zonebitMapList)
        {
            zonebitMapList.ToList().Sort(); //sort thought looks like not required.

            var zones = new List<byte>();

            // Bit j of byte i is zone i*8+j+1. So 0x03 in the first byte gives zones 1 and 2, and
            // 0x80 in the second byte gives zone 16. Zones come out in ascending order.
            for (int i = 0; i < zonebitMapList.Length; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if ((zonebitMapList[i] & (int)Math.Pow(2, j)) > 0)
                    { zones.Add((byte)((i * 8) + j + 1)); }
                }
            }

            return zones;
        }

        protected override void SetReportData(IEnumerable<byte> reportData)
        {
            var fields = reportData.ToArray(); 
            // With fewer than 7 bytes, only Zones is reset, to an empty list, and the other
            // properties keep their values. Exactly 7 bytes yields no zones.
            if (fields.Length < 7)
            {
                Zones = new List<byte>();
                return;
            }
            var idx = 0;
            AnnouncementType = (AnnouncementType) fields[idx++];
            // Either of the low two bits counts as emergency, while GetReportData sets only bit 0.
            IsEmergency = (fields[idx] & 3) > 0;
            AnnouncementID = (byte)((fields[idx++]) >> 2);
            SourceID = (fields[idx++]);
            MessageNumber = fields[idx++];
            AnnouncementClass = fields[idx++];
            AudioBusUsed = fields[idx++];
            Zones = new List<byte>();

            // Bit 7 of the zone byte marks a bitmap; the bitmap, like a plain list, starts at idx,
            // right after the count.
            var bitmapZones = (fields[idx++] & 0x80) > 0;
            // In the plain case the count's value is not used, and every byte after it is taken as
            // a zone number.
            Zones = bitmapZones ? ZoneBitMapListToZones(fields.Skip(idx).ToArray()): fields.Skip(idx);
        }
    }
}
