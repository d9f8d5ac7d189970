/*
 * Converts a VacsController to and from a "system" XML element. BuildXml streams fields through an
 * XmlWriter into a string, embeds the XML from the bus entry, RTP transmitter and TTS voice
 * serializers, and parses the result back into an XElement. Which fields are written, and where
 * the tts block sits, depends on the model's IsMe flag. LoadXml reads the same element and
 * attribute names back into the model. Child collections are rebuilt with their own serializers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    /// <summary>
    /// Works on the Model handed to the base constructor. BuildXml only reads it and LoadXml only
    /// writes to it, so one instance can serialize a controller and later fill the same controller
    /// back in.
    /// </summary>
    public class VacsSystemXmlSerializer : ObvoRaXmlSerializer<VacsController>
    {
        public VacsSystemXmlSerializer(VacsController model)
            : base(model)
        {
        }
        /// <summary>
        /// Writes two layouts. The IsMe layout adds SMTP, LCDPassword, bus entries, priority IDs,
        /// CalibrationTake, the DHCP range and TemplateID, and always emits the tts block. The
        /// other layout is shorter and can drop SystemNumber. The result is a parsed XElement, so
        /// callers get a tree and not the raw string.
        /// </summary>
        public override XElement BuildXml()
        {
            // Both branches build the writer the same way. They differ only in which values they
            // emit and in what order.
            if (Model.IsMe)
            {
                var stringWriter = new System.IO.StringWriter();
                // The writer fills the StringWriter in memory. Nothing reaches the string until
                // the writer is flushed or closed further down.
                using (var writer = XmlWriter.Create(stringWriter))
                {
                    writer.WriteStartElement("system");
                    writer.WriteAttributeString("id", Model.ID.ToString(CultureInfo.InvariantCulture));
                    writer.WriteInstanceValueString("Desc", null, Model.Description);
                    writer.WriteInstanceValueString("Type", null, Model.Type.ToString());
                    writer.WriteInstanceValueString("SystemNumber", null, Model.SystemNumber.ToString(CultureInfo.InvariantCulture));
                    // IsMe is written as the fixed text "True" because this branch is only reached
                    // when Model.IsMe is set. The else branch writes "False" the same way.
                    writer.WriteInstanceValueString("IsMe", null, "True");
                    writer.WriteInstanceValueString("IgnoreTitanMonitorTest", null, Model.IgnoreTitanMonitorTest.ToString());
                    writer.WriteInstanceValueString("UnicastAnnouncementReport", null, Model.UnicastAnnouncementReport.ToString());
                    writer.WriteInstanceValueString("EmergencyBundle", null, Model.EmergencyBundle.ToString());
                    // IP and IP2 share one element name, and the number tells them apart. LoadXml
                    // reads them back with instances 1 and 2, so the numbers on both sides must
                    // stay matched.
                    writer.WriteInstanceValueString("IP", 1, Model.IP);
                    writer.WriteInstanceValueString("IP", 2, Model.IP2);
                    writer.WriteInstanceValueString("Netmask", null, Model.Netmask);
                    writer.WriteInstanceValueString("Gateway", null, Model.Gateway);
                    writer.WriteInstanceValueString("BusRouterDeviceID", null, Model.BusRouterDeviceID.ToString());
                    writer.WriteInstanceValueString("SMTP_Server", null, Model.SmtpServer);
                    writer.WriteInstanceValueString("email_address", null, Model.FromEmailAddress);
                    writer.WriteInstanceValueString("user_name", null, Model.SmtpUserName);
                    writer.WriteInstanceValueString("password", null, Model.SmtpPassword);
                    writer.WriteInstanceValueString("SMTP_Port", null, Model.SmtpPort.ToString());
                    writer.WriteInstanceValueString("LCDPassword", null, Model.LCDPassword);

                    // A null BusEntries list writes nothing here. An empty list writes nothing as
                    // well.
                    if (Model.BusEntries != null)
                    {
                        // Entries without a BusNumber are skipped. For example, entries with bus
                        // numbers 1, null and 3 produce two child elements.
                        foreach (AudioBusEntry busEntry in Model.BusEntries.Where(e => e.BusNumber.HasValue))
                        {
                            var serializer = new BusEntryXmlSerializer(busEntry);
                            // WriteRaw copies the child serializer's XML text in unchanged, so the
                            // writer does not check it. The whole string is only checked for
                            // well-formedness at the XElement.Parse at the end.
                            writer.WriteRaw(serializer.BuildXml().ToString());
                        }
                    }

                    writer.WriteInstanceValueString("LocalBusPriorityID", null, Model.LocalBusPriorityID.ToString());
                    writer.WriteInstanceValueString("RemoteBusPriorityID", null, Model.RemoteBusPriorityID.ToString());
                    writer.WriteInstanceValueString("ToneSchedulePriorityID", null, Model.ToneSchedulePriorityID.ToString());

                    writer.WriteInstanceValueString("SoundCardIP", 1, Model.SoundCardIP);
                    writer.WriteInstanceValueString("SoundCardIP", 2, Model.SoundCardIP2);
                    writer.WriteInstanceValueString("Broadcast", null, Model.Broadcast);
                    writer.WriteInstanceValueString("AASManagerIP", null, Model.AASManagerIP);
                    writer.WriteInstanceValueString("TxBundle", null, Model.TxBundle.ToString());
                    writer.WriteInstanceValueString("RemoteTX", null, Model.RemoteTx.ToString());
                    writer.WriteInstanceValueString("IsBGMSource", null, Model.IsBGMSource.ToString());
                    writer.WriteInstanceValueString("BGMChannel", null, Model.BGMChannel.ToString());
                    writer.WriteInstanceValueString("LifelineID", null, Model.LifelineID.ToString());
                    writer.WriteInstanceValueString("KillLifeline", null, Model.KillLifeline.ToString());
                    writer.WriteInstanceValueString("BridgeDeviceID", null, Model.BridgeDeviceID.ToString());
                    writer.WriteInstanceValueString("UseMulti500R", null, Model.UseMulti500R.ToString());
                    writer.WriteInstanceValueString("AudioTransport", null, Model.AudioTransport.ToString());
                    writer.WriteInstanceValueString("AudioBusId", null, Model.AudioBusId.ToString());
                    // Both PushTake and PushTakes are written from the same PushTakes value.
                    // LoadXml reads back only PushTake.
                    writer.WriteInstanceValueString("PushTake", null, Model.PushTakes.ToString());
                    writer.WriteInstanceValueString("PushTakes", null, Model.PushTakes.ToString());
                    writer.WriteInstanceValueString("PushConfig", null, Model.PushConfig.ToString());
                    writer.WriteInstanceValueString("WCFPort", null, Model.WCFPort.ToString());
                    writer.WriteInstanceValueString("CalibrationTake", null, Model.CalibrationTake.ToString());
                    writer.WriteInstanceValueString("Is1200", null, Model.Is1200.ToString());

                    // The range is written only when both ends are set. A model with just one end
                    // set writes neither DHCPRangeLow nor DHCPRangeHigh.
                    if (Model.DhcpLowRange != null && Model.DhcpHighRange != null)
                    {
                        writer.WriteInstanceValueString("DHCPRangeLow", null, Model.DhcpLowRange);
                        writer.WriteInstanceValueString("DHCPRangeHigh", null, Model.DhcpHighRange);
                    }

                    writer.WriteInstanceValueString("DisableDhcpServer", null, Model.DisableDhcpServer.ToString());


                    if (Model.RtpTransmitters != null)
                    {
                        foreach (RtpTransmitter rtpTransmitter in Model.RtpTransmitters)
                        {
                            var Serializer = new RtpTransmitterXmlSerializer(rtpTransmitter);
                            writer.WriteRaw(Serializer.BuildXml().ToString());
                        }
                    }

                    // A null ButtonTemplateID writes no TemplateID element. LoadXml then gets null
                    // from ReadInt for it.
                    if (Model.ButtonTemplateID != null)
                        writer.WriteInstanceValueString("TemplateID", null, Model.ButtonTemplateID.ToString());

                    // In this branch the tts and installed_voices wrappers are written even when
                    // TtsVoices is null or empty. The result is an empty installed_voices element.
                    writer.WriteStartElement("tts");
                    writer.WriteStartElement("installed_voices");
                    if (Model.TtsVoices != null)
                    {
                        foreach (TtsVoice ttsVoice in Model.TtsVoices)
                        {
                            var Serializer = new TtsVoiceXmlSerializer(ttsVoice);
                            writer.WriteRaw(Serializer.BuildXml().ToString());
                        }
                    }
                    // These three calls close, in order, installed_voices, tts and the system
                    // element. Adding or removing a start element above means changing this count.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    // Closing the writer flushes its buffered output into the StringWriter.
                    // Calling ToString before this could return incomplete XML that XElement.Parse
                    // would reject.
                    writer.Close();
                    stringWriter.Close();
                    return XElement.Parse(stringWriter.ToString());
                }
            }
            else
            {
                // This branch writes no IgnoreTitanMonitorTest, BusRouterDeviceID, SMTP or LCD
                // values, no bus entries, priority IDs, CalibrationTake, DHCP or TemplateID.
                // Loading such XML leaves the nullable properties null and keeps the existing
                // BusEntries list.
                var stringWriter = new System.IO.StringWriter();
                using (var writer = XmlWriter.Create(stringWriter))
                {
                    writer.WriteStartElement("system");
                    writer.WriteAttributeString("id", Model.ID.ToString(CultureInfo.InvariantCulture));
                    writer.WriteInstanceValueString("Desc", null, Model.Description);
                    writer.WriteInstanceValueString("Type", null, Model.Type.ToString());
                    // For the two standalone facility types SystemNumber is not written. For
                    // example, a StandaloneUplinkFacility with SystemNumber 5 produces no
                    // SystemNumber element. LoadXml then leaves the target model's SystemNumber
                    // untouched.
                    if (Model.Type != Types.AnnouncementControllerType.StandaloneUplinkFacility &&
                        Model.Type != Types.AnnouncementControllerType.StandaloneDownlinkFacility)
                    {
                        writer.WriteInstanceValueString("SystemNumber", null, Model.SystemNumber.ToString(CultureInfo.InvariantCulture));
                    }
                    writer.WriteInstanceValueString("IsMe", null, "False");
                    writer.WriteInstanceValueString("UnicastAnnouncementReport", null, Model.UnicastAnnouncementReport.ToString());
                    writer.WriteInstanceValueString("EmergencyBundle", null, Model.EmergencyBundle.ToString());
                    writer.WriteInstanceValueString("IP", 1, Model.IP);
                    writer.WriteInstanceValueString("IP", 2, Model.IP2);
                    writer.WriteInstanceValueString("Netmask", null, Model.Netmask);
                    writer.WriteInstanceValueString("Gateway", null, Model.Gateway);
                    writer.WriteInstanceValueString("Broadcast", null, Model.Broadcast);
                    writer.WriteInstanceValueString("AASManagerIP", null, Model.AASManagerIP);
                    writer.WriteInstanceValueString("TxBundle", null, Model.TxBundle.ToString());
                    writer.WriteInstanceValueString("RemoteTX", null, Model.RemoteTx.ToString());
                    writer.WriteInstanceValueString("BridgeDeviceID", null, Model.BridgeDeviceID.ToString());

                    writer.WriteInstanceValueString("SoundCardIP", 1, Model.SoundCardIP);
                    writer.WriteInstanceValueString("SoundCardIP", 2, Model.SoundCardIP2);
                    writer.WriteInstanceValueString("IsBGMSource", null, Model.IsBGMSource.ToString());
                    writer.WriteInstanceValueString("BGMChannel", null, Model.BGMChannel.ToString());
                    writer.WriteInstanceValueString("LifelineID", null, Model.LifelineID.ToString());
                    writer.WriteInstanceValueString("KillLifeline", null, Model.KillLifeline.ToString());
                    writer.WriteInstanceValueString("UseMulti500R", null, Model.UseMulti500R.ToString());
                    writer.WriteInstanceValueString("AudioTransport", null, Model.AudioTransport.ToString());
                    writer.WriteInstanceValueString("AudioBusId", null, Model.AudioBusId.ToString());
                    writer.WriteInstanceValueString("PushTake", null, Model.PushTakes.ToString());
                    writer.WriteInstanceValueString("PushTakes", null, Model.PushTakes.ToString());
                    writer.WriteInstanceValueString("PushConfig", null, Model.PushConfig.ToString());
                    writer.WriteInstanceValueString("WCFPort", null, Model.WCFPort.ToString());
                    writer.WriteInstanceValueString("Is1200", null, Model.Is1200.ToString());
                    // The null-conditional comparison is false both when TtsVoices is null and
                    // when it is empty, so the tts wrapper is written only when there is at least
                    // one voice. Unlike the IsMe branch, this block comes before the RTP
                    // transmitters.
                    if ((Model.TtsVoices?.Count > 0))
                    {
                        writer.WriteStartElement("tts");
                        writer.WriteStartElement("installed_voices");
                        foreach (TtsVoice ttsVoice in Model.TtsVoices)
                        {
                            var Serializer = new TtsVoiceXmlSerializer(ttsVoice);
                            writer.WriteRaw(Serializer.BuildXml().ToString());
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    // These are embedded as raw XML like the other children. They come after tts
                    // here but before it in the IsMe branch.
                    if (Model.RtpTransmitters != null)
                    {
                        foreach (RtpTransmitter rtpTransmitter in Model.RtpTransmitters)
                        {
                            var Serializer = new RtpTransmitterXmlSerializer(rtpTransmitter);
                            writer.WriteRaw(Serializer.BuildXml().ToString());
                        }
                    }

                    // This closes only the system element, because the tts wrappers above are
                    // opened and closed inside their own if block.
                    writer.WriteEndElement();
                    writer.Close();
                    stringWriter.Close();

                    return XElement.Parse(stringWriter.ToString());
                }
            }
        }
        /// <summary>
        /// Assigns most scalar properties straight from the readers, so a missing element usually
        /// becomes null in a nullable property. The exceptions are SystemNumber, Type,
        /// AudioTransport and the three collections, which are assigned only when something usable
        /// is found. Collections and value fields are read by element name.
        /// </summary>
        public override void LoadXml(XElement el)
        {
            // A missing or unreadable id becomes 0 through GetValueOrDefault.
            Model.ID = el.ReadInt("id").GetValueOrDefault();
            Model.Description = (string)el.ReadValueString("Desc", "value");
            {
                // The value is assigned only when the element is present, so a missing
                // SystemNumber keeps whatever the model already held. This matches the standalone
                // facility case, where BuildXml leaves it out.
                var value = el.ReadInt("SystemNumber", "value");
                if (value != null)
                    Model.SystemNumber = value.GetValueOrDefault();
            }
            // A missing IsMe element defaults to true. XML without the flag is therefore loaded as
            // this controller's own system.
            Model.IsMe = el.ReadBool("IsMe", "value").GetValueOrDefault(true);
            Model.LCDPassword = (string)el.ReadValueString("LCDPassword", "value");
            Model.IP = (string)el.ReadInstanceValueString("IP", 1, "value");
            Model.IP2 = (string)el.ReadInstanceValueString("IP", 2, "value");
            Model.Netmask = (string)el.ReadValueString("Netmask", "value");
            Model.Gateway = (string)el.ReadValueString("Gateway", "value");
            // Is1200 and the properties after it are assigned the nullable read result directly.
            // An absent element clears the model value to null instead of keeping it.
            Model.Is1200 = el.ReadBool("Is1200", "value");
            Model.AASManagerIP = (string)el.ReadValueString("AASManagerIP", "value");
            Model.EmergencyBundle = el.ReadInt("EmergencyBundle", "value");
            Model.IgnoreTitanMonitorTest = el.ReadBool("IgnoreTitanMonitorTest", "value");
            Model.Broadcast = (string)el.ReadValueString("Broadcast", "value");
            Model.DhcpLowRange = (string)el.ReadValueString("DHCPRangeLow", "value");
            Model.DhcpHighRange = (string)el.ReadValueString("DHCPRangeHigh", "value");
            // A missing DisableDhcpServer element gives false, not null.
            Model.DisableDhcpServer = el.ReadBool("DisableDhcpServer", "value").GetValueOrDefault();
            {
                // The enum is parsed ignoring case, so "standaloneuplinkfacility" matches. A blank
                // or unknown name leaves Model.Type as it was.
                var typeName = el.ReadValueString("Type", "value")?.Value;
                Types.AnnouncementControllerType type;
                if (!string.IsNullOrWhiteSpace(typeName) && Enum.TryParse<Types.AnnouncementControllerType>(typeName, true, out type))
                {
                    Model.Type = type;
                }
            }
            Model.UnicastAnnouncementReport = el.ReadBool("UnicastAnnouncementReport", "value");
            Model.TxBundle = el.ReadInt("TxBundle", "value");
            Model.RemoteTx = el.ReadInt("RemoteTX", "value");
            Model.BridgeDeviceID = el.ReadInt("BridgeDeviceID", "value");
            Model.IsBGMSource = el.ReadBool("IsBGMSource", "value");
            Model.BGMChannel = el.ReadInt("BGMChannel", "value");
            Model.LifelineID = el.ReadInt("LifelineID", "value");
            Model.KillLifeline = el.ReadBool("KillLifeline", "value");
            Model.WCFPort = el.ReadUint("WCFPort", "value");
            Model.UseMulti500R = el.ReadBool("UseMulti500R", "value");
            Model.CalibrationTake = el.ReadInt("CalibrationTake", "value");
            Model.BusRouterDeviceID = el.ReadInt("BusRouterDeviceID", "value");
            Model.SoundCardIP = (string)el.ReadInstanceValueString("SoundCardIP", 1, "value");
            Model.SoundCardIP2 = (string)el.ReadInstanceValueString("SoundCardIP", 2, "value");
            {
                var busEntries = new List<AudioBusEntry>();
                // Each BusEntry child is loaded into a new AudioBusEntry by its own serializer.
                // Order in the list follows document order.
                foreach (var itemEl in el.Elements("BusEntry"))
                {
                    var busEntry = new AudioBusEntry();
                    new BusEntryXmlSerializer(busEntry).LoadXml(itemEl);
                    busEntries.Add(busEntry);
                }
                // The list is assigned only when at least one entry was found. With none, the
                // model keeps its previous BusEntries, which may be null or an earlier list.
                if (busEntries.Count > 0)
                    Model.BusEntries = busEntries;
            }

            Model.RemoteBusPriorityID = el.ReadInt("RemoteBusPriorityID", "value");
            Model.LocalBusPriorityID = el.ReadInt("LocalBusPriorityID", "value");
            Model.ToneSchedulePriorityID = el.ReadInt("ToneSchedulePriorityID", "value");


            Model.SmtpServer = (string)el.ReadValueString("SMTP_Server", "value");
            Model.SmtpUserName = (string)el.ReadValueString("user_name", "value");
            Model.SmtpPassword = (string)el.ReadValueString("password", "value");
            Model.FromEmailAddress = (string)el.ReadValueString("email_address", "value");
            Model.SmtpPort = el.ReadInt("SMTP_Port", "value");

            {
                // Parsing also ignores case here. Unlike Type, only null is guarded, so an empty
                // or whitespace value simply fails TryParse and leaves AudioTransport unchanged.
                var audioTransport = el.ReadValueString("AudioTransport", "value")?.Value;
                Types.AudioTransportType result;
                if (audioTransport != null && Enum.TryParse<Types.AudioTransportType>(audioTransport, true, out result))
                {
                    Model.AudioTransport = result;
                }
            }

            Model.AudioBusId = el.ReadUint("AudioBusId", "value");

            {
                // RTP transmitters are read from RTPtx children. As with bus entries, an absent
                // set keeps the model's existing list.
                var rtpTxElements = el.Elements("RTPtx");
                var rtpTransmitters = new List<RtpTransmitter>();
                foreach (var itemEl in rtpTxElements)
                {
                    var rtpTransmitter = new RtpTransmitter();
                    new RtpTransmitterXmlSerializer(rtpTransmitter).LoadXml(itemEl);
                    rtpTransmitters.Add(rtpTransmitter);
                }
                if (rtpTransmitters.Count > 0)
                    Model.RtpTransmitters = rtpTransmitters;
            }

            Model.PushConfig = el.ReadBool("PushConfig", "value");
            // Only PushTake is read, even though BuildXml writes both PushTake and PushTakes with
            // the same value.
            Model.PushTakes = el.ReadBool("PushTake", "value");
            Model.ButtonTemplateID = el.ReadInt("TemplateID", "value");


            {
                var voices = new List<TtsVoice>();
                // Voices are looked up through the nested path tts/installed_voices/voice. A
                // missing tts or installed_voices element yields no voices instead of an error.
                var element = el.Element("tts")?.Element("installed_voices");
                if (element != null)
                {
                    var voiceElements = element.Elements("voice");
                    foreach (var itemEl in voiceElements)
                    {
                        var tts = new TtsVoice();
                        new TtsVoiceXmlSerializer(tts).LoadXml(itemEl);
                        voices.Add(tts);
                    }
                }
                // An empty installed_voices element, which the IsMe branch writes when there are
                // no voices, therefore leaves Model.TtsVoices as it was.
                if (voices.Count > 0)
                    Model.TtsVoices = voices;
            }
        }
    }
}
