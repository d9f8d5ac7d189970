/*
 * Serializes a SoundMaskEQ by reusing the EQ serializer for the fields it shares with EQ, then
 * adding sound-mask attributes to the same element. The shared fields pass through a separate EQ
 * object. GenerateEQ copies them out of the model for writing, and after loading, ParseEQ copies
 * them from the EQ serializer's model back into this one.
 */
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class SoundMaskEQXmlSerializer : ObvoRaXmlSerializer<SoundMaskEQ>
    {
        /// <summary>
        /// Built in the constructor around a snapshot of the model's shared fields. LoadXml fills
        /// this snapshot, not Model directly.
        /// </summary>
        private EQXmlSerializer EQSerializer { get; }

        public override XElement BuildXml()
        {
            // A fresh EQ copy is taken here, so base EQ fields changed on the model
            // after construction are written.
            var xml = new EQXmlSerializer(GenerateEQ(Model)).BuildXml();

            if (Model.Index.HasValue)
                xml.Add(new XAttribute("id", Model.Index));
            // Always written as true; LoadXml never reads this attribute back.
            xml.Add(new XAttribute("soundmask", true));
            if (!string.IsNullOrWhiteSpace(Model.Description))
                xml.Add(new XAttribute("description", Model.Description));
            // Written with the invariant culture and read back by DateTime.Parse with that same
            // culture, so the text does not depend on the machine's regional settings.
            if (Model.GainRampEnd.HasValue)
                xml.Add(new XAttribute("gain_ramp_end", Model.GainRampEnd.Value.ToString(CultureInfo.InvariantCulture)));
            if (Model.NoiseType.HasValue)
                xml.Add(new XAttribute("noise_type", Model.NoiseType.ToString()));
            return xml;
        }

        public override void LoadXml(XElement el)
        {
            // ParseEQ copies from the EQ serializer's model, so it must run after that model is
            // loaded. Any shared field the EQ load does not set keeps the value captured at
            // construction.
            EQSerializer.LoadXml(el);
            ParseEQ();

            var xmlAttribs = el.Attribute("description");
            if (xmlAttribs != null)
                Model.Description = xmlAttribs.Value;

            xmlAttribs = el.Attribute("id");
            // int.Parse throws on an id that is not numeric instead of ignoring it.
            if (xmlAttribs != null)
                Model.Index = int.Parse(xmlAttribs.Value);

            xmlAttribs = el.Attribute("gain_ramp_end");
            if (xmlAttribs != null)
                Model.GainRampEnd = DateTime.Parse(xmlAttribs.Value, CultureInfo.InvariantCulture);

            xmlAttribs = el.Attribute("noise_type");
            // Enum.Parse ignores case here and throws for a name that is not a NoiseTypes member.
            if (xmlAttribs != null)
                Model.NoiseType = (NoiseTypes)Enum.Parse(typeof(NoiseTypes), xmlAttribs.Value, true);
        }

        private static EQ GenerateEQ(SoundMaskEQ soundmask)
        {
            return new EQ()
            {
                Bands = soundmask.Bands,
                Bypass = soundmask.Bypass,
                DeviceHandle = soundmask.DeviceHandle,
                DeviceID = soundmask.DeviceID,
                Gain = soundmask.Gain,
                IP = soundmask.IP,
                MacAddress = soundmask.MacAddress,
                Tag = soundmask.Tag,
                ZoneID = soundmask.ZoneID
            };
        }

        private void ParseEQ()
        {
            Model.Bands = EQSerializer.Model.Bands;
            Model.Bypass = EQSerializer.Model.Bypass;
            Model.DeviceHandle = EQSerializer.Model.DeviceHandle;
            Model.DeviceID = EQSerializer.Model.DeviceID;
            Model.Gain = EQSerializer.Model.Gain;
            Model.IP = EQSerializer.Model.IP;
            Model.MacAddress = EQSerializer.Model.MacAddress;
            Model.Tag = EQSerializer.Model.Tag;
            Model.ZoneID = EQSerializer.Model.ZoneID;
        }

        public SoundMaskEQXmlSerializer(SoundMaskEQ model) : base(model)
        {
            EQSerializer = new EQXmlSerializer(GenerateEQ(model));
        }
    }
}
