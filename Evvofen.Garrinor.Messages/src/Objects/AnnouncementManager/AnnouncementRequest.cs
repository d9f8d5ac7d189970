/*
 * Builds and parses the byte payload of an announcement request, object 0x1000 message 1, whose
 * reply is AnnouncementRequestResponse. GetFields turns the properties into wire values (the
 * repeat-interval byte, the source or language byte, and the take, tone or SMS list ID). It then
 * hands them to BuildZonesFields when Zones has entries, otherwise to BuildZoneMapsFields.
 * SetFields walks the same layout with a cursor and fills the properties back. Zones travel as a
 * bitmap made by ZonesToZoneBitMapList and read back by ZoneBitMapListToZones. SendToZones and
 * SendToZoneMaps build a similar payload straight from their arguments and send it through
 * GarriNorServiceTalker with retries.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Evvofen.Garrinor;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class AnnouncementRequest : GarrinorMessageBase<AnnouncementRequestResponse>
    {
        /// <summary>
        /// Wire value of the first payload byte. GetFields and SetFields branch on it for the
        /// interval encoding, the third byte, the ID slot, and whether visual text or visual takes
        /// follow the audio takes.
        /// </summary>
        public enum AnnouncementType : byte
        {
            Live = 0x01,
            LiveOrDelayed = 0x02,
            Delayed = 0x03,
            Prerecorded = 0x04,
            Record = 0x05,
            TimeTalker = 0x06,
            AasManager = 0x07,
            TcasPrerecorded = 0x08,
            TcasLive = 0x09,
            Intercom = 0x0A,
            Monitor = 0x0B,
            Mute = 0x0C,
            Tts = 0x0D,
            Sms = 0x0E
        }

        public enum AudioVisualIndicator : byte
        {
            Audio = 0x01,
            Visual = 0x02,
            Both = 0x03
        }

        public AnnouncementRequest.AnnouncementType TypeOfAnnouncement { get; set; }

        public byte AnnouncementClass { get; set; }

        public byte SourceID { get; set; }

        /// <summary>
        /// Sent in place of SourceID only for Tts announcements; SetFields fills one of the two,
        /// never both.
        /// </summary>
        public byte LanguageID { get; set; }

        /// <summary>
        /// Global zone numbers starting at 1. When non-empty, GetFields sends them as a bitmap and
        /// ignores ZoneMaps; SetFields sets exactly one of Zones and ZoneMaps and nulls the other.
        /// </summary>
        public IEnumerable<ushort> Zones { get; set; }

        public IEnumerable<ushort> ZoneMaps { get; set; }

        public byte PlayCount { get; set; }

        public TimeSpan RepeatInterval { get; set; }

        public AudioVisualIndicator AvIndicator { get; set; }

        public ushort AudioLeadInTake { get; set; }

        public ushort VisualLeadInTake { get; set; }

        /// <summary>
        /// Fills the two-byte ID slot for every type except Intercom, Monitor and Sms, which put
        /// ToneID or SmsListID in that slot.
        /// </summary>
        public ushort RecordedTakeID { get; set; }

        public ushort ToneID { get; set; }

        public ushort SmsListID { get; set; }

        public IEnumerable<ushort> AudioTakes { get; set; }

        public IEnumerable<ushort> VisualTakes { get; set; }

        /// <summary>
        /// UTF-8 view over VisualTextBytes: null bytes read as an empty string, and assigning null
        /// stores an empty array.
        /// </summary>
        public string VisualText
        {
            get
            {
                if (this.VisualTextBytes == null)
                {
                    return string.Empty;
                }

                return Encoding.UTF8.GetString(this.VisualTextBytes);
            }

            set
            {
                this.VisualTextBytes = value == null ? new byte[0] : Encoding.UTF8.GetBytes(value);
            }
        }

        public byte[] VisualTextBytes { get; set; }

        /// <summary>
        /// Builds a zone-bitmap payload from the arguments, with repeatPeriodOrInterval already
        /// encoded by the caller, sends it to ip through the shared service talker and returns its
        /// reply. It always writes a visual-take count and never visual text. zones needs at least
        /// one entry because the bitmap size comes from the largest zone.
        /// </summary>
        public static ResponseMessage SendToZones(string ip, AnnouncementRequest.AnnouncementType announcementType, byte announcementClass, byte sourceID, IEnumerable<ushort> zones, byte playCount, byte repeatPeriodOrInterval, AnnouncementRequest.AudioVisualIndicator avindicator, ushort audioLeadinTake, ushort visualLeadinTake, ushort recordedTakeID, Collection<ushort> audioTakes, Collection<ushort> visualTakes, object synchContext)
        {
            List<byte> list = new List<byte>();
            list.Add((byte)announcementType);
            list.Add(announcementClass);
            list.Add(sourceID);
            var zonestash = ZonesToZoneBitMapList(zones.ToList());
            // The header byte keeps only seven bits for the bitmap length, so at most 127 bytes,
            // that is zones up to 1016, fit.
            if (zonestash.Length > 0b01111111)
            {
                throw new Exception("Zone Number is too high, must be less than 1017");
            }

            // Bit 7 flags the bitmap form for SetFields; for example a 2-byte bitmap gives 0x82.
            list.Add((byte)(zonestash.Length | 0b10000000));
            list.AddRange(zonestash);

            list.Add(playCount);
            list.Add(repeatPeriodOrInterval);

            list.Add((byte)avindicator);
            // Two-byte values use BitConverter, so they go out in the machine's byte order, the
            // same order SetFields reads them in.
            list.AddRange(BitConverter.GetBytes(audioLeadinTake));
            list.AddRange(BitConverter.GetBytes(visualLeadinTake));
            list.AddRange(BitConverter.GetBytes(recordedTakeID));
            list.AddRange(BitConverter.GetBytes((ushort)audioTakes.Count));
            foreach (ushort take in audioTakes)
            {
                list.AddRange(BitConverter.GetBytes(take));
            }

            list.AddRange(BitConverter.GetBytes((ushort)visualTakes.Count));
            foreach (ushort take in visualTakes)
            {
                list.AddRange(BitConverter.GetBytes(take));
            }

            return GarriNorServiceTalker.Instance.SendMessageWithRetries(
                ip,
                0x1000,
                1,
                list.ToArray(),
                synchContext);
        }

        /// <summary>
        /// Like SendToZones but with 8-bit zone map numbers: one count byte, then one byte per map.
        /// SetFields reads this as the plain map form only while the count keeps bits 7 and 6
        /// clear, that is below 64.
        /// </summary>
        public static ResponseMessage SendToZoneMaps(string ip, AnnouncementRequest.AnnouncementType announcementType, byte announcementClass, byte sourceID, Collection<byte> zoneMaps, byte playCount, byte repeatPeriodOrInterval, AnnouncementRequest.AudioVisualIndicator avindicator, ushort audioLeadinTake, ushort visualLeadinTake, ushort recordedTakeID, Collection<ushort> audioTakes, Collection<ushort> visualTakes, object synchContext)
        {
            var fields = new List<byte>();
            fields.Add((byte)announcementType);
            fields.Add(announcementClass);
            fields.Add(sourceID);

            fields.Add((byte)zoneMaps.Count);

            fields.AddRange(zoneMaps);

            fields.Add(playCount);

            fields.Add(repeatPeriodOrInterval);

            fields.Add((byte)avindicator);

            fields.AddRange(BitConverter.GetBytes(audioLeadinTake));

            fields.AddRange(BitConverter.GetBytes(visualLeadinTake));

            fields.AddRange(BitConverter.GetBytes(recordedTakeID));

            fields.AddRange(BitConverter.GetBytes((ushort)audioTakes.Count));

            foreach (var take in audioTakes)
            {
                fields.AddRange(BitConverter.GetBytes(take));
            }

            fields.AddRange(BitConverter.GetBytes((ushort)visualTakes.Count));

            foreach (var take in visualTakes)
            {
                fields.AddRange(BitConverter.GetBytes(take));
            }

            return GarriNorServiceTalker.Instance.SendMessageWithRetries(
                ip,
                0x1000,
                1,
                fields.ToArray(),
                synchContext);
        }


        /// <summary>
        /// Serializes the properties; the substitutions below let one builder call serve every
        /// announcement type.
        /// </summary>
        public override byte[] GetFields()
        {
            byte sid = SourceID;

            ushort toneOrSmsId = RecordedTakeID;
            byte intervalOrPeriod = 0;
            // Intercom and Monitor send the interval as raw seconds in one byte, with no flag bit.
            if (TypeOfAnnouncement == AnnouncementType.Intercom || TypeOfAnnouncement == AnnouncementType.Monitor)
            {
                intervalOrPeriod = (byte)RepeatInterval.TotalSeconds;
            }
            else
            {
                // Zero, including any interval under one second, is sent as 0, which SetFields
                // decodes as zero minutes.
                if ((int)RepeatInterval.TotalSeconds == 0)
                {
                    intervalOrPeriod = 0;
                }
                else
                {
                    // Bit 7 marks seconds, so up to 127 seconds travel exactly and longer
                    // intervals fall back to whole minutes. Example: 30 s gives 30|0x80 = 0x9E; 5
                    // min = 300 s exceeds 127 and gives 0x05, which SetFields reads back as 5
                    // minutes.
                    intervalOrPeriod = (ushort)RepeatInterval.TotalSeconds <= 127 ? (byte)(((byte)RepeatInterval.TotalSeconds) | 0b10000000) : (byte)RepeatInterval.TotalMinutes;
                }              
            }

            

            if (TypeOfAnnouncement == AnnouncementType.Tts)
            {
                sid = LanguageID;
            }

            // The two-byte slot after the lead-in takes holds the tone ID for Intercom and
            // Monitor, the SMS list ID for Sms, and RecordedTakeID otherwise. SetFields uses the
            // same mapping.
            if (TypeOfAnnouncement == AnnouncementType.Monitor || TypeOfAnnouncement == AnnouncementType.Intercom)
            {
                toneOrSmsId = ToneID;
            }
            else
            {
                if (TypeOfAnnouncement == AnnouncementType.Sms)
                {
                    toneOrSmsId = SmsListID;
                }
            }

            // Zones wins whenever it has entries; otherwise ZoneMaps is sent, and a null ZoneMaps
            // becomes an empty list in the builder.
            if (this.Zones!=null && Zones.Any() ) {
	            return BuildZonesFields(
	                        TypeOfAnnouncement,
	                        AnnouncementClass,
	                        sid,
	                        Zones,
	                        PlayCount,
	                        intervalOrPeriod,
	                        AvIndicator,
	                        AudioLeadInTake,
	                        VisualLeadInTake,
	                        toneOrSmsId,
	                        AudioTakes,
	                        VisualTakes,
	                        VisualTextBytes).ToArray();
            } 
			else 
			{
				return BuildZoneMapsFields(
	                        TypeOfAnnouncement,
	                        AnnouncementClass,
	                        sid,
	                        ZoneMaps,
	                        PlayCount,
	                        intervalOrPeriod,
	                        AvIndicator,
	                        AudioLeadInTake,
	                        VisualLeadInTake,
	                        toneOrSmsId,
	                        AudioTakes,
	                        VisualTakes,
	                        VisualTextBytes).ToArray();
			}
        }

        /// <summary>
        /// Parses a payload laid out as GetFields writes it, advancing cursor through each field in
        /// order. Each offset depends on every earlier variable-length part, so the steps can't be
        /// reordered. A payload shorter than its own counts claim throws from indexing or
        /// BitConverter.
        /// </summary>
        public override void SetFields(byte[] fields)
        {
            var cursor = 0;
            TypeOfAnnouncement = (AnnouncementType)fields[cursor++];
            AnnouncementClass = fields[cursor++];
            if (TypeOfAnnouncement == AnnouncementType.Tts)
            {
                LanguageID = fields[cursor++];
            }
            else
            {
                SourceID = fields[cursor++];
            }
            // The zone header byte picks the form. Bit 7 set means a bitmap whose length is the
            // low 7 bits; bit 6 set means 16-bit zone maps counted in the low 6 bits; neither
            // means 8-bit zone maps counted by the whole byte.
            if ((fields[cursor] & 0b10000000) > 0)
            {
                var stashlen = fields[cursor++] & 0b01111111;
                Zones = ZoneBitMapListToZones(fields.Skip(cursor).Take(stashlen).ToArray());
                this.ZoneMaps = null;
                cursor += stashlen;
            }
            else if ((fields[cursor] & 0b01000000) > 0)
            {
            	var len = fields[cursor++] & 0b00111111;
            	var zones = new List<ushort>();
            	for (int i = 0; i < len; i++)
            	{
            		zones.Add(BitConverter.ToUInt16(fields, cursor));
            		cursor += 2;
            	}
            	this.ZoneMaps = zones;
            	this.Zones = null;
            }
            else
            {
            	var len = fields[cursor++];
            	var zoneMaps = new List<ushort>();
            	for (int i = 0; i < len; i++)
            	{
            		zoneMaps.Add(fields[cursor++]);
            	}
            	this.ZoneMaps = zoneMaps;
            	this.Zones = null;
            }

            PlayCount = fields[cursor++];
            if (TypeOfAnnouncement == AnnouncementType.Intercom || TypeOfAnnouncement == AnnouncementType.Monitor)
            {
                RepeatInterval = TimeSpan.FromSeconds(fields[cursor++]);
            }
            else
            {
                // Mirrors the GetFields interval byte: 0x9E reads as 30 seconds and 0x05 as 5
                // minutes.
                RepeatInterval = (fields[cursor] & 0b10000000) != 0 ? TimeSpan.FromSeconds(fields[cursor++] & 0b01111111) : TimeSpan.FromMinutes(fields[cursor++]);
            }

            AvIndicator = (AudioVisualIndicator)fields[cursor++];

            AudioLeadInTake = BitConverter.ToUInt16(fields, cursor);
            cursor += 2;
            VisualLeadInTake = BitConverter.ToUInt16(fields, cursor);
            cursor += 2;

            switch (TypeOfAnnouncement)
            {
                case AnnouncementType.Monitor:
                case AnnouncementType.Intercom:
                  	ToneID = BitConverter.ToUInt16(fields, cursor);
                    cursor+= 2;
                    break;
                case AnnouncementType.Sms:
                	SmsListID = BitConverter.ToUInt16(fields, cursor);
                    cursor+= 2;
                    break;
                default:
                    RecordedTakeID = BitConverter.ToUInt16(fields, cursor);
                    cursor += 2;
                    break;
            }

            var audioTakeCount = BitConverter.ToUInt16(fields, cursor);
            cursor += 2;
            var ats = new List<ushort>();
            for (int i = 0; i < audioTakeCount; i++)
            {
                ats.Add(BitConverter.ToUInt16(fields, cursor));
                cursor += 2;
            }

            AudioTakes = ats;

            // These types carry a two-byte length and that many visual text bytes after the audio
            // takes; the rest carry a visual-take count and takes. The builders instead choose by
            // what is present (takes, then text, else a zero count), and either branch reads a
            // zero count as empty.
            switch (TypeOfAnnouncement)
            {
                case AnnouncementType.Sms:
                case AnnouncementType.Live:
                case AnnouncementType.LiveOrDelayed:
                case AnnouncementType.Delayed:
                case AnnouncementType.Record:
                case AnnouncementType.TcasLive:
                case AnnouncementType.Tts:
                    var textlen = BitConverter.ToUInt16(fields, cursor);
                    cursor += 2;
                    this.VisualTextBytes = new byte[textlen];

                    for (int i = 0; i < textlen; i++)
                    {
                        // Adding into the freshly zeroed array copies each byte unchanged. The
                        // cursor isn't advanced because the text is the last field.
                        this.VisualTextBytes[i] += fields[i + cursor];
                    }
                    break;

                default:
                    var visualTakeCount = BitConverter.ToUInt16(fields, cursor);
                    cursor += 2;
                    var vtList = new List<ushort>();
                    for (int i = 0; i < visualTakeCount; i++)
                    {
                        vtList.Add(BitConverter.ToUInt16(fields, cursor));
                        cursor += 2;
                    }

                    VisualTakes = vtList;
                    break;

            }
        }

        /// <summary>
        /// Request identifiers; the reply uses the same object and message ID 0x8001, which is this
        /// value with bit 15 set.
        /// </summary>
        public override ushort ObjectID { get { return 0x1000; } }

        public override ushort MessageID { get { return 1; } }

        /// <summary>
        /// Builds the bitmap-form payload for GetFields. Null take lists count as empty. After the
        /// audio takes it writes the visual takes if there are any, else the visual text with a
        /// two-byte length if there is any, else a zero count.
        /// </summary>
        private static List<byte> BuildZonesFields(
            AnnouncementType announcementType,
            byte announcementClass,
            byte sourceID,
            IEnumerable<ushort> zones,
            byte playCount,
            byte repeatPeriodOrInterval,
            AudioVisualIndicator avindicator,
            ushort audioLeadinTake,
            ushort visualLeadinTake,
            ushort recordedTakeID,
            IEnumerable<ushort> audioTakes,
            IEnumerable<ushort> visualTakes,
            byte[] visualTextBytes)
        {
        	audioTakes = audioTakes ?? new List<ushort>();
        	
            // Existing lists are used directly; other sequences are materialized once so Count and
            // enumeration agree.
            var ats = audioTakes as IList<ushort> ?? audioTakes.ToList();
            
            visualTakes = visualTakes ?? new List<ushort>();
            
            var vts = visualTakes as IList<ushort> ?? visualTakes.ToList();

            var fields = new List<byte>();
            fields.Add((byte)announcementType);
            fields.Add(announcementClass);
            fields.Add(sourceID);
            // ToList gives ZonesToZoneBitMapList its own list to sort and empty, so the caller's
            // Zones stays intact.
            var zonestash = ZonesToZoneBitMapList(zones.ToList());
            if (zonestash.Length > 0b01111111)
            {
                throw new Exception("Zone Number is too high, must be less than 1017");
            }

            fields.Add((byte)(zonestash.Length | 0b10000000));
            fields.AddRange(zonestash);

            fields.Add(playCount);

            fields.Add(repeatPeriodOrInterval);

            fields.Add((byte)avindicator);

            fields.AddRange(BitConverter.GetBytes(audioLeadinTake));

            fields.AddRange(BitConverter.GetBytes(visualLeadinTake));

            fields.AddRange(BitConverter.GetBytes(recordedTakeID));

            fields.AddRange(BitConverter.GetBytes((ushort)ats.Count));

            foreach (var take in ats)
            {
                fields.AddRange(BitConverter.GetBytes(take));
            }

            if (vts.Any())
            {
                fields.AddRange(BitConverter.GetBytes((ushort)vts.Count));

                foreach (var take in vts)
                {
                    fields.AddRange(BitConverter.GetBytes(take));
                }
            }
            else if (visualTextBytes != null && visualTextBytes.Length > 0)
            {
                fields.AddRange(BitConverter.GetBytes((ushort)visualTextBytes.Length));
                fields.AddRange(visualTextBytes);
            }
            else
            {
                fields.Add(0);
                fields.Add(0);
            }

            return fields;
        }

        private static List<byte> BuildZoneMapsFields(
            AnnouncementType announcementType,
            byte announcementClass,
            byte sourceID,
            IEnumerable<ushort> zoneMaps,
            byte playCount,
            byte repeatPeriodOrInterval,
            AudioVisualIndicator avindicator,
            ushort audioLeadinTake,
            ushort visualLeadinTake,
            ushort recordedTakeID,
            IEnumerable<ushort> audioTakes,
            IEnumerable<ushort> visualTakes,
            byte[] visualTextBytes)
        {
        	zoneMaps = zoneMaps ?? new List<ushort>();
        	// Kept as List<ushort> for the ForEach call below, which only reads it.
        	var zms = zoneMaps as List<ushort> ?? zoneMaps.ToList();
        	
        	audioTakes = audioTakes ?? new List<ushort>();
        	
        	var ats = audioTakes as IList<ushort> ?? audioTakes.ToList();
            
            visualTakes = visualTakes ?? new List<ushort>();
            
            var vts = visualTakes as IList<ushort> ?? visualTakes.ToList();

            var fields = new List<byte>();
            fields.Add((byte)announcementType);
            fields.Add(announcementClass);
            fields.Add(sourceID);
            // Any map above 255 switches every map to two bytes, with bit 6 set in the count byte;
            // for example maps {3, 300} give 0x42 followed by four bytes. SetFields reads only the
            // low six bits of that count, so this form holds up to 63 maps.
            if (zms.Any(a => a > 255))
            {
            	fields.Add((byte)(zms.Count | 0b01000000));
            	zms.ForEach(a => fields.AddRange(BitConverter.GetBytes(a)));
            }
            else
            {
            	// Otherwise each map takes one byte after a plain count byte.
            	fields.Add((byte)zms.Count);
           		fields.AddRange(zms.Select(z=> (byte)z));
            }
        

            fields.Add(playCount);

            fields.Add(repeatPeriodOrInterval);

            fields.Add((byte)avindicator);

            fields.AddRange(BitConverter.GetBytes(audioLeadinTake));

            fields.AddRange(BitConverter.GetBytes(visualLeadinTake));

            fields.AddRange(BitConverter.GetBytes(recordedTakeID));

            fields.AddRange(BitConverter.GetBytes((ushort)ats.Count));

            foreach (var take in ats)
            {
                fields.AddRange(BitConverter.GetBytes(take));
            }

            if (vts.Any())
            {
                fields.AddRange(BitConverter.GetBytes((ushort)vts.Count));

                foreach (var take in vts)
                {
                    fields.AddRange(BitConverter.GetBytes(take));
                }
            }
            else if (visualTextBytes != null && visualTextBytes.Length > 0)
            {
                fields.AddRange(BitConverter.GetBytes((ushort)visualTextBytes.Length));
                fields.AddRange(visualTextBytes);
            }
            else
            {
                fields.Add(0);
                fields.Add(0);
            }

            return fields;
        }

        /// <summary>
        /// Turns zone numbers into a bitmap where zone z sets bit (z-1)%8 of byte (z-1)/8, sized by
        /// the largest zone rounded up to whole bytes. Example: {10, 1} sorts to {1, 10}, the size
        /// is ceil(10/8) = 2, zone 1 sets 0x01 in byte 0 and zone 10 sets 0x02 in byte 1.
        /// Duplicates set the same bit again. The list is sorted and emptied in place and must hold
        /// at least one zone.
        /// </summary>
        private static byte[] ZonesToZoneBitMapList(List<ushort> globalzones)
        {
            globalzones.Sort();
            var list = new byte[(int)Math.Ceiling(globalzones[globalzones.Count - 1] / 8.0)];
            while (globalzones.Count > 0)
            {
                double zone = globalzones[0];
                int index = (int)Math.Floor((zone - 1) / 8);
                list[index] |= (byte)Math.Pow(2, ((zone - 1) % 8));
                globalzones.RemoveAt(0);
            }
            return list;
        }

        /// <summary>
        /// Inverse of ZonesToZoneBitMapList: bit j of byte i yields zone i*8+j+1, so a byte 1 of
        /// 0x02 gives zone 10. Zones come out in ascending order.
        /// </summary>
        private static IEnumerable<ushort> ZoneBitMapListToZones(byte[] zonebitMapList)
        {
            var zones = new List<ushort>();
            for (int i = 0; i < zonebitMapList.Length; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if ((zonebitMapList[i] & (int)Math.Pow(2, j)) > 0)
                    {
                        zones.Add((ushort)(i * 8 + j + 1));
                    }
                }
            }
            return zones;
        }
    }
}
