using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AcsAnnouncementActivity
{
    /// <summary>
    /// GARRINOR ACS Announcement Activity message format 
    /// </summary>
    public class AcsAnnouncementActivity : ReportBase
    {
        /// <summary>
        /// Describes the structure of the announcement types for raw transmission.  Node: Must have unique metadata in all elements.
        /// </summary>
        public static List<Tuple<AcsAnnouncementTypeDescription, byte>> AnnouncementTypeMappingTable = new List<Tuple<AcsAnnouncementTypeDescription, byte>>()
        {
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.TimeTalkPrerecordedAnnouncement, 6),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.FasManagerPrerecordedAnnouncement, 7),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.TcasPrerecordedAnnouncement, 8),                  
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.TcasLiveAnnouncement, 9),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.NetworkLiveAnnouncement,  11),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.NetworkPlayPrerecordedMessages, 12),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.PdrpMessages, 13),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.RecordPdrpMessages, 14),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.StopPdrpMessages, 15),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.TestAnnouncement, 17),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.TerminalZoneGroups, 21),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.EmergencyZoneGroups, 23),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.MultiAcsSlaveAnnouncement, 26),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.LocalZoneGroups, 27),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.PdrpCombinedZones, 29),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.FasMessages, 30),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.FasSequences, 32),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.EasMessages, 33),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.LiveEmergencyCombinedZoneGroups, 34),
            new Tuple<AcsAnnouncementTypeDescription, byte>(AcsAnnouncementTypeDescription.CombinedZoneGroups, 35)
        };

        /// <summary>
        /// Packs zone numbers into a bitmap where zone n sets bit (n-1)%8 of byte (n-1)/8, so zones
        /// 1, 9 and 10 give two bytes {0x01, 0x03}. Zone numbers are taken as 1-based.
        /// </summary>
        private static byte[] ZonesToZoneBitMapList(List<byte> zones)
        {
            // An empty zone list produces an empty bitmap, so the caller writes a length byte of
            // 0.
            if (zones.Count == 0)
            {
                return new byte[0];
            }

            // Sorting puts the highest zone last, which sets the bitmap length; this reorders the
            // caller's list.
            zones.Sort();

            // The length covers the highest zone, for example zone 17 needs ceil(17/8) = 3 bytes.
            var bitMapLength = (int)Math.Ceiling(zones[zones.Count - 1] / 8d);
            var bitMap = new byte[bitMapLength];

            // Each pass removes the first zone, so the loop ends once every zone has set its bit;
            // duplicate zones set the same bit again.
            while (zones.Count > 0)
            {
                double zoneNumber = zones[0];
                var index = (int)Math.Floor((zoneNumber - 1d) / 8d);

                bitMap[index] = (byte)(bitMap[index] | (Byte)Math.Pow(2d, ((zoneNumber - 1d) % 8d)));                
                zones.RemoveAt(0);
            }

            return bitMap;
        }

        /// <summary>
        /// Reverses the bitmap packing: bit b of byte i reads back as zone i*8 + b + 1, so {0x01,
        /// 0x03} gives zones 1, 9 and 10 in ascending order.
        /// </summary>
        private static IEnumerable<byte> ZoneBitMapListToZones(byte[] zonebitMapList)
        {
            // Sorts a copy and leaves the array as it was, so the scan below uses the received
            // byte order.
            zonebitMapList.ToList().Sort();

            var zones = new List<byte>();

            for (int byteIndex = 0; byteIndex < zonebitMapList.Length; byteIndex++)
            {
                for (int bitIndex = 0; bitIndex < 8; bitIndex++)
                {
                    if ((zonebitMapList[byteIndex] & (int)Math.Pow(2d, bitIndex)) > 0)
                    {
                        zones.Add((byte) ((byteIndex * 8) + bitIndex + 1));
                    }
                }                
            }

            return zones;
        }

        /// <summary>
        /// Wire layout: ID(2), type(1), state(1), mic(2), PDRP message(1), priority(1), bus(1),
        /// entry code(2), zone group(2), bitmap length(1), bitmap. This fixes the offsets read back
        /// in SetReportData.
        /// </summary>
        protected override IEnumerable<byte> GetReportData()
        {
            var results = new List<byte>();
            results.AddRange(BitConverter.GetBytes(AnnouncementID));
            // A type that is not in the mapping table is sent as 0.
            var announcementType = AnnouncementTypeMappingTable.FirstOrDefault(a => a.Item1 == AnnouncementType);
            results.Add(announcementType?.Item2 ?? (byte) 0);
            results.Add(AnnouncementStateCode);
            results.AddRange(BitConverter.GetBytes(MicNumber));
            results.Add(PdrpMessageNumber);
            results.Add(AnnouncementPriority);
            results.Add(AudioBusUsed);
            results.AddRange(BitConverter.GetBytes(EntryCodeUsed));
            
            results.AddRange(BitConverter.GetBytes(ZoneGroupNumber));
            // A null Zones is sent as an empty bitmap. The list copy keeps the sort inside
            // ZonesToZoneBitMapList from reaching the caller's collection.
            var zoneBitmaps = ZonesToZoneBitMapList((Zones ?? new byte[0]).ToList());
            // The length is one byte, so the bitmap can cover at most 255 bytes of zones.
            results.Add((byte)zoneBitmaps.Length);
            results.AddRange(zoneBitmaps);

            return results.ToArray();
        }

        /// <summary>
        /// Offsets here match GetReportData. Byte 13 is the bitmap length and is skipped, and every
        /// byte from 14 onward is read as bitmap.
        /// </summary>
        protected override void SetReportData(IEnumerable<byte> reportData)
        {
            var reportArray = reportData.ToArray();
            AnnouncementID = BitConverter.ToUInt16(reportArray, 0);
            // A raw type code that is not in the table falls back to
            // TimeTalkPrerecordedAnnouncement, so an unknown code cannot be told apart from code 6
            // once it has been read.
            var announcementType = AnnouncementTypeMappingTable.FirstOrDefault(a => a.Item2 == reportArray[2]);
            AnnouncementType = announcementType?.Item1 ?? AcsAnnouncementTypeDescription.TimeTalkPrerecordedAnnouncement;
            AnnouncementStateCode = reportArray[3];
            MicNumber = BitConverter.ToUInt16(reportArray, 4);
            PdrpMessageNumber = reportArray[6];
            AnnouncementPriority = reportArray[7];
            AudioBusUsed = reportArray[8];
            EntryCodeUsed = BitConverter.ToUInt16(reportArray, 9);

            ZoneGroupNumber = BitConverter.ToUInt16(reportArray, 11);
            Zones = ZoneBitMapListToZones(reportArray.Skip(14).ToArray());
        }

        protected override ReportType ReportType
        {
            get { return ReportType.AcsAnnouncementActivity; }
        }

        /// <summary>
        /// Number controller for the ACS
        /// </summary>
        public byte AcsNumber
        {
            // AcsNumber is the base Flag character seen as its ASCII byte.
            get { return Encoding.ASCII.GetBytes(new []{Flag})[0]; }
            set { Flag = Encoding.ASCII.GetChars(new[] {value})[0]; }
        }

        /// <summary>
        /// Unique identifying code for this announcement for the duration of the announcement
        /// </summary>
        public ushort AnnouncementID { get; set; }

        /// <summary>
        /// The type of announcement which is in progress
        /// </summary>
        public AcsAnnouncementTypeDescription AnnouncementType { get; set; }

        /// <summary>
        /// A human readable description of the state based on the AnnouncementType and the Annoucement State code
        /// </summary>
        public string AnnouncementState
        {
            // The same state code means different things depending on the announcement type, so
            // the type picks the enum it is cast to. A code with no enum member prints as its
            // number.
            get
            {
                switch (AnnouncementType)
                {
                    case AcsAnnouncementTypeDescription.FasManagerPrerecordedAnnouncement:
                    case AcsAnnouncementTypeDescription.TcasPrerecordedAnnouncement:
                    case AcsAnnouncementTypeDescription.NetworkPlayPrerecordedMessages:
                    case AcsAnnouncementTypeDescription.PdrpMessages:
                    case AcsAnnouncementTypeDescription.PdrpCombinedZones:
                    case AcsAnnouncementTypeDescription.FasMessages:
                    case AcsAnnouncementTypeDescription.FasSequences:
                    case AcsAnnouncementTypeDescription.EasMessages:
                        return ((AcsPlayRecordedStateDescription)AnnouncementStateCode).ToString();
                    case AcsAnnouncementTypeDescription.TimeTalkPrerecordedAnnouncement:
                    case AcsAnnouncementTypeDescription.TcasLiveAnnouncement:
                    case AcsAnnouncementTypeDescription.NetworkLiveAnnouncement:
                    case AcsAnnouncementTypeDescription.TestAnnouncement:
                    case AcsAnnouncementTypeDescription.EmergencyZoneGroups:
                    case AcsAnnouncementTypeDescription.LiveEmergencyCombinedZoneGroups:
                        return ((AcsLiveStateDescription)AnnouncementStateCode).ToString();                        
                    case AcsAnnouncementTypeDescription.TerminalZoneGroups:
                    case AcsAnnouncementTypeDescription.LocalZoneGroups:
                    case AcsAnnouncementTypeDescription.CombinedZoneGroups:
                        return ((AcsStateDescription)AnnouncementStateCode).ToString();
                    case AcsAnnouncementTypeDescription.MultiAcsSlaveAnnouncement:
                        return ((MultiAcsSlaveStateDescription)AnnouncementStateCode).ToString();
                    case AcsAnnouncementTypeDescription.RecordPdrpMessages:
                        return ((AcsRecordPermanentMessageStateDescription)AnnouncementStateCode).ToString();
                    default:
                        return "Unknown";
                }
            }
        }

        /// <summary>
        /// Raw code from the EVVOFEN device to describe the current State
        /// </summary>
        public byte AnnouncementStateCode { get; set; }

        /// <summary>
        /// Microphone number in use by the ACS if <see cref="AnnouncementType"/> represents <see cref="AcsAnnouncementTypeDescription.TimeTalkPrerecordedAnnouncement"/> or
        /// <see cref="AcsAnnouncementTypeDescription.TcasLiveAnnouncement"/>.  Otherwise, this field will be <code>0</code>
        /// </summary>
        public ushort MicNumber { get; set; }

        /// <summary>
        /// Permanent message number in use for the announcemetn if the <see cref="AnnouncementType"/> reports <see cref="AcsAnnouncementTypeDescription.PdrpMessages"/>.  Otherwise
        /// this field will be <code>0</code>
        /// </summary>
        public byte PdrpMessageNumber { get; set; }

        /// <summary>
        /// Priority of the announcement for audio or emergency purposes.  Otherwise, this field will be <code>0</code>.
        /// </summary>
        public byte AnnouncementPriority { get; set; }

        /// <summary>
        /// Which audio bus is in use by the ACS system.  Otherwise, this field will be <code>0</code>
        /// </summary>
        public byte AudioBusUsed { get; set; }

        /// <summary>
        /// Entry code in use by the ACS system or <code>0</code> if no entry code is in use.
        /// </summary>
        public ushort EntryCodeUsed { get; set; }

        /// <summary>
        /// Zone groups used by the ACS system
        /// </summary>
        public ushort ZoneGroupNumber { get; set; }

        /// <summary>
        /// ACS zones in use by the ACS system
        /// </summary>
        public IEnumerable<byte> Zones { get; set; }
    }
}
